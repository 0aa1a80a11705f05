/*
 * IPlatform implementation that always reports the user as authenticated and routes Save and Load
 * to private helpers; the constructor logs its creation.
 */
using UnityEngine;

namespace Systems.Platforms
{
    public class NintendoSwitchPlatform : IPlatform
    {
        public NintendoSwitchPlatform()
        {
            Debug.Log("Inside NintendoSwitchPlatform.ctor()");
        }

        public void Authenticate()
        {
        }

        public bool IsAuthenticated()
        {
            // As a result, PlatformManager.IsAuthenticated returns true whenever this platform is
            // in use.
            return true;
        }

        public void ReportAchievement(string achievementId, double progressValue)
        {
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
            SavePlayerPrefs();
        }

        public void Load()
        {
            LoadPlayerPrefs();
        }

        public void Quit()
        {
        }

        private void InitializeSaveData()
        { 
        }

        private void SavePlayerPrefs()
        {
        }

        private void LoadPlayerPrefs()
        {
        }
    }
}
