/*
 * Connects the game to Google Play Games. On startup it activates the platform with saved-games
 * support and signs the player in, then reports the result to the menu object through UIManager.
 * The achievement methods read counters and character flags from SaveManager's player data and
 * report each threshold reached as fully unlocked. Cloud saving and loading both open a per-player
 * snapshot named from the local user id, then chain asynchronous callbacks. Saving serializes the
 * Player_GameData held in playSavedata and commits it; loading reads the bytes back, deserializes
 * them and hands them to SaveManager.
 */
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using System;
using System.Collections;
using System.Text;
using UnityEngine;
using UnityEngine.SocialPlatforms;

// Google Play Game Service

public class GPGSManager : MonoBehaviour
{
    
    /// <summary>
    /// Singleton set in Awake. A later instance destroys its own GameObject, so only the first one
    /// survives scene loads.
    /// </summary>
    public static GPGSManager instance = null;
    /// <summary>
    /// Built once in Awake and passed to every Authenticate call, so each sign-in attempt reports
    /// to the menu the same way.
    /// </summary>
    Action<bool> SignInCallBack;

    /// <summary>
    /// Set when Save starts. It is cleared when the snapshot fails to open or when the commit
    /// callback fires, whatever the commit's outcome.
    /// </summary>
    public bool onSaving = false;
    /// <summary>
    /// Raised at the start of Load.
    /// </summary>
    public bool onLoading = false;
    private void Awake()
    {
        // Duplicate guard. Returning here skips platform setup, so only the first instance
        // configures and activates the platform.
        if (instance != null)
        {
            Destroy(gameObject);
            return;
        }

        instance = this;

        DontDestroyOnLoad(this);




        // InitializeInstance must run before Activate so the platform uses this configuration,
        // which enables the snapshot client that Save and Load rely on.
        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder()
            .EnableSavedGames()
            .Build();

        PlayGamesPlatform.InitializeInstance(config);

        PlayGamesPlatform.DebugLogEnabled = true;

        PlayGamesPlatform.Activate();

        // On success the menu is told to switch its login/logout display on; on failure it gets
        // loginFailed. Both are skipped when UIManager has no instance, and DontRequireReceiver
        // avoids an error if the menu lacks the method.
        SignInCallBack = (bool success) => {
            if (success)
            {
                if (UIManager.instance != null)
                {
                    UIManager.instance.m_Objmenu.SendMessage("GPGS_loginout_OnOff", true, SendMessageOptions.DontRequireReceiver);
                }
            }
            else
            {
                if (UIManager.instance != null)
                {
                    UIManager.instance.m_Objmenu.SendMessage("loginFailed", SendMessageOptions.DontRequireReceiver);
                }
            }

            return;
        };

    }
    // Start is called before the first frame update
    void Start()
    {
        // Start runs after Awake, so the platform and SignInCallBack are ready when sign-in is
        // first attempted.
        LogIn();
    }

    public void InitializeGPGS()
    {
        PlayGamesPlatform.Activate();

    }


    /// <summary>
    /// Serves as the gate for SaveToCloud and as the retry condition in Load.
    /// </summary>
    public bool checkLogin()
    {
        return Social.localUser.authenticated;
    }




    /// <summary>

    /// gpgs Login ///

    /// </summary>

    public void LogIn()
        {
            // Authenticates only when not already signed in, so repeated calls from Load's retry
            // loop do nothing once sign-in succeeds.
            if (PlayGamesPlatform.Instance.IsAuthenticated().Equals(false))
            {
                PlayGamesPlatform.Instance.Authenticate(SignInCallBack);
            }
        }



        /// <summary>

        /// gpgs Logout ///

        /// </summary>

    public void LogOut()
        {
            if (PlayGamesPlatform.Instance.IsAuthenticated().Equals(true))
            {
                PlayGamesPlatform.Instance.SignOut();
            }
        }



        /// <summary>

        /// gpgs UnlockAchievement ///

        /// </summary>


