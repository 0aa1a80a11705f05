/*
 * Singleton that unlocks achievements and reads their state through GogGalaxyManager. It acts only
 * when that manager's instance exists and its user is initialized, and it copies the states it
 * reads into AC global booleans named after the achievements.
 */
using Base;
using AC;
using UnityEngine;

namespace Systems.Services
{
    public class AchievementSystem : GenericSingleton<AchievementSystem>
    {
        public void GetAchievement(string achievementName)
        {
            // Same guards as SetAchievement; the unlock state goes into the matching global variable.
            if (GogGalaxyManager.Instance != null)
            {
                if(GogGalaxyManager.Instance.UserInitialized)
                {
                    StoreAchievementInternal(achievementName, GogGalaxyManager.Instance.StatsAndAchievements.GetAchievement(achievementName));
                }
            }
        }

        public void SetAchievement(string achievementName)
        {
            if (GogGalaxyManager.Instance != null)
            {
                if(GogGalaxyManager.Instance.UserInitialized)
                {
                    // Unlocks by name only; the global variable is not updated here, so
                    // GetAchievement is needed to sync it.
                    GogGalaxyManager.Instance.StatsAndAchievements.SetAchievement(achievementName);
                }
            }
        }

        private void StoreAchievementInternal(string achievementName, bool isAchievementReady)
        {
            GVar globalVariable = GlobalVariables.GetVariable(achievementName, false);
            if (globalVariable != null)
            {
                globalVariable.BooleanValue = isAchievementReady;
            }
            else
            {
                // A missing global variable is logged, not created.
                Debug.LogError("Save error: variable for achievement '" + achievementName + "' doesn't exists!");
            }
        }
    }
}
