/*
 * Android implementation of IPlatform built on Unity's Social API. It keeps the screen awake,
 * authenticates the local user, reports achievement progress and copies each report's result into
 * an AC global boolean named after the achievement.
 */
using AC;
using UnityEngine;
using UnityEngine.SocialPlatforms.Impl;

namespace Systems.Platforms
{
    using static UnityEngine.Social;

    public class AndroidPlatform : IPlatform
    {
        private AndroidAchievementResolver _achievementResolver;

        public AndroidPlatform()
        {
            // Stops the device from dimming or sleeping for as long as this setting stays in
            // place.
            Screen.sleepTimeout = SleepTimeout.NeverSleep;
            _achievementResolver = new AndroidAchievementResolver();
        }

        public void Authenticate()
        {
            // IsAuthenticated reads the authentication state directly from the local user.
            localUser.Authenticate(ProcessAuthentication);
        }

        public bool IsAuthenticated()
        {
            return localUser.authenticated;
        }

        public void ReportAchievement(string achievementId, double progressValue)
        {
            // Reported under the id resolved from the resource; the result is stored under the name.
            ReportProgress(_achievementResolver.GetAchievementIdByName(achievementId), progressValue, (result) =>
            {
                // The bool passed to the callback is the success flag that Social.ReportProgress
                // returns.
                StoreAchievementInternal(achievementId, result);
            });
        }

        public void LoadAchievements()
        {
        }

        public void LoadAchievementDescriptions()
        {
        }

        public void ResetAchievements()
        {
        }

        public void Save()
        {
        }

        public void Load()
        {
        }

        public void Quit()
        {
        }


        private void ProcessAuthentication(bool success)
        {
            
        }

        private void StoreAchievementInternal(string achievementId, bool isAchievementReady)
        {
            // A missing variable is skipped without logging, unlike in IOSPlatform.
            GVar globalVariable = AC.GlobalVariables.GetVariable(achievementId, false);
            if (globalVariable != null)
            {
                globalVariable.BooleanValue = isAchievementReady;
            }
        }
    }
}