    public void UnlockAchievement_move()
        {
            // stats index 1 is compared against four independent thresholds. For example, 9000
            // reports the 3000 and 8000 achievements in one call.
            float movepoint = SaveManager.instance.m_playerGameData.statsdata.stats[1];
            if (movepoint>=3000)
            {
                PlayGamesPlatform.Instance.ReportProgress("CgkIn_rq3cMfEAIQBg", 100, (bool success) => { });
            }
            if (movepoint >= 8000)
            {
                PlayGamesPlatform.Instance.ReportProgress("CgkIn_rq3cMfEAIQBw", 100, (bool success) => { });
            }
            if (movepoint >= 15000)
            {
                PlayGamesPlatform.Instance.ReportProgress("CgkIn_rq3cMfEAIQCg", 100, (bool success) => { });
            }
            if (movepoint >= 30000)
            {
                PlayGamesPlatform.Instance.ReportProgress("CgkIn_rq3cMfEAIQAg", 100, (bool success) => { });
            }
            
        }
    public void UnlockAchievement_character()
    {
        // Character slots 1 to 4 each map to one achievement. Slot 0 is never checked.
        if (SaveManager.instance.m_playerGameData.HaveCharacter[1].Equals(true))
        {
            PlayGamesPlatform.Instance.ReportProgress("CgkIn_rq3cMfEAIQGQ", 100, (bool success) => { });
        }
        if (SaveManager.instance.m_playerGameData.HaveCharacter[2].Equals(true))
        {
            PlayGamesPlatform.Instance.ReportProgress("CgkIn_rq3cMfEAIQDA", 100, (bool success) => { });
        }
        if (SaveManager.instance.m_playerGameData.HaveCharacter[3].Equals(true))
        {
            PlayGamesPlatform.Instance.ReportProgress("CgkIn_rq3cMfEAIQCQ", 100, (bool success) => { });
        }
        if (SaveManager.instance.m_playerGameData.HaveCharacter[4].Equals(true))
        {
            PlayGamesPlatform.Instance.ReportProgress("CgkIn_rq3cMfEAIQCA", 100, (bool success) => { });
        }
    }
    public void UnlockAchievement_centering()
    {
        // Stats 5 and 6 are truncated to int before comparison. Each side has its own 300 and 800
        // tiers, so left 850 and right 400 report three achievements.
        int left = (int)SaveManager.instance.m_playerGameData.statsdata.stats[5];
        int right = (int)SaveManager.instance.m_playerGameData.statsdata.stats[6];
        if (left>=300)
        {
            PlayGamesPlatform.Instance.ReportProgress("CgkIn_rq3cMfEAIQDg", 100, (bool success) => { });
        }
        if (left >= 800)
        {
            PlayGamesPlatform.Instance.ReportProgress("CgkIn_rq3cMfEAIQFQ", 100, (bool success) => { });
        }
        if (right >= 300)
        {
            PlayGamesPlatform.Instance.ReportProgress("CgkIn_rq3cMfEAIQDQ", 100, (bool success) => { });
        }
        if (right >= 800)
        {
            PlayGamesPlatform.Instance.ReportProgress("CgkIn_rq3cMfEAIQFA", 100, (bool success) => { });
        }
    }


    public void ShowAchievementUI()
        {
            // When the player is not signed in, this authenticates first and opens the
            // achievements panel only on success. A failed attempt shows nothing.
            if (!Social.localUser.authenticated)
            {
                Social.localUser.Authenticate((bool success) => {
                    if (success)
                    {
                        Social.ShowAchievementsUI();
                    }
                });
            }
            else
            {
                Social.ShowAchievementsUI();
            }
        }


        /// <summary>

        /// gpgs Leaderboard ///

        /// </summary>




    public void ReportScore(long score, string gpgsid)
        {
            // The callback ignores the outcome, so a failed score report is dropped without
            // notice.
            PlayGamesPlatform.Instance.ReportScore(score, gpgsid, (bool success) => {
                if (success)
                {
                }
            });
        }

        public void ShowLeaderboardUI()
        {
            // Same pattern as the achievements panel. On the already-signed-in path the board is
            // opened through PlayGamesPlatform.Instance directly.
            if (!Social.localUser.authenticated)
            {
                Social.localUser.Authenticate((bool success) => {
                    if (success)
                    {
                        Social.ShowLeaderboardUI();
                    }
                });
            }
            else
            {
                PlayGamesPlatform.Instance.ShowLeaderboardUI();
            }
        }



    /// <summary>
    /// gpgs saved data ///
    /// </summary>
    Player_GameData playSavedata = new Player_GameData();
    /// <summary>
    /// Returns without saving when not signed in. The data is not kept for a later attempt.
    /// </summary>
    public void SaveToCloud(string _data, Player_GameData data)
    {
        if (checkLogin().Equals(false))
        {
            return;
        }
        Save(_data, data);
    }
    
