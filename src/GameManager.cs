/*
 * Runs one lane-based runner game: it pools players, map chunks, roads and item triggers, then
 * turns device tilt or arrow keys plus wind into a player state that sets map speed, animation,
 * turbo and stop or drop timers. Awake keeps one instance and loads the UI scene, Start builds the
 * pools, and gameStart resets per-run stats before reStart starts the per-frame coroutines. Those
 * coroutines share m_playEnd and each exits once it turns true. m_StatsData.stats is the shared
 * scoreboard (index 2 distance, 4 turbo distance, 5 and 6 finished stop gauges, 7 to 14 item
 * counters). gameEnd writes the run to SaveManager, then player_down plays the fall and offers a
 * revive or the scoreboard.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameManager : MonoBehaviour {
    #region 싱글톤
    /// <summary>
    /// Set by the first Awake. Any later GameManager destroys its own GameObject instead.
    /// </summary>
    public static GameManager instance = null;
    #endregion

    /// <summary>
    /// Sideways-move flags, set through mapx_pos from junction_pass and cleared by lineMoveStop.
    /// CheckGameState clears the opposite flag each frame, so only one of them drives m_mapSpeedx.
    /// </summary>
    public bool mapX_L;
    public bool mapX_R;

    #region player
    public GameData m_GameData;
    /// <summary>
    /// Current HP. show_dist drains it every frame at m_HPdownSpeed per second, and item_heartup
    /// caps it at m_playHeart_base. CheckGameState ends the run once it drops below 0.
    /// </summary>
    public float m_playHeart = 100f;
    /// <summary>
    /// Full HP. revive_ready refills to it, and it is the divisor for every heart gauge ratio.
    /// </summary>
    private float m_playHeart_base = 100f;
    public CameraManager m_cameraMgr;

    /// <summary>
    /// Guard so only one hpWarningSound_resume runs at a time.
    /// </summary>
    private bool m_hpWarningSoundOn;

    /// <summary>
    /// Set by Pause. While true, wind_check and the mobile branch of player_rotate skip their work.
    /// </summary>
    private bool m_pause;

    /// <summary>
    /// Lane held before the latest lineCheck call; preplayLine returns it.
    /// </summary>
    private play_line m_preplayLine = play_line.center;
    private play_line m_playLine = play_line.center;

    /// <summary>
    /// Camera position captured at the end of Start; revive_ready puts the main camera back here.
    /// </summary>
    public Vector3 m_originCameraPosition;

    /// <summary>
    /// State chosen from the tilt angle this frame. It also picks the thresholds that
    /// CheckGameState uses on the next frame.
    /// </summary>
    private play_state m_playerState;           // 현재 상태
    /// <summary>
    /// State at the end of the previous CheckGameState frame. Comparing it with the current state
    /// plays the stop sound only on entry into a stop state.
    /// </summary>
    private play_state m_playerPreState;


    /// <summary>
    /// Limit for m_gameAngle in player_rotate and the outer edge of the stop bands in
    /// CheckGameState.
    /// </summary>
    private int m_MaxTiltAngle = 10;                       // 최대 회전 가능 각도
    /// <summary>
    /// Scales the filtered mobile tilt into degrees. weather_check overwrites it with values from
    /// 30 to 35.
    /// </summary>
    private float m_sensitive = 20;                        // 기울기 민감도

    /// <summary>
    /// True from a lineCheck call until lineMoveStop. While true, CheckGameState does not call
    /// lineCheck again, and junction_pass passes without changing anything.
    /// </summary>
    public bool m_lineMoveOn = false;

    /// <summary>
    /// One instance per player prefab. PlayerSetting and player_OnOff keep only the selected one
    /// visible.
    /// </summary>
    private GameObject[] m_Player;

    private Animator m_animator;

    /// <summary>
    /// Spawn position saved by PlayerSetting; revive_ready moves the player back to it.
    /// </summary>
    private Vector3 m_originPosition;
    private Transform m_objTransform;

    public Transform m_TrPlayerStart;
    #endregion

    #region map
    /// <summary>
    /// Chunk pools per map. Slot 0 of each obj array is never filled, because prefab 0 goes into
    /// m_StartingMap, so every loop over a pool starts at 1.
    /// </summary>
    private ObjectList[] m_MapList;
    /// <summary>
    /// Road variants per map; MapRoadReset keeps exactly one of them active.
    /// </summary>
    private ObjectList[] m_MapRoadList;
    /// <summary>
    /// One pool per m_itemList entry, indexed by a play_item cast to int in triggerCreateTimer.
    /// Pool 0 holds 20 copies and every other pool holds 5.
    /// </summary>
    private ObjectList[] m_triggerList;

    /// <summary>
    /// Base speed given to mapSpeed_set. Turbo multiplies it by m_turboSpeed, and the slow states
    /// halve it.
    /// </summary>
    public float m_mapSpeedNormal = 1f;

    /// <summary>
    /// Start piece of each map, placed at m_TrMapSet by MapReset.
    /// </summary>
    private GameObject[] m_StartingMap;
    public GameObject m_title;
    public Transform m_TrTriggerEnd;
    public Transform m_TrMapStart;
    public Transform m_TrMapEnd;
    public Transform m_TrMapSet;
    public Transform m_TrMapSet_1;
    #endregion

    #region Text

    private string m_strMeter = "m";
    public statsData m_StatsData;

    #endregion

    #region Game Play Value
    /// <summary>
    /// False until readyGO has counted 2 seconds. It gates turboOn and player_rotate.
    /// </summary>
    private bool m_readyGo = false;
    public float m_readyGoTime = 0f;

    /// <summary>
    /// Run-over flag. Every run coroutine exits when it is true, while player_down runs only as
    /// long as it stays true.
    /// </summary>
    private bool m_playEnd;
    /// <summary>
    /// Set by junction_pass when the player is not in an allowed state. CheckGameState then holds
    /// the stop pose at zero speed, and stopOff clears it 0.1 s after a later pass.
    /// </summary>
    private bool m_bStop = false;

    /// <summary>
    /// Coins collected this run. gameEnd saves them, and item_money adds 1 or 2 per coin.
    /// </summary>
    public int m_haveMoney = 0;
    // The negated totals that this run's last death added to the save. A death after a revive adds
    // these first, so the save counts the run once.
    private statsData m_addedStats;
    /// <summary>
    /// Money that the last gameEnd of this run added to the save. The next gameEnd subtracts it
    /// first.
    /// </summary>
    private int m_addedMoney = 0;

    #endregion

    #region 각도
    /// <summary>
    /// Filtered tilt before scaling, used on mobile only. m_preangle holds the previous frame's
    /// value for the filter.
    /// </summary>
    private float m_angle;                      // 기본 값
    private float m_preangle;
    /// <summary>
    /// Final tilt in degrees, wind included, that CheckGameState sorts into center, slow or stop
    /// bands.
    /// </summary>
    private float m_gameAngle;                  // 바람 영향 값
    /// <summary>
    /// Keyboard tilt built up by the arrow keys, kept within ±10.
    /// </summary>
    private float m_rotate;                     // 무빙 시 스무스 회전

    /// <summary>
    /// Forward speed, already multiplied by m_weatherSpeed in mapSpeed_set. m_mapSpeedx is the
    /// signed sideways speed, positive while moving left.
    /// </summary>
    public float m_mapSpeed;
    public float m_mapSpeedx;

    /// <summary>
    /// Yaw in degrees. It steps 3 per frame toward ±45 during a sideways move and back toward 0
    /// otherwise.
    /// </summary>
    public float m_playRotY = 0f;               // 이동시 y회전각
    #endregion


    // Revive
    private int m_reviveCount = 0;
    /// <summary>
    /// Becomes true in show_dist once the run's distance passes 5. player_down offers a revive only
    /// then.
    /// </summary>
    public bool m_reviveOn = false;

    #region 바람
    private WindManager m_windMgr;
    /// <summary>
    /// Limit for the wind value read from WindManager, so wind alone can push the tilt past
    /// m_MaxTiltAngle.
    /// </summary>
    public float m_maxWind = 16.5f;
    [Range(-16f, 16f)]
    public float m_wind = 0f;
    /// <summary>
    /// Seconds since the last windPow(false) call in wind_Timer.
    /// </summary>
    private float m_windTime = 0f;
    #endregion

    #region 날씨
    public weather m_weather;

    /// <summary>
    /// Weather visuals: index 0 for sunny and rolls 5 and 6, index 1 for rolls 1 and 2, index 2 for
    /// rolls 3 and 4. weatherObj_check keeps exactly one of them active.
    /// </summary>
    public GameObject[] m_ObjWeather = new GameObject[3];

    /// <summary>
    /// Particle counts sent with m_weatherParticleTime as an object[] {count, time} through
    /// SendMessage("WeatherStart").
    /// </summary>
    public int m_weatherParticleSmall = 100;
    public int m_weatherParticleLarge = 200;
    public int m_weatherParticleTime = 50;
    private float m_weatherTime = 0;
    /// <summary>
    /// Seconds until the next roll: 10 for sunny and rolls 5 and 6, 30 for rolls 1 to 4.
    /// </summary>
    private float m_weatherChangeTime = 10;
    /// <summary>
    /// Speed factor for the current weather. It is applied in mapSpeed_set and again in the
    /// sideways speed, distance and turbo-distance sums.
    /// </summary>
    private float m_weatherSpeed = 1f;
    #endregion

    #region stop&drop
    /// <summary>
    /// True while stopLeft_check or stopRight_check runs. Clearing a flag ends that coroutine on
    /// its next frame.
    /// </summary>
    private bool m_bstopLeft = false;
    private bool m_bstopRight = false;
    /// <summary>
    /// Shared by both stop gauges. Each gauge resets it to 0 when it starts.
    /// </summary>
    private float m_stopTimer = 0f;
    /// <summary>
    /// Seconds a stop pose must be held to fill its gauge.
    /// </summary>
    public float m_stopTimeOrigin = 3f;
    /// <summary>
    /// Seconds the tilt must stay near its limit before the player drops out.
    /// </summary>
    private float m_droptime = 2f;
    /// <summary>
    /// Set by DropCheck when a drop ends the run. It picks the falling animation in player_down and
    /// is cleared in reStart.
    /// </summary>
    private bool m_bdrop = false;
    public float m_dropTimer = 0f;
    #endregion

    #region 부스트
    public bool m_turboOn = false;
    /// <summary>
    /// Turbo multiplier, recomputed in gameStart as 1.5 + 0.1 × TurboSpeedLevel; level 3 gives 1.8.
    /// </summary>
    public float m_turboSpeed = 1.5f;
    /// <summary>
    /// Seconds of turbo left. turboGage_check drains it, and it is capped at m_turboGageBase (10).
    /// </summary>
    public float m_turboGage = 10f;
    private float m_turboGageBase = 10f;
    /// <summary>
    /// Turbo lock from item_NorTurbo, with its remaining time in m_itemNorTurbotime. turboOn
    /// refuses to start turbo while it is set.
    /// </summary>
    private bool m_itemNorTurbo = false;
    private float m_itemNorTurbotime = 0f;
    /// <summary>
    /// Guard so only one turboSound_resume runs at a time.
    /// </summary>
    private bool m_turboSoundOn = false;
    #endregion

    #region 폭탄
    /// <summary>
    /// True while itemHPdownSlowTime runs. m_HPdownSpeed is the drain per second: 1 normally, 0.1
    /// under the item.
    /// </summary>
    private bool m_bHPdownSpeed = false;
    public float m_HPdownSpeed = 1f;
    private float m_HPdownSpeedtime = 10f;
    #endregion

    #region item-wind
    /// <summary>
    /// Item-wind duration. The three arrays below are parallel per item slot 0 to 2, and wind_check
    /// passes the on flag and direction of each slot to WindManager every frame.
    /// </summary>
    public float m_itemWind_Time = 6f;
    public float[] m_itemWindTimer = new float[3];
    public bool[] m_itemWindOn = new bool[3];
    public bool[] m_itemWindRight = new bool[3];
    #endregion

    #region trigger
    /// <summary>
    /// Trigger spawn points per lane, with their starting positions saved in Start so
    /// TriggerSetting can move them back.
    /// </summary>
    public Transform[] m_TrTriggerStart = new Transform[3];
    public Vector3[] m_TrTriggerStartOrigin = new Vector3[3];
    /// <summary>
    /// Per-lane spawn switch read by triggerCreateTimer; triggerCreate sets it.
    /// </summary>
    public bool[] m_btriggerCreate = new bool[3];
    /// <summary>
    /// Run distance (stats[2]) at the lane's last spawn. The next interval is measured from here.
    /// </summary>
    private float[] m_beforeDist = new float[3];
    /// <summary>
    /// Lane copy of a pattern: index % 3 chooses the L, C or R list in triggerPattern_Setting.
    /// </summary>
    public triggerPattern[] m_triggerPattern = new triggerPattern[3];
    #endregion

    #region Light
     public Light m_light;
    public Color[] m_lightColorList;
    /// <summary>
    /// Seconds since the last light color change; light_change rolls a new color after 10.
    /// </summary>
    public float m_lightTimer;
    #endregion

    /// <summary>
    /// Keeps only the first GameManager. Only that first instance loads the UI scene additively, so
    /// the scene is loaded once.
    /// </summary>
    private void Awake() {
        if (instance != null) {
            Destroy(this.gameObject);
        }
        else {   // 맨 처음 한번만
            instance = this;
            SceneManager.LoadScene("scene_ui", LoadSceneMode.Additive); // 게임매니저 준비되면 ui매니저 씬 불러옴
        }
    }
    void Start() {
        // Keeps the screen on and enables the gyro that player_rotate reads.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        Input.gyro.enabled = true;

        m_windMgr = this.GetComponent<WindManager>();

        m_GameData = this.GetComponent<GameData>();

        // Builds the player pool, one hidden instance per prefab.
        m_Player = new GameObject[m_GameData.m_PlayerPrefabList.Length];
        for(int i = 0; i< m_Player.Length; i++) {
            m_Player[i] = Instantiate(m_GameData.m_PlayerPrefabList[i]);
            m_Player[i].SetActive(false);
        }

        m_triggerList = new ObjectList[m_GameData.m_itemList.Length];
        for (int i = 0; i < m_GameData.m_itemList.Length; i++) {
            if(i == 0) {
                // Pool 0 gets 20 copies and every other item gets 5. triggerCreateTimer skips a
                // spawn when every copy of that item is active.
                m_triggerList[i].obj = new GameObject[20];
            }
            else {
                m_triggerList[i].obj = new GameObject[5];
            }
            for (int j = 0; j < m_triggerList[i].obj.Length; j++) {
                m_triggerList[i].obj[j] = Instantiate(m_GameData.m_itemList[i]);
                m_triggerList[i].obj[j].SetActive(false);
            }
        }

        // Saves each lane's spawn position before TriggerSetting can move the spawn points.
        for(int i = 0; i< m_TrTriggerStart.Length; i++) {
            m_TrTriggerStartOrigin[i] = m_TrTriggerStart[i].position;
        }

        // 게임셋팅 플레이어번호 가져오기
        m_GameData.m_PlayerNumber = SaveManager.instance.m_playerGameData.Selected_Ch_number;
        // PlayerSetting reads m_PlayerNumber, so the selected character must be copied from the
        // save first.
        PlayerSetting(); // 플레이어 선택.

        // 게임셋팅 트리거 가져오기
        TriggerSetting();

        // 게임셋팅 날씨 가져오기
        weatherObj_check(0);
        
        // 게임셋팅 맵 가져오기
        MapSetting();     // 맵셋팅
        // MapReset and MapRoadReset read the pools that MapSetting just built, and both start with
        // map 0.
        MapReset(0);      // 맵리셋
        MapRoadReset(0);  // 맵로드

        // 카메라 위치 저장
        m_originCameraPosition = m_cameraMgr.Maincamera_position();

        // 아이템 리셋
        item_Reset();
    }

    public void titleOff() {
        m_title.SetActive(false);
    }


    /// <summary>
    /// Instantiates every map and road prefab once. For each map, prefab 0 becomes the start piece
    /// and is left active until MapReset; prefabs 1 and up become hidden chunks named "map_i-j".
    /// Every road variant is made hidden at the origin and named "mapRoad" plus "i-j".
    /// </summary>
    public void MapSetting() {
        m_MapList = null;
        m_MapList = new ObjectList[m_GameData.m_mapList.Length];
        m_StartingMap = new GameObject[m_GameData.m_mapList.Length];
        for (int i = 0; i < m_MapList.Length; i++) {
            m_MapList[i].obj = new GameObject[m_GameData.m_mapList[i].obj.Length];
            m_StartingMap[i] = Instantiate(m_GameData.m_mapList[i].obj[0]);
            for (int j = 1; j < m_MapList[i].obj.Length; j++) {
                m_MapList[i].obj[j] = Instantiate(m_GameData.m_mapList[i].obj[j]);
                m_MapList[i].obj[j].SetActive(false);
                m_MapList[i].obj[j].name = "map_" + i.ToString() + "-" + j.ToString();
            }
        }
        m_MapRoadList = null;
        m_MapRoadList = new ObjectList[m_GameData.m_mapRoadList.Length];
        for (int i = 0; i < m_MapRoadList.Length; i++) {
            m_MapRoadList[i].obj = new GameObject[m_GameData.m_mapRoadList[i].obj.Length];
            for (int j = 0; j < m_MapRoadList[i].obj.Length; j++) {
                m_MapRoadList[i].obj[j] = Instantiate(m_GameData.m_mapRoadList[i].obj[j], new Vector3(0, 0, 0), Quaternion.Euler(0, 0, 0));
                m_MapRoadList[i].obj[j].SetActive(false);
                m_MapRoadList[i].obj[j].name = "mapRoad" + i.ToString() + "-" + j.ToString();
            }
        }
    }

    /// <summary>
    /// Puts m_TrMapStart back to x = 0, keeping its y and z, then rebuilds the chunks and road for
    /// the given map.
    /// </summary>
    public void map_Reset(int index) {
        m_TrMapStart.position = new Vector3(0, m_TrMapStart.position.y, m_TrMapStart.position.z);
        MapReset(index);
        MapRoadReset(index);
    }

    /// <summary>
    /// Hides the start pieces and chunks of every map. It then places the chosen map's start piece
    /// at m_TrMapSet, one random chunk at m_TrMapSet_1, and one more through MapAdd at
    /// m_TrMapStart. Random.Range with int bounds excludes the top, so a pool of 4 slots picks from
    /// 1 to 3.
    /// </summary>
    public void MapReset(int index) {
        // 전부 false unload
        for (int i = 0; i < m_MapList.Length; i++) {
            m_StartingMap[i].SetActive(false);
            for (int j = 1; j < m_MapList[i].obj.Length; j++) {
                m_MapList[i].obj[j].SetActive(false);
            }
        }

        // 시작맵 위치 조정
        m_StartingMap[index].transform.position = m_TrMapSet.position;
        m_StartingMap[index].SetActive(true);

        // 시작맵 뒤에서 부터
        int i_ranMap = Random.Range(1, m_MapList[index].obj.Length);
        if (m_MapList[index].obj[i_ranMap].activeSelf.Equals(false)) {
            m_MapList[index].obj[i_ranMap].transform.position = m_TrMapSet_1.position;
            m_MapList[index].obj[i_ranMap].SetActive(true);
        }
        MapAdd(index);
    }
    
    /// <summary>
    /// Picks random chunk slots from 1 upward until it finds an inactive one, then shows it at
    /// m_TrMapStart. It needs at least one inactive chunk in that map's pool, or the loop never
    /// ends.
    /// </summary>
    public void MapAdd(int index) {
        while (true) {
            int i_ranMap = Random.Range(1, m_MapList[index].obj.Length);
            if (m_MapList[index].obj[i_ranMap].activeSelf.Equals(false)) {
                m_MapList[index].obj[i_ranMap].transform.position = m_TrMapStart.position;
                m_MapList[index].obj[i_ranMap].SetActive(true);
                break;
            }
        }
    }

    /// <summary>
    /// Adds one chunk from the map now in play (m_PlayMapNumber).
    /// </summary>
    public void nextMapPositionSet() {
        MapAdd(m_GameData.m_PlayMapNumber);
    }

    /// <summary>
    /// Hides every road variant of the map, shows one random variant at the origin, then resets
    /// MapManager.
    /// </summary>
    public void MapRoadReset(int index) {
        for (int i = 0; i < m_MapRoadList[index].obj.Length; i++) {
            m_MapRoadList[index].obj[i].SetActive(false);
        }
        int i_ranMap = Random.Range(0, m_MapRoadList[index].obj.Length);
        m_MapRoadList[index].obj[i_ranMap].transform.position = new Vector3(0, 0, 0);
        m_MapRoadList[index].obj[i_ranMap].SetActive(true);
        MapManager.instance.map_reset();
    }

    #region player
    /// <summary>
    /// Hides every pooled player and moves the selected one to m_TrPlayerStart. It caches that
    /// player's transform, start position and child Animator for the rest of the class. The player
    /// stays hidden until player_OnOff(true) in reStart.
    /// </summary>
    public void PlayerSetting() {
        for (int i = 0; i < m_Player.Length; i++) {
            m_Player[i].SetActive(false);
        }

        m_Player[m_GameData.m_PlayerNumber].transform.position = m_TrPlayerStart.position;

        m_objTransform =  m_Player[m_GameData.m_PlayerNumber].GetComponent<Transform>();
        m_originPosition = m_objTransform.position;

        m_objTransform.rotation = Quaternion.Euler(0, 0, 0);
        m_animator = m_Player[m_GameData.m_PlayerNumber].GetComponentInChildren<Animator>();
    }
    #endregion

    #region trigger

    /// <summary>
    /// Hides every spawned trigger, rolls a new pattern for each lane with its distance marker back
    /// at 0, and returns the spawn points to their saved positions.
    /// </summary>
    public void TriggerSetting() {

        for (int j = 0; j < m_GameData.m_itemList.Length; j++) {
            for (int k = 0; k < m_triggerList[j].obj.Length; k++) {
                m_triggerList[j].obj[k].SetActive(false);
            }
        }

        for (int i = 0; i < m_triggerPattern.Length; i++) {
            m_beforeDist[i] = 0f;
            triggerPattern_Setting(i);
        }

        for(int i = 0; i < m_TrTriggerStart.Length; i++) {
            m_TrTriggerStart[i].position = m_TrTriggerStartOrigin[i];
        }
    }

    /// <summary>
    /// Copies a random pattern into lane index. Lanes 0, 1 and 2 draw from the L, C and R lists, so
    /// lane 4 would draw from C again. The item and interval arrays are copied entry by entry into
    /// new arrays, so the lane never shares arrays with m_GameData. patternSize sets the copy
    /// length, so the source arrays need at least that many entries.
    /// </summary>
    public void triggerPattern_Setting(int index) {
        int i_ran;
        if (index % 3 == 0) {
            i_ran = Random.Range(0, m_GameData.m_PatternList_L.Length);
            m_triggerPattern[index].patternSize = m_GameData.m_PatternList_L[i_ran].patternSize;
            m_triggerPattern[index].item = new play_item[m_triggerPattern[index].patternSize];
            m_triggerPattern[index].interval = new float[m_triggerPattern[index].patternSize];
            for (int j = 0; j < m_triggerPattern[index].patternSize; j++) {
                m_triggerPattern[index].item[j] = m_GameData.m_PatternList_L[i_ran].item[j];
                m_triggerPattern[index].interval[j] = m_GameData.m_PatternList_L[i_ran].interval[j];
            }
        }
        else if (index % 3 == 1) {
            i_ran = Random.Range(0, m_GameData.m_PatternList_C.Length);
            m_triggerPattern[index].patternSize = m_GameData.m_PatternList_C[i_ran].patternSize;
            m_triggerPattern[index].item = new play_item[m_triggerPattern[index].patternSize];
            m_triggerPattern[index].interval = new float[m_triggerPattern[index].patternSize];
            for (int j = 0; j < m_triggerPattern[index].patternSize; j++) {
                m_triggerPattern[index].item[j] = m_GameData.m_PatternList_C[i_ran].item[j];
                m_triggerPattern[index].interval[j] = m_GameData.m_PatternList_C[i_ran].interval[j];
            }
        }
        else {
            i_ran = Random.Range(0, m_GameData.m_PatternList_R.Length);
            m_triggerPattern[index].patternSize = m_GameData.m_PatternList_R[i_ran].patternSize;
            m_triggerPattern[index].item = new play_item[m_triggerPattern[index].patternSize];
            m_triggerPattern[index].interval = new float[m_triggerPattern[index].patternSize];
            for (int j = 0; j < m_triggerPattern[index].patternSize; j++) {
                m_triggerPattern[index].item[j] = m_GameData.m_PatternList_R[i_ran].item[j];
                m_triggerPattern[index].interval[j] = m_GameData.m_PatternList_R[i_ran].interval[j];
            }
        }
    }
    #endregion

    #region game flow Check
    /// <summary>
    /// Starts a fresh run. It makes a new 16-slot stats array, zeroes money and revives, and clears
    /// m_addedStats so the first death of this run subtracts nothing. It then resets the weather
    /// object, starts the ready countdown and calls reStart.
    /// </summary>
    public void gameStart() {
        m_playEnd = false;
        m_reviveCount = 0;
        m_reviveOn = false;
        m_StatsData = new statsData();
        m_StatsData.stats = new float[16];
        m_haveMoney = 0;
        m_addedStats = null;
        // With TurboSpeedLevel 2 this gives 1.7.
        m_turboSpeed = 1.5f + SaveManager.instance.m_playerGameData.TurboSpeedLevel * 0.1f;
        weatherObj_check(0);

        StartCoroutine(readyGO());
        reStart();
    }

    /// <summary>
    /// Clears lane, sideways, turbo, drop and wind state, refills HP and turbo through
    /// revive_ready, shows the player, resets items and turns every trigger lane off. It then
    /// starts the per-frame coroutines. Those exit only when m_playEnd is true, so a call while
    /// they are still running starts second copies of each.
    /// </summary>
    public void reStart() {
        m_preplayLine = play_line.center;
        m_playLine = play_line.center;

        m_playEnd = false;
        m_bStop = false;
        m_bdrop = false;
        mapX_L = false;
        mapX_R = false;
        m_turboOn = false;
        m_itemNorTurbo = false;
        m_itemNorTurbotime = 0f;
        m_dropTimer = 0f;
        m_lineMoveOn = false;
        m_mapSpeed = 1f;
        m_gameAngle = 0f;
        m_preangle = 0f;
        m_wind = 0f;
        m_rotate = 0f;
        // Must run with the other wind resets before wind_check reads the wind again.
        m_windMgr.ResetWind();

        revive_ready();
        player_OnOff(true);

        item_Reset();

        // Every lane starts switched off; spawning waits until triggerCreate(true, lane) is
        // called.
        for (int i = 0; i < m_btriggerCreate.Length; i++) {
            triggerCreate(false, i);
        }

        // Stops sound 21, the one weather_check plays for rolls 1 and 2.
        SoundManager_wire.instance.StopSound(21);

        StartCoroutine(CheckGameState());
        StartCoroutine(PlayerRotate());
        StartCoroutine(show_dist());
        StartCoroutine(wind_check());
        StartCoroutine(wind_Timer());
        StartCoroutine(triggerCreateTimer());
        StartCoroutine(weather_check());
        StartCoroutine(light_change());

        // DontRequireReceiver lets a player without an effect_reset handler pass silently.
        m_Player[m_GameData.m_PlayerNumber].SendMessage("effect_reset", SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// Refills HP and turbo, rerolls trigger patterns and clears spawned triggers, resets the
    /// in-game UI and both gauges, and puts the player and camera back at their saved positions.
    /// </summary>
    public void revive_ready() {
        m_playHeart = m_playHeart_base;
        m_turboGage = m_turboGageBase;

        TriggerSetting();

        UIManager.instance.reStart_inGameUI();

        // Always 1 here, since HP was just refilled.
        float t_rate = m_playHeart / m_playHeart_base;
        UIManager.instance.heartgagefill(t_rate);
        UIManager.instance.turbogagefill(m_turboGage / m_turboGageBase);

        m_objTransform.rotation = Quaternion.Euler(0, 0, 0);
        m_objTransform.position = m_originPosition;
        Camera.main.transform.position = new Vector3(m_originCameraPosition.x, m_originCameraPosition.y, m_originCameraPosition.z);
    }

    /// <summary>
    /// Results are added and saved before the death animation runs. A later death in the same run
    /// replaces what this one added.
    /// </summary>
    public void gameEnd(bool isDown = false) {

        // Stops the map. turboOn(false) returns early before readyGO finishes, so in that window
        // it leaves m_turboOn as it was.
        m_mapSpeed = 0;
        m_mapSpeedx = 0;
        turboOn(false);
        UIManager.instance.playEnd_UI_Setting();
        m_playEnd = true;


        if (m_addedStats != null) {
            // Example: the first death saves distance 120 and 7 coins and keeps -120 and 7. After
            // a revive, a death at distance 200 with 10 coins first adds -120 and -7, then +200
            // and +10, so the save gains 200 and 10 in total.
            SaveManager.instance.stats_Add(m_addedStats, -m_addedMoney);
        }
        SaveManager.instance.stats_Add(m_StatsData, m_haveMoney);
        m_addedStats = new statsData();
        // The negated copy is taken now because later frames keep changing m_StatsData.stats.
        m_addedStats.stats = new float[m_StatsData.stats.Length];
        for (int i = 0; i < m_StatsData.stats.Length; i++) {
            m_addedStats.stats[i] = -m_StatsData.stats[i];
        }
        m_addedMoney = m_haveMoney;
        SaveManager.instance.saveData();


        // player_down loops only while m_playEnd is true, so the flag must be set above before it
        // starts.
        StartCoroutine(player_down(isDown));

        // Character 4 uses its own sound numbers here, as in the stop and turbo sounds.
        if (m_GameData.m_PlayerNumber == 4) {
            SoundManager_wire.instance.PlaySound(6);
        }
        else {
            SoundManager_wire.instance.PlaySound(4);
        }
    }

    /// <summary>
    /// Ends play without saving or the fall animation. It stops the map, hides the warnings and
    /// sets m_playEnd so the run coroutines exit.
    /// </summary>
    public void game_UI_End() {
        m_mapSpeed = 0;
        m_mapSpeedx = 0;
        UIManager.instance.Warning_OnOff(false);
        UIManager.instance.TurboText_OnOff(false);
        m_playEnd = true;
        animator_check(true, false, false, false, false);
    }

    /// <summary>
    /// Shows the ready UI for a little over 2 seconds of scaled time, then sets m_readyGo. If the
    /// run ends first, it resets the timer and leaves m_readyGo false.
    /// </summary>
    IEnumerator readyGO() {
        m_readyGo = false;
        UIManager.instance.ReadyGo_OnOff(true);
        while (true) {
            if (m_playEnd.Equals(true)) {
                m_readyGoTime = 0f;
                break;
            }
            m_readyGoTime += Time.deltaTime;
            if (m_readyGoTime > 2f) {
                m_readyGoTime = 0f;
                m_readyGo = true;
                UIManager.instance.ReadyGo_OnOff(false);
                break;
            }
            yield return null;
        }
    }
    #endregion

    #region player_move

    /// <summary>
    /// Runs once per frame until the run ends. It first handles any sideways move, then sorts
    /// m_gameAngle into center, slow or stop bands. The bands depend on the previous state: from
    /// center, slow starts at 3.2 and stop at 6.2; from slow, the return to center waits for 2.8;
    /// from stop, stop holds down to 5.8. So 3.0 stays center from center but stays slow from slow.
    /// </summary>
    IEnumerator CheckGameState() {

        while (true) {
            if (m_playEnd.Equals(true)) {
                break;
            }

            // During a sideways move the angle is forced to 0, so the player counts as centered
            // and tilt is ignored.
            float t_playerLocalEulerAngles = m_gameAngle;

            if (mapX_L.Equals(true)) {
                mapX_R = false;
                t_playerLocalEulerAngles = 0f;
                m_mapSpeedx = 1f * m_mapSpeed * m_weatherSpeed;
                // 3 degrees per frame, so a full 45-degree turn takes 15 frames.
                m_playRotY -= 3f; if (m_playRotY < -45f) {
                    m_playRotY = -45f;
                }

                // lineCheck sets m_lineMoveOn, so the lane changes once per sideways move and not
                // once per frame.
                if (m_lineMoveOn.Equals(false)) {
                    lineCheck_L();
                }
                DropCheck(false);

            }
            else if (mapX_R.Equals(true)) {
                mapX_L = false;
                t_playerLocalEulerAngles = 0f;
                m_mapSpeedx = -1f * m_mapSpeed * m_weatherSpeed;
                m_playRotY += 3f; if (m_playRotY > 45f) {
                    m_playRotY = 45f;
                }


                if (m_lineMoveOn.Equals(false)) {
                    lineCheck_R();
                }
                DropCheck(false);
            }
            else if (m_lineMoveOn.Equals(false)) {
                // No sideways move: speed goes to zero and the yaw steps back toward 0 by 3 per
                // frame.
                m_mapSpeedx = 0f;
                if (m_playRotY > 0f) {
                    m_playRotY -= 3f;
                }
                else if (m_playRotY < 0f) {
                    m_playRotY += 3f;
                }
                else {
                    m_playRotY = 0f;
                }
            }

            float t_lowset;
            float t_highset;
            

            if (m_playerState == play_state.stopL || m_playerState == play_state.stopR) {
                t_lowset = 2.8f;
                t_highset = 5.8f;
            }
            else if (m_playerState == play_state.slowL || m_playerState == play_state.slowR) {
                t_lowset = 2.8f;
                t_highset = 6.2f;
            }
            else {
                t_lowset = 3.2f;
                t_highset = 6.2f;
            }

            if (t_playerLocalEulerAngles < t_lowset && t_playerLocalEulerAngles > -t_lowset) { //// center ////
                m_playerState = play_state.center;

                // The turbo-freeze overlay clears only when the player is not moving sideways and
                // turbo is left.
                if (mapX_L.Equals(false) && mapX_R.Equals(false) && m_turboGage > 0f) {
                    UIManager.instance.turboFreeze_OnOff(false);
                }
                // Turbo applies only while centered and not moving sideways. turboGage_check then
                // drains it every frame.
                if (m_turboOn.Equals(true) && m_mapSpeedx == 0f) {
                    mapSpeed_set(m_mapSpeedNormal * m_turboSpeed);
                    animator_check(true, false, false, true, false);
                    turboGage_check();
                    UIManager.instance.TurboText_OnOff(true);

                    if(m_turboSoundOn.Equals(false)) {
                        m_turboSoundOn = true;
                        StartCoroutine(turboSound_resume());
                    }

                }
                else {
                    mapSpeed_set(m_mapSpeedNormal);
                    animator_check(true, false, false, false, false);
                    UIManager.instance.TurboText_OnOff(false);
                }
                stopcheckOff();
                DropCheck(false);
            }
            else if (t_playerLocalEulerAngles >= t_lowset && t_playerLocalEulerAngles < t_highset) { //// slow left ////
                UIManager.instance.turboFreeze_OnOff(true);
                m_playerState = play_state.slowL;
                animator_check(false, false, false, false, false);
                // The first call sets the animator to normal speed. The second, with slow true,
                // halves only m_mapSpeed. With weather speed 0.97 the animator runs at 0.97 and
                // the map at 0.485.
                mapSpeed_set(m_mapSpeedNormal);
                mapSpeed_set(m_mapSpeedNormal * 0.5f, true);
                stopcheckOff();
                DropCheck(false);
            }
            else if (t_playerLocalEulerAngles <= -t_lowset && t_playerLocalEulerAngles > -t_highset) {//// slow right ////
                UIManager.instance.turboFreeze_OnOff(true);
                m_playerState = play_state.slowR;
                animator_check(false, true, false, false, false);
                mapSpeed_set(m_mapSpeedNormal);
                mapSpeed_set(m_mapSpeedNormal * 0.5f, true);
                stopcheckOff();
                DropCheck(false);
            }
            else if (t_playerLocalEulerAngles >= t_highset && t_playerLocalEulerAngles <= m_MaxTiltAngle) { //// stop left ////
                UIManager.instance.turboFreeze_OnOff(true);
                m_playerState = play_state.stopL;

                if (m_playerState != m_playerPreState) {
                    if (m_GameData.m_PlayerNumber == 4) {
                        SoundManager_wire.instance.PlaySound(5);
                    }
                    else {
                        SoundManager_wire.instance.PlaySound(3);
                    }
                }

                animator_check(false, false, true, false, false);
                // Stops the map but leaves the animator speed from the last non-slow call.
                mapSpeed_set(0, true);
                // The stop gauge starts once per stop and not during a junction stop.
                if (m_bstopLeft.Equals(false) && m_bStop.Equals(false)) {
                    StartCoroutine(stopLeft_check());
                }
                // With m_MaxTiltAngle 10, a tilt above 8.5 cancels the stop gauge and counts
                // toward a drop instead.
                if (t_playerLocalEulerAngles > m_MaxTiltAngle - 1.5f) {
                    m_bstopLeft = false;
                    DropCheck(true);
                    stopcheckOff();
                }
                else {
                    DropCheck(false);
                }
            }
            else if (t_playerLocalEulerAngles <= -t_highset && t_playerLocalEulerAngles >= -m_MaxTiltAngle) {//// stop right ////
                UIManager.instance.turboFreeze_OnOff(true);
                m_playerState = play_state.stopR;

                if (m_playerState != m_playerPreState) {
                    if (m_GameData.m_PlayerNumber == 4) {
                        SoundManager_wire.instance.PlaySound(5);
                    }
                    else {
                        SoundManager_wire.instance.PlaySound(3);
                    }
                }

                animator_check(false, true, true, false, false);
                mapSpeed_set(0, true);

                if (m_bstopRight.Equals(false) && m_bStop.Equals(false)) {
                    StartCoroutine(stopRight_check());
                }
                if (t_playerLocalEulerAngles < -m_MaxTiltAngle + 1.5f) {
                    m_bstopRight = false;
                    DropCheck(true);
                    stopcheckOff();
                }
                else {
                    DropCheck(false);
                }
            }

            // A junction stop overrides the state chosen above for this frame.
            if (m_bStop.Equals(true)) {
                animator_check(true, false, true, false, false);
                mapSpeed_set(0, true);
                UIManager.instance.turboFreeze_OnOff(true);
            }

            // Strictly below 0. item_dead sets HP to exactly 0, so the run ends on a later frame
            // once the drain pulls it lower.
            if (m_playHeart < 0) {
                gameEnd();
            }

            // Must come last so the next frame compares against this frame's state.
            m_playerPreState = m_playerState;

            yield return null;
        }
    }

    /// <summary>
    /// Moves one lane to the left: right becomes center, center becomes left, and left stays left.
    /// It still marks a lane move in progress and records the previous lane.
    /// </summary>
    public void lineCheck_L() {
        // 왼쪽으로 움직이게 하고 레인 숫자 증가

        m_lineMoveOn = true;
        m_preplayLine = m_playLine;

        if (m_playLine == play_line.center) {
            m_playLine = play_line.left;
        }
        else if (m_playLine == play_line.right) {
            m_playLine = play_line.center;
        }
    }
    /// <summary>
    /// Mirror of lineCheck_L: left becomes center, center becomes right, and right stays right.
    /// </summary>
    public void lineCheck_R() {
        // 오른쪽으로 움직이게 하고 레인 숫자 감소
        m_lineMoveOn = true;

        m_preplayLine = m_playLine;

        if (m_playLine == play_line.center) {
            m_playLine = play_line.right;
        }
        else if (m_playLine == play_line.left) {
            m_playLine = play_line.center;
        }
    }
    /// <summary>
    /// Ends a sideways move. Clearing m_lineMoveOn lets the next move call lineCheck again.
    /// </summary>
    public void lineMoveStop() {
        mapX_L = false;
        mapX_R = false;
        m_lineMoveOn = false;
        m_mapSpeedx = 0f;
    }

    /// <summary>
    /// Reports whether the player may pass. After the run ends it clears m_bStop and passes. During
    /// a lane move it passes without side effects. With stop true, the current state must be in
    /// state: a match steers through mapx_pos and clears m_bStop 0.1 s later, otherwise m_bStop is
    /// set and it returns false. With stop false it always passes, steering on a match or going
    /// straight otherwise.
    /// </summary>
    public bool junction_pass(play_state[] state, bool stop = true) {
        if (m_playEnd.Equals(true)) {
            m_bStop = false;
            return true;
        }
        // 지그재그쪽 안가고 있을때
        if (m_lineMoveOn.Equals(false)) {
            // stop check 할 때만 false
            if (stop.Equals(true)) {
                for (int i = 0; i < state.Length; i++) {
                    if (state[i] == m_playerState) {
                        // Example: in slowL with state {center, slowL}, this sets mapX_L and the
                        // next CheckGameState frame moves the player left.
                        mapx_pos(m_playerState);
                        StartCoroutine(stopOff());
                        return true;
                    }
                }
                m_bStop = true;
                return false;
            }
            for (int i = 0; i < state.Length; i++) {
                if (state[i] == m_playerState) {
                    mapx_pos(m_playerState);
                    return true;
                }
            }
            mapx_pos(play_state.center);
            return true;
        }
        return true;
    }

    /// <summary>
    /// Stop states have no case here, so they leave both flags unchanged.
    /// </summary>
    public void mapx_pos(play_state state) {
        switch (state) {
            case play_state.center: mapX_L = false; mapX_R = false; break;
            case play_state.slowL: mapX_L = true; mapX_R = false; break;
            case play_state.slowR: mapX_L = false; mapX_R = true; break;
        }
    }

    public play_state current_playState() {
        return m_playerState;
    }

    private IEnumerator stopOff() {
        yield return new WaitForSeconds(0.1f);
        m_bStop = false;
    }

    /// <summary>
    /// Clearing both flags ends any running stop gauge on its next frame, without a reward; both
    /// gauge UIs are hidden.
    /// </summary>
    private void stopcheckOff() {
        m_bstopLeft = false; m_bstopRight = false;
        UIManager.instance.stopGageOnOff(false, true);
        UIManager.instance.stopGageOnOff(false, false);
    }

    /// <summary>
    /// Drives the drop warning. Any frame with OnOff false resets the timer, so a drop needs
    /// m_droptime seconds of unbroken near-limit tilt; at 60 fps that is about 121 frames for 2
    /// seconds. Past that, it flags the drop and ends the run.
    /// </summary>
    private void DropCheck(bool OnOff) {

        UIManager.instance.DropWarning_OnOff(OnOff);
        if (OnOff.Equals(true)) {
            m_dropTimer += Time.deltaTime;

            if (m_dropTimer > m_droptime) {
                Debug.Log("Drop OUT!!");
                m_bdrop = true;
                gameEnd(true);
            }
        }
        else {
            m_dropTimer = 0;
        }
    }

    /// <summary>
    /// Fills the left stop gauge over m_stopTimeOrigin seconds. On completion it counts stats[5],
    /// shows "+" text for a second and adds 2.5 turbo capped at the base, so 8.5 becomes 10.
    /// Leaving the stop first ends it with no reward.
    /// </summary>
    IEnumerator stopLeft_check() {
        m_bstopLeft = true;
        m_stopTimer = 0f;
        UIManager.instance.stopGageOnOff(true, false);
        while (true) {
            if (m_bstopLeft.Equals(false) || m_playEnd.Equals(true)) {
                break;
            }
            m_stopTimer += Time.deltaTime;

            UIManager.instance.stopGagefill_L(m_stopTimer / m_stopTimeOrigin);

            if (m_stopTimer >= m_stopTimeOrigin) {
                SoundManager_wire.instance.PlaySound(15);
                m_StatsData.stats[5]++;
                m_stopTimer = 0f;
                UIManager.instance.stopGageOnOff(false, false);
                StartCoroutine(stopgage_plusText(false));
                m_turboGage += 2.5f;

                if (UIManager.instance.m_ObjTurboFreeze.activeSelf.Equals(true)) {
                    UIManager.instance.turboFreeze_OnOff(false);
                }

                if (m_turboGage > m_turboGageBase) {
                    m_turboGage = m_turboGageBase;
                }

                // Also refreshes the turbo gauge UI. If turbo is on, it drains this frame too.
                turboGage_check();

                break;
            }
            yield return null;
        }
    }

    /// <summary>
    /// Right-side copy of stopLeft_check; it counts stats[6].
    /// </summary>
    IEnumerator stopRight_check() {
        m_bstopRight = true;
        m_stopTimer = 0f;

        UIManager.instance.stopGageOnOff(true, true);
        while (true) {
            if (m_bstopRight.Equals(false) || m_playEnd.Equals(true)) {
                break;
            }
            m_stopTimer += Time.deltaTime;

            UIManager.instance.stopGagefill_R(m_stopTimer / m_stopTimeOrigin);
            if (m_stopTimer >= m_stopTimeOrigin) {
                SoundManager_wire.instance.PlaySound(15);
                m_StatsData.stats[6]++;
                m_stopTimer = 0f;
                UIManager.instance.stopGageOnOff(false, true);
                StartCoroutine(stopgage_plusText(true));
                m_turboGage += 2.5f;

                if (UIManager.instance.m_ObjTurboFreeze.activeSelf.Equals(true)) {
                    UIManager.instance.turboFreeze_OnOff(false);
                }

                if (m_turboGage > m_turboGageBase) {
                    m_turboGage = m_turboGageBase;
                }

                turboGage_check();
                break;
            }
            yield return null;
        }
    }

    /// <summary>
    /// Shows the stop gauge's bonus text for 1 second.
    /// </summary>
    IEnumerator stopgage_plusText(bool right) {
        UIManager.instance.stopGageText_OnOff(true, right);
        yield return new WaitForSeconds(1f);
        UIManager.instance.stopGageText_OnOff(false, right);
    }

    /// <summary>
    /// Plays the death. A plain death shows the dead animation for 3 s. A down death runs 1 s:
    /// without m_bdrop the player sinks with growing speed, because dir gains 0.08 per second and
    /// is added to the position every frame. With m_bdrop it rolls 50 degrees per second toward ±90
    /// on the side it leaned, drifting sideways. It then shows a revive or the scoreboard and hides
    /// the player, and it exits early if m_playEnd turns false.
    /// </summary>
    IEnumerator player_down(bool isDown = false) {
        Vector3 dir = Vector3.zero;
        float time = 0;
        float endtime = 1f;

        while (true) {
            if (m_playEnd.Equals(false)) {
                break;
            }

            if (isDown.Equals(false)) {
                animator_check(false, false, true, false, true);
                endtime = 3f;
            }
            else {
                // 아직 아래로 떨어지지 않은 상태
                if (m_bdrop.Equals(false)) {
                    animator_check(true, false, true, false, false);
                    dir.y -= Time.deltaTime * 0.08f;
                }
                // 아래로 떨어짐
                else {
                    if (m_playerState == play_state.stopR || m_playerState == play_state.slowR) {
                        m_gameAngle -= Time.deltaTime * 50;
                        if (m_gameAngle < -90f) {
                            m_gameAngle = -90f;
                        }
                        m_objTransform.rotation = Quaternion.Euler(0, 0, m_gameAngle + m_rotate);
                        dir.x += Time.deltaTime * 0.01f;
                    }
                    else if (m_playerState == play_state.stopL || m_playerState == play_state.slowL) {
                        m_gameAngle += Time.deltaTime * 50;
                        if (m_gameAngle > 90f) {
                            m_gameAngle = 90;
                        }
                        m_objTransform.rotation = Quaternion.Euler(0, 0, m_gameAngle + m_rotate);
                        dir.x -= Time.deltaTime * 0.01f;
                    }
                    dir.y -= Time.deltaTime * 0.05f;
                }
                m_objTransform.position += dir;

            }

            time += Time.deltaTime;
            if (time > endtime) {


                // The count rises when a revive is offered, so the third death of a run goes
                // straight to the scoreboard.
                if (m_reviveCount < 2 && m_reviveOn.Equals(true)) {
                    UIManager.instance.m_ObjRevive.SetActive(true);
                    m_reviveCount++;
                }
                else {
                    UIManager.instance.m_ObjScoreBoard.SetActive(true);
                }


                animator_check(true, false, false, false, false);
                player_OnOff(false);
                break;
            }
            yield return null;
        }
    }
    #endregion

    #region item
    /// <summary>
    /// Ignored before readyGO finishes. Turning turbo on also needs the freeze overlay hidden, no
    /// sideways move and no turbo lock; turning it off always works once the ready countdown is
    /// over.
    /// </summary>
    public void turboOn(bool On) {
        if (m_readyGo.Equals(false)) {
            return;
        }

        if (On.Equals(true)) {
            if (UIManager.instance.m_ObjTurboFreeze.activeSelf.Equals(false) && mapX_L.Equals(false) && mapX_R.Equals(false) && m_itemNorTurbo.Equals(false)) {
                m_turboOn = true;
            }
        }
        else {
            m_turboOn = false;
        }
    }

    /// <summary>
    /// Drains one gauge second per second while turbo is on, so a full gauge of 10 lasts 10 s of
    /// centered turbo. At 0 it switches turbo off and shows the freeze overlay.
    /// </summary>
    private void turboGage_check() {
        if (m_turboOn.Equals(true)) {
            m_turboGage -= Time.deltaTime;
            
            // Same sum as show_dist distance. With weather speed 0.97, m_mapSpeed already holds
            // the factor once, so under normal speed this adds about 0.97 × 0.97 × 0.5 ≈ 0.47 per
            // second.
            m_StatsData.stats[4] += Time.deltaTime * m_mapSpeed * m_weatherSpeed * 0.5f;

            if (m_turboGage <= 0f) {
                turboOn(false);
                m_turboGage = 0f;
                UIManager.instance.turboFreeze_OnOff(true);
            }
        }
        UIManager.instance.turbogagefill(m_turboGage / m_turboGageBase);
    }

    /// <summary>
    /// Plays the turbo sound for up to 3 s, stopping early when turbo turns off. Clearing the guard
    /// lets CheckGameState start it again if turbo is still on.
    /// </summary>
    IEnumerator turboSound_resume() {
        Debug.Log("turboSoundOn");
        if (m_GameData.m_PlayerNumber == 4) {
            SoundManager_wire.instance.PlaySound(28);
        }
        else {
            SoundManager_wire.instance.PlaySound(27);
        }
        float turboTime = 3f;
        while (turboTime > 0) {
            turboTime -= Time.deltaTime;
            if(m_turboOn.Equals(false)) {
                if (m_GameData.m_PlayerNumber == 4) {
                    SoundManager_wire.instance.StopSound(28);
                }
                else {
                    SoundManager_wire.instance.StopSound(27);
                }
                m_turboSoundOn = false;
                Debug.Log("turboSound-stop-off");
                yield break;
            }
            yield return null;
        }
        if (m_GameData.m_PlayerNumber == 4) {
            SoundManager_wire.instance.StopSound(28);
        }
        else {
            SoundManager_wire.instance.StopSound(27);
        }
        m_turboSoundOn = false;
        Debug.Log("turboSound-time-Off");
    }
    #endregion

    #region wind
    /// <summary>
    /// Each unpaused frame it passes all three item winds to WindManager, reads the wind with gauge
    /// 1, clamps it to ±m_maxWind and shows it in the UI.
    /// </summary>
    IEnumerator wind_check() {
        while (true) {
            if (m_playEnd.Equals(true)) {
                break;
            }

            if (m_pause.Equals(false)) {
                float t_gage = 1f;
                for (int i = 0; i < m_itemWindOn.Length; i++) {
                    m_windMgr.wind_item(i, m_itemWindRight[i], m_itemWindOn[i]);
                }

                m_wind = m_windMgr.wind(t_gage);

                if (m_wind > m_maxWind) {
                    m_wind = m_maxWind;
                }
                else if (m_wind < -m_maxWind) {
                    m_wind = -m_maxWind;
                }

                UIManager.instance.wind_fill(m_wind);
            }
            
            yield return null;
        }
    }

    /// <summary>
    /// Calls windPow(false) every m_windMgr.m_changeTime seconds. When the run ends it resets the
    /// timer and calls windPow(true) once.
    /// </summary>
    IEnumerator wind_Timer() {
        while (true) {
            if (m_playEnd.Equals(true)) {
                m_windTime = 0;
                m_windMgr.windPow(true);
                break;
            }
            m_windTime += Time.deltaTime;
            if (m_windTime > m_windMgr.m_changeTime) {
                m_windTime = 0;
                m_windMgr.windPow(false);
            }
            yield return null;
        }
    }
    #endregion

    #region player_rotate
    /// <summary>
    /// Drives player_rotate every frame once the ready countdown is over.
    /// </summary>
    IEnumerator PlayerRotate() { // X, Y, z
        while (true) {
            if (m_playEnd.Equals(true)) {
                break;
            }

            if (m_readyGo.Equals(true)) {
                player_rotate();
            }
            yield return null;
        }
    }

    /// <summary>
    /// On mobile, a complementary filter mixes 95% integrated gyro z rate with 5% accelerometer x,
    /// then scales by -m_sensitive into degrees. For example, previous 0.2, no rotation and accel
    /// 0.3 give 0.205, and with sensitivity 30 that is -6.15, in the stop-right band. At the clamp
    /// m_angle keeps its previous value so the filter stops climbing. Wind is added and clamped
    /// again.
    /// </summary>
    private void player_rotate() {
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
            if (m_pause.Equals(false)) {
                m_angle = 0.95f * (m_preangle - Input.gyro.rotationRateUnbiased.z * Time.deltaTime) + 0.05f * Input.acceleration.x;
                m_gameAngle = m_angle * -m_sensitive;
                if (m_gameAngle >= m_MaxTiltAngle) {
                    m_gameAngle = m_MaxTiltAngle;
                    m_angle = m_preangle;
                }
                if (m_gameAngle <= -m_MaxTiltAngle) {
                    m_gameAngle = -m_MaxTiltAngle;
                    m_angle = m_preangle;
                }

                // 현재 각도에 바람 추가
                m_gameAngle += m_wind;


                // 바람영향으로 조작 불능 효과
                if (m_gameAngle >= m_MaxTiltAngle) {
                    m_gameAngle = m_MaxTiltAngle;
                }
                if (m_gameAngle <= -m_MaxTiltAngle) {
                    m_gameAngle = -m_MaxTiltAngle;
                }

                // Roll is drawn at twice the game angle.
                m_objTransform.rotation = Quaternion.Euler(0, m_playRotY, m_gameAngle * 2); //running motion
                m_preangle = m_angle;
            }
        }
        else {
            // Elsewhere, the tilt is wind plus the arrow-key m_rotate. When the sum passes the
            // limit it is clamped, and m_rotate is pushed back 10 per second, so wind 4 with
            // rotate 8 gives 12, then 10.
            m_gameAngle = m_wind;

            if (Input.GetKey(KeyCode.LeftArrow)) {
                m_rotate += Time.deltaTime * 5f;

                if (m_rotate > 10f) {
                    m_rotate = 10f;
                }
            }
            if (Input.GetKey(KeyCode.RightArrow)) {
                m_rotate -= Time.deltaTime * 5f;

                if (m_rotate < -10f) {
                    m_rotate = -10f;
                }
            }

            m_gameAngle = m_gameAngle + m_rotate;

            if (m_gameAngle > m_MaxTiltAngle) {
                m_gameAngle = m_MaxTiltAngle;
                m_rotate -= Time.deltaTime * 10f;
            }
            if (m_gameAngle < -m_MaxTiltAngle) {
                m_gameAngle = -m_MaxTiltAngle;
                m_rotate += Time.deltaTime * 10f;
            }
            // No roll during a sideways move, matching the zero angle CheckGameState uses then.
            if(mapX_L.Equals(true) || mapX_R.Equals(true)) {
                m_objTransform.rotation = Quaternion.Euler(0, m_playRotY, 0); //running motion
            } else {
                m_objTransform.rotation = Quaternion.Euler(0, m_playRotY, m_gameAngle * 2); //running motion
            }
        }
    }

    /// <summary>
    /// Scales speed by the weather factor. With slow true only the map speed changes, so slow and
    /// stop states keep the running animation speed.
    /// </summary>
    public void mapSpeed_set(float speed, bool slow = false) {
        m_mapSpeed = speed * m_weatherSpeed;
        if (slow.Equals(false)) {
            m_animator.speed = speed * m_weatherSpeed;
        }
    }

    /// <summary>
    /// Sets all five animator flags on every call, so no flag from an earlier state lingers.
    /// </summary>
    public void animator_check(bool center, bool right, bool stop, bool run= false, bool dead =false) {
        m_animator.SetBool("isCenter", center);
        m_animator.SetBool("isRight", right);
        m_animator.SetBool("isStop", stop);
        m_animator.SetBool("isRun", run);
        m_animator.SetBool("isDead", dead);
    }
    #endregion

    #region
    /// <summary>
    /// Every m_weatherChangeTime seconds the weather rolls again. Any rain or snow always returns
    /// to sunny on the next change. Otherwise values 0 and 7–9 give sunny (40%), and 1–6 pick a
    /// weather each at 10%.
    /// </summary>
    IEnumerator weather_check() {
        while (true) {
            if (m_playEnd.Equals(true)) {
                m_weatherTime = 0;
                break;
            }
            m_weatherTime += Time.deltaTime;
            if (m_weatherTime > m_weatherChangeTime) {
                m_weatherTime = 0;

                // Sensitivity 30 and speed 1 are the sunny values, also used for rolls 0 and 7 to
                // 9.
                if (m_weather == weather.rainy_heavy || m_weather == weather.rainy_light || m_weather == weather.snow_heavy || m_weather == weather.snow_light) {
                    m_sensitive = 30f;
                    m_weatherSpeed = 1f;
                    m_weatherChangeTime = 10;
                    weatherObj_check(0);
                    SoundManager_wire.instance.StopSound(21);
                    m_weather = weather.sunny;
                }
                else {
                    int t_ran = Random.Range(0, 10);
                    // Payload for WeatherStart: particle count, then m_weatherParticleTime.
                    object[] t_particle = new object[2];
                    switch (t_ran) {
                        case 0:
                        case 7:
                        case 8:
                        case 9:
                            m_sensitive = 30f;
                            m_weatherSpeed = 1f;
                            m_weatherChangeTime = 10;
                            weatherObj_check(0);
                            // Rolls 7 to 9 are folded into 0, so the cast below stores weather 0
                            // for them.
                            t_ran = 0; // sunny
                            break;
                        case 1:
                            m_sensitive = 32f;
                            m_weatherSpeed = 0.98f;
                            m_weatherChangeTime = 30f;
                            weatherObj_check(1);
                            t_particle[0] = m_weatherParticleSmall;
                            t_particle[1] = m_weatherParticleTime;
                            m_ObjWeather[1].SendMessage("WeatherStart", t_particle, SendMessageOptions.DontRequireReceiver);
                            SoundManager_wire.instance.PlaySound(21);
                            break;
                        case 2:
                            m_sensitive = 34f;
                            m_weatherSpeed = 0.97f;
                            m_weatherChangeTime = 30f;
                            weatherObj_check(1);
                            t_particle[0] = m_weatherParticleLarge;
                            t_particle[1] = m_weatherParticleTime;
                            m_ObjWeather[1].SendMessage("WeatherStart", t_particle, SendMessageOptions.DontRequireReceiver);
                            SoundManager_wire.instance.PlaySound(21);
                            break;
                        case 3:
                            m_sensitive = 33f;
                            m_weatherSpeed = 0.96f;
                            m_weatherChangeTime = 30f;
                            weatherObj_check(2);
                            t_particle[0] = m_weatherParticleSmall;
                            t_particle[1] = m_weatherParticleTime;
                            m_ObjWeather[2].SendMessage("WeatherStart", t_particle, SendMessageOptions.DontRequireReceiver);
                            break;
                        case 4:
                            m_sensitive = 35f;
                            m_weatherSpeed = 0.95f;
                            m_weatherChangeTime = 30f;
                            weatherObj_check(2);
                            t_particle[0] = m_weatherParticleLarge;
                            t_particle[1] = m_weatherParticleTime;
                            m_ObjWeather[2].SendMessage("WeatherStart", t_particle, SendMessageOptions.DontRequireReceiver);
                            break;
                        // Rolls 5 and 6 change only sensitivity, speed and timing, and keep
                        // weather object 0.
                        case 5:
                            m_sensitive = 31f;
                            m_weatherSpeed = 0.99f;
                            m_weatherChangeTime = 10;
                            weatherObj_check(0);
                            break;
                        case 6:
                            m_sensitive = 31f;
                            m_weatherSpeed = 0.99f;
                            m_weatherChangeTime = 10;
                            weatherObj_check(0);
                            break;
                    }
                    // Stores the rolled value, after the fold above, as the new weather.
                    m_weather = (weather)t_ran;
                }
            }
            yield return null;
        }
    }
    /// <summary>
    /// Hides every weather object and shows the one at index, which must lie inside m_ObjWeather.
    /// </summary>
    public void weatherObj_check(int index) {
        for (int i = 0; i < m_ObjWeather.Length; i++) {
            m_ObjWeather[i].SetActive(false);
        }
        m_ObjWeather[index].SetActive(true);
    }
    #endregion

    /// <summary>
    /// For each enabled lane, waits until the run distance has grown past the next interval since
    /// that lane's last spawn. It then shows the first inactive copy of the next pattern item at
    /// the lane's spawn point. With intervals {5, 3} from marker 0, items appear after 5 and then
    /// after 8 more-or-less meters. Count is local, so each run of this coroutine starts every lane
    /// at item 0.
    /// </summary>
    IEnumerator triggerCreateTimer() {
        int[] Count = new int[3];
        Count[0] = Count[1] = Count[2] = 0;

        while (true) {
            // 제목 : 게임 진행 && 게임 종료 시 진행x
            if (m_playEnd.Equals(true)) {
                break; // 게임끝나면 트리거 생성x
            }

            for (int j = 0; j < m_triggerPattern.Length; j++) {
                if (m_btriggerCreate[j].Equals(true)) {
                    if ((m_StatsData.stats[2] - m_beforeDist[j]) > m_triggerPattern[j].interval[Count[j]]) {
                        for (int i = 0; i < m_triggerList[(int)m_triggerPattern[j].item[Count[j]]].obj.Length; i++) {

                            if (m_triggerList[(int)m_triggerPattern[j].item[Count[j]]].obj[i].activeSelf.Equals(false)) {
                                m_triggerList[(int)m_triggerPattern[j].item[Count[j]]].obj[i].transform.position = m_TrTriggerStart[j].position;
                                m_triggerList[(int)m_triggerPattern[j].item[Count[j]]].obj[i].SetActive(true);
                                m_beforeDist[j] = m_StatsData.stats[2];
                                break;
                            }
                        }

                        // 카운트
                        Count[j]++;
                        // After the last item of a pattern the lane rolls a new one.
                        if (Count[j] >= m_triggerPattern[j].patternSize) {

                            triggerPattern_Setting(j);
                            Count[j] = 0;
                        }
                    }
                }
            }
            yield return null;
        }
    }

    public void triggerCreate(bool create, int index) {
        m_btriggerCreate[index] = create;
    }

    /// <summary>
    /// Every 10 seconds of play it sets the light to a random color from m_lightColorList.
    /// </summary>
    IEnumerator light_change() {

        while (true) {
            // 제목 : 게임 진행 && 게임 종료 시 진행x
            if (m_playEnd.Equals(true)) {
                break;
            }

            m_lightTimer += Time.deltaTime;
            if(m_lightTimer > 10f) {
                m_lightTimer = 0;
                int t_ranlight = Random.Range(0, m_lightColorList.Length);
                m_light.color = m_lightColorList[t_ranlight];
            }



            yield return null;
        }
    }

    public void player_OnOff(bool SetOn) {
        m_Player[m_GameData.m_PlayerNumber].SetActive(SetOn);
    }

    /// <summary>
    /// Each frame it adds distance (frame time × speed × weather × 0.5), turns on m_reviveOn past
    /// 5, shows distance with two decimals, and drains HP. Below 10% HP (under 10 of 100) it shows
    /// the warning and starts the warning sound; otherwise it hides the warning and stops sound 23.
    /// </summary>
    IEnumerator show_dist() {
        while (true) {
            // 제목 : 게임 진행 && 게임 종료 시 진행x
            if (m_playEnd.Equals(true)) {
                break;
            }

            float fDist = Time.deltaTime * m_mapSpeed * m_weatherSpeed * 0.5f;


            // 게임데이터에 추가
            m_StatsData.stats[2] += fDist;

            if (m_reviveOn.Equals(false) && m_StatsData.stats[2] > 5f) {
                m_reviveOn = true; // 일정 이상 플레이 시 true
            }

            UIManager.instance.m_TxDist.text = m_StatsData.stats[2].ToString("N2") + m_strMeter;



            m_playHeart -= Time.deltaTime * m_HPdownSpeed;

            float hp_rate = m_playHeart / m_playHeart_base;

            UIManager.instance.heartgagefill(hp_rate);

            if (hp_rate < 0.1f) {
                UIManager.instance.Warning_OnOff(true);
                if(m_hpWarningSoundOn.Equals(false)) {
                    m_hpWarningSoundOn = true;
                    StartCoroutine(hpWarningSound_resume());
                }
            }
            else {
                UIManager.instance.Warning_OnOff(false);
                SoundManager_wire.instance.StopSound(23);
            }
            yield return null;
        }
    }

    /// <summary>
    /// Plays the HP warning sound for 4 seconds of scaled time, then lets show_dist start it again.
    /// </summary>
    IEnumerator hpWarningSound_resume() {
        SoundManager_wire.instance.PlaySound(23);
        yield return new WaitForSeconds(4);
        SoundManager_wire.instance.StopSound(23);
        m_hpWarningSoundOn = false;
    }
    /// <summary>
    /// Counters ignore hits after the run ends.
    /// </summary>
    public void GetCountAdd_Wood() {
        if(m_playEnd.Equals(true)) {
            return;
        }

        m_StatsData.stats[7]++;
    }

    public void GetcountAdd_Wall() {
        if (m_playEnd.Equals(true)) {
            return;
        }
        m_StatsData.stats[8]++;
    }

    /// <summary>
    /// Changes the character and re-runs PlayerSetting, which hides every player instance.
    /// </summary>
    public void playerNumber(int num) {
        m_GameData.m_PlayerNumber = num;
        PlayerSetting();
    }

    /// <summary>
    /// Rebuilds the chunks only when the map changes; the road is left as it was.
    /// </summary>
    public void PlayMapNumber(int num) {
        if (m_GameData.m_PlayMapNumber != num) {
            m_GameData.m_PlayMapNumber = num;
            MapReset(num);
        }
    }

    public bool playEnd() {
        return m_playEnd;
    }

    /// <summary>
    /// Ends the run as a down death with m_bdrop false, so player_down plays the sinking fall.
    /// </summary>
    public void trigger_dead() {
        gameEnd(true);
    }

    /// <summary>
    /// Adds count to stats[10] and plays sound 17.
    /// </summary>
    public void item_pigeon(int count) {
        m_StatsData.stats[10] += count;
        SoundManager_wire.instance.PlaySound(17);
    }

    /// <summary>
    /// Counts one in stats[11] and the rest in stats[10], so count 3 adds 1 and 2.
    /// </summary>
    public void item_pigeonpoo(int count) {
        SoundManager_wire.instance.PlaySound(17);
        m_StatsData.stats[11]++;
        m_StatsData.stats[10] += count - 1;
    }

    /// <summary>
    /// Sets HP to 0 and counts stats[9]. The run ends once CheckGameState sees HP below 0.
    /// </summary>
    public void item_dead() {
        m_playHeart = 0;
        m_StatsData.stats[9]++;
        UIManager.instance.Oops();
    }

    public void item_money() {
        SoundManager_wire.instance.PlaySound(7);
        if (SaveManager.instance.m_playerGameData.CoinDouble.Equals(true)) {
            m_haveMoney += 2;
        }
        else {
            m_haveMoney += 1;
        }
        UIManager.instance.Money_text(m_haveMoney);
    }

    /// <summary>
    /// Index 0 heals 20 + 1.5 × RecoverLevel (26 at level 4), index 1 heals 30 + 2 × RecoverLevel,
    /// and index 2 adds 3.5 turbo capped at the base. HP is capped at the base for every index.
    /// </summary>
    public void item_heartup(int index) {
        if (index == 0) {
            m_StatsData.stats[12]++;
            SoundManager_wire.instance.PlaySound(8);
            m_playHeart += 20 + 1.5f * SaveManager.instance.m_playerGameData.RecoverLevel;
        }
        else if (index == 1) {
            m_StatsData.stats[13]++;
            SoundManager_wire.instance.PlaySound(24);
            m_playHeart += 30 + 2 * SaveManager.instance.m_playerGameData.RecoverLevel;
        }
        else if (index == 2) {
            m_StatsData.stats[14]++;
            SoundManager_wire.instance.PlaySound(9);
            m_turboGage += 3.5f;

            if (UIManager.instance.m_ObjTurboFreeze.activeSelf.Equals(true)) {
                UIManager.instance.turboFreeze_OnOff(false);
            }

            if (m_turboGage > m_turboGageBase) {
                m_turboGage = m_turboGageBase;
            }

            turboGage_check();
        }

        if (m_playHeart > m_playHeart_base) {
            m_playHeart = m_playHeart_base;
        }
    }

    /// <summary>
    /// Sets the slow-drain duration to 10 + 2 × RecoverTimeLevel (14 s at level 2) and the drain to
    /// 0.1. A pickup while active only refreshes the time, since the coroutine starts only when
    /// none runs.
    /// </summary>
    public void item_HPdownSlow() {
        m_HPdownSpeedtime = 10f + 2f * SaveManager.instance.m_playerGameData.RecoverTimeLevel;
        m_HPdownSpeed = 0.1f;
        if (m_bHPdownSpeed.Equals(false)) {
            StartCoroutine(itemHPdownSlowTime());
        }

        SoundManager_wire.instance.PlaySound(10);
    }

    /// <summary>
    /// Counts the slow-drain time down. In the last 3 s, count = (int)(time × 10) flips parity
    /// every 0.1 s, so the icon blinks. On expiry it restores drain 1 and the duration. If the run
    /// ends first it breaks early, and item_Reset in reStart restores the drain.
    /// </summary>
    IEnumerator itemHPdownSlowTime() {
        m_bHPdownSpeed = true;


        UIManager.instance.itemUI(1, true);
        UIManager.instance.heartSlow(true);

        while (m_bHPdownSpeed.Equals(true)) {
            if (m_playEnd.Equals(true)) {
                break;
            }
            m_HPdownSpeedtime -= Time.deltaTime;
            if (m_HPdownSpeedtime < 3f) {
                int count = (int)(m_HPdownSpeedtime * 10);
                if (count % 2 == 0) {
                    UIManager.instance.itemUI(1, true);
                }
                else {
                    UIManager.instance.itemUI(1, false);
                }


                if (m_HPdownSpeedtime < 0 || m_playEnd.Equals(true)) {
                    m_HPdownSpeedtime = 10f + 2f * SaveManager.instance.m_playerGameData.RecoverTimeLevel;
                    m_bHPdownSpeed = false;
                    m_HPdownSpeed = 1.0f;



                    UIManager.instance.itemUI(1, false);
                    UIManager.instance.heartSlow(false);
                    break;
                }
            }
            yield return null;
        }
    }

    /// <summary>
    /// Deals 20 + 2 × HPdownLevel damage and updates the heart gauge at once, not waiting for
    /// show_dist.
    /// </summary>
    public void item_HPdown() {
        m_playHeart -= 20f + 2f * SaveManager.instance.m_playerGameData.HPdownLevel;

        SoundManager_wire.instance.PlaySound(26);

        float hp_rate = m_playHeart / m_playHeart_base;

        UIManager.instance.heartgagefill(hp_rate);
    }

    /// <summary>
    /// Locks turbo for 15 - 2 × NorTurboTimeLevel seconds (9 at level 3) and ends any active turbo.
    /// A pickup while locked only refreshes the time.
    /// </summary>
    public void item_NorTurbo() {
        m_itemNorTurbotime = 15f - 2f * SaveManager.instance.m_playerGameData.NorTurboTimeLevel;
        if (m_itemNorTurbo.Equals(false)) {
            StartCoroutine(itemNorturbo_remove());
        }
        turboOn(false);

        SoundManager_wire.instance.PlaySound(10);


        UIManager.instance.itemUI(0, true);


        UIManager.instance.turbo_Lock(true);
    }

    /// <summary>
    /// Counts the turbo lock down with the same last-3-seconds blink, then clears the lock and its
    /// UI.
    /// </summary>
    IEnumerator itemNorturbo_remove() {
        m_itemNorTurbo = true;
        while (m_itemNorTurbo.Equals(true)) {
            if (m_playEnd.Equals(true)) {
                break;
            }


            m_itemNorTurbotime -= Time.deltaTime;
            if (m_itemNorTurbotime < 3f) {
                int count = (int)(m_itemNorTurbotime * 10);
                if (count % 2 == 0) {
                    // 아이템 활성화 시간 뱔 알림 추가
                    UIManager.instance.itemUI(0, true);
                }
                else {
                    // 아이템 활성화 시간 뱔 알림 풀기
                    UIManager.instance.itemUI(0, false);
                }
                if (m_itemNorTurbotime < 0 || m_playEnd.Equals(true)) {
                    m_itemNorTurbotime = 15f - 2f * SaveManager.instance.m_playerGameData.NorTurboTimeLevel;
                    m_itemNorTurbo = false;

                    UIManager.instance.itemUI(0, false);


                    UIManager.instance.turbo_Lock(false);
                    break;
                }
            }
            yield return null;
        }
    }

    /// <summary>
    /// Plays the wind sound and shows the arrow for the given direction. It returns the opposite of
    /// right.
    /// </summary>
    public bool item_windRight(bool right) {
        SoundManager_wire.instance.PlaySound(20);
        // 왼 오버전
        if (right.Equals(false)) {
            UIManager.instance.Wind_LtoR();

            return true;
        }
        else {
            UIManager.instance.Wind_RtoL();

            return false;
        }
    }
    /// <summary>
    /// Picks a direction at 50/50, shows it, lights item icon slot index + 2 and sets the timer to
    /// m_itemWind_Time. A pickup while that slot is on only refreshes the timer.
    /// </summary>
    public void item_windPower(int index) {
        int t_ranright = Random.Range(0, 2);
        if (t_ranright % 2 == 0) {
            m_itemWindRight[index] = true;
        }
        else {
            m_itemWindRight[index] = false;
        }
        item_windRight(m_itemWindRight[index]);

        UIManager.instance.itemUI(index + 2, true);

        m_itemWindTimer[index] = m_itemWind_Time;

        if (m_itemWindOn[index].Equals(false)) {
            StartCoroutine(itemWind_Timer(index));
        }

        SoundManager_wire.instance.PlaySound(10);
    }

    /// <summary>
    /// Counts down one wind slot. On expiry it turns the slot off, resets its timer and starts the
    /// icon timer with m_itemWind_Time - 2 seconds (4 by default).
    /// </summary>
    IEnumerator itemWind_Timer(int index) {
        m_itemWindOn[index] = true;

        while (true) {
            if (m_playEnd.Equals(true)) {
                break;
            }


            m_itemWindTimer[index] -= Time.deltaTime;
            if (m_itemWindTimer[index] < 0 || m_playEnd.Equals(true)) {
                m_itemWindTimer[index] = m_itemWind_Time;
                m_itemWindOn[index] = false;

                StartCoroutine(itemWind_UI_Timer(index, m_itemWind_Time - 2));
                break;
            }

            yield return null;
        }
    }

    /// <summary>
    /// Keeps the slot's icon for time seconds, blinking in the last 3, then hides it. If the same
    /// slot turns on again, it shows the icon and stops here.
    /// </summary>
    IEnumerator itemWind_UI_Timer(int index, float time) {
        float t_time = time;



        while (true) {
            if (m_playEnd.Equals(true)) {
                break;
            }
            if (m_itemWindOn[index].Equals(true)) {

                UIManager.instance.itemUI(index + 2, true);
                break;
            }
            t_time -= Time.deltaTime;
            if (t_time < 3f) {
                int count = (int)(t_time * 10);
                if (count % 2 == 0) {
                    // 아이템 활성화 시간 뱔 알림 추가
                    UIManager.instance.itemUI(index + 2, true);
                }
                else {
                    // 아이템 활성화 시간 뱔 알림 풀기
                    UIManager.instance.itemUI(index + 2, false);
                }
                if (t_time < 0 || m_playEnd.Equals(true)) {


                    UIManager.instance.itemUI(index + 2, false);
                    break;
                }
            }
            yield return null;
        }
    }

    /// <summary>
    /// Turns every item wind off and resets its timer and direction, and ends slow drain by
    /// clearing its flag and restoring drain 1.
    /// </summary>
    private void item_Reset() {
        for (int i = 0; i < m_itemWindOn.Length; i++) {
            m_itemWindOn[i] = false;
            m_itemWindTimer[i] = m_itemWind_Time;
            m_itemWindRight[i] = true;
        }

        m_bHPdownSpeed = false;
        m_HPdownSpeed = 1.0f;
    }

    /// <summary>
    /// Sets the weather and shows the object at the enum's int value, which must be a valid index
    /// into m_ObjWeather.
    /// </summary>
    public void item_weather(weather weather) {
        m_weather = weather;
        weatherObj_check((int)weather);
    }

    /// <summary>
    /// A time scale of 0 also stops every Time.deltaTime timer and WaitForSeconds in this class
    /// until unpaused.
    /// </summary>
    public void Pause(bool OnOff) {
        if (OnOff.Equals(true)) {
            Time.timeScale = 0f;
            m_pause = true;
        }
        else {
            Time.timeScale = 1f;
            m_pause = false;
        }
    }

    public play_line preplayLine() {
        return m_preplayLine;
    }
}
