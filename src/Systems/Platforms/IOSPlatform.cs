/*
 * iOS implementation of IPlatform built on Unity's Social API. It authenticates the local user and
 * reports achievement progress, then stores each report's success flag in the AC global boolean
 * with the same name.
 */
using AC;
using UnityEngine;
using UnityEngine.SocialPlatforms.Impl;

namespace Systems.Platforms
{
    using static Social;

    public class IOSPlatform : IPlatform
    {
        public void Authenticate()
        {
            localUser.Authenticate(ProcessAuthentication);
        }

        public bool IsAuthenticated()
        {
            // Reads the current state, so it stays false until authentication has completed.
            return localUser.authenticated;
        }

        public void ReportAchievement(string achievementId, double progressValue)
        {
            // The achievement name is sent unchanged as the platform id, with no resolver lookup.
            ReportProgress(achievementId, progressValue, (result) =>
            {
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
            GVar globalVariable = AC.GlobalVariables.GetVariable(achievementId, false);
            if (globalVariable != null)
            {
                globalVariable.BooleanValue = isAchievementReady;
            }
            else
            {
                // Unlike AndroidPlatform, a missing variable is logged as an error.
                Debug.LogError("Save error: variable for achievement '" + achievementId + "' doesn't exists!");
            }
        }
    }
}
