namespace Systems.Platforms
{
    /// <summary>
    /// A platform's sign-in, achievements and save data, as PlatformManager uses them.
    /// </summary>
    public interface IPlatform
    {
        void Authenticate();
        bool IsAuthenticated();
        void ReportAchievement(string achievementId, double progressValue);
        void LoadAchievements();
        void LoadAchievementDescriptions();
        void ResetAchievements();
        void Save();
        void Load();
        void Quit();
    }
}
