using AC;
using Base;
using Systems.Services;
using UnityEngine;

namespace Systems.Platforms
{
    public class PlatformManager : GenericSingleton<PlatformManager>
    {
        private IPlatform _platform;


        private void Start()
        {
#if UNITY_IOS
            _platform = new IOSPlatform();
#elif UNITY_ANDROID
            _platform = new AndroidPlatform();
#elif UNITY_SWITCH
            _platform = new NintendoSwitchPlatform();
#endif

            if (GogGalaxyManager.Instance == null)
            {
                GogGalaxyManager.Initialize();
            }

            _platform?.Authenticate();
        }

        public bool IsAuthenticated()
        {
            return _platform?.IsAuthenticated() ?? false;
        }

        public void Save()
        {
            _platform?.Save();
        }

        public void Load()
        {
            _platform?.Load();
        }

        public void ReportAchievement(string achievementId)
        {
            _platform?.ReportAchievement(achievementId, 100.0f);
        }

        public void OnDestroy()
        {
            _platform?.Quit();
        }
    }
}
