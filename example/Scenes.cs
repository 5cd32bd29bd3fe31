// The example host's scenes: what the scene files Main_play, scene_ui and tutorial hold in Unity,
// built as objects with their fields set, so that the game's scripts run as they do on the phone.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Builds Main_play, scene_ui and tutorial in code under those names. Each builder clears s_built
/// and creates its objects through Obj, which records them, then wires the fields it knows. It ends
/// with Fill, which gives every still-null engine-object field of the game's behaviours a named
/// child or asset.
/// </summary>
public static class Scenes
{
    // Lanes (left is -x), road height, where a row of road and an item appear, one row's length.
    public static readonly float[] LaneX = { -1f, 0f, 1f };
    /// <summary>
    /// World height of the road. Player, trigger and set-position marks stand at it, and every road
    /// piece gets it as m_originPosY.
    /// </summary>
    public const float RoadY = 2.4f;
    /// <summary>
    /// Distance ahead of the player start, which is at z 0, where rows are placed. The trigger
    /// starts, set positions, the MapLine and TutorialRoadCreate boxes and the start roads' LINE
    /// boxes all sit at it.
    /// </summary>
    public const float RowZ = 12f;
    /// <summary>
    /// Length in z of every road piece and LINE box. Half of it (1) is a piece's back end, which
    /// JunctionBox and DeadBox measure from.
    /// </summary>
    public const float RowLength = 2f;
    public const string LineTag = "LINE";

    /// <summary>
    /// These counts size the prefab, button and price arrays. The price tables hold one entry per
    /// character and per map, and the first entry is free.
    /// </summary>
    public const int CharacterCount = 5;
    public const int MapCount = 4;
    public static readonly int[] CharacterPrices = { 0, 300, 600, 900, 1200 };
    public static readonly int[] MapPrices = { 0, 500, 1000, 1500 };

    /// <summary>
    /// Length given to a null array field during Fill, so each such array gets two filled slots.
    /// </summary>
    const int DefaultArrayLength = 2;

    /// <summary>
    /// Objects created by the current build. Fill reads only these, so a scene's fields never
    /// receive objects belonging to a scene loaded earlier.
    /// </summary>
    static readonly List<GameObject> s_built = new List<GameObject>();

    /// <summary>
    /// Must run before any of these scenes is loaded by name; Start calls it just ahead of loading
    /// Main_play.
    /// </summary>
    public static void Register()
    {
        Engine.RegisterScene("Main_play", BuildMainPlay);
        Engine.RegisterScene("scene_ui", BuildSceneUi);
        Engine.RegisterScene("tutorial", BuildTutorial);
    }

    /// <summary>
    /// The host's start: the save goes to saveFolder/savedata, Main_play loads (it loads scene_ui
    /// over itself), then the title's animation event puts up the intro screen.
    /// </summary>
    public static void Start(string saveFolder)
    {
        // Makes the path absolute with forward slashes and no trailing slash, so "C:\games\save\"
        // becomes "C:/games/save" and the data path "C:/games/save/Data".
        string folder = Path.GetFullPath(saveFolder).Replace('\\', '/').TrimEnd('/');
        // Creates the folder when it is missing and does nothing when it exists.
        Directory.CreateDirectory(folder);
        // Both data paths point to the same Data folder inside it.
        Application.dataPath = folder + "/Data";
        Application.persistentDataPath = folder + "/Data";

        Register();
        SceneManager.LoadScene("Main_play");
        // Gives Main_play up to ten frames to bring scene_ui up, stopping as soon as
        // UIManager.instance is set.
        for (int i = 0; i < 10 && UIManager.instance == null; i++)
        {
            Engine.Step();
        }
        if (UIManager.instance == null)
        {
            // Startup fails outright rather than playing on without a UI.
            throw new InvalidOperationException("scene_ui did not come up");
        }
        // Called directly, so the intro screen is up when Start returns instead of waiting for
        // TitleAnimation's next frame.
        TitleEnd();
    }

    /// <summary>What the title animation's event does at its end: title off, intro screen on.</summary>
    public static void TitleEnd()
    {
        // Any missing manager or title makes this a no-op, so it can be called before both scenes
        // exist.
        if (GameManager.instance == null || UIManager.instance == null || GameManager.instance.m_title == null)
        {
            return;
        }
        // Acts only while the title object is active; while it is inactive, TitleAnimation's calls
        // every frame change nothing.
        if (GameManager.instance.m_title.activeSelf)
        {
            GameManager.instance.titleOff();
            UIManager.instance.intro_start();
        }
    }

    /// <summary>The first live object of that name, active or not.</summary>
    public static GameObject Find(string name)
    {
        // Walks Engine.Objects in order, so with duplicate names the earliest one wins. Returns
        // null when no object has that name.
        foreach (GameObject go in Engine.Objects)
        {
            if (go.name == name)
            {
                return go;
            }
        }
        return null;
    }

    #region Main_play

