// Stand-in for Unity's Social API (Game Center / Google Play Games sign-in and achievements).
// The local user signs in at once; reported progress is kept here instead of on a server.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }
}

namespace UnityEngine.SocialPlatforms.Impl
{
    public class LocalUser : ILocalUser
    {
        public bool authenticated { get; private set; }

        public void Authenticate(Action<bool> callback)
        {
            authenticated = true;
            callback(true);
        }
    }
}

namespace UnityEngine
{
    public static class Social
    {
        public static ILocalUser localUser { get; private set; } = new SocialPlatforms.Impl.LocalUser();

        /// <summary>Progress reported per achievement id while the user was signed in.</summary>
        public static readonly Dictionary<string, double> reportedProgress = new Dictionary<string, double>();

        /// <summary>Keeps the progress and answers true when the user is signed in, else answers false.</summary>
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            bool success = localUser.authenticated;
            if (success) reportedProgress[achievementID] = progress;
            callback(success);
        }

        internal static void Reset()
        {
            localUser = new SocialPlatforms.Impl.LocalUser();
            reportedProgress.Clear();
        }
    }
}