    void Save(string _data, Player_GameData data)
    {
        
        setdebugText("Try to save data");

        onSaving = true;
        // The file name is the signed-in user's id plus "_DATA", so Save and Load address the same
        // snapshot for a given account.
        string unique = Social.localUser.id;
        string filename = string.Format("{0}_DATA", unique);
        // Kept in a field because the open callback receives only metadata.
        // OnSavedGameOpenedToSave serializes whatever this field holds when it fires.
        playSavedata = data;
        OpenSavedGame(filename, true);
    }
    void OpenSavedGame(string _filename, bool _saved)
    {
        ISavedGameClient savedGameClient = PlayGamesPlatform.Instance.SavedGame;
        // Both branches open with the same data source and conflict strategy, so conflicting
        // versions resolve to the one with the longest played time. Only the callback differs.
        if(_saved.Equals(true))
        savedGameClient.OpenWithAutomaticConflictResolution(_filename, DataSource.ReadCacheOrNetwork, ConflictResolutionStrategy.UseLongestPlaytime, OnSavedGameOpenedToSave);
        else
        savedGameClient.OpenWithAutomaticConflictResolution(_filename, DataSource.ReadCacheOrNetwork, ConflictResolutionStrategy.UseLongestPlaytime, OnSavedGameOpenedToRead);
    }
    void OnSavedGameOpenedToSave(SavedGameRequestStatus _status, ISavedGameMetadata _data)
    {
        if (_status == SavedGameRequestStatus.Success)
        {
            System.Runtime.Serialization.Formatters.Binary.BinaryFormatter bf = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();

            System.IO.MemoryStream stream = new System.IO.MemoryStream();
            // Binary-serializes the whole Player_GameData graph into memory. ToArray returns the
            // full buffer regardless of Position.
            bf.Serialize(stream, playSavedata);
            stream.Flush();
            stream.Position = 0;

            byte[] data = stream.ToArray();
            // The played time passed is the current UTC tick count as a TimeSpan. It grows with
            // each save, so under the longest-playtime strategy the latest save wins.
            SaveGame(_data, data, new TimeSpan(System.DateTime.UtcNow.Ticks));
        }
        else
        {
            Debug.Log("Fail");
            onSaving = false;

            setdebugText("Fail");
        }
    }
    void SaveGame(ISavedGameMetadata _data, byte[] _byte, TimeSpan _playTime)
    {
        ISavedGameClient savedGameClient = PlayGamesPlatform.Instance.SavedGame;
        SavedGameMetadataUpdate.Builder builder = new SavedGameMetadataUpdate.Builder();
        // The description uses local time, while the played time above uses UTC ticks.
        builder = builder.WithUpdatedPlayedTime(_playTime).WithUpdatedDescription("Saved at " + DateTime.Now);

        SavedGameMetadataUpdate updatedMetadata = builder.Build();
        savedGameClient.CommitUpdate(_data, updatedMetadata, _byte, OnSavedGameWritten);
    }
    void OnSavedGameWritten(SavedGameRequestStatus _status, ISavedGameMetadata _data)
    {
        // Cleared before the status check so that a failed commit also ends the saving state.
        onSaving = false;

        if (_status == SavedGameRequestStatus.Success)
        {
            setdebugText("save Complete");
        }
        else
        {
            setdebugText("save fail");
        }
    }
    public void LoadFromCloud()
    {
        // Runs as a coroutine so Load can wait between sign-in attempts.
        StartCoroutine(Load());
    }

    IEnumerator Load()
    {
        int loginTimer = 0;

        onLoading = true;

        // Calls LogIn and waits 2 seconds while still signed out. On the fifth failed check
        // loginTimer reaches 5 and the coroutine ends without opening the snapshot, after about 8
        // seconds of waiting.
        while (checkLogin().Equals(false))
        {
            LogIn();
            loginTimer++;
            if (loginTimer > 4)
            {
                yield break;
            }
            yield return new WaitForSeconds(2f);

        }
        setdebugText("Try to load data");

        string unique = Social.localUser.id;
        string fileName = string.Format("{0}_DATA", unique);

        OpenSavedGame(fileName, false);

    }




    /// <summary>
    /// On failure only a debug message is sent, and SaveManager is left untouched.
    /// </summary>
    void OnSavedGameOpenedToRead(SavedGameRequestStatus _status, ISavedGameMetadata _data)
    {
        if (_status == SavedGameRequestStatus.Success)
        {
            LoadGameData(_data);
        }
        else
        {
            setdebugText("fail");
        }
    }
    void LoadGameData(ISavedGameMetadata _data)
    {
        ISavedGameClient savedGameClient = PlayGamesPlatform.Instance.SavedGame;
        savedGameClient.ReadBinaryData(_data, OnSavedGameDataRead);
    }
    void OnSavedGameDataRead(SavedGameRequestStatus _status, byte[] _byte)
    {
        if (_status == SavedGameRequestStatus.Success)
        {
            // The bytes are decoded as text only for the debug output at the end of this method.
            string data = System.Text.Encoding.Default.GetString(_byte);
            System.IO.MemoryStream stream = new System.IO.MemoryStream(_byte);
            System.Runtime.Serialization.Formatters.Binary.BinaryFormatter bf = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
            stream.Seek(0, System.IO.SeekOrigin.Begin);

            setdebugText("Load 0");

            // Only SerializationException is caught. On that error the method returns before
            // loadPlayer, and playSavedata keeps its previous value.
            try
            {
                playSavedata = (Player_GameData)bf.Deserialize(stream);
            }
            catch (System.Runtime.Serialization.SerializationException)
            {
                setdebugText("Load Fail");
                return;
            }

            setdebugText("Load 1");

            // Cloud data reaches the game only through this call.
            SaveManager.instance.loadPlayer(playSavedata);

            setdebugText(data);

        }
        else
        {
            setdebugText( "Load Fail");
        }
    }



    /// <summary>
    /// The body is empty, so every status message passed here is discarded.
    /// </summary>
    void setdebugText(string text)
    {
    }

}