    /// <summary>
    /// Builds the running scene in this order: managers and sound, camera, light, weather, and the
    /// GameManager with its data and marks. Then come the hidden prefabs and patterns, and last the
    /// MapManager and its row box.
    /// </summary>
    static void BuildMainPlay()
    {
        s_built.Clear();

        // Creation order is Awake order: the road pools that MapManager.Awake makes read
        // GameManager.instance as they wake.
        Obj("SaveManager").AddComponent<SaveManager>();
        Obj("GPGSManager").AddComponent<GPGSManager>();
        Obj("MissionManager").AddComponent<MissionManager>().m_missionDB_CSVfile_string = "mission";
        Obj("AdsManager_UnityAds").AddComponent<AdsManager_UnityAds>();
        Obj("AdsManager_AdMob").AddComponent<AdsManager_AdMob>();
        BuildSoundWire();

        // The camera sits 5 up and 4 behind the player start at the origin.
        GameObject cameraObj = Obj("Main Camera", null, 0f, 5f, -4f);
        cameraObj.tag = "MainCamera";
        cameraObj.AddComponent<Camera>();
        CameraManager cameraMgr = cameraObj.AddComponent<CameraManager>();

        Light light = Obj("Directional Light", null, 0f, 10f, 0f).AddComponent<Light>();
        // The weather objects are handed over in this order: sunny, rain, snow.
        GameObject[] weatherObjs = { WeatherObj("Weather_sunny"), WeatherObj("Weather_rain"), WeatherObj("Weather_snow") };

        GameObject gmObj = Obj("GameManager");
        GameManager gm = gmObj.AddComponent<GameManager>();
        GameData data = gmObj.AddComponent<GameData>();
        gmObj.AddComponent<WindManager>();
        // GameData, WindManager and GameManager share one object. GameManager gets its data,
        // camera manager and light here directly rather than through Fill.
        gm.m_GameData = data;
        gm.m_cameraMgr = cameraMgr;
        gm.m_light = light;
        gm.m_lightColorList = new Color[] { Color.white, new Color(1f, 0.9f, 0.75f), new Color(0.75f, 0.85f, 1f), new Color(1f, 0.7f, 0.6f) };
        gm.m_ObjWeather = weatherObjs;
        // All marks are children of the GameManager object. The player starts at the origin on the
        // road, and triggers end 5 behind it. The map marks sit at z 0, 20, 40 and -20, 20 apart.
        gm.m_TrPlayerStart = Mark("m_TrPlayerStart", gmObj, 0f, RoadY, 0f);
        gm.m_TrTriggerEnd = Mark("m_TrTriggerEnd", gmObj, 0f, RoadY, -5f);
        gm.m_TrMapSet = Mark("m_TrMapSet", gmObj, 0f, 0f, 0f);
        gm.m_TrMapSet_1 = Mark("m_TrMapSet_1", gmObj, 0f, 0f, 20f);
        gm.m_TrMapStart = Mark("m_TrMapStart", gmObj, 0f, 0f, 40f);
        gm.m_TrMapEnd = Mark("m_TrMapEnd", gmObj, 0f, 0f, -20f);
        // One trigger start per lane at x -1, 0 and 1, the same world spots as MapManager's set
        // positions.
        gm.m_TrTriggerStart = new Transform[3];
        for (int i = 0; i < 3; i++)
        {
            gm.m_TrTriggerStart[i] = Mark("m_TrTriggerStart[" + i + "]", gmObj, LaneX[i], RoadY, RowZ);
        }
        // The title is a plain child whose TitleAnimation calls Scenes.TitleEnd once the UI is up.
        GameObject title = Obj("m_title", gmObj);
        title.AddComponent<TitleAnimation>();
        gm.m_title = title;

        // Prefabs sit under an inactive holder: they never wake, and Instantiate gives woken copies.
        GameObject prefabs = Obj("Prefabs");
        prefabs.SetActive(false);

        // One player prefab per character, indexed by character number.
        data.m_PlayerPrefabList = new GameObject[CharacterCount];
        for (int i = 0; i < CharacterCount; i++)
        {
            data.m_PlayerPrefabList[i] = PlayerPrefab(prefabs, i);
        }
        // One item prefab per play_item value, in the order Enum.GetValues gives, which is
        // ascending value.
        play_item[] kinds = (play_item[])Enum.GetValues(typeof(play_item));
        data.m_itemList = new GameObject[kinds.Length];
        for (int i = 0; i < kinds.Length; i++)
        {
            data.m_itemList[i] = ItemPrefab(prefabs, kinds[i]);
        }
        // A starting piece and four sections a map: the starting piece scrolls away too, and
        // GameManager.MapAdd must always find a section that is not on screen.
        data.m_mapList = new ObjectList[MapCount];
        data.m_mapRoadList = new ObjectList[MapCount];
        for (int i = 0; i < MapCount; i++)
        {
            // Index 0 is the map's starting piece and 1 to 4 its sections, named like
            // "map2_section3".
            data.m_mapList[i].obj = new GameObject[5];
            data.m_mapList[i].obj[0] = MapPiece(prefabs, "map" + i + "_start");
            for (int j = 1; j < 5; j++)
            {
                data.m_mapList[i].obj[j] = MapPiece(prefabs, "map" + i + "_section" + j);
            }
            // Two start roads per map, named with _a and _b.
            data.m_mapRoadList[i].obj = new GameObject[] { StartRoad(prefabs, "startRoad" + i + "_a"), StartRoad(prefabs, "startRoad" + i + "_b") };
        }
        // Each lane sees every kind; the fall comes in one pattern of many.
        data.m_PatternList_C = Patterns(3, "coin 3, HPdown 2, coin 1, coin 1, pigeon 2, dead 3",
            "coin 2, coin 1, coin 1, heartup 2",
            "HPdown 3, coin 1.5, HPdownSlow 2, coin 1",
            "pigeon 2, coin 1, pigeonpoo 2, windPower 2",
            "NorTurbo 3, coin 1, weather 2, coin 1",
            "coin 2, heartup 2, coin 1, HPdown 2",
            "coin 2, coin 1, pigeonpoo 2, coin 1",
            "windPower 3, coin 1, coin 1, heartup 2");
        // With weight 3, the centre list above has 7 × 3 + 1 = 22 entries, the rare one last. Each
        // side list here has 4 × 3 + 1 = 13.
        data.m_PatternList_L = Patterns(3, "coin 2, coin 1, coin 1, HPdown 2, dead 2",
            "coin 2, coin 1, heartup 2",
            "HPdown 2, coin 1, NorTurbo 2",
            "pigeon 2, pigeonpoo 2, coin 1",
            "windPower 2, HPdownSlow 2, weather 2");
        data.m_PatternList_R = Patterns(3, "coin 2, coin 1, coin 1, HPdown 2, dead 2",
            "coin 2, heartup 2, coin 1",
            "NorTurbo 2, coin 1, HPdown 2",
            "pigeonpoo 2, coin 1, pigeon 2",
            "weather 2, windPower 2, HPdownSlow 2");

        // Sized by the enum's count and filled at each kind's value, so the list is read by
        // (int)kind.
        GameObject[] roads = new GameObject[Enum.GetValues(typeof(mapRoad)).Length];
        foreach (mapRoad kind in Enum.GetValues(typeof(mapRoad)))
        {
            roads[(int)kind] = RoadPiece(prefabs, kind);
        }

        GameObject mapMgrObj = Obj("MapManager");
        MapManager mapMgr = mapMgrObj.AddComponent<MapManager>();
        mapMgr.m_RoadPrefabList = roads;
        mapMgr.m_TrSetPosition = new Transform[3];
        for (int i = 0; i < 3; i++)
        {
            // MapManager sits at the origin, so these children's local and world positions agree:
            // (LaneX[i], RoadY, RowZ).
            mapMgr.m_TrSetPosition[i] = Mark("m_TrSetPosition[" + i + "]", mapMgrObj, LaneX[i], RoadY, RowZ);
        }

        // The centre lane's LINE boxes leave this box one row length after they appear; its height
        // covers a row's drop from 15 above the road.
        GameObject mapLineObj = Obj("MapLine", null, 0f, 0f, RowZ);
        // The centre y of RoadY + 8 = 10.4 and the height of 17 span y 1.9 to 18.9, so a LINE box
        // on the road (2.4) or 15 above it (17.4) is inside. It is 0.5 wide, covering the centre
        // lane only, and spans z 11 to 13.
        Box(mapLineObj, new Vector3(0f, RoadY + 8f, 0f), new Vector3(0.5f, 17f, RowLength));
        mapLineObj.AddComponent<MapLine>().m_strLineTagName = LineTag;

        // Runs last, after every reference above is set, so only fields still null are filled.
        Fill();
    }

    static void BuildSoundWire()
    {
        GameObject go = Obj("SoundManager_wire");
        SoundManager_wire sound = go.AddComponent<SoundManager_wire>();
        // The sliders and the toggle carry no Image.
        sound.m_SoundSlider = Ui(go, "m_SoundSlider", false).AddComponent<Slider>();
        sound.m_MusicSlider = Ui(go, "m_MusicSlider", false).AddComponent<Slider>();
        sound.m_muteToggle = Ui(go, "m_muteToggle", false).AddComponent<Toggle>();
        // Each listener drops the new value and calls the manager's handler without arguments.
        sound.m_SoundSlider.onValueChanged.AddListener(v => sound.SoundVolumeChanged());
        sound.m_MusicSlider.onValueChanged.AddListener(v => sound.MusicVolumeChanged());
        // Each source lives on its own child: 29 for sounds and 2 for music.
        sound.m_SoundAudioSources = Sources(go, "m_SoundAudioSources", 29);
        sound.m_MusicAudioSources = Sources(go, "m_MusicAudioSources", 2);
    }

    static AudioSource[] Sources(GameObject holder, string field, int count)
    {
        // Every source gets a blank clip named after its slot, such as "m_SoundAudioSources[3]",
        // so no source here has a null clip.
        AudioSource[] sources = new AudioSource[count];
        for (int i = 0; i < count; i++)
        {
            string name = field + "[" + i + "]";
            sources[i] = Obj(name, holder).AddComponent<AudioSource>();
            sources[i].clip = new AudioClip { name = name };
        }
        return sources;
    }

    static GameObject WeatherObj(string name)
    {
        // Each weather object floats at (0, 10, 10), and its ParticleSystem is handed to its
        // WeatherCtrl.
        GameObject go = Obj(name, null, 0f, 10f, 10f);
        ParticleSystem particles = go.AddComponent<ParticleSystem>();
        go.AddComponent<WeatherCtrl>().m_particle = particles;
        return go;
    }

