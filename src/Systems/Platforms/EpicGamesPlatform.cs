/*
 * IPlatform implementation whose IsAuthenticated always returns false and whose other public
 * members do nothing.
 */
using AC;
using UnityEngine;

namespace Systems.Platforms
{
    public class EpicGamesPlatform : IPlatform
    {
        public void Authenticate(){}
        public bool IsAuthenticated() { return false; }
        public void ReportAchievement(string achievementId, double progressValue) {}

        public void LoadAchievements() { }
        public void LoadAchievementDescriptions() { }
        public void ResetAchievements() { }
        public void Save() { }
        public void Load() { }
        public void Quit() { }

        private void StoreAchievementInternal(string achievementId, bool isAchievementReady)
        {
            GVar globalVariable = GlobalVariables.GetVariable(achievementId, false);
            if (globalVariable != null)
            {
                globalVariable.BooleanValue = isAchievementReady;
            }
            else
            {
                Debug.LogError("Save error: variable for achievement '" + achievementId + "' doesn't exists!");
            }
        }
    }
}
