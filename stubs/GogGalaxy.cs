// Stand-in for the GOG Galaxy sign-in and achievement service. Initialize signs the player in at
// once; achievements are kept in memory instead of on GOG's servers.
using System.Collections.Generic;
using UnityEngine;

namespace Systems.Services
{
    public class GogGalaxyManager : MonoBehaviour
    {
        public static GogGalaxyManager Instance { get; private set; }

        public bool UserInitialized { get; set; }

        public StatsAndAchievements StatsAndAchievements { get; } = new StatsAndAchievements();

        public static void Initialize()
        {
            var managerObject = new GameObject("GogGalaxyManager");
            DontDestroyOnLoad(managerObject);
            Instance = managerObject.AddComponent<GogGalaxyManager>();
            Instance.UserInitialized = true;
        }
    }

    public class StatsAndAchievements
    {
        private readonly HashSet<string> unlocked = new HashSet<string>();

        public void SetAchievement(string name) => unlocked.Add(name);

        public bool GetAchievement(string name) => unlocked.Contains(name);
    }
}