    static GameObject PlayerPrefab(GameObject holder, int index)
    {
        // Player prefabs are tagged Player and carry a 0.4 × 1 × 0.4 trigger box whose bottom is
        // at the object's origin. The Animator sits on a child named model.
        GameObject go = Obj("Player" + index, holder);
        go.tag = "Player";
        go.AddComponent<Player>();
        Box(go, new Vector3(0f, 0.5f, 0f), new Vector3(0.4f, 1f, 0.4f));
        Obj("model", go).AddComponent<Animator>();
        return go;
    }

    static GameObject ItemPrefab(GameObject holder, play_item kind)
    {
        // Named like "item_coin". The switch sets per-kind fields, and kinds without a case keep
        // TriggerItem's defaults.
        GameObject go = Obj("item_" + kind, holder);
        TriggerItem item = go.AddComponent<TriggerItem>();
        item.m_item = kind;
        switch (kind)
        {
            case play_item.heartup:
                item.m_index = 0;
                break;
            case play_item.windPower:
                item.m_index = 0;
                break;
            case play_item.pigeon:
                item.m_count = 3;
                break;
            case play_item.pigeonpoo:
                // A player holding a stop ducks under it.
                item.m_count = 1;
                item.m_outState = new play_state[] { play_state.stopL, play_state.stopR };
                break;
            case play_item.weather:
                item.m_weather = weather.rainy_light;
                break;
        }
        // The same trigger box as the player's.
        Box(go, new Vector3(0f, 0.5f, 0f), new Vector3(0.4f, 1f, 0.4f));
        Obj("mesh", go).AddComponent<MeshRenderer>();
        return go;
    }

    static GameObject MapPiece(GameObject holder, string name)
    {
        // Scenery only: a lineMoving at speed 1 and a mesh child, with no trigger boxes.
        GameObject go = Obj(name, holder);
        go.AddComponent<lineMoving>().m_speed = 1f;
        Obj("mesh", go).AddComponent<MeshRenderer>();
        return go;
    }

    /// <summary>
    /// A long straight from behind the player to the first row; MapRoad lifts it to the road
    /// height. Its LINE box lies in the MapLine box and starts the row chain when it leaves.
    /// </summary>
    static GameObject StartRoad(GameObject holder, string name)
    {
        GameObject go = Obj(name, holder);
        MapRoad road = go.AddComponent<MapRoad>();
        // Speed 1, like every moving piece built here.
        road.m_Speed = 1f;
        road.m_originPosY = RoadY;
        // The LINE box sits RowZ (12) ahead of the road's origin, 0.2 wide and one row long.
        Tagged(go, LineTag, 0f, RowZ, 0.2f, RowLength);
        Obj("mesh", go).AddComponent<MeshRenderer>();
        return go;
    }

    /// <summary>
    /// One row piece, 2 long (local z -1..1). Junction boxes sit at its back end, so a lane move
    /// lands in the next row; JUNC_C spans a straight piece; a dead end's DEAD box lies past its end.
    /// </summary>
    static GameObject RoadPiece(GameObject holder, mapRoad kind)
    {
        // Named "road" followed by the kind's name.
        GameObject go = Obj("road" + kind, holder);
        MapRoad road = go.AddComponent<MapRoad>();
        road.m_Speed = 1f;
        road.m_originPosY = RoadY;
        // Every piece gets a LINE box at its centre, whatever its kind.
        Tagged(go, LineTag, 0f, 0f, 0.2f, RowLength);
        // Straights get a lane box, and branches get the junction tag of their lanes. The three
        // dead ends also get a DEAD box. Wood and wall put a 0.8 × 0.2 box over a lane box.
        switch (kind)
        {
            case mapRoad._C:
                LaneBox(go);
                break;
            case mapRoad._L:
                JunctionBox(go, "JUNC_L");
                break;
            case mapRoad._R:
                JunctionBox(go, "JUNC_R");
                break;
            case mapRoad._CL:
                JunctionBox(go, "JUNC_LC");
                break;
            case mapRoad._CR:
                JunctionBox(go, "JUNC_CR");
                break;
            case mapRoad._RL:
                JunctionBox(go, "JUNC_LR");
                break;
            case mapRoad._CRL:
                JunctionBox(go, "JUNC_CRL");
                break;
            case mapRoad._DeadCRL:
                JunctionBox(go, "JUNC_CRL");
                DeadBox(go);
                break;
            case mapRoad._DeadCR:
                JunctionBox(go, "JUNC_CR");
                DeadBox(go);
                break;
            case mapRoad._DeadCL:
                JunctionBox(go, "JUNC_LC");
                DeadBox(go);
                break;
            case mapRoad._Wood:
                LaneBox(go);
                Tagged(go, "WOOD", 0f, 0f, 0.8f, 0.2f);
                break;
            case mapRoad._Wall:
                LaneBox(go);
                Tagged(go, "WALL", 0f, 0f, 0.8f, 0.2f);
                break;
        }
        Obj("mesh", go).AddComponent<MeshRenderer>();
        return go;
    }

    static void LaneBox(GameObject piece)
    {
        // One wide and a full row long at the piece's centre, so it covers the whole straight.
        Tagged(piece, "JUNC_C", 0f, 0f, 1f, RowLength);
    }

    // Narrow and short: it has gone by before a player sliding in from the next lane is over it.
    static void JunctionBox(GameObject piece, string tag)
    {
        // A centre z of 1 - 0.05 = 0.95 and a depth of 0.1 span local z 0.9 to 1.0, the last tenth
        // of the piece. It is 0.3 wide.
        Tagged(piece, tag, 0f, RowLength * 0.5f - 0.05f, 0.3f, 0.1f);
    }

    // 0.6 behind the junction: a player who leaned away is 0.5 or more aside when it arrives.
    static void DeadBox(GameObject piece)
    {
        // A centre z of 1 + 0.6 = 1.6 and a depth of 0.2 span 1.5 to 1.7, beyond the piece's end
        // at 1.
        Tagged(piece, "DEAD", 0f, RowLength * 0.5f + 0.6f, 0.2f, 0.2f);
    }

    /// <summary>
    /// Lists like "coin 2, heartup 1.5": each item with the metres run before it comes. The common
    /// patterns appear weight times in the list, the rare one once.
    /// </summary>
    static triggerPattern[] Patterns(int weight, string rare, params string[] common)
    {
        List<triggerPattern> patterns = new List<triggerPattern>();
        // Each round adds every common pattern once, and the rare one goes in after all rounds.
        // Weight 0 leaves only the rare one.
        for (int w = 0; w < weight; w++)
        {
            foreach (string spec in common)
            {
                patterns.Add(Pattern(spec));
            }
        }
        patterns.Add(Pattern(rare));
        return patterns.ToArray();
    }

    static triggerPattern Pattern(string spec)
    {
        // Entries are comma-separated. Each is trimmed and split on single spaces into a name and
        // a number, so "coin 1.5" gives item coin with interval 1.5.
        string[] entries = spec.Split(',');
        triggerPattern pattern = new triggerPattern();
        // patternSize always equals the number of entries.
        pattern.patternSize = entries.Length;
        pattern.item = new play_item[entries.Length];
        pattern.interval = new float[entries.Length];
        for (int j = 0; j < entries.Length; j++)
        {
            string[] parts = entries[j].Trim().Split(' ');
            // An unknown item name (names are case-sensitive) or a bad number throws here, which
            // aborts the scene build.
            pattern.item[j] = (play_item)Enum.Parse(typeof(play_item), parts[0]);
            pattern.interval[j] = float.Parse(parts[1], System.Globalization.CultureInfo.InvariantCulture);
        }
        return pattern;
    }

