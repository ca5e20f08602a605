// Stand-in for the engine's Social API: the active social platform (a plug-in replaces it on Activate) and its local user.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Social
    {
        static ISocialPlatform active;

        static Social() { Engine.OnReset += () => active = null; }

        // Until a plug-in is activated, the engine's own local platform answers.
        public static ISocialPlatform Active
        {
            get { return active ?? (active = new LocalPlatform()); }
            set { active = value; }
        }

        public static ILocalUser localUser { get { return Active.localUser; } }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            Active.ReportScore(score, board, callback);
        }

        // The engine's local platform: one user who signs in at once; scores go nowhere.
        sealed class LocalPlatform : ISocialPlatform, ILocalUser
        {
            public ILocalUser localUser { get { return this; } }
            public bool authenticated { get; private set; }
            public string userName { get { return "Local User"; } }

            public void Authenticate(Action<bool> callback)
            {
                authenticated = true;
                if (callback != null) callback(true);
            }

            public void ReportScore(long score, string board, Action<bool> callback)
            {
                if (callback != null) callback(authenticated);
            }
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportScore(long score, string board, Action<bool> callback);
    }

    public interface IUserProfile
    {
        string userName { get; }
    }

    public interface ILocalUser : IUserProfile
    {
        void Authenticate(Action<bool> callback);
        bool authenticated { get; }
    }
}

namespace UnityEngine.SocialPlatforms.Impl
{
    // Imported by the scripts; nothing in it is used.
    internal static class ImplNamespace { }
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
    // Imported by the scripts; nothing in it is used.
    internal static class GameCenterNamespace { }
}
