// Stand-in for Unity's social API (UnityEngine.Social, UnityEngine.SocialPlatforms): forwards to the active platform; the default one is local and in memory.
using System;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.Impl;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        string id { get; }
        void Authenticate(Action<bool> callback);
    }

    /// <summary>
    /// Only the local user and the two screens; Unity's ISocialPlatform also reports progress and
    /// scores and loads achievements, leaderboards and users, and Social forwards those too.
    /// </summary>
    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ShowAchievementsUI();
        void ShowLeaderboardUI();
    }
}

namespace UnityEngine.SocialPlatforms.Impl
{
    public class LocalUser : ILocalUser
    {
        private readonly LocalPlatform m_platform;

        public LocalUser(LocalPlatform platform)
        {
            m_platform = platform;
        }

        public bool authenticated { get; internal set; }
        public string id { get { return authenticated ? "0" : string.Empty; } }

        public void Authenticate(Action<bool> callback)
        {
            m_platform.Authenticate(this, callback);
        }
    }

    public class LocalPlatform : ISocialPlatform
    {
        private readonly LocalUser m_localUser;

        public LocalPlatform()
        {
            m_localUser = new LocalUser(this);
        }

        public ILocalUser localUser { get { return m_localUser; } }

        public void Authenticate(ILocalUser user, Action<bool> callback)
        {
            m_localUser.authenticated = true;
            if (callback != null)
            {
                callback(true);
            }
        }

        public void ShowAchievementsUI()
        {
        }

        public void ShowLeaderboardUI()
        {
        }
    }
}

namespace UnityEngine
{
    public static class Social
    {
        private static ISocialPlatform s_active;

        // Setting null brings back a fresh local platform.
        public static ISocialPlatform Active
        {
            get
            {
                if (s_active == null)
                {
                    s_active = new LocalPlatform();
                }
                return s_active;
            }
            set { s_active = value; }
        }

        public static ILocalUser localUser { get { return Active.localUser; } }

        public static void ShowAchievementsUI()
        {
            Active.ShowAchievementsUI();
        }

        public static void ShowLeaderboardUI()
        {
            Active.ShowLeaderboardUI();
        }
    }
}