    #endregion

    #region scene_ui

    /// <summary>
    /// Builds the UI scene: language first, then the UIManager root with the intro screen, HUD,
    /// hidden panels, character and map choice and quit confirm. Finally it extends the list of
    /// language texts.
    /// </summary>
    static void BuildSceneUi()
    {
        s_built.Clear();

        // Before UIManager, which reads it as it wakes; it reads the save that SaveManager.Start
        // loaded in Main_play.
        Language language = Obj("Language").AddComponent<Language>();
        language.m_languagefile = "language";
        language.m_addstring = new string[] { "", "_EN" };

        // The root is a RectTransform object with no Image.
        GameObject root = Ui(null, "UIManager", false);
        UIManager ui = root.AddComponent<UIManager>();
        // Copies, so the game's price lists never share storage with CharacterPrices and
        // MapPrices.
        ui.m_CharacterPriceList = (int[])CharacterPrices.Clone();
        ui.m_MapPriceList = (int[])MapPrices.Clone();
        // Six slots: 0 to 4 hold the intro buttons' labels and 5 the quit confirm's. The list
        // grows once the menu exists.
        ui.m_TxLanguage = new Text[6];

        // Intro screen.
        GameObject start = Ui(root, "m_Objstart");
        // The intro screen is the only panel here built active with an Image.
        ui.m_Objstart = start;
        Label(start, "title", "WIRE RUN");
        // Buttons get no OnClick listeners here. Their names spell the click that plays them,
        // method and argument, such as "Btn_player true".
        ui.m_TxLanguage[0] = Label(Btn(start, "Btn_gameStart").gameObject, "m_TxLanguage[0]", "");
        ui.m_TxLanguage[1] = Label(Btn(start, "Btn_menuOn").gameObject, "m_TxLanguage[1]", "");
        ui.m_TxLanguage[2] = Label(Btn(start, "Btn_storeOn").gameObject, "m_TxLanguage[2]", "");
        ui.m_TxLanguage[3] = Label(Btn(start, "Btn_player true").gameObject, "m_TxLanguage[3]", "");
        ui.m_TxLanguage[4] = Label(Btn(start, "Btn_map true").gameObject, "m_TxLanguage[4]", "");
        ui.m_TxGPGS = Label(start, "m_TxGPGS", "");

        // In-game HUD.
        GameObject inGame = Ui(root, "m_ObjInGame", false);
        // The HUD starts inactive and has no Image of its own.
        ui.m_ObjInGame = inGame;
        ui.m_Img_heartgage = Picture(inGame, "m_Img_heartgage");
        ui.m_Img_turbogage = Picture(inGame, "m_Img_turbogage");
        ui.m_TxDist = Label(inGame, "m_TxDist", "");
        ui.m_TxMoney = Label(inGame, "m_TxMoney", "");
        ui.m_ObjWindL = WindArrow(inGame, "m_ObjWindL");
        ui.m_ObjWindR = WindArrow(inGame, "m_ObjWindR");
        string[] itemIcons = { "no turbo", "slow HP drain", "wind 1", "wind 2", "wind 3" };
        // Five indicator notes, m_ObjItemList[0] to [4], in the order of itemIcons.
        ui.m_ObjItemList = new GameObject[itemIcons.Length];
        for (int i = 0; i < itemIcons.Length; i++)
        {
            ui.m_ObjItemList[i] = Note(inGame, "m_ObjItemList[" + i + "]", itemIcons[i]);
        }
        ui.m_ObjReadyGo = Note(inGame, "m_ObjReadyGo", "Ready... Go!");
        ui.m_ObjTurboBtn = Btn(inGame, "m_ObjTurboBtn").gameObject;
        Label(ui.m_ObjTurboBtn, "label", "turbo: turboOn / turboOff");
        ui.m_ObjTurboFreeze = Note(ui.m_ObjTurboBtn, "m_ObjTurboFreeze", "turbo frozen");
        ui.m_ObjTurboLock = Note(ui.m_ObjTurboBtn, "m_ObjTurboLock", "turbo locked");
        ui.m_ObjTurboText = Note(inGame, "m_ObjTurboText", "TURBO");
        // Each stop gauge holder has no Image of its own; the Picture inside it carries the fill.
        ui.m_ObjStopGageL = Ui(inGame, "m_ObjStopGageL", false);
        ui.m_Img_StopGageL = Picture(ui.m_ObjStopGageL, "m_Img_StopGageL");
        ui.m_ObjStopGageR = Ui(inGame, "m_ObjStopGageR", false);
        ui.m_Img_StopGageR = Picture(ui.m_ObjStopGageR, "m_Img_StopGageR");
        ui.m_Tx_stopGageL = Note(inGame, "m_Tx_stopGageL", "+turbo");
        ui.m_Tx_stopGageR = Note(inGame, "m_Tx_stopGageR", "+turbo");
        ui.m_ObjWarning = Note(inGame, "m_ObjWarning", "HP low");
        ui.m_ObjDropWarning = Note(inGame, "m_ObjDropWarning", "about to fall");
        ui.m_ObjPigeonPoo = Note(inGame, "m_ObjPigeonPoo", "splat");
        ui.m_ObjWindLtoR = Note(inGame, "m_ObjWindLtoR", "wind ->");
        ui.m_ObjWindRtoL = Note(inGame, "m_ObjWindRtoL", "<- wind");
        ui.m_ObjOops = Note(inGame, "m_ObjOops", "Oops!");
        ui.m_ObjReviveCount = Note(inGame, "m_ObjReviveCount", "3.. 2.. 1..");
        ui.m_ObjHeartSlow = Note(inGame, "m_ObjHeartSlow", "HP drain slowed");
        ui.m_ObjPause = Btn(inGame, "Btn_Pause true").gameObject;
        // The pause menu is a child of the HUD, so it is hidden whenever the HUD is.
        GameObject pauseMenu = Ui(inGame, "m_ObjPauseMenu");
        ui.m_ObjPauseMenu = pauseMenu;
        Btn(pauseMenu, "Btn_Pause false");
        Btn(pauseMenu, "Btn_Home");
        Btn(pauseMenu, "Btn_PlayAgain");

        // Panels whose scripts need a running game or that a scene saves hidden.
        ui.m_Objmenu = BuildMenu(root);
        // These builders hide their panel before adding its manager.
        ui.m_Objstore = BuildStore(root);
        // Taken from the panel BuildStore made rather than built again.
        ui.m_storeMgr = ui.m_Objstore.GetComponent<StoreManager>();
        ui.m_ObjRevive = BuildRevive(root);
        ui.m_ObjScoreBoard = BuildScoreBoard(root);

        // Character choice.
        GameObject players = Ui(root, "m_ObjPlayerChoice");
        // Each character gets a select button and a buy-button object inside it with its price
        // text. It also gets a sprite named "character i".
        ui.m_ObjPlayerChoice = players;
        ui.m_TxMoney_player = Label(players, "m_TxMoney_player", "");
        ui.m_ImgSelectedPlayer = Picture(players, "m_ImgSelectedPlayer");
        ui.m_BtnPlayerSelect = new Button[CharacterCount];
        ui.m_ObjPlayerBuyButton = new GameObject[CharacterCount];
        ui.m_TxPlayerBuyButton = new Text[CharacterCount];
        ui.m_PlayerImageList = new Sprite[CharacterCount];
        for (int i = 0; i < CharacterCount; i++)
        {
            ui.m_BtnPlayerSelect[i] = Btn(players, "m_BtnPlayerSelect[" + i + "]");
            Label(ui.m_BtnPlayerSelect[i].gameObject, "label", "Player_number " + i);
            ui.m_ObjPlayerBuyButton[i] = Ui(ui.m_BtnPlayerSelect[i].gameObject, "m_ObjPlayerBuyButton[" + i + "]");
            ui.m_TxPlayerBuyButton[i] = Label(ui.m_ObjPlayerBuyButton[i], "m_TxPlayerBuyButton[" + i + "]", "");
            // Sprites here are bare assets, not objects in the hierarchy.
            ui.m_PlayerImageList[i] = new Sprite { name = "character " + i };
        }
        Btn(players, "Btn_player false");
        // The confirm and fail panels are separate children of the root.
        GameObject buyConfirm = Ui(root, "m_ObjPlayerBuyConfirm");
        ui.m_ObjPlayerBuyConfirm = buyConfirm;
        ui.m_TxBuyConfirm = Label(buyConfirm, "m_TxBuyConfirm", "Buy this character?");
        Btn(buyConfirm, "Btn_Character_Buy");
        Btn(buyConfirm, "Btn_Character_BuyCancel");
        GameObject buyFail = Ui(root, "m_ObjPlayerBuyFail");
        ui.m_ObjPlayerBuyFail = buyFail;
        Label(buyFail, "text", "Not enough coins");
        Btn(buyFail, "Btn_buyfail_confirm");

        // Map choice.
        GameObject maps = Ui(root, "m_ObjMapChoice");
        // Each map gets a select button, a "selected" note and a buy button with its own price
        // text.
        ui.m_ObjMapChoice = maps;
        ui.m_TxMoney_map = Label(maps, "m_TxMoney_map", "");
        ui.m_BtnMapSelect = new Button[MapCount];
        ui.m_ObjSelectedMap = new GameObject[MapCount];
        ui.m_ObjMapBuyButton = new GameObject[MapCount];
        ui.m_TxMapBuy = new Text[MapCount];
        for (int i = 0; i < MapCount; i++)
        {
            ui.m_BtnMapSelect[i] = Btn(maps, "m_BtnMapSelect[" + i + "]");
            Label(ui.m_BtnMapSelect[i].gameObject, "label", "PlayMap_number " + i);
            ui.m_ObjSelectedMap[i] = Note(ui.m_BtnMapSelect[i].gameObject, "m_ObjSelectedMap[" + i + "]", "selected");
            ui.m_ObjMapBuyButton[i] = Btn(ui.m_BtnMapSelect[i].gameObject, "m_ObjMapBuyButton[" + i + "]").gameObject;
            Label(ui.m_ObjMapBuyButton[i], "label", "Btn_MapBuy " + i);
            ui.m_TxMapBuy[i] = Label(ui.m_ObjMapBuyButton[i], "m_TxMapBuy[" + i + "]", "");
        }
        Btn(maps, "Btn_map false");
        GameObject mapConfirm = Ui(root, "m_ObjMapBuyConfirm");
        ui.m_ObjMapBuyConfirm = mapConfirm;
        Label(mapConfirm, "text", "Buy this map?");
        Btn(mapConfirm, "Btn_MapBuyConfirm");
        Btn(mapConfirm, "Btn_MapBuyCancel");

        GameObject quit = Ui(root, "m_ObjQuitConfirm");
        ui.m_ObjQuitConfirm = quit;
        ui.m_TxLanguage[5] = Label(quit, "m_TxLanguage[5]", "");
        Btn(quit, "Btn_appQuit");
        Btn(quit, "Btn_appQuit_Cancel");

        // The goal texts are language texts too: a switch rewrites them before MenuManager takes them again.
        MenuManager menu = ui.m_Objmenu.GetComponent<MenuManager>();
        // With 15 goals the list becomes 6 + 15 + 3 = 24 texts. Slots 6 to 20 are the goal names,
        // followed by goal 0's button text, goal 2's fill text and the reward text. This step
        // depends on BuildMenu having run.
        List<Text> texts = new List<Text>(ui.m_TxLanguage);
        texts.AddRange(menu.m_TxGoalList);
        texts.Add(menu.m_TxGoalBtnList[0]);
        texts.Add(menu.m_TxFillAmountList[2]);
        texts.Add(menu.m_TxGoalReward);
        ui.m_TxLanguage = texts.ToArray();

        // Runs last, as in every scene.
        Fill();
    }

