// Stand-in for Google Play Games: sign-in, achievements and leaderboards kept in memory, their screens printed as a line;
// saved games kept in files under Application.persistentDataPath/PlayGamesCloud, so they last across starts; no server.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// One member only; the plugin also has ReadNetworkOnly. The source is ignored here, since
    /// opening a game only builds metadata for a name.
    /// </summary>
    public enum DataSource
    {
        ReadCacheOrNetwork
    }

    public class PlayGamesClientConfiguration
    {
        public class Builder
        {
            /// <summary>
            /// Records nothing, and Build gives an empty configuration, so saved games work here
            /// whether or not this is called; the plugin's builder keeps the request in the
            /// configuration it builds.
            /// </summary>
            public Builder EnableSavedGames()
            {
                return this;
            }

            public PlayGamesClientConfiguration Build()
            {
                return new PlayGamesClientConfiguration();
            }
        }
    }
}

namespace GooglePlayGames.BasicApi.SavedGame
{
    public enum ConflictResolutionStrategy
    {
        /// <summary>
        /// One member only; the plugin also offers strategies such as UseOriginal, UseUnmerged and
        /// UseManual. The strategy is ignored here, since each name has a single file and no
        /// conflict can arise.
        /// </summary>
        UseLongestPlaytime
    }

    public enum SavedGameRequestStatus
    {
        /// <summary>
        /// The plugin's status also has TimeoutError and InternalError, which this stub never
        /// gives.
        /// </summary>
        Success,
        AuthenticationError,
        BadInputError
    }

    public interface ISavedGameMetadata
    {
    }

    // The stand-in keeps no metadata, so the update carries none.
    public struct SavedGameMetadataUpdate
    {
        public class Builder
        {
            public Builder WithUpdatedDescription(string description)
            {
                return this;
            }

            public Builder WithUpdatedPlayedTime(TimeSpan playedTime)
            {
                return this;
            }

            public SavedGameMetadataUpdate Build()
            {
                return new SavedGameMetadataUpdate();
            }
        }
    }

