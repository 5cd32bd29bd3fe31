/*
 * Keeps one persistent player save record for the whole game and moves it between a local binary
 * file and cloud storage. Awake makes the first instance the singleton, works out the save path
 * and fills the record with defaults. Start then calls loadData, which replaces those defaults
 * with the file's contents or asks GPGSManager to load from the cloud. stats_Add and other scripts
 * change the record in memory, and nothing is written until saveData runs. saveData writes the
 * file and sends the same record to the cloud.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

public class SaveManager : MonoBehaviour
{
    public static SaveManager instance = null; //자기 자신 참조할 static변수

    /// <summary>
    /// JsonUtility cannot serialize a bare top-level array, so these helpers wrap the array in an
    /// object with one items field; FromJson therefore expects text shaped like {"items":[...]}.
    /// </summary>
    public static class JsonHelper
    {
        public static T[] FromJson<T>(string json)
        {
            Wrapper<T> wrapper = UnityEngine.JsonUtility.FromJson<Wrapper<T>>(json);
            return wrapper.items;
        }

        public static string ToJson<T>(T[] array)
        {
            Wrapper<T> wrapper = new Wrapper<T>();
            wrapper.items = array;
            return UnityEngine.JsonUtility.ToJson(wrapper);
        }

        public static string ToJson<T>(T[] array, bool prettyPrint)
        {
            Wrapper<T> wrapper = new Wrapper<T>();
            wrapper.items = array;
            return UnityEngine.JsonUtility.ToJson(wrapper, prettyPrint);
        }

        [Serializable]
        private class Wrapper<T>
        {
            public T[] items;
        }
    }

    public string filepath = string.Empty;

    private string m_savefile_String = "savedata";

    public Player_GameData m_playerGameData = new Player_GameData();

    /// <summary>
    /// Length of every mission's success array; setGameData reads it during Awake.
    /// </summary>
    public int checkdataCount = 100;

    void Awake()
    {
        // A duplicate created by a later scene destroys itself before touching the path or data,
        // so the first instance and its record survive.
        if (instance != null)
        {
            Destroy(this.gameObject);
            return;
        }
        instance = this;

        filepath = pathForDucumentsFile(m_savefile_String);
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        setGameData();

        // Keeps the manager alive across scene loads, which the singleton check above relies on.
        DontDestroyOnLoad(this);
    }

    void Start()
    {
        // Runs after Awake, so a successful load overwrites the defaults set there.
        loadData();
    }

    private void setGameData()
    {
        m_playerGameData.tutorial = false;
        m_playerGameData.CoinDouble = false;
        
        m_playerGameData.RecoverLevel = 0;
        m_playerGameData.RecoverTimeLevel = 0;
        m_playerGameData.HPdownLevel = 0;
        m_playerGameData.TurboSpeedLevel = 0;
        m_playerGameData.NorTurboTimeLevel = 0;
        m_playerGameData.HaveMoney = 0;

        m_playerGameData.Selected_Ch_number = 0;

        // The loop below sizes by HaveCharacter only, so HaveMap must be at least as long.
        m_playerGameData.HaveCharacter = new bool[100];
        m_playerGameData.HaveMap = new bool[100];
        for (int i = 0; i < m_playerGameData.HaveCharacter.Length; i++)
        {
            m_playerGameData.HaveCharacter[i] = false;
            m_playerGameData.HaveMap[i] = false;
        }
        // Index 0 is owned from the start, so a new player always has one character and one map.
        m_playerGameData.HaveCharacter[0] = true;
        m_playerGameData.HaveMap[0] = true;

        m_playerGameData.Language = language.english;

        //Settingdata
        m_playerGameData.setdata = new settingData();
        m_playerGameData.setdata.MusicVolume = 1;
        m_playerGameData.setdata.SounVolume = 1;
        m_playerGameData.setdata.temp_f0 = 0;
        m_playerGameData.setdata.temp_f1 = 0;
        m_playerGameData.setdata.temp_i0 = 0;
        m_playerGameData.setdata.temp_i1 = 0;
        //Statdata
        m_playerGameData.statsdata = new statsData();
        m_playerGameData.statsdata.stats = new float[16];
        m_playerGameData.statsdata.temp_f0 = 0;
        m_playerGameData.statsdata.temp_f1 = 0;
        m_playerGameData.statsdata.temp_f2 = 0;
        m_playerGameData.statsdata.temp_f3 = 0;

        m_playerGameData.missionlevelCheck = new missionLevelCheck[15];
        for (int i = 0; i < m_playerGameData.missionlevelCheck.Length; i++)
        {
            // Each element is written through its indexer here, so every mission gets its own
            // checkdataCount-long array.
            m_playerGameData.missionlevelCheck[i].success = new bool[checkdataCount];
            for (int j = 0; j < m_playerGameData.missionlevelCheck[i].success.Length; j++)
            {
                m_playerGameData.missionlevelCheck[i].success[j] = false;
            }
        }
    }

    /// <summary>
    /// Slots 2 and 4 keep a best value and slots 1 and 3 add up the same incoming values. With
    /// stored stats[2]=50 and an incoming 70, stats[2] becomes 70 and stats[1] grows by 70. Slots 5
    /// to 14 are summed, and slots 0 and 15 are left unchanged. add_data.stats must have at least
    /// 15 entries.
    /// </summary>
    public void stats_Add(statsData add_data, int money) 
    {
        if (m_playerGameData.statsdata.stats[2] < add_data.stats[2])
        {
            m_playerGameData.statsdata.stats[2] =  add_data.stats[2];
        }
        if (m_playerGameData.statsdata.stats[4] < add_data.stats[4])
        {
            m_playerGameData.statsdata.stats[4] =  add_data.stats[4];
        }

        m_playerGameData.statsdata.stats[1] += add_data.stats[2];
        m_playerGameData.statsdata.stats[3] += add_data.stats[4];
        m_playerGameData.statsdata.stats[5] += add_data.stats[5];
        m_playerGameData.statsdata.stats[6] += add_data.stats[6];
        m_playerGameData.statsdata.stats[7] += add_data.stats[7];
        m_playerGameData.statsdata.stats[8] += add_data.stats[8];
        m_playerGameData.statsdata.stats[9] += add_data.stats[9];
        m_playerGameData.statsdata.stats[10] += add_data.stats[10];
        m_playerGameData.statsdata.stats[11] += add_data.stats[11];
        m_playerGameData.statsdata.stats[12] += add_data.stats[12];
        m_playerGameData.statsdata.stats[13] += add_data.stats[13];
        m_playerGameData.statsdata.stats[14] += add_data.stats[14];

        m_playerGameData.HaveMoney += money;
    }

    public void saveData()
    {
        BinaryFormatter bf = new BinaryFormatter();

        // FileMode.Create truncates any existing file, so each save fully replaces the previous
        // one.
        FileStream fs = new FileStream(filepath, FileMode.Create, FileAccess.Write);

        bf.Serialize(fs, m_playerGameData);
        fs.Close();

        GPGSManager.instance.SaveToCloud("saveData", m_playerGameData);
    }

    public void loadData()
    {
        // A missing file or an unreadable one falls back to the cloud, leaving the current record
        // in place until a result arrives.
        if (File.Exists(filepath))
        {
            BinaryFormatter bf = new BinaryFormatter();
            FileStream fs = new FileStream(filepath, FileMode.Open, FileAccess.Read);

            try
            {
                m_playerGameData = (Player_GameData)bf.Deserialize(fs);
            }
            catch (SerializationException)
            {
                GPGSManager.instance.LoadFromCloud();
            }
            fs.Close();
        }
        else
        {
            GPGSManager.instance.LoadFromCloud();
            return;
        }
    }
    /// <summary>
    /// Replaces the entire record rather than merging it, so any unsaved in-memory changes are
    /// dropped.
    /// </summary>
    public void loadPlayer(Player_GameData data) 
    {
        m_playerGameData = data;
    }

    void OnApplicationPause(bool pauseStatus)
    {
    }

    public string pathForDucumentsFile(string filename)
    {
        if(Application.platform == RuntimePlatform.IPhonePlayer)
        {
            // Drops the last five characters of the data path, then the last folder, and adds
            // Documents. For example, /a/b/App.app/XXXXX becomes /a/b/App.app, then /a/b, then
            // /a/b/Documents/savedata.
            string path = Application.dataPath.Substring(0, Application.dataPath.Length - 5);
            path = path.Substring(0, path.LastIndexOf('/'));
            return Path.Combine(Path.Combine(path, "Documents"), filename);
        }
        else if(Application.platform == RuntimePlatform.Android)
        {
            // On Android and other platforms the file sits in the parent folder of the chosen
            // Unity path.
            string path = Application.persistentDataPath;
            path = path.Substring(0, path.LastIndexOf('/'));
            return Path.Combine(path, filename);
        }
        else
        {
            string path = Application.dataPath;
            path = path.Substring(0, path.LastIndexOf('/'));
            return Path.Combine(path, filename);
        }
    }
}