    static GameObject WindArrow(GameObject parent, string name)
    {
        // An image object with an Animator.
        GameObject go = Ui(parent, name);
        go.AddComponent<Animator>();
        return go;
    }

    /// <summary>
    /// One name per goal; the array's length sizes every goal and stats list in the menu.
    /// </summary>
    static readonly string[] s_goalNames =
    {
        "Score", "Total distance", "Best distance", "Turbo distance", "Best turbo distance", "Stops left",
        "Stops right", "Logs crossed", "Walls crossed", "Dead ends", "Pigeons", "Pigeon poo", "Hamburgers",
        "Steaks", "Drinks"
    };

    static GameObject BuildMenu(GameObject root)
    {
        GameObject menuObj = Ui(root, "m_Objmenu");
        // The panel is deactivated before MenuManager is added, so the manager is created on an
        // inactive object.
        menuObj.SetActive(false);
        MenuManager menu = menuObj.AddComponent<MenuManager>();
        menu.m_TxPlayerMoney = Label(menuObj, "m_TxPlayerMoney", "");

        // Five tabs. All the buttons come before the panels in child order, and button i pairs
        // with panel i.
        string[] tabs = { "goals", "language", "Google Play", "info", "stats" };
        menu.m_BtnMenuList = new Button[tabs.Length];
        menu.m_ObjMenuList = new GameObject[tabs.Length];
        for (int i = 0; i < tabs.Length; i++)
        {
            menu.m_BtnMenuList[i] = Btn(menuObj, "m_BtnMenuList[" + i + "]");
            Label(menu.m_BtnMenuList[i].gameObject, "label", "menu_ChoiceButton " + i + " (" + tabs[i] + ")");
        }
        for (int i = 0; i < tabs.Length; i++)
        {
            menu.m_ObjMenuList[i] = Ui(menuObj, "m_ObjMenuList[" + i + "] " + tabs[i]);
        }

        // Goals: a row a goal; m_ObjGoalsList holds the rows' reward buttons.
        GameObject goals = menu.m_ObjMenuList[0];
        // Each goal row has no Image. It holds the name, a fill picture starting empty and a fill
        // text, which is "best" for goal 2 and "0%" otherwise. It also holds a reward button with
        // its text.
        int goalCount = s_goalNames.Length;
        menu.m_ObjGoalsList = new GameObject[goalCount];
        menu.m_ImgGoalList = new Image[goalCount];
        menu.m_TxGoalList = new Text[goalCount];
        menu.m_TxGoalBtnList = new Text[goalCount];
        menu.m_TxFillAmountList = new Text[goalCount];
        for (int i = 0; i < goalCount; i++)
        {
            GameObject row = Ui(goals, "goal " + i, false);
            menu.m_TxGoalList[i] = Label(row, "m_TxGoalList[" + i + "]", s_goalNames[i]);
            menu.m_ImgGoalList[i] = Picture(row, "m_ImgGoalList[" + i + "]", 0f);
            menu.m_TxFillAmountList[i] = Label(row, "m_TxFillAmountList[" + i + "]", i == 2 ? "best" : "0%");
            menu.m_ObjGoalsList[i] = Btn(row, "m_ObjGoalsList[" + i + "]").gameObject;
            menu.m_TxGoalBtnList[i] = Label(menu.m_ObjGoalsList[i], "m_TxGoalBtnList[" + i + "]", "Btn_goalsReward " + i);
        }
        GameObject reward = Ui(menuObj, "m_ObjRewardConfirm");
        // The reward confirm starts hidden inside the menu.
        reward.SetActive(false);
        menu.m_ObjRewardConfirm = reward;
        menu.m_TxGoalReward = Label(reward, "m_TxGoalReward", "Reward!");
        menu.m_TxGoalGold = Label(reward, "m_TxGoalGold", "");
        Btn(reward, "Btn_goalsRewardConfirm");

        GameObject languageTab = menu.m_ObjMenuList[1];
        menu.m_BtnKr = Btn(languageTab, "m_BtnKr");
        Label(menu.m_BtnKr.gameObject, "label", "Btn_korean");
        menu.m_BtnEn = Btn(languageTab, "m_BtnEn");
        Label(menu.m_BtnEn.gameObject, "label", "Btn_english");
        menu.m_ObjLanguageBack = Ui(menuObj, "m_ObjLanguageBack");
        // This is the Image that Ui put on the object.
        menu.m_ImgLanguageBack = menu.m_ObjLanguageBack.GetComponent<Image>();

        GameObject google = menu.m_ObjMenuList[2];
        menu.m_ObjGPGSLogin = Btn(google, "google_SignIn").gameObject;
        menu.m_ObjGPGSLogout = Btn(google, "google_SignOut").gameObject;
        menu.m_ObjGPGSLeaderboard = Btn(google, "google_Leaderboard").gameObject;
        menu.m_ObjGSGSAchievement = Btn(google, "google_achievement").gameObject;
        menu.m_ObjLoginfailed = Note(google, "m_ObjLoginfailed", "Sign-in failed");

        GameObject info = menu.m_ObjMenuList[3];
        Label(info, "text", "Keep the runner on the wire: tilt to balance, lean at junctions.");
        Btn(info, "Btn_tutorial");

        GameObject statsTab = menu.m_ObjMenuList[4];
        // Stats rows mirror the goals: one text per goal, each row named after its goal.
        menu.m_TxStatsList = new Text[goalCount];
        for (int i = 0; i < goalCount; i++)
        {
            GameObject row = Ui(statsTab, "stat " + i + " " + s_goalNames[i], false);
            menu.m_TxStatsList[i] = Label(row, "m_TxStatsList[" + i + "]", "");
        }
        Btn(menuObj, "close");
        return menuObj;
    }