    public interface ISavedGameClient
    {
        void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy,
            Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
        void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData,
            Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
        void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback);
    }
}

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        public const string PlayerId = "g07310000000000000001";

        // Test hooks.
        public static bool SignInFails;
        public readonly Dictionary<string, double> Achievements = new Dictionary<string, double>();
        public readonly Dictionary<string, long> Scores = new Dictionary<string, long>();
        public int AchievementsUIShown;
        public int LeaderboardUIShown;

        public static bool DebugLogEnabled;

        private static PlayGamesPlatform s_instance;

        private readonly PlayGamesLocalUser m_localUser;
        private readonly FileSavedGameClient m_savedGame;
        private bool m_authenticated;

        private PlayGamesPlatform()
        {
            m_localUser = new PlayGamesLocalUser(this);
            m_savedGame = new FileSavedGameClient(this);
        }

        public static PlayGamesPlatform Instance
        {
            get
            {
                if (s_instance == null)
                {
                    s_instance = new PlayGamesPlatform();
                }
                return s_instance;
            }
        }

        public ILocalUser localUser { get { return m_localUser; } }

        public ISavedGameClient SavedGame { get { return m_savedGame; } }

        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
            // The configuration is ignored here; the plugin's InitializeInstance keeps it for the
            // platform it sets up.
            s_instance = s_instance ?? new PlayGamesPlatform();
        }

        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        // Signs out, clears achievements, scores and UI counts, and gives Social back its local platform.
        public static void Reset()
        {
            SignInFails = false;
            DebugLogEnabled = false;
            if (s_instance == null)
            {
                return;
            }
            if (Social.Active == s_instance)
            {
                Social.Active = null;
            }
            s_instance.m_authenticated = false;
            s_instance.Achievements.Clear();
            s_instance.Scores.Clear();
            s_instance.AchievementsUIShown = 0;
            s_instance.LeaderboardUIShown = 0;
        }

        public bool IsAuthenticated()
        {
            return m_authenticated;
        }

        public void Authenticate(Action<bool> callback)
        {
            // Sign-in is decided and the callback runs at once, inside this call; the plugin
            // answers later, when the sign-in flow with the service ends.
            m_authenticated = !SignInFails;
            if (DebugLogEnabled)
            {
                Debug.Log(m_authenticated ? "Play Games: signed in as " + PlayerId : "Play Games: sign-in failed");
            }
            if (callback != null)
            {
                callback(m_authenticated);
            }
        }

        public void SignOut()
        {
            m_authenticated = false;
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            bool ok = m_authenticated && !string.IsNullOrEmpty(achievementID);
            if (ok)
            {
                double old;
                Achievements[achievementID] = Achievements.TryGetValue(achievementID, out old) ? Math.Max(old, progress) : progress;
            }
            if (callback != null)
            {
                callback(ok);
            }
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            bool ok = m_authenticated && !string.IsNullOrEmpty(board);
            if (ok)
            {
                long old;
                Scores[board] = Scores.TryGetValue(board, out old) ? Math.Max(old, score) : score;
            }
            if (callback != null)
            {
                callback(ok);
            }
        }

        public void ShowAchievementsUI()
        {
            if (m_authenticated)
            {
                AchievementsUIShown++;
                Debug.Log("Play Games: achievements screen:" + Listed(Achievements));
            }
        }

        public void ShowLeaderboardUI()
        {
            if (m_authenticated)
            {
                LeaderboardUIShown++;
                Debug.Log("Play Games: leaderboards screen:" + Listed(Scores));
            }
        }

        private static string Listed<T>(Dictionary<string, T> entries)
        {
            return entries.Count == 0 ? " none"
                : string.Join(",", entries.Select(e => " " + e.Key + " " + Convert.ToString(e.Value, CultureInfo.InvariantCulture)));
        }

        private class PlayGamesLocalUser : ILocalUser
        {
            private readonly PlayGamesPlatform m_platform;

            public PlayGamesLocalUser(PlayGamesPlatform platform)
            {
                m_platform = platform;
            }

            public bool authenticated { get { return m_platform.IsAuthenticated(); } }
            public string id { get { return authenticated ? PlayerId : string.Empty; } }

            public void Authenticate(Action<bool> callback)
            {
                m_platform.Authenticate(callback);
            }
        }

        private class SavedGameMetadata : ISavedGameMetadata
        {
            public bool IsOpen { get; set; }
            public string Filename { get; set; }
        }

        // The "cloud": each committed game in a file of its name, kept between starts as the service keeps it.
        private class FileSavedGameClient : ISavedGameClient
        {
            private readonly PlayGamesPlatform m_platform;

            public FileSavedGameClient(PlayGamesPlatform platform)
            {
                m_platform = platform;
            }

            private static string PathOf(string filename)
            {
                return Path.Combine(Application.persistentDataPath, "PlayGamesCloud", filename);
            }

            public void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy,
                Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
            {
                if (callback == null)
                {
                    throw new ArgumentNullException("callback");
                }
                if (!m_platform.m_authenticated)
                {
                    callback(SavedGameRequestStatus.AuthenticationError, null);
                    return;
                }
                if (string.IsNullOrEmpty(filename))
                {
                    callback(SavedGameRequestStatus.BadInputError, null);
                    return;
                }
                callback(SavedGameRequestStatus.Success, new SavedGameMetadata { IsOpen = true, Filename = filename });
            }

            public void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData,
                Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
            {
                if (callback == null)
                {
                    throw new ArgumentNullException("callback");
                }
                SavedGameMetadata open = metadata as SavedGameMetadata;
                if (!m_platform.m_authenticated)
                {
                    callback(SavedGameRequestStatus.AuthenticationError, metadata);
                    return;
                }
                if (open == null || !open.IsOpen || updatedBinaryData == null)
                {
                    callback(SavedGameRequestStatus.BadInputError, metadata);
                    return;
                }
                string path = PathOf(open.Filename);
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                File.WriteAllBytes(path, updatedBinaryData);
                open.IsOpen = false;
                callback(SavedGameRequestStatus.Success, new SavedGameMetadata { Filename = open.Filename });
            }

            public void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback)
            {
                if (completedCallback == null)
                {
                    throw new ArgumentNullException("completedCallback");
                }
                SavedGameMetadata open = metadata as SavedGameMetadata;
                if (!m_platform.m_authenticated)
                {
                    completedCallback(SavedGameRequestStatus.AuthenticationError, null);
                    return;
                }
                // A name that was never committed gives BadInputError here; the plugin opens such
                // a name as a new save and reads it back as Success with no bytes.
                if (open == null || !open.IsOpen || !File.Exists(PathOf(open.Filename)))
                {
                    completedCallback(SavedGameRequestStatus.BadInputError, null);
                    return;
                }
                completedCallback(SavedGameRequestStatus.Success, File.ReadAllBytes(PathOf(open.Filename)));
            }
        }
    }
}