    static GameObject BuildStore(GameObject root)
    {
        GameObject storeObj = Ui(root, "m_Objstore");
        // Hidden before StoreManager is added.
        storeObj.SetActive(false);
        StoreManager store = storeObj.AddComponent<StoreManager>();
        store.m_TxMoney = Label(storeObj, "m_TxMoney", "");

        // Six item buttons. Each gets a label and a price text, and all but the first get five
        // level pictures.
        string[] buttons = { "Btn_CoinDouble", "Btn_recover", "Btn_recoverTime", "Btn_hpdown", "Btn_turboSpeed", "Btn_Norturbo" };
        store.m_BtnitemList = new Button[buttons.Length];
        Text[] prices = new Text[buttons.Length];
        Image[][] levels = new Image[buttons.Length][];
        for (int i = 0; i < buttons.Length; i++)
        {
            store.m_BtnitemList[i] = Btn(storeObj, "m_BtnitemList[" + i + "]");
            Label(store.m_BtnitemList[i].gameObject, "label", buttons[i]);
            prices[i] = Label(store.m_BtnitemList[i].gameObject, "price", "");
            if (i > 0)
            {
                // levels[0] stays null, because the first button has no levels.
                levels[i] = new Image[5];
                for (int j = 0; j < 5; j++)
                {
                    levels[i][j] = Picture(store.m_BtnitemList[i].gameObject, "level " + (j + 1));
                }
            }
        }
        // Price texts and level rows are handed over by button index; the fourth button's price
        // goes to m_TxWindignore.
        store.m_TxCoinDouble = prices[0];
        store.m_TxRecover = prices[1];
        store.m_TxRecoverTime = prices[2];
        store.m_TxWindignore = prices[3];
        store.m_TxTurboSpeed = prices[4];
        store.m_TxTurboRecoverTime = prices[5];
        store.m_ImgRecoverLevel = levels[1];
        store.m_ImgRecoverTimeLevel = levels[2];
        store.m_ImgWindignoreLevel = levels[3];
        store.m_ImgTurboSpeedLevel = levels[4];
        store.m_ImgTurboGageRecoverTimeLevel = levels[5];
        // Sprite 0 is named "level owned" and sprite 1 "level not owned".
        store.m_SpriteLevelSelected = new Sprite[] { new Sprite { name = "level owned" }, new Sprite { name = "level not owned" } };
        Btn(storeObj, "Btn_rewardAd");

        // One confirm panel holds three texts: plain buy, not enough coins with an ad, and ad for
        // coins.
        GameObject confirm = Ui(storeObj, "m_ObjBuyConfirm");
        store.m_ObjBuyConfirm = confirm;
        store.m_TxConfirm = Label(confirm, "m_TxConfirm", "Buy it?");
        store.m_TxConfirmAd = Label(confirm, "m_TxConfirmAd", "Not enough coins. Watch an ad for coins?");
        store.m_TxRewardAd = Label(confirm, "m_TxRewardAd", "Watch an ad for coins?");
        Btn(confirm, "Btn_Confirm_OK");
        Btn(confirm, "Btn_Confirm_Cancel");
        GameObject adFail = Ui(storeObj, "m_ObjADFailConfirm");
        store.m_ObjADFailConfirm = adFail;
        Label(adFail, "text", "No ad to show");
        Btn(adFail, "Btn_AdFailConfirm");
        Btn(storeObj, "close");
        return storeObj;
    }

    static GameObject BuildRevive(GameObject root)
    {
        GameObject reviveObj = Ui(root, "m_ObjRevive");
        // Hidden before ReviveManager is added.
        reviveObj.SetActive(false);
        ReviveManager revive = reviveObj.AddComponent<ReviveManager>();
        Label(reviveObj, "text", "Revive?");
        revive.m_TxMoney = Label(reviveObj, "m_TxMoney", "");
        Btn(reviveObj, "Btn_reviveFree");
        Btn(reviveObj, "Btn_reviveMoney");
        Btn(reviveObj, "Btn_reviveCancel");
        GameObject fail = Ui(reviveObj, "m_ObjFailConfirm");
        revive.m_ObjFailConfirm = fail;
        // Text 0 is for no ad and text 1 for not enough coins.
        revive.m_ObjFailConfirmText = new GameObject[]
        {
            Note(fail, "m_ObjFailConfirmText[0]", "No ad ready"),
            Note(fail, "m_ObjFailConfirmText[1]", "Not enough coins")
        };
        Btn(fail, "Btn_FailConfirm");
        return reviveObj;
    }

    static GameObject BuildScoreBoard(GameObject root)
    {
        GameObject boardObj = Ui(root, "m_ObjScoreBoard");
        // Hidden before ScoreBoardManager is added; it gets nine result texts.
        boardObj.SetActive(false);
        ScoreBoardManager board = boardObj.AddComponent<ScoreBoardManager>();
        board.m_TxScore = Label(boardObj, "m_TxScore", "");
        board.m_TxBestDist = Label(boardObj, "m_TxBestDist", "");
        board.m_TxBestTurboDist = Label(boardObj, "m_TxBestTurboDist", "");
        board.m_TxMoney = Label(boardObj, "m_TxMoney", "");
        board.m_TxStopLeft = Label(boardObj, "m_TxStopLeft", "");
        board.m_TxStopRight = Label(boardObj, "m_TxStopRight", "");
        board.m_TxWoodCross = Label(boardObj, "m_TxWoodCross", "");
        board.m_TxWallCross = Label(boardObj, "m_TxWallCross", "");
        board.m_TxPigeonPoo = Label(boardObj, "m_TxPigeonPoo", "");
        Btn(boardObj, "Btn_close");
        Btn(boardObj, "Btn_playAgain");
        Btn(boardObj, "Btn_goalsReward");
        return boardObj;
    }

    #endregion

    #region tutorial

    /// <summary>
    /// Builds the tutorial: camera, TutorialManager with its UI, marks and sound, then prefabs and
    /// road pieces. After those come the row box, the player, the start road and the screen.
    /// </summary>
    static void BuildTutorial()
    {
        s_built.Clear();

        GameObject cameraObj = Obj("Main Camera", null, 0f, 5f, -4f);
        cameraObj.tag = "MainCamera";
        // The same camera spot as in Main_play, but without a CameraManager.
        cameraObj.AddComponent<Camera>();

        // First, so that instance is set before the maps and roads read it as they wake.
        GameObject managerObj = Obj("TutorialManager");
        TutorialManager manager = managerObj.AddComponent<TutorialManager>();
        TutorialUI tutorialUi = managerObj.AddComponent<TutorialUI>();
        // The player starts at the origin on the road. The map end is 20 behind, the road end 10
        // behind, the trigger start RowZ ahead and the trigger end 5 behind.
        manager.m_TrPlayerStart = Mark("m_TrPlayerStart", managerObj, 0f, RoadY, 0f);
        manager.m_TrMapEnd = Mark("m_TrMapEnd", managerObj, 0f, 0f, -20f);
        manager.m_TrRoadEnd = Mark("m_TrRoadEnd", managerObj, 0f, RoadY, -10f);
        manager.m_TrTriggerStart = Mark("m_TrTriggerStart", managerObj, 0f, RoadY, RowZ);
        manager.m_TrTriggerEnd = Mark("m_TrTriggerEnd", managerObj, 0f, RoadY, -5f);
        // MapAdd puts a recycled map at the first mark, the farthest.
        manager.m_TrMapSetList = new Transform[]
        {
            Mark("m_TrMapSetList[0]", managerObj, 0f, 0f, 40f),
            Mark("m_TrMapSetList[1]", managerObj, 0f, 0f, 20f),
            Mark("m_TrMapSetList[2]", managerObj, 0f, 0f, 0f)
        };

        SoundManager_tuto sound = Obj("SoundManager_tuto").AddComponent<SoundManager_tuto>();
        // Three sound sources and one music source.
        sound.m_SoundAudioSources = Sources(sound.gameObject, "m_SoundAudioSources", 3);
        sound.m_MusicAudioSources = Sources(sound.gameObject, "m_MusicAudioSources", 1);

        GameObject prefabs = Obj("Prefabs");
        prefabs.SetActive(false);
        // The single map prefab: scenery with a mesh, moving at speed 1.
        GameObject mapPrefab = Obj("tutorialMap", prefabs);
        mapPrefab.AddComponent<TutorialMoving_Map>().m_speed = 1f;
        Obj("mesh", mapPrefab).AddComponent<MeshRenderer>();
        manager.m_Mapprefab = mapPrefab;

        // Road_lineSelect uses pieces 0 to 3 only: rows (L,C,R) = (0,1,1), (0,0,0), (2,2,0), (0,0,0),
        // (0,3,0). So 1 branches left (also in the right lane), 2 right (also in the left lane).
        string[] junctions = { null, "JUNC_LC", "JUNC_CR", "JUNC_CRL" };
        // Twelve pieces, each with a LINE box. Pieces 1 to 3 are junctions, and 0 and 4 to 11 are
        // straights with a lane box.
        GameObject[] roads = new GameObject[12];
        for (int i = 0; i < roads.Length; i++)
        {
            GameObject piece = Obj("tutorialRoad" + i, prefabs);
            TutorialRoad road = piece.AddComponent<TutorialRoad>();
            road.m_Speed = 1f;
            road.m_originPosY = RoadY;
            Tagged(piece, LineTag, 0f, 0f, 0.2f, RowLength);
            // The length check sends every index past the junction list to the straight branch.
            if (i < junctions.Length && junctions[i] != null)
            {
                JunctionBox(piece, junctions[i]);
            }
            else
            {
                LaneBox(piece);
            }
            Obj("mesh", piece).AddComponent<MeshRenderer>();
            roads[i] = piece;
        }

        GameObject createObj = Obj("TutorialRoadCreate", null, 0f, 0f, RowZ);
        // The same box as MapLine in Main_play, at the same spot.
        Box(createObj, new Vector3(0f, RoadY + 8f, 0f), new Vector3(0.5f, 17f, RowLength));
        TutorialRoadCreate create = createObj.AddComponent<TutorialRoadCreate>();
        create.m_strLineTagName = LineTag;
        create.m_RoadPrefabList = roads;
        create.m_TrSetPosition = new Transform[3];
        for (int i = 0; i < 3; i++)
        {
            // Local z 0 under an object at RowZ puts the lane marks at world z RowZ, the same
            // spots as in Main_play.
            create.m_TrSetPosition[i] = Mark("m_TrSetPosition[" + i + "]", createObj, LaneX[i], RoadY, 0f);
        }

        // The player is built in the scene rather than as a prefab. It is tagged Player and has
        // the same trigger box as the game's players.
        GameObject player = Obj("TutorialPlayer", null, 0f, RoadY, 0f);
        player.tag = "Player";
        player.AddComponent<TutorialPlayer>();
        player.AddComponent<Animator>();
        Box(player, new Vector3(0f, 0.5f, 0f), new Vector3(0.4f, 1f, 0.4f));
        manager.m_Player = player;

        // Both start moving on the "move" message of gameStart; the start road's LINE box starts
        // the rows.
        GameObject startRoad = Obj("StartRoad", null, 0f, RoadY, 0f);
        startRoad.AddComponent<TutorialMoving_Map>().m_speed = 1f;
        Tagged(startRoad, LineTag, 0f, RowZ, 0.2f, RowLength);
        manager.m_StartRoad = startRoad;
        // The start mesh sits at the origin and moves at the same speed.
        GameObject startMesh = Obj("StartMesh");
        startMesh.AddComponent<TutorialMoving_Map>().m_speed = 1f;
        startMesh.AddComponent<MeshRenderer>();
        manager.m_ObjStartMesh = startMesh;

        // Screen.
        tutorialUi.m_TxLanguage = new Text[4];
        // The script's four explain panels: stages 0 to 2 have a text and a button, the fourth none.
        for (int i = 0; i < manager.m_ObjExplain.Length; i++)
        {
            // The loop length comes from the m_ObjExplain array that TutorialManager already
            // holds. Panels 0 to 2 get a language text and a button named like "explain_1_button".
            GameObject panel = Ui(managerObj, "m_ObjExplain[" + i + "]");
            if (i < 3)
            {
                tutorialUi.m_TxLanguage[i] = Label(panel, "m_TxLanguage[" + i + "]", "");
                Btn(panel, "explain_" + i + "_button");
            }
            manager.m_ObjExplain[i] = panel;
        }
        manager.m_ObjOK_LR = new GameObject[]
        {
            Note(managerObj, "m_ObjOK_LR[0]", "lean left"),
            Note(managerObj, "m_ObjOK_LR[1]", "lean right")
        };
        manager.m_ObjTilt = Note(managerObj, "m_ObjTilt", "lean at a junction");
        // Full fill at the start.
        tutorialUi.m_ImgfadeInOut = Picture(managerObj, "m_ImgfadeInOut");
        tutorialUi.m_ObjStartButton = Btn(managerObj, "tutorial_Start").gameObject;
        tutorialUi.m_ObjEndButton = Btn(managerObj, "Btn_tutorial_End").gameObject;
        tutorialUi.m_ObjPause = Btn(managerObj, "Btn_Pause true").gameObject;
        tutorialUi.m_ObjResume = Btn(managerObj, "Btn_Pause false").gameObject;
        tutorialUi.m_ObjTurboBtn = Btn(managerObj, "m_ObjTurboBtn").gameObject;
        Label(tutorialUi.m_ObjTurboBtn, "label", "turbo: turboOn / turboOff");
        tutorialUi.m_ObjTurboFreeze = Note(tutorialUi.m_ObjTurboBtn, "m_ObjTurboFreeze", "turbo frozen");
        tutorialUi.m_ObjGood = Note(managerObj, "m_ObjGood", "Good!");
        tutorialUi.m_ObjEnd = Ui(managerObj, "m_ObjEnd");
        tutorialUi.m_TxLanguage[3] = Label(tutorialUi.m_ObjEnd, "m_TxLanguage[3]", "");

        // Runs last, as in every scene.
        Fill();
    }

    #endregion

    #region building blocks

    static GameObject Obj(string name, GameObject parent = null, float x = 0f, float y = 0f, float z = 0f)
    {
        // The object is parented without keeping its world position, then its local position is
        // set, so x, y and z are always relative to the parent. Every object is recorded for Fill.
        GameObject go = new GameObject(name);
        if (parent != null)
        {
            go.transform.SetParent(parent.transform, false);
        }
        go.transform.localPosition = new Vector3(x, y, z);
        s_built.Add(go);
        return go;
    }

    static Transform Mark(string name, GameObject parent, float x, float y, float z)
    {
        // An empty object that only marks a position.
        return Obj(name, parent, x, y, z).transform;
    }

    static BoxCollider Box(GameObject go, Vector3 center, Vector3 size)
    {
        // Every box built here is a trigger; none is a solid collider.
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.isTrigger = true;
        box.center = center;
        box.size = size;
        return box;
    }

    /// <summary>A child box tagged and named tag, standing on the road (1 high), at local z.</summary>
    static GameObject Tagged(GameObject parent, string tag, float x, float z, float sizeX, float sizeZ)
    {
        // The child is named after its tag. A centre 0.5 up and a height of 1 put the box's bottom
        // at the parent's height.
        GameObject go = Obj(tag, parent, x, 0f, z);
        go.tag = tag;
        Box(go, new Vector3(0f, 0.5f, 0f), new Vector3(sizeX, 1f, sizeZ));
        return go;
    }

    static GameObject Ui(GameObject parent, string name, bool image = true)
    {
        GameObject go = Obj(name, parent);
        // Afterwards the object's transform is a RectTransform, which Placeholder uses to tell UI
        // holders from others.
        go.AddComponent<RectTransform>();
        if (image)
        {
            go.AddComponent<Image>();
        }
        return go;
    }

    static Text Label(GameObject parent, string name, string text)
    {
        // Labels never get an Image.
        Text label = Ui(parent, name, false).AddComponent<Text>();
        label.text = text;
        return label;
    }

    /// <summary>A GameObject that the scripts switch on and off, showing a short text.</summary>
    static GameObject Note(GameObject parent, string name, string text)
    {
        return Label(parent, name, text).gameObject;
    }

    static Image Picture(GameObject parent, string name, float fill = 1f)
    {
        // Fill defaults to full, which Describe does not print.
        Image image = Ui(parent, name, false).AddComponent<Image>();
        image.fillAmount = fill;
        return image;
    }

    static Button Btn(GameObject parent, string name)
    {
        GameObject go = Ui(parent, name);
        Button button = go.AddComponent<Button>();
        // The button's target graphic is the Image that Ui added.
        button.image = go.GetComponent<Image>();
        return button;
    }

    /// <summary>
    /// Blank placeholders for what the scripts only switch, fill or write: every null engine-object
    /// field and array slot of the game's behaviours built in this scene gets a child named after
    /// the field (a sprite or a clip for those assets). References to the game's own behaviours are
    /// left to the scene code.
    /// </summary>
    static void Fill()
    {
        Assembly game = typeof(GameManager).Assembly;
        // Iterates a copy, because Placeholder adds its children to s_built. Those new objects are
        // not visited in this pass.
        foreach (GameObject go in s_built.ToArray())
        {
            foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
            {
                // Engine and UI components are skipped.
                if (mb.GetType().Assembly != game)
                {
                    continue;
                }
                foreach (FieldInfo field in mb.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                {
                    Type type = field.FieldType;
                    if (typeof(UnityEngine.Object).IsAssignableFrom(type))
                    {
                        // The cast uses Unity's equality, so a destroyed object also counts as
                        // null.
                        if ((UnityEngine.Object)field.GetValue(mb) == null)
                        {
                            UnityEngine.Object placeholder = Placeholder(go, field.Name, type);
                            if (placeholder != null)
                            {
                                // If Placeholder has nothing for the type, the field stays null.
                                field.SetValue(mb, placeholder);
                            }
                        }
                    }
                    else if (type.IsArray && typeof(UnityEngine.Object).IsAssignableFrom(type.GetElementType()))
                    {
                        Type element = type.GetElementType();
                        Array array = (Array)field.GetValue(mb);
                        if (array == null)
                        {
                            // A null array becomes a two-slot array of the element type. A null
                            // GameObject[] field gets children named like "field[0]" and
                            // "field[1]".
                            array = Array.CreateInstance(element, DefaultArrayLength);
                            field.SetValue(mb, array);
                        }
                        // Slots that already hold an object keep it; only null slots are filled.
                        for (int i = 0; i < array.Length; i++)
                        {
                            if ((UnityEngine.Object)array.GetValue(i) == null)
                            {
                                array.SetValue(Placeholder(go, field.Name + "[" + i + "]", element), i);
                            }
                        }
                    }
                }
            }
        }
    }

    static UnityEngine.Object Placeholder(GameObject holder, string name, Type type)
    {
        // The holder counts as UI when its transform is a RectTransform.
        bool ui = holder.transform is RectTransform;
        if (type == typeof(Sprite))
        {
            // Sprites and clips are free assets, not children in the hierarchy.
            return new Sprite { name = name };
        }
        if (type == typeof(AudioClip))
        {
            return new AudioClip { name = name };
        }
        if (type == typeof(GameObject))
        {
            // Under a UI holder a GameObject is made with Ui, so it gets a RectTransform and an
            // Image.
            return ui ? Ui(holder, name) : Obj(name, holder);
        }
        // Only concrete component types from Component's own assembly are created. Anything else,
        // the game's behaviours included, gets null.
        if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract || type.Assembly != typeof(Component).Assembly)
        {
            return null;
        }
        GameObject child = Obj(name, holder);
        // These types, and any child of a UI holder, get a RectTransform first.
        bool uiType = typeof(Graphic).IsAssignableFrom(type) || type == typeof(Button) || type == typeof(Slider)
            || type == typeof(Toggle) || type == typeof(RectTransform);
        if (ui || uiType)
        {
            child.AddComponent<RectTransform>();
        }
        // A Transform or RectTransform request returns the child's own transform instead of adding
        // a component.
        if (typeof(Transform).IsAssignableFrom(type))
        {
            return child.transform;
        }
        return child.AddComponent(type);
    }

    #endregion
}

/// <summary>
/// Stands in for the title's animation in Main_play: its end event takes the title off and puts up
/// the intro screen as soon as the UI scene is up (after the tutorial too, when Main_play loads again).
/// </summary>
public class TitleAnimation : MonoBehaviour
{
    /// <summary>
    /// Runs every frame while the object lives. Once the UI is up, TitleEnd's own checks decide
    /// whether anything changes.
    /// </summary>
    private void Update()
    {
        if (UIManager.instance != null)
        {
            Scenes.TitleEnd();
        }
    }
}
