/*
 * Runs one in-game session: Awake prepares the local ball controller and, in real-fight mode,
 * clones one controller per remote player listed in ServerField, and Start runs the Initialize
 * coroutine, which builds music, level, ball, camera, stats and start machine in that order and
 * then raises onInitialized. Input and beat callbacks move state from Initialized to BallAppeared
 * to Playing, and KillBall, FinishGame or a tutorial checkpoint end the run through EndGame. Mode
 * and restart information travels as a Hashtable keyed by the string constants and is applied by
 * OnLevelDataSet. RestartGame fills such a table and FastRestart reinitializes the same scene,
 * reusing the built Level, instead of reloading. The static EnvironmentManager survives scene
 * loads, so each exit path destroys it explicitly.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Common;
using Client.GameMain;
using Client.UI;
using ALLETOR.GuiManager;

/// <summary>
/// Scene-wide coordinator reachable through Instance; as IInputListener it receives InputOccured
/// after Awake registers it, and as IBeatListener it is added to the beat controller at the end of
/// InitLevel, where Beat counts beats into PlayStats.
/// </summary>
public class GameController : MonoBehaviour, IInputListener, IBeatListener
{
    /// <summary>
    /// Prefabs instantiated as children of this object: the databases, audio and quality managers
    /// once in Awake, and the daily, endless and tutorial controllers only in Initialize or
    /// InitLevel when the current mode needs them.
    /// </summary>
    public ConfigDatabase configDatabasePrefab;
    public SectionDatabase sectionDatabasePrefab;
    public AccesoriesDatabase accessoriesDatabasePrefab;
    public AudioEvents audioControllerPrefab;
    public QualityManager qualityManagerPrefab;
    public DailyEventController dailyEventControllerPrefab;
    public EndlessController endlessControllerPrefab;
    public TutorialController tutorialControllerPrefab;

    /// <summary>
    /// Runtime instances created from the prefabs above; each stays null until its mode creates it,
    /// e.g. tutorialController exists only when tutorial data was set on the first Initialize,
    /// which is why only tutorial paths read it.
    /// </summary>
    [HideInInspector] public SectionDatabase sectionDatabase;
    [HideInInspector] public AccesoriesDatabase accessoriesDatabase;
    [HideInInspector] public AudioEvents audioController;
    [HideInInspector] public QualityManager qualityManager;
    [HideInInspector] public DailyEventController dailyEventController;
    [HideInInspector] public EndlessController endlessController;
    [HideInInspector]public TutorialController tutorialController;


    /// <summary>
    /// Keys of the scene-data Hashtable read by OnLevelDataSet and written by RestartGame,
    /// NextLevel and ReturnToEditor; for RestartedData and ReEnterPvpData only the presence of the
    /// key matters, the stored value is never read.
    /// </summary>
    public const string StageData = "stageData";
    public const string EndlessData = "endlessData";
    public const string DailyChallengeData = "dailyChallenge";
    public const string TutorialData = "tutorialData";
    public const string RestartedData = "restarted";
    public const string PersistentLevelData = "persistentLevel";
    public const string LevelEditorTestData = "LevelEditorTestData";
    public const string CheckpointData = "checkpointData";
    public const string ReEnterPvpData = "ReEnterPvpData";//重连

    public const int MaxShowADTimes = 3;

    /// <summary>
    /// Static tempo passed into a new BeatTimeline on every InitMusic, so changing it affects every
    /// later initialization, including fast restarts.
    /// </summary>
    public static float BPM = 177f;

    // scene data


    public BeatController beatController;
    public LevelController levelController;
    public BallController ballController;
    public GameInputController inputController;
    public CameraController cameraController;
    public PlayStatsController playStatsController;
    public StartMachineController startMachine;
    /// <summary>
    /// Mode markers: which of these is non-null decides the Is* properties below; InitLevel tests
    /// endless first, then story stage, daily, tutorial and editor test, so if several were set the
    /// first match in that order builds the level.
    /// </summary>
    public StageData stageData;
    public DailyChallengeData dailyChallengeData;
    public TutorialData tutorialData;
    public LevelEditorTestData editorTestData;
    /// <summary>
    /// Flags copied from scene data by OnLevelDataSet; isPveRevive is instead set by RestartGame to
    /// whether the restart came from a checkpoint and cleared in Start.
    /// </summary>
    private bool isRestarted;
    private bool isPvpReEnter;//是否是重连
    private bool isPveRevive;
    /// <summary>
    /// PlayStats carried over from a checkpoint restart; when non-null InitBall spawns at its
    /// lastCheckpointPosition and InitStats hands it to the stats controller.
    /// </summary>
    private PlayStats checkpointData;
    public bool IsNormalStage { get { return stageData != null; } }
    public bool IsDailyChallenge { get { return dailyChallengeData != null; } }
    public bool IsTutorial { get { return tutorialData != null; } }
    public bool IsEditorTest { get { return editorTestData != null; } }
    /// <summary>
    /// Custom levels are exactly editor test runs; there is no separate custom-level data.
    /// </summary>
    public bool IsCustomLevel { get { return IsEditorTest; } }
    public bool IsRestarted { get { return isRestarted; } }
    public bool IsPvpReEnter { get { return isPvpReEnter; } }
    public bool IsPveRevive { get { return isPveRevive; } }

    /// <summary>
    /// Reset to 0 by Initialize on a first start and on restarts that are not a PVE revive, so the
    /// count only survives revive restarts.
    /// </summary>
    public int ShowADTimesInFight { get; set; }



    /// <summary>
    /// Null unless the current run was started with CheckpointData in its scene table.
    /// </summary>
    public PlayStats SavedCheckpointAfterRestart { get { return checkpointData; } }
    public PlayStats PlayStats { get { return playStatsController.playStats; } }

    /// <summary>
    /// Fallback level and theme used by InitLevel only when no mode data at all is present in the
    /// scene table.
    /// </summary>
    public ThemeId overrideTheme;
    public string defaultLevelName;

    /// <summary>
    /// Only OnLevelDataSet assigns this, and RestartGame never passes it on, so a fast restart
    /// clears endless mode.
    /// </summary>
    private EndlessData endlessData;
    public bool IsEndless { get { return endlessData != null; } }

    /// <summary>
    /// Both counters are zeroed by RestartGame when not restarting from a checkpoint; CurCheckpoint
    /// grows by one per new checkpoint in SaveCheckpoint, and Start also zeroes the revive count.
    /// </summary>
    public int CurPVEReviveCount { get; set; }
    public int CurCheckpoint { get; set; }

    //Scene data end

    //Events
    [HideInInspector]public GameState state;

    /// <summary>
    /// Events start as empty delegates so they can be invoked without a null check; onRevive
    /// further down is the exception and is null-checked at each use.
    /// </summary>
    public Action onInitialized = delegate { };
    public Action<CharacterId> onBallAppeared = delegate { };

    public Action onGameStarted = delegate { };
    public Action<bool> onGameEnded = delegate { };
    public Action onGameWillRestart = delegate { };
    public Action onLevelDataSetEvent = delegate { };
    public Action<ulong, BallActionType, Ball> otherUserBallController = delegate { };

    /// <summary>
    /// StartGame refuses to run unless this is Hidden; BeginMusicSelect moves it to Selecting and
    /// SelectMusic returns it to Hidden 0.8 s after the choice.
    /// </summary>
    [HideInInspector]public MusicSelectState musicSelectState;
    public Action onBeginMusicSelect = delegate { };
    public Action<MusicType> onMusicSelected = delegate { };
    public Action<TileData> onPickup = delegate { };
    public Action onBallKilled = delegate { };
    public Action onBallFinished = delegate { };
    public Action<TileData> onCheckpoint = delegate { };
    public Action onGameWillExit = delegate { };
    /// <summary>
    /// Level object kept alive across a fast restart; when set, InitLevel rebuilds from it instead
    /// of generating or loading level data.
    /// </summary>
    private Level persistentLevel;

    /// <summary>
    /// Pausing does nothing; on resume in real-fight mode the remaining time is sent again, and any
    /// exception is caught and logged so it does not escape the Unity callback.
    /// </summary>
    private void OnApplicationPause(bool isPause)
    {
        if (isPause)
        {
        }
        else
        {
            try
            {
                if (GameManager.singleton.IsCurrentGameMode(EGameMode.eGameMode_RealFight))
                {
                    AbsBehaviour<ServerField>.Instance.SendLeftTime();
                }
            }
            catch (Exception e)
            {
                Logger.LogError(e.ToString());
            }
            
        }


    }
    /// <summary>
    /// InputOccured ignores input until startDelay seconds after Initialize finished: if Initialize
    /// ends at startTimer 12.0, input counts only from 12.1.
    /// </summary>
    private float startDelay = 0.1f;
    private float startTimer;
    /// <summary>
    /// Static and marked DontDestroyOnLoad when created, so it outlives this controller; OnDestroy
    /// in PVP, ReturnToEditor and ReturnToMainMenu destroy it and null the field so the next
    /// InitLevel loads a fresh one.
    /// </summary>
    private static EnvironmentManager environmentManager;

    /// <summary>
    /// Set by OnApplicationQuit so that OnDestroy skips resetting GameConditionController while the
    /// application is shutting down.
    /// </summary>
    private bool mIsQuit = false;
    /// <summary>
    /// Cached by the Instance getter through FindObjectOfType when still null, and overwritten in
    /// Awake.
    /// </summary>
    private static GameController instance;

    /// <summary>
    /// Remote players' ball controllers keyed by player id; filled only in real-fight Awake, and
    /// InitBall pairs its entries with ServerField.userInfo by position.
    /// </summary>
    [HideInInspector]
    public Dictionary<ulong, BallController> otherUser = new Dictionary<ulong, BallController>();
    /// <summary>
    /// Equipment record most recently built in InitBall and appended to ServerField.data.
    /// </summary>
    private Data data;

    public static GameController Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<GameController>();
            }
            return instance;
        }
    }

    /// <summary>
    /// In real fight each userInfo entry gets a clone of the local ball controller, named by its
    /// 1-based position; the first three entries also seed the static farthestDistance1..3 fields,
    /// later entries get a controller but no stored distance. Remaining time is sent,
    /// updateCurRange is scheduled every second, and the ready flags and start/stop sets are reset
    /// so ids from an earlier match do not block otherUserStart or otherUserDeath.
    /// </summary>
    private void Awake()
    {
        DlgJoystickBehaviour.isZanTing = false;
        if (GameManager.singleton.IsCurrentGameMode(EGameMode.eGameMode_RealFight))
        {
            otherUser.Clear();
            // ulong.Parse throws if LocalPlayerId is not a decimal number, which would stop Awake
            // before anything below runs.
            this.ballController.playID = ulong.Parse(SaveManager.Instance.LocalPlayerId);
            Debuger.Log(LOGID.Old, "其他玩家的长度" + AbsBehaviour<ServerField>.Instance.userInfo.Count);
            for (int i = 0; i < AbsBehaviour<ServerField>.Instance.userInfo.Count; i++)
            {
                Debuger.Log(LOGID.Old, "ballController");
                // Instantiate copies the local controller's object as a child of this one, so
                // every remote controller starts with the same components and differs only by the
                // playID set next.
                BallController ballc = Instantiate<BallController>(ballController, transform);
                ballc.playID = AbsBehaviour<ServerField>.Instance.userInfo[i].Id;
                ballc.name = "BallControllerUser" + (i + 1).ToString();
                otherUser.Add(AbsBehaviour<ServerField>.Instance.userInfo[i].Id, ballc);
                // Index 0..2 map to the three static distance fields; Add throws if two userInfo
                // entries share an Id.
                if (i == 0)
                {
                    ServerField.farthestDistance1 = AbsBehaviour<ServerField>.Instance.userInfo[i].CurRange;
                }
                else if(i == 1)
                {
                    ServerField.farthestDistance2 = AbsBehaviour<ServerField>.Instance.userInfo[i].CurRange;
                }
                else if (i == 2)
                {
                    ServerField.farthestDistance3 = AbsBehaviour<ServerField>.Instance.userInfo[i].CurRange;
                }
            }
            AbsBehaviour<ServerField>.Instance.SendLeftTime();
            // Sends progress every second starting immediately; nothing here cancels it, so it
            // lives as long as this object.
            InvokeRepeating("updateCurRange", 0f, 1f);
            AbsBehaviour<ServerField>.Instance.currentUserDeathNotice = false;
            AbsBehaviour<ServerField>.Instance.readyState = false;
            AbsBehaviour<ServerField>.Instance.otherreadyState1 = false;
            AbsBehaviour<ServerField>.Instance.otherreadyState2 = false;
            AbsBehaviour<ServerField>.Instance.otherreadyState3 = false;
            AbsBehaviour<ServerField>.Instance.stopEvent.Clear();
            AbsBehaviour<ServerField>.Instance.startEvent.Clear();
        }
        else
        {
            this.ballController.playID = ulong.Parse(SaveManager.Instance.LocalPlayerId);
        }

        // -1 lets the platform choose its default frame rate.
        Application.targetFrameRate = -1;
        // Assigned before the instantiations below so anything they start can already reach
        // Instance.
        instance = this;

        // The config database instance is not stored; only the other three are kept in fields.
        Instantiate(configDatabasePrefab, transform);
        accessoriesDatabase = Instantiate(accessoriesDatabasePrefab, transform);
        audioController = Instantiate(audioControllerPrefab, transform);
        qualityManager = Instantiate(qualityManagerPrefab, transform);

        Debuger.Log(LOGID.Old, "点击事件响应");
        cameraController.scene = Scenes.Ingame;

        // After 5 s SetCanJump clears ServerField.startEvent and calls setStart, in every game
        // mode.
        Invoke("SetCanJump", 5);

        //Events
        inputController.AddInputListener(this);
        // OnGameInitialized only logs; other listeners subscribe to onInitialized elsewhere.
        onInitialized += OnGameInitialized;
        if (GameConditionController.singleton != null)
            GameConditionController.singleton.ResetOnGameControllerInstantiated();

        mIsQuit = false;
    }

    /// <summary>
    /// In PVP modes the environment is destroyed so the next scene recreates it; on application
    /// quit the GameConditionController reset is skipped.
    /// </summary>
    private void OnDestroy()
    {
        if (Singleton<GameManager>.singleton.IsPVPMode())
        {
            if (environmentManager != null)
            {
                Destroy(environmentManager.gameObject);
                environmentManager = null;
            }
        }
        if (mIsQuit)
        {
            return;
        }

        if (GameConditionController.singleton != null)
            GameConditionController.singleton.ResetOnGameControllerDestroyed();
    }
    private void OnApplicationQuit()
    {
        mIsQuit = true;
    }

    /// <summary>
    /// Applies a scene-data table: every key is tested independently and an absent key resets its
    /// field to null or false, so the table fully replaces the previous mode. Values under
    /// StageData, DailyChallengeData, TutorialData and LevelEditorTestData are direct casts and
    /// throw on a wrong type, while the level, checkpoint and endless values use as and become null
    /// instead.
    /// </summary>
    private void OnLevelDataSet(Hashtable data)
    {
        if (data.ContainsKey(StageData))
        {
            stageData = (StageData)data[StageData];
            // The last played stage is recorded only outside PVP.
            if(Common.Singleton<GameManager>.singleton.IsPVPMode() == false)
            {
                SaveManager.Instance.SetLastPlayedStage(stageData.levelPackNumber, stageData.levelNumber);
            }
        }
        else
        {
            stageData = null;
        }

        if (data.ContainsKey(DailyChallengeData))
        {
            dailyChallengeData = (DailyChallengeData)data[DailyChallengeData];
        }
        else
        {
            dailyChallengeData = null;
        }

        // By default, there is no tutorial, unless it's specified
        if (data.ContainsKey(TutorialData))
        {
            tutorialData = (TutorialData)data[TutorialData];
        }
        else
        {
            tutorialData = null;
        }

        // By default, there is no editor test, unless it's specified
        if (data.ContainsKey(LevelEditorTestData))
        {
            editorTestData = (LevelEditorTestData)data[LevelEditorTestData];
        }
        else
        {
            editorTestData = null;
        }

        // A restart is flagged by the key alone; RestartGame adds it with the value true.
        if (data.ContainsKey(RestartedData))
        {
            isRestarted = true;
        }
        else
        {
            isRestarted = false;
        }

        if (data.ContainsKey(ReEnterPvpData))
        {
            isPvpReEnter = true;
        }
        else
        {
            isPvpReEnter = false;
        }

        // A level object passed here must have been kept alive across the load, which RestartGame
        // does with DontDestroyOnLoad.
        if (data.ContainsKey(PersistentLevelData))
        {
            persistentLevel = data[PersistentLevelData] as Level;
        }
        else
        {
            persistentLevel = null;
        }

        if (data.ContainsKey(CheckpointData))
        {
            checkpointData = (data[CheckpointData] as PlayStats);
        }
        else
        {
            checkpointData = null;
        }

        // An endless test segment replaces SegmentDatabase's test list with a single path built
        // from it.
        if (data.ContainsKey(EndlessData))
        {
            endlessData = (data[EndlessData] as EndlessData);

            if (endlessData.testSegment != null)
            {
                // The list is recreated rather than appended to, so only one test segment is
                // active at a time.
                SegmentDatabase.Instance.test = new List<SegmentDatabase.SegmentPath>();
                SegmentDatabase.Instance.test.Add(new SegmentDatabase.SegmentPath(endlessData.testSegment));
            }
        }
        else
        {
            endlessData = null;
        }

        // Raised after every field is assigned, so listeners see a consistent mode.
        onLevelDataSetEvent();
    }

    /// <summary>
    /// Resets revive state, clears relay balls of the local and every remote controller, preloads
    /// effects, then starts the first, non-restart Initialize.
    /// </summary>
    private void Start()
    {
        Debuger.Log(LOGID.Old, "Start");
        IsRevive = false;
        CurPVEReviveCount = 0;
        ballController.ClearRelayBalls();
        if (otherUser.Count > 0)
        {
            foreach (KeyValuePair<ulong, BallController> bc in otherUser)
            {
                bc.Value.ClearRelayBalls();
            }
        }
        EffectManager.singleton.preLoadEffects();
        isPveRevive = false;
        StartCoroutine(Initialize());
    }

    /// <summary>
    /// Coroutine shared by the first start and FastRestart; isRestarted skips creating the quality
    /// LOD setting and mode controllers, which the first run already made and which stay as
    /// children of this object.
    /// </summary>
    IEnumerator Initialize(bool isRestarted = false)
    {
        // Two frames pass before any initialization begins.
        yield return null;
        yield return null;
        ballController.isPlay = false;
        Debuger.LogError(LOGID.Old, "  set  false ------------------------------------- isplay:");
        // First run only: sets the tile LOD from the quality profile and creates the controllers
        // the mode needs.
        if (!isRestarted)
        {
            PrefabDatabase.Instance.SetLodLevel(qualityManager.GetQuality().tileLOD);

            // Daily and endless both need the daily event and endless controllers; other PVP modes
            // need only the endless controller.
            if (IsDailyChallenge || IsEndless)
            {
                dailyEventController = Instantiate(dailyEventControllerPrefab, transform);
                endlessController = Instantiate(endlessControllerPrefab, transform);
            }
            else if (GameManager.singleton.IsPVPMode())
            {
                endlessController = Instantiate(endlessControllerPrefab, transform);
            }

            if (IsTutorial)
            {
                tutorialController = Instantiate(tutorialControllerPrefab, transform);
            }
        }

        // InitLevel is awaited so the level exists before InitBall reads its start position;
        // InitMusic runs before it and InitCamera starts its own coroutine without being awaited.
        InitMusic(isRestarted);
        // Waits until the level, and in endless modes the relay or arena, is fully built.
        yield return StartCoroutine(InitLevel(isRestarted));
        InitBall(isRestarted);
        InitCamera();
        InitStats(isRestarted);
        InitStartMachine(isRestarted);

        state = GameState.Initialized;
        onInitialized();

        // A restart skips the intro; a PVE revive then fires onRevive and keeps the ad counter,
        // any other restart resets it to 0.
        if (isRestarted)
        {
            SkipIntroAnim();
            if (GameConditionController.singleton.reviveInPVE)
            {
                if (onRevive != null)
                {
                    onRevive();
                }
            }
            else
            {
                ShowADTimesInFight = 0;
            }
        }
        else
        {
            ShowADTimesInFight = 0;
        }

        // Start of the input grace period checked in InputOccured.
        startTimer = Time.time;
    }

    void InitStartMachine(bool isRestarted = false)
    {
        startMachine.Initialize(isRestarted);
    }

    /// <summary>
    /// Builds the level for the current mode; with a persistent level it only rebuilds from that
    /// object and skips environment, loading-screen and ground handling, but beat listeners are
    /// registered in every case.
    /// </summary>
    IEnumerator InitLevel(bool isRestarted = false)
    {
        // Persistent level from a restart; this BuildLevel overload is called without waiting, and
        // the level data is then prepared again.
        if (persistentLevel != null)
        {
            levelController.BuildLevel(persistentLevel, isRestarted);
            persistentLevel.LevelData.Prepare();
        }
        else
        {

            // Loaded from Resources once and kept across scene loads at the world origin until an
            // exit path destroys it.
            if (environmentManager == null)
            {
                environmentManager = Resources.Load<EnvironmentManager>("Environment Manager");
                environmentManager = Instantiate(environmentManager);
                DontDestroyOnLoad(environmentManager.gameObject);
                environmentManager.transform.position = Vector3.zero;
            }
            // Endless modes generate the first segment, prepare it, record its leftmost and
            // rightmost tiles as the segment bounds, build it, then attach the built level's
            // spline to that segment; the spline only exists after BuildLevel, so it is assigned
            // after the yield.
            if (IsEndless)
            {
                if (endlessController == null)
                {
                    endlessController = Instantiate(endlessControllerPrefab, transform);
                }

                // Arena and real fight always build as a non-restart and finish with BuildArena;
                // other endless runs pass isRestarted, load segment data and finish with
                // BuildRelay.
                if (Singleton<GameManager>.singleton.IsCurrentGameMode(EGameMode.eGameMode_Arena) || Singleton<GameManager>.singleton.IsCurrentGameMode(EGameMode.eGameMode_RealFight))
                {
                    // generate
                    EndlessController.Instance.Initialize(levelController, true);
                    // The first segment is generated and prepared before BuildLevel consumes it.
                    var data = EndlessController.Instance.GenerateFirst(true);
                    data.Prepare();

                    // convert
                    Level.RuntimeSegment s = new Level.RuntimeSegment();
                    // Segment bounds come from the generated tiles, not from the built level.
                    s.start = data.tiles.GetLeftMost();
                    s.end = data.tiles.GetRightMost();
                    // Arena and real fight pass false here even on a restart.
                    yield return StartCoroutine(levelController.BuildLevel(data, ThemeId.Laboratory, false));
                    // The built level's spline is linked to the runtime segment so later segments
                    // can be appended after it.
                    s.spline = levelController.level.Spline.CurvySpline;
                    levelController.level.AddNewSegmentSpline(s);
                    // build relay
                    yield return EndlessController.Instance.BuildArena();
                }
                else
                {
                    // generate
                    EndlessController.Instance.Initialize(levelController, true);
                    var data = EndlessController.Instance.GenerateFirst(true);
                    data.Prepare();

                    // convert
                    Level.RuntimeSegment s = new Level.RuntimeSegment();
                    s.start = data.tiles.GetLeftMost();
                    s.end = data.tiles.GetRightMost();
                    yield return StartCoroutine(levelController.BuildLevel(data, ThemeId.Laboratory, isRestarted));
                    s.spline = levelController.level.Spline.CurvySpline;
                    levelController.level.AddNewSegmentSpline(s);
                    // Segment data is loaded only in this non-arena endless path, after the first
                    // segment is in place.
                    Singleton<GameManager>.singleton.LoadSegmentsData();
                    // build relay
                    yield return EndlessController.Instance.BuildRelay();
                }

            }
            else if (IsNormalStage)
            {
                // Normal Stage (Story)
                Logger.Log("load stage " + stageData.levelResource);
                // Story stage: level data comes from the saved resource and the theme from the
                // level pack at levelPackNumber, so an out-of-range pack index throws here.
                yield return StartCoroutine(levelController.BuildLevel(LevelData.CreateFromSave(stageData.levelResource),
                PrefabDatabase.Instance.levelPacks[stageData.levelPackNumber].theme,
                isRestarted));
            }
            else if (IsDailyChallenge)
            {
                bool success = true;
                if (dailyChallengeData == null)
                {
                    dailyChallengeData = new DailyChallengeData(DateTime.Now, SegmentDatabase.Instance.weightEntries[6], 200, 10, DailyChallengeDifficulty.Hard);
                }

                // With ignoreSeed set every load draws a random seed, so the daily layout differs
                // from the saved one.
                if (DailyChallengeControllerPanel.ignoreSeed)
                {
                    dailyChallengeData.seed = UnityEngine.Random.Range(int.MinValue, int.MaxValue);
                }

                DailyChallengeSaveData saveData = null;

                // generate
                EndlessController.Instance.Initialize(levelController, IsEndless, isRestarted);
                // Daily mode reuses the endless generator for its first segment, built the same
                // way as in the endless branch.
                var data = EndlessController.Instance.GenerateFirst(true);
                data.Prepare();

                // convert
                Level.RuntimeSegment s = new Level.RuntimeSegment();
                s.start = data.tiles.GetLeftMost();
                s.end = data.tiles.GetRightMost();
                yield return StartCoroutine(levelController.BuildLevel(data, ThemeId.Laboratory, isRestarted));
                s.spline = levelController.level.Spline.CurvySpline;
                levelController.level.AddNewSegmentSpline(s);

                // load save data
                try
                {
                    // Any failure while loading or deserializing the daily save is logged and
                    // treated as no save, so BuildDaily starts fresh.
                    string content = FileManager.Load(dailyChallengeData.GetDailyName(), FileManager.DirectoryType.ResourcesDirectory, FileManager.FileType.DailyLevelSave);
                    saveData = DailyChallengeSaveData.Deserialize(content);
                }
                catch (Exception e)
                {
                    Logger.LogException(e);
                    success = false;
                }

                // build daily
                if (success && saveData != null)
                {
                    // Saved progress is used only when loading succeeded and produced a non-null
                    // save object.
                    yield return EndlessController.Instance.BuildDaily(dailyChallengeData, saveData);
                }
                else
                {
                    yield return EndlessController.Instance.BuildDaily(dailyChallengeData);
                }
            }
            else if (IsTutorial)
            {
                yield return StartCoroutine(levelController.BuildLevel(LevelData.CreateFromSave(tutorialData.levelResource),
                    ThemeId.Laboratory,
                    isRestarted));
            }
            else if (IsEditorTest)
            {
                yield return StartCoroutine(levelController.BuildLevel(LevelData.CreateFromSave(editorTestData.levelName),
                    editorTestData.themeId,
                    isRestarted));
            }
            else
            {
                yield return StartCoroutine(levelController.BuildLevel(LevelData.CreateFromSave(defaultLevelName),
                    overrideTheme,
                    isRestarted));
            }
            // The loading scene object is destroyed only once the level is built, so it stays up
            // during the whole build.
            if (null != LoadingScene.Instance)
            {
                Debuger.Log(LOGID.Old, "GameControllerdestory");
                
                Destroy(LoadingScene.Instance.gameObject);
                
                
            }
            // The environment is swapped only when the level data names a different environment:
            // existing items are removed and the new one loaded if the name is non-empty, so an
            // empty name leaves the environment cleared.
            var _levelData = levelController.level.LevelData;
            if (_levelData != null || endlessData != null || dailyChallengeData != null)
            {
                if (_levelData != null && environmentManager != null && environmentManager.environmentName != _levelData.environmentName)
                {
                    environmentManager.RemoveAllEnvironmentItem();
                    // default environment
                    if (_levelData.environmentName != null && _levelData.environmentName != string.Empty)
                    {
                        environmentManager.LoadEnvironment(_levelData.environmentName, _levelData.themeId, _levelData.minHeight);
                    }
                }
            }
            // Ground is created from the layer-0 spline only for non-PVP story stages and the
            // tutorial, and only if that layer exists.
            if ((!GameManager.singleton.IsPVPMode() && IsNormalStage) || IsTutorial)
            {
                if (levelController.level.SplinesForLayer.ContainsKey(0))
                {
                    EnvironmentManager.Instance.CreateGround(levelController.level.SplinesForLayer[0].CurvySpline);
                }
            }
        }

        // Finalize beat

        beatController.AddBeatListener(levelController);
        // Registered after every build; FastRestart clears the beat listeners before re-running
        // Initialize, so they are not added twice.
        beatController.AddBeatListener(this);
    }

    /// <summary>
    /// Each initialization creates a new timeline at BPM and restarts game audio with the saved
    /// music choice.
    /// </summary>
    private void InitMusic(bool isRestarted = false)
    {
        beatController.Initialize(new BeatTimeline(BPM));
        audioController.InitializeGameAudio(SaveManager.Instance.GetSelectedMusic(), isRestarted);
    }

    /// <summary>
    /// Chooses the spawn position in priority order: editor override, then checkpoint, then level
    /// start. Only the level-start case rebuilds ServerField.data, clearing it and adding the local
    /// player first and then one entry per remote player, and only in real fight are the remote
    /// balls initialized.
    /// </summary>
    private void InitBall(bool isRestarted = false)
    {
        // The override keeps the stored tile index and layer, but its height is recomputed from
        // the level data.
        if (IsEditorTest && editorTestData.overrideStartPosition)
        {
            Position startPosition = new Position(editorTestData.startPosition.index, levelController.level.LevelData.GetTargetHeightForTile(editorTestData.startPosition), editorTestData.startPosition.layer);
            ballController.Initialize(startPosition, ulong.Parse(SaveManager.Instance.LocalPlayerId), AccountDataManager.singleton.playerName, SaveManager.Instance.GetUsedCharacter(), true, isRestarted);
        }
        else if (checkpointData != null)
        {
            // .Value throws if the checkpoint has no recorded position.
            ballController.Initialize(checkpointData.lastCheckpointPosition.Value, ulong.Parse(SaveManager.Instance.LocalPlayerId), AccountDataManager.singleton.playerName, SaveManager.Instance.GetUsedCharacter(), true, isRestarted);
        }
        else
        {
            // The shared equipment list and the beat controller's dictionary are cleared before
            // the local player's entry is added.
            AbsBehaviour<ServerField>.Instance.data.Clear();
            BeatController.Instance.clearDic();
            ballController.Initialize(levelController.level.LevelData.StartPosition, ulong.Parse(SaveManager.Instance.LocalPlayerId), AccountDataManager.singleton.playerName, SaveManager.Instance.GetUsedCharacter(), true, isRestarted);
            GameSaveData.CharacterSave character = SaveManager.Instance.GetCharacter(SaveManager.Instance.GetUsedCharacter());
            data = new Data(character.handAccesory.handId, character.hatAccesory.hatId, SaveManager.Instance.GetUsedCharacter());
            AbsBehaviour<ServerField>.Instance.data.Add(data);
            if (GameManager.singleton.IsCurrentGameMode(EGameMode.eGameMode_RealFight))
            {
                var userInfo = AbsBehaviour<ServerField>.Instance.userInfo;
                // index walks userInfo in step with the otherUser enumeration; the controllers
                // were added to otherUser in userInfo order in Awake.
                int index = 0;
                foreach (KeyValuePair<ulong, BallController> bc in otherUser)
                {
                    Game.DataCharacter dataCharacter = Game.DataCharacterManager.Instance.GetDataByRoleId((int)userInfo[index].RoleId);
                    Debuger.Log(LOGID.Old, "KTR================== : " + dataCharacter.CharacterId + "当前的ID" + (int)userInfo[index].EquipHead + "KTR=========== ： " + (int)userInfo[index].EquipHand);
                    if (userInfo[index].EquipHead != 0)
                    {
                        Game.DataEquipment hat = Game.DataEquipmentManager.Instance.GetDataByEquipmentId((int)userInfo[index].EquipHead);
                        Debuger.Log(LOGID.Old, hat.CpEquipmentId + "KTR+++++++++++++++++++++++==hat装备CPID");
                        // currentHatId and currentHandId on ServerField are reused for each remote
                        // player in turn; an equipment id of 0 means nothing is worn and maps to
                        // None.
                        AbsBehaviour<ServerField>.Instance.currentHatId = (HatId)hat.CpEquipmentId;
                    }
                    else
                    {
                        AbsBehaviour<ServerField>.Instance.currentHatId = HatId.None;
                    }
                    if (userInfo[index].EquipHand != 0)
                    {
                        Debuger.Log(LOGID.Old, (int)userInfo[index].EquipHand);
                        // Two hand ids are rewritten to 14012 inside userInfo itself before
                        // lookup, so the change remains in ServerField's list.
                        if (userInfo[index].EquipHand == 14013 || userInfo[index].EquipHand == 14005)
                        {
                            userInfo[index].EquipHand = 14012;
                        }
                        Game.DataEquipment hand = Game.DataEquipmentManager.Instance.GetDataByEquipmentId((int)userInfo[index].EquipHand);
                        Debuger.Log(LOGID.Old, hand.CpEquipmentId + "KTR+++++++++++++++++++++++==hand装备CPID");
                        AbsBehaviour<ServerField>.Instance.currentHandId = (HandId)hand.CpEquipmentId;
                    }
                    else
                    {
                        AbsBehaviour<ServerField>.Instance.currentHandId = HandId.None;
                    }
                    // Remote balls always spawn at the level start, even when the local ball uses
                    // a checkpoint or override position.
                    bc.Value.Initialize(levelController.level.LevelData.StartPosition, userInfo[index].Id, userInfo[index].Name, (CharacterId)dataCharacter.CharacterId, true, isRestarted);
                    bc.Value.ball.GetComponent<MovableAccessories>().SetEquipOther((CharacterId)dataCharacter.CharacterId, AbsBehaviour<ServerField>.Instance.currentHatId, AbsBehaviour<ServerField>.Instance.currentHandId);
                    bc.Value.ball.gameObject.GetComponent<Animator>().enabled = true;
                    data = new Data(AbsBehaviour<ServerField>.Instance.currentHandId, AbsBehaviour<ServerField>.Instance.currentHatId, (CharacterId)dataCharacter.CharacterId);
                    AbsBehaviour<ServerField>.Instance.data.Add(data);
                    index++;
                }
            }
            Debuger.Log(LOGID.Old, "KTR=========================== 添加的所有用户装备信息 " + AbsBehaviour<ServerField>.Instance.data.Count);
        }
        // Arena and real fight store the level length for progress tracking after every ball
        // initialization.
        if (Singleton<GameManager>.singleton.IsCurrentGameMode(EGameMode.eGameMode_Arena) || Singleton<GameManager>.singleton.IsCurrentGameMode(EGameMode.eGameMode_RealFight))
        {
            Singleton<ArenaGameData>.singleton.LevelLength = levelController.level.GetLevelLength();
            Logger.Log("here level length " + levelController.level.GetLevelLength());
        }
    }

    /// <summary>
    /// Always the level's own start position, regardless of any checkpoint or editor override.
    /// </summary>
    public Position getInitializePosition()
    {
        return levelController.level.LevelData.StartPosition;
    }

    private void InitCamera()
    {
        // The camera coroutine is started but not awaited, so Initialize continues before the
        // camera is ready.
        StartCoroutine(cameraController.Initialize());
    }

    /// <summary>
    /// Passes the carried checkpoint, or null, to the stats controller.
    /// </summary>
    private void InitStats(bool isRestarted = false)
    {
        playStatsController.Init(checkpointData, isRestarted);
    }

    private void OnGameInitialized()
    {
        Logger.Log("OnGameInitialized");
    }
    /// <summary>
    /// Makes the ball appear when the game is Initialized, when ServerField is not ready in any
    /// state, or when a tutorial ball already appeared; in arena and real fight every remote ball
    /// appears too.
    /// </summary>
    public void DropDownBall()
    {
        
        Debuger.Log(LOGID.Old, "DropDownBall");
        // The readyState test alone admits calls from any state, including Playing.
        if (state == GameState.Initialized || AbsBehaviour<ServerField>.Instance.readyState == false || (state == GameState.BallAppeared && IsTutorial))
        {
            ballController.ball.Appear();

            if (Singleton<GameManager>.singleton.IsCurrentGameMode(EGameMode.eGameMode_Arena) || Singleton<GameManager>.singleton.IsCurrentGameMode(EGameMode.eGameMode_RealFight))
            {
                foreach (KeyValuePair<ulong, BallController> bc in otherUser)
                {
                    bc.Value.ball.Appear();
                }
            }

            state = GameState.BallAppeared;
            onBallAppeared(SaveManager.Instance.GetUsedCharacter());
            // Automated test runs start immediately instead of waiting for input.
            if (UnityGameEntry.Instance.IsAutoTest)
            {
                StartGame();
            }
        }
    }
    /// <summary>
    /// Always tells the start machine to skip; the ball appears only from Initialized. In the
    /// tutorial the state stays Initialized while onBallAppeared still fires, so DropDownBall can
    /// later show the ball again.
    /// </summary>
    public void SkipIntroAnim()
    {
        startMachine.SkipIntroAnim();
        if (state == GameState.Initialized)
        {
           
            Debuger.Log(LOGID.Old, "SkipIntroAnim");
            ballController.ball.Appear();
            if(!IsTutorial)
            {
                state = GameState.BallAppeared;
            }
            onBallAppeared(SaveManager.Instance.GetUsedCharacter());
        }
    }

    /// <summary>
    /// Called every second in real fight; sends the local player's current progress to the server.
    /// </summary>
    public void updateCurRange()
    {
        ulong playID = ulong.Parse(SaveManager.Instance.LocalPlayerId);
        uint curRange = Singleton<ArenaGameData>.singleton.CurrentProgress;
        AbsBehaviour<ServerField>.Instance.SendDataSyns(playID, curRange, 0u, 0u);
    }
    /// <summary>
    /// Begins play by raising onGameStarted and starting the local beat, then reports start events
    /// per mode; the begin-mission report is sent before the music-selection check, so it goes out
    /// even when the start is refused.
    /// </summary>
    public void StartGame()
    {
        Assets.Plugins.JSDataSDK.JSData.inst.sylanix_callonBeginMission(ResultsPanel.GetLevelNumber().ToString());
        if (musicSelectState != MusicSelectState.Hidden)
            return;
        // State changes before listeners run, so onGameStarted handlers see Playing.
        state = GameState.Playing;
        onGameStarted();

        if (Common.Singleton<GameManager>.singleton.IsCurrentGameMode(EGameMode.eGameMode_RealFight))
        {
            // The local beat is started with id 0, whereas remote players are started with their
            // own ids in otherUserStart.
            beatController.Play(0);
        }
        else
        {
            beatController.Play(0);
        }
        // Each tutorial section 0 to 3 reports its own event; other section numbers report none.
        if(IsTutorial)
        {
            int ts = tutorialController.tutorialSection;
            switch(ts)
            {
                case 0:
                    {
                        GameManager.singleton.ToggleUMengOnceEvent("newIn_lv0Start");
                        break;
                    }
                case 1:
                    {
                        GameManager.singleton.ToggleUMengOnceEvent("newIn_lv0point1_setOff");
                        break;
                    }
                case 2:
                    {
                        GameManager.singleton.ToggleUMengOnceEvent("newIn_lv0point2_setOff");
                        break;
                    }
                case 3:
                    {
                        GameManager.singleton.ToggleUMengOnceEvent("newIn_lv0point3_setOff");
                        break;
                    }
            }
           
        }

        // Mode start events are skipped after a revive or a PVP re-entry.
        if (Singleton<GameManager>.singleton.IsCurrentGameMode(EGameMode.eGameMode_Relay) && !IsRevive && !isPvpReEnter)
        {
            GameManager.singleton.ToggleUMengOnceEvent("tutorial_lg_firstStart");
            GameManager.singleton.ToggleUMengEvent("regular_lg_startRun");
        }
        else if (Singleton<GameManager>.singleton.IsCurrentGameMode(EGameMode.eGameMode_Arena) && !IsRevive && !isPvpReEnter)
        {
            GameManager.singleton.ToggleUMengOnceEvent("tutorial_arena_firstStart");
            GameManager.singleton.ToggleUMengEvent("regular_arena_startRun");
        }
        else if (Singleton<GameManager>.singleton.IsCurrentGameMode(EGameMode.eGameMode_PVE) && !IsRevive && !Instance.IsEndless && !Instance.IsDailyChallenge)
        {
            //PVE_start,关卡数
            Dictionary<string, string> dic = new Dictionary<string, string>();
            if (IsTutorial)
            {
                dic["PVE_Level"] = 0.ToString();
            }
            else
            {
                // Stage id reported as pack * 10000 + level, e.g. pack 2, level 7 gives "20007";
                // the tutorial reports "0" and only from its section 0.
                dic["PVE_Level"] = (stageData.levelPackNumber * 10000 + stageData.levelNumber).ToString();
            }
            if (IsTutorial)
            {
                if (tutorialController.tutorialSection == 0)
                {
                    GameManager.singleton.ToggleUMengEvent("regular_PVE_Start", dic, false);
                }
            }
            else
            {
                GameManager.singleton.ToggleUMengEvent("regular_PVE_Start", dic, false);
            }
        }
    }

    /// <summary>
    /// Marks this game as Playing and starts the beat for the remote player once; the startEvent
    /// set suppresses repeats until it is cleared in Awake or SetCanJump.
    /// </summary>
    public void otherUserStart(ulong playID)
    {
        state = GameState.Playing;
        if (!AbsBehaviour<ServerField>.Instance.startEvent.Contains(playID))
        {
            AbsBehaviour<ServerField>.Instance.startEvent.Add(playID);
            BeatController.Instance.Play(playID);
        }
        Debuger.Log(LOGID.Old, "KTR============ 添加的长度 " + AbsBehaviour<ServerField>.Instance.startEvent.Count);
    }

    /// <summary>
    /// Forwards a remote player's action and position to that player's controller; an unknown id
    /// does nothing.
    /// </summary>
    public void otherPlayJump(ulong playID, BallActionType type,Position pos)
    {
        foreach (KeyValuePair<ulong, BallController> bc in Instance.otherUser)
        {
            if (bc.Key == playID)
            {
                bc.Value.Beat(1, 1f, playID, type,pos);
            }
        }
    }
    /// <summary>
    /// Linear lookup of a remote controller by player id; returns null when the id is not in
    /// otherUser.
    /// </summary>
    public BallController getBallcontroller(ulong playID)
    {
        BallController outb = null;
        foreach (KeyValuePair<ulong, BallController> bc in Instance.otherUser)
        {
            if (bc.Key == playID)
            {
                outb = bc.Value;
                return outb;
            }
        }
        return outb;
    }
    /// <summary>
    /// Hiding starts a two-second slide downward driven by Update, then deactivates the object;
    /// showing resets its local position to zero and reactivates it at once.
    /// </summary>
    public void setHideBall(ulong playID, bool ishide)
    {
        foreach (KeyValuePair<ulong, BallController> bc in Instance.otherUser)
        {
            if (bc.Key == playID)
            {
                // startGo and isballhide are shared with Update, which animates the object stored
                // here.
                if (ishide)
                {
                    startGo = bc.Value.gameObject;  // 找到动画效果
                    isballhide = true;
                    StartCoroutine(hideBall(bc.Value.gameObject));
                }
                else
                {
                    // Showing also cancels any offset left by a previous slide.
                    bc.Value.gameObject.transform.localPosition = new Vector3(0, 0, 0);
                    bc.Value.gameObject.SetActive(true);
                }
            }
        }
    }
    private GameObject startGo;

    
    private Vector3 velocity = Vector3.zero;
    private bool isballhide;
    /// <summary>
    /// While a remote ball is being hidden, eases its local position toward 2 units below its
    /// parent with a 2-second smoothing time.
    /// </summary>
    public void Update()
    {
       // Set in setHideBall and cleared by hideBall after two seconds.
       if(isballhide)
        {
            startGo.transform.localPosition = Vector3.SmoothDamp(startGo.transform.localPosition, new Vector3(0, -2f, 0), ref velocity, 2);
        }
    }
    /// <summary>
    /// Ends the hide after 2 s: deactivates the object and stops the Update slide.
    /// </summary>
    IEnumerator hideBall(GameObject go)
    {
        yield return new WaitForSeconds(2);
        go.SetActive(false);
        isballhide = false;
    }
    /// <summary>
    /// Same forwarding as otherPlayJump: passes the remote action and position to the matching
    /// controller.
    /// </summary>
    public void UpdatePosition(ulong playID, BallActionType type,Position pos)
    {
        foreach (KeyValuePair<ulong, BallController> bc in Instance.otherUser)
        {
            if (bc.Key == playID)
            {
                bc.Value.Beat(1, 1f, playID, type,pos);
            }
        }
    }
    /// <summary>
    /// Set to 1 by FinishGame; nothing in this class resets it.
    /// </summary>
    public int finishEnd = 0;
    /// <summary>
    /// Stops the beat for a remote player once; the stopEvent set suppresses repeats until Awake
    /// clears it.
    /// </summary>
    public void otherUserDeath(ulong playID)
    {
        if(!AbsBehaviour<ServerField>.Instance.stopEvent.Contains(playID))
        {
            AbsBehaviour<ServerField>.Instance.stopEvent.Add(playID);
            BeatController.Instance.Stop(playID);
        }
        Debuger.Log(LOGID.Old, "KTR============ 添加的长度 " + AbsBehaviour<ServerField>.Instance.stopEvent.Count);
    }

    /// <summary>
    /// Outside PVP a death ends the game as a failure. In PVP the run is not ended here: arena and
    /// real fight enter Death, stop the local beat, raise onBallKilling and report death and
    /// progress to the server, while other PVP modes only stop the beat and notify, without a state
    /// change or server message.
    /// </summary>
    public void KillBall()
    {
        // Pvp不是直接调用死亡（结算）的逻辑，而需要和服务器进行同步的逻辑
        

        if (GameManager.singleton.IsPVPMode())
        {
            // Entering Death makes real-fight InputOccured ignore Select from now on.
            if (Singleton<GameManager>.singleton.IsCurrentGameMode(EGameMode.eGameMode_Arena) || Singleton<GameManager>.singleton.IsCurrentGameMode(EGameMode.eGameMode_RealFight))
            {
                Debuger.Log(LOGID.Old, "触发了死亡操作");
                state = GameState.Death;
                beatController.Stop(0);
                onBallKilling.Invoke();
                audioController.OnDeathInPVP();

                ulong playID = ulong.Parse(SaveManager.Instance.LocalPlayerId);
                uint isDeath = 1;
                uint curRange = Singleton<ArenaGameData>.singleton.CurrentProgress;
                uint isElimination = 0;
                AbsBehaviour<ServerField>.Instance.SendDataSyns(playID, isDeath, 0u, 1u, 0u, curRange, isElimination);
            }
            else
            {
                // No state change here, so the current state remains in effect.
                beatController.Stop(0);
                onBallKilling.Invoke();
                audioController.OnDeathInPVP();
            }
        }
        else
        {
            // onBallKilled is raised before EndGame, so its handlers still see the old state.
            onBallKilled();
            EndGame(false);
        }
    }

    private void OnDisable()
    {
    }

    /// <summary>
    /// Ends a successful run: clears ghost state, raises onBallFinished, ends the game and tells
    /// the level. PVP stops there; otherwise rewards are granted, completion reported once per
    /// level number per session through JSData.endlist, and either challenge achievements or the
    /// recorded stage updated.
    /// </summary>
    public void FinishGame()
    {
        Debuger.Log(LOGID.Old, "结束游戏 幽灵状态到达终点，恢复原状态，不判定死亡;");
        // Marks that the finish path was taken.
        finishEnd = 1;
        SpellsAndEffectsManager.instance.RecoverFromGhostState();
        onBallFinished();
        EndGame(true);

        levelController.level.OnEnd();

        // Everything below runs only outside PVP.
        if (GameManager.singleton.IsPVPMode())
        {
            return;
        }
        AbsBehaviour<Custmoize>.Instance.checkPoint_getReward(ResultsPanel.GetLevelNumber());
        Assets.Plugins.JSDataSDK.JSData.inst.sylanix_callonendMission(ResultsPanel.GetLevelNumber().ToString());
        // endlist remembers level numbers already reported, so a second finish of the same level
        // in a session skips the pass event.
        if (!Assets.Plugins.JSDataSDK.JSData.inst.endlist.Contains(ResultsPanel.GetLevelNumber()))
        {
            Dictionary<string, object> dic = new Dictionary<string, object> { };
            if (dic.ContainsValue("抵达" + ResultsPanel.GetLevelNumber().ToString() + "关卡"))
            {
                Debuger.Log(LOGID.Old, "当前关卡已经通过，暂时不统计");
            }
            else
            {
                if (ResultsPanel.GetLevelNumber() != 0)
                {
                    dic.Add("抵达" + ResultsPanel.GetLevelNumber().ToString() + "关卡", "挑战次数" + string.Format(Common.NumberToOrdinal.ToOrdinal(SaveManager.Instance.GetLevelProgress(Instance.stageData.levelPackNumber, Instance.stageData.levelNumber).tries + 1, SaveManager.Instance.GetLanguageCode("en"))));
                }
            }
            // The event is sent even with an empty dictionary, e.g. for level number 0.
            TalkingDataGA.OnEvent("PVE_PASS", dic);
            Debuger.Log(LOGID.Old, "进行数据统计");
            Assets.Plugins.JSDataSDK.JSData.inst.endlist.Add(ResultsPanel.GetLevelNumber());
        }
        else
        {
            Debuger.Log(LOGID.Old, "存在相同的不需要统计了");
        }
        // Challenge runs update achievement progress instead of the recorded story stage.
        if (AchievementsDataManager.singleton.inChallenge)
        {
            AchievementsDataManager.singleton.UpdateChallengeAchievementsProcess();
        }
        else
        {
            SaveDataManager.singleton.PVESave.UpdateRecordedStage();
        }
    }

    /// <summary>
    /// Stored in PlayerPrefs under the level number followed by "chcurrent", e.g. level 12 uses key
    /// "12chcurrent".
    /// </summary>
    public void SaveLevelDeathCount(int deathCount, string levelNumber)
    {
        PlayerPrefs.SetInt(levelNumber + "chcurrent", deathCount);
        Debuger.Log(LOGID.Old, "当前光卡的死亡次数" + PlayerPrefs.GetInt(levelNumber + "chcurrent"));
    }
    /// <summary>
    /// Common end of a run for success and failure: bumps the per-level counter, sets the final
    /// state, raises onGameEnded and then stops the local beat.
    /// </summary>
    private void EndGame(bool success)
    {

        // The counter rises on every end, success or failure, when the level number is non-zero: a
        // stored 3 for level 12 becomes 4.
        if (ResultsPanel.GetLevelNumber() != 0)
        {
            String levelNumber = ResultsPanel.GetLevelNumber().ToString();
            int deathCount = PlayerPrefs.GetInt(levelNumber + "chcurrent");
            Debuger.Log(LOGID.Old, "关卡死亡次数" + deathCount);
            deathCount += 1;
            SaveLevelDeathCount(deathCount, levelNumber);
        }
        Assets.Plugins.JSDataSDK.JSData.inst.sylanix_callonFailMission(ResultsPanel.GetLevelNumber().ToString(), "操作不OK");
        Debuger.Log(LOGID.Old, "结束游戏");
        // The final state is set before onGameEnded so handlers can read it.
        if (success)
        {
            state = GameState.FinishedSuccess;
        }
        else
        {
            state = GameState.FinishedFailed;

        }
        // Listeners run before the beat is stopped.
        onGameEnded(success);
        beatController.Stop(0);
    }

    /// <summary>
    /// Gift cooldown state: ticks are millisecond timestamps, and both cooldowns are 120000 ms, the
    /// same 2 minutes also kept as minute constants.
    /// </summary>
    public long lastCoinGiftTick_Fail = 0;
    public long lastFreeCoinGiftTick_Death = 0;
    public DateTime lastCoinGiftDate_Fail;
    public DateTime lastFreeCoinGiftDate_Death;
    public long currentTick = 0;
    /// <summary>
    /// 1 * 120 * 1000 = 120000 ms, matching the 2-minute constants below.
    /// </summary>
    public const int FREEGIFTBAG_TIMES_FAIL = 1 * 120 * 1000;
    public const int FREEGIFTBAG_TIMES_DEATH = 1 * 120 * 1000;
    public const int FREEGIFTBAG_TIME_MISNUTES_FAIL = 2;
    public const int FREEGIFTBAG_TIME_MISNUTES_DEATH = 2;
    public bool getCoinGiftOK_Fial = false;
    public bool getFreeCoinGiftOK_Death = false;
    public int coinCountDownTick_Fail = 0;
    public int freeCoinCountDownTick_Death = 0;
    public float coinOneSecond_Fail = 0;
    public float freeCoinOneSecond_Death = 0;

    /// <summary>
    /// onBallKilling starts empty like the other events, while onRevive has no default and may be
    /// null.
    /// </summary>
    public Action onBallKilling = delegate { };
    /// <summary>
    /// Fired by Reborn and by a revive restart in Initialize, each time only if something is
    /// subscribed.
    /// </summary>
    public Action onRevive;

    /// <summary>
    /// Refreshes the failure-gift timing: reads the current time and the saved last-gift time, and
    /// marks the gift available when none was ever taken or at least 2 whole minutes passed;
    /// otherwise computes the seconds left. It only ever sets the flag to true, never back to
    /// false.
    /// </summary>
    public void getTime()
    {
        // Scaled by 1000 so the arithmetic below treats it as milliseconds like the saved tick.
        currentTick = DailyTimeController.Instance.curTime * 1000;
        lastCoinGiftTick_Fail = SaveManager.Instance.LastGetCoinGiftTimeFail;
        lastCoinGiftDate_Fail = ConvertIntDateTime(lastCoinGiftTick_Fail);
        Debuger.Log(LOGID.Old, "上次发来的事件戳" + lastCoinGiftTick_Fail);
        // A saved time of 0 means no gift was taken yet, so the gift is available at once.
        if (SaveManager.Instance.LastGetCoinGiftTimeFail == 0)
        {
            Debuger.Log(LOGID.Old, "可以展示广告");
            getCoinGiftOK_Fial = true;
        }
        else
        {
            // Whole minutes only: 119999 ms of difference is still 1 minute and does not unlock.
            if (GetDelMinutes(lastCoinGiftTick_Fail, currentTick) >= FREEGIFTBAG_TIME_MISNUTES_FAIL)
            {
                Debuger.Log(LOGID.Old, "获取的分钟差值");
                getCoinGiftOK_Fial = true;
            }
            if (getCoinGiftOK_Fial)
            {

            }
            else
            {
                // Remaining seconds use integer division, e.g. last 1,000,000 and current
                // 1,050,000 gives (120000 - 50000) / 1000 = 70.
                coinCountDownTick_Fail = (int)(FREEGIFTBAG_TIMES_FAIL - (currentTick - lastCoinGiftTick_Fail)) / 1000;
                Debuger.Log(LOGID.Old, "当前的剩余时间" + coinCountDownTick_Fail + "服务器获取的时间戳" + lastCoinGiftTick_Fail + "时间" + lastCoinGiftDate_Fail);
            }
        }
    }
    /// <summary>
    /// Same check as getTime for the death gift, using the death tick and countdown fields.
    /// </summary>
    public void getTimeDeath()
    {
        currentTick = DailyTimeController.Instance.curTime * 1000;
        lastFreeCoinGiftTick_Death = SaveManager.Instance.LastGetFreeCoinGiftTimeDeath;
        lastFreeCoinGiftDate_Death = ConvertIntDateTime(lastFreeCoinGiftTick_Death);
        Debuger.Log(LOGID.Old, "上次发来的事件戳" + lastFreeCoinGiftTick_Death);
        if (SaveManager.Instance.LastGetFreeCoinGiftTimeDeath == 0)
        {
            Debuger.Log(LOGID.Old, "可以展示广告");
            getFreeCoinGiftOK_Death = true;
        }
        else
        {
            if (GetDelMinutes(lastFreeCoinGiftTick_Death, currentTick) >= FREEGIFTBAG_TIME_MISNUTES_DEATH)
            {
                Debuger.Log(LOGID.Old, "获取的分钟差值");
                getFreeCoinGiftOK_Death = true;
            }
            if (getFreeCoinGiftOK_Death)
            {

            }
            else
            {
                freeCoinCountDownTick_Death = (int)(FREEGIFTBAG_TIMES_DEATH - (currentTick - lastFreeCoinGiftTick_Death)) / 1000;
                Debuger.Log(LOGID.Old, "当前的剩余时间" + freeCoinCountDownTick_Death + "服务器获取的时间戳" + lastFreeCoinGiftTick_Death + "时间" + lastFreeCoinGiftDate_Death);
            }
        }
    }
    /// <summary>
    /// Recomputes death-gift availability from the fields last filled by getTimeDeath, which must
    /// run first to refresh currentTick and the saved tick; the flag is cleared first so a stale
    /// true does not persist. This path only logs whether an ad is available.
    /// </summary>
    public void NewMethodDeath()
    {
        getFreeCoinGiftOK_Death = false;
        if (SaveManager.Instance.LastGetFreeCoinGiftTimeDeath == 0)
        {
            Debuger.Log(LOGID.Old, "可以展示广告");
            getFreeCoinGiftOK_Death = true;
            if (!msyandroidCallback.videoAdv)
            {
                Debuger.Log(LOGID.Old, "没有请求到广告");
            }
        }
        else
        {
            // Same whole-minute rule as getTimeDeath.
            if (GetDelMinutes(lastFreeCoinGiftTick_Death, currentTick) >= FREEGIFTBAG_TIME_MISNUTES_DEATH)
            {
                Debuger.Log(LOGID.Old, "获取的分钟差值");
                getFreeCoinGiftOK_Death = true;
            }
            if (getFreeCoinGiftOK_Death)
            {
                if (!msyandroidCallback.videoAdv)
                {
                    Debuger.Log(LOGID.Old, "没有请求到广告");
                }
            }
            else
            {
                freeCoinCountDownTick_Death = (int)(FREEGIFTBAG_TIMES_DEATH - (currentTick - lastFreeCoinGiftTick_Death)) / 1000;
                Debuger.Log(LOGID.Old, "当前的剩余时间" + freeCoinCountDownTick_Death + "服务器获取的时间戳" + lastFreeCoinGiftTick_Death + "时间" + lastFreeCoinGiftDate_Death);
            }
        }
    }
    /// <summary>
    /// Failure-gift counterpart of NewMethodDeath that starts the video ad when one is available;
    /// it relies on getTime having refreshed currentTick and lastCoinGiftTick_Fail.
    /// </summary>
    public void NewMethod()
    {
        getCoinGiftOK_Fial = false;
        if (SaveManager.Instance.LastGetCoinGiftTimeFail == 0)
        {
            Debuger.Log(LOGID.Old, "可以展示广告");
            getCoinGiftOK_Fial = true;
            // Only when the ad callback reports an ad is loaded is the ad set up; otherwise the
            // gift stays flagged but nothing plays.
            if (msyandroidCallback.videoAdv)
            {
                Debuger.Log(LOGID.GG, "视频广告---  播放视频广告");
                Assets.Plugins.JSDataSDK.JSData.inst.onSetupVideoAd();
            }
            else
            {
                Debuger.Log(LOGID.Old, "没有请求到广告");
            }
        }
        else
        {
            if (GetDelMinutes(lastCoinGiftTick_Fail, currentTick) >= FREEGIFTBAG_TIME_MISNUTES_FAIL)
            {
                Debuger.Log(LOGID.Old, "获取的分钟差值");
                getCoinGiftOK_Fial = true;
            }
            if (getCoinGiftOK_Fial)
            {
                if (msyandroidCallback.videoAdv)
                {
                    Debuger.Log(LOGID.GG, "视频广告--- 播放视频广告");
                    Assets.Plugins.JSDataSDK.JSData.inst.onSetupVideoAd();
                }
                else
                {
                    Debuger.Log(LOGID.Old, "没有请求到广告");
                }
            }
            else
            {
                coinCountDownTick_Fail = (int)(FREEGIFTBAG_TIMES_FAIL - (currentTick - lastCoinGiftTick_Fail)) / 1000;
                Debuger.Log(LOGID.Old, "当前的剩余时间" + coinCountDownTick_Fail + "服务器获取的时间戳" + lastCoinGiftTick_Fail + "时间" + lastCoinGiftDate_Fail);
            }
        }
    }

    /// <summary>
    /// Milliseconds since 1970-01-01 taken as local time: DateTime ticks are 100 ns, so dividing by
    /// 10000 gives milliseconds.
    /// </summary>
    public long GetCreatetime(DateTime time)
    {
        var startTime = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1, 0, 0, 0, 0));
        var t = (time.Ticks - startTime.Ticks) / 10000;//除10000调整为13位     
        return t;
    }
    /// <summary>
    /// Whole minutes between two millisecond timestamps, truncated toward zero: 179999 ms gives 2;
    /// an end before the start gives a negative result.
    /// </summary>
    public static int GetDelMinutes(long StartTime, long endTime)
    {
        return (int)(new TimeSpan(ConvertIntDateTime(endTime).Ticks - ConvertIntDateTime(StartTime).Ticks)).TotalMinutes;
    }

    /// <summary>
    /// Converts a millisecond timestamp to a DateTime counted from the same local-time 1970 epoch
    /// used by GetCreatetime.
    /// </summary>
    public static DateTime ConvertIntDateTime(double d)
    {
        DateTime time = DateTime.MinValue;
        DateTime startTime = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1, 0, 0, 0, 0));
        time = startTime.AddMilliseconds(d);
        return time;
    }

    /// <summary>
    /// Raises onPickup at most once per tile; coins already recorded in the save for a non-PVP
    /// story stage or a daily challenge are marked picked up first, so they are not counted again.
    /// </summary>
    public void PickUp(TileData tileData)
    {
        // Only coins are checked against saved progress; other pickup types go straight to the
        // once-per-tile check.
        if (tileData.pickupData.type == PickupType.Coin)
        {
            if (!Singleton<GameManager>.singleton.IsPVPMode() && IsNormalStage)
            {
                int levelPackNum = stageData.levelPackNumber;
                int levelNum = stageData.levelNumber;

                if (SaveManager.Instance.IsCoinCollected(levelPackNum, levelNum, tileData.position))
                {
                    tileData.pickupData.isPickedUp = true;
                }
            }
            else if (IsDailyChallenge)
            {
                if (SaveManager.Instance.IsDailyCoinCollected(tileData.position))
                {
                    tileData.pickupData.isPickedUp = true;
                }
            }
        }

        // The flag lives on the tile data, so it resets only if that data is recreated.
        if (!tileData.pickupData.isPickedUp)
        {
            tileData.pickupData.isPickedUp = true;
            onPickup(tileData);
        }
    }

    /// <summary>
    /// Records a checkpoint only when it differs from the last saved position, so touching the same
    /// tile twice counts once.
    /// </summary>
    public void SaveCheckpoint(TileData tileData)
    {
        // Compares against the live PlayStats, whose last checkpoint is updated by the stats
        // controller call below.
        if (tileData.position == PlayStats.lastCheckpointPosition)
            return;

        playStatsController.SaveCheckpoint(tileData);
        CurCheckpoint++;
        onCheckpoint(tileData);

        // In the tutorial every new checkpoint ends the run.
        if (IsTutorial)
        {
            CheckpointIfTutorial();
        }
    }

    /// <summary>
    /// Section 0 ends as a failure unless it was completed perfectly; every other section ends as a
    /// success.
    /// </summary>
    private void CheckpointIfTutorial()
    {
        if (tutorialController.tutorialSection == 0 && !tutorialController.isTutorialSectionPerfectDone)
        {
            EndGame(false);
        }
        else
        {
            EndGame(true);
        }
    }

    /// <summary>
    /// Leaves the game for the level editor when testing, carrying the test data back with
    /// isGameData set; any other mode goes to the main menu.
    /// </summary>
    public void ReturnToEditor()
    {
        onGameWillExit();

        if (environmentManager != null)
        {
            Destroy(environmentManager.gameObject);
            environmentManager = null;
        }

        // The environment has already been destroyed above, so the editor starts without it.
        if (IsEditorTest)
        {
            Hashtable sceneData = new Hashtable();
            editorTestData.isGameData = true;
            sceneData.Add(LevelEditorTestData, editorTestData);
            SceneLoader.LoadLevel((int)Scenes.LevelEditor, true, sceneData);
        }
        else
        {
            ReturnToMainMenu();
        }
    }

    /// <summary>
    /// Starts the delayed return so the end-game blanket can show first.
    /// </summary>
    public void DelayedReturnToMainMenu()
    {
        StartCoroutine(DelayedOnReturnToMainMenuPressed());
    }

    /// <summary>
    /// Editor tests return immediately; other modes show the blanket, wait 0.6 s and then load the
    /// menu.
    /// </summary>
    private IEnumerator DelayedOnReturnToMainMenuPressed()
    {
        if (Instance.IsEditorTest)
        {
            Instance.ReturnToEditor();
        }
        else
        {
            (GuiPanelManager.Instance as IngameGuiManager).BlanketGameEnded();
            yield return new WaitForSeconds(0.6f);
            Instance.ReturnToMainMenu();
        }
    }

    private IEnumerator DelayOnReplay()
    {
        (GuiPanelManager.Instance as IngameGuiManager).BlanketGameEnded();
        yield return new WaitForSeconds(0.6f);

        if (environmentManager != null)
        {
            Destroy(environmentManager.gameObject);
            environmentManager = null;
        }
    }

    public void Replay()
    {

    }

    /// <summary>
    /// Destroys the environment and loads the main menu with a first screen chosen from login state
    /// and mode: not logged in, or still logging in, forces PVE and the main menu panel; otherwise
    /// PVP, story or tutorial, daily, or the main menu panel in that order.
    /// </summary>
    public void ReturnToMainMenu()
    {
        onGameWillExit();
        if (environmentManager != null)
        {
            Destroy(environmentManager.gameObject);
            environmentManager = null;
        }
        Hashtable sceneData = new Hashtable();

        // Falling back to PVE here also changes the game mode for everything loaded next.
        if(Singleton<GameNetManager>.singleton.IsLoginning || Singleton<GameNetManager>.singleton.IsLogin == false)
        {
            Debuger.Log(LOGID.Old, "啦啦啦");
            Singleton<GameManager>.singleton.CurrentGameMode = EGameMode.eGameMode_PVE;
            sceneData[MainMenuGuiManager.FIRST_SCREEN_OF_MENU] = "Main Menu Controller Panel";
        }
        else
        {
            Debuger.Log(LOGID.Panel, " 当前应该返回的界面： " + Singleton<GameManager>.singleton.IsPVPMode());
            // PVP is tested first, so a PVP stage returns to the PVP panel rather than the world
            // map.
            if (Singleton<GameManager>.singleton.IsPVPMode())
            {
                sceneData[MainMenuGuiManager.FIRST_SCREEN_OF_MENU] = "PelviVelPanel";
            }
            else if (IsNormalStage || IsTutorial)
            {
                sceneData[MainMenuGuiManager.FIRST_SCREEN_OF_MENU] = "WorldMapPanel";
            }
            else if (IsDailyChallenge)
            {
                sceneData[MainMenuGuiManager.FIRST_SCREEN_OF_MENU] = "Daily Challenge Controller Panel";
            }
            else
            {
                sceneData[MainMenuGuiManager.FIRST_SCREEN_OF_MENU] = "Main Menu Controller Panel";
            }
        }
        Debuger.Log(LOGID.GoToMain, "回到主界面");
        SceneLoader.LoadLevel((int)Scenes.MainMenu, true, sceneData);
    }

    /// <summary>
    /// Fast-restarts the current run: a full restart zeroes checkpoint and revive counters, while a
    /// checkpoint restart passes a checkpoint PlayStats carrying the current beat count. Story,
    /// daily and tutorial data are passed on, and the built level is kept alive for those modes;
    /// other mode data is not passed, so OnLevelDataSet clears it.
    /// </summary>
    public void RestartGame(bool fromCheckpoint)
    {
        if (!fromCheckpoint)
        {
            CurCheckpoint = 0;
            CurPVEReviveCount = 0;
        }

        // Read later through IsPveRevive.
        isPveRevive = fromCheckpoint;

        Hashtable sceneData = new Hashtable();
        // A checkpoint restart without an available checkpoint still counts as a revive but starts
        // from the level start.
        if (fromCheckpoint && playStatsController.IsCheckpointAvaible())
        {
            var cp = new PlayStats(playStatsController.lastCheckpoint);
            cp.numOfBeats = PlayStats.numOfBeats;
            sceneData[CheckpointData] = cp;
        }
        // Only one mode key is written, in the same priority as the Is* checks.
        if (IsNormalStage)
        {
            sceneData[StageData] = stageData;
        }
        else if (IsDailyChallenge)
        {
            sceneData[DailyChallengeData] = dailyChallengeData;
        }
        else if (IsTutorial)
        {
            sceneData[TutorialData] = tutorialData;
        }

        sceneData.Add(RestartedData, true);

        // The level is always detached from its parent, but kept with DontDestroyOnLoad and reused
        // only in the three modes below.
        Level persistentLevel = levelController.level;
        persistentLevel.transform.SetParent(null);
        // Endless and editor runs are not given a persistent level, so InitLevel builds them
        // again.
        if (IsNormalStage || IsTutorial || IsDailyChallenge)
        {
            DontDestroyOnLoad(persistentLevel.gameObject);
            sceneData.Add(PersistentLevelData, persistentLevel);
        }

        // Ghost state is cleared only on a full restart.
        if (!fromCheckpoint)
        {
            SpellsAndEffectsManager.instance.ghostTrigged = false;
        }

        // Reinitializes in place instead of loading the scene.
        FastRestart(sceneData);
    }
    
    /// <summary>
    /// Reinitializes the same scene from a scene-data table: tears down the ball and listeners,
    /// applies the table, reverts the level and runs Initialize as a restart. The table must be
    /// applied before Initialize because InitLevel and InitBall read the fields it sets.
    /// </summary>
    public void FastRestart(Hashtable sceneData)
    {
        Debuger.Log(LOGID.Old, "FastRestart");
        Logger.Log("FAST RESTART", Color.red);

        // Uninitialized blocks DropDownBall, SkipIntroAnim and StartGame until Initialize sets
        // Initialized again.
        state = GameState.Uninitialized;
        onGameWillRestart();

        // Clears the beat listeners that InitLevel re-adds, so they are not registered twice.
        beatController.ClearBeatListener();
        inputController.RemoveInputListener(ballController);
        ballController.DestroyBall();
        startMachine.ReInitForRestart();

        // Mode fields, persistent level and checkpoint are replaced before the level revert and
        // rebuild below.
        OnLevelDataSet(sceneData);
        levelController.level.Revert();
        StartCoroutine(Initialize(true));
    }
    /// <summary>
    /// Detaches the ball from input and destroys it without restarting or reinitializing anything.
    /// </summary>
    public void delaController()
    {
        Debuger.Log(LOGID.Old, "delaController");
        inputController.RemoveInputListener(ballController);
        ballController.DestroyBall();
    }
    /// <summary>
    /// Loads the next story stage when it is unlocked: after the last level of a pack it moves to
    /// level 0 of the next pack, e.g. with 10 levels level 9 goes to the next pack's level 0. Any
    /// failure resolving the resource shows an out-of-levels popup whose buttons both return to the
    /// main menu.
    /// </summary>
    public void NextLevel()
    {
        if (IsNormalStage)
        {
            int levelPackNumber = stageData.levelPackNumber;
            int levelNumber = stageData.levelNumber;

            bool usePackOne = false;
            // A negative pack number never switches packs; only the level number is increased.
            if (levelPackNumber >= 0)
            {
                usePackOne = levelNumber >= PrefabDatabase.Instance.levelPacks[levelPackNumber].levelResources.Length - 1;
            }

            // select next level
            if (usePackOne)
            {
                levelPackNumber++;
                levelNumber = 0;
            }
            else
            {
                levelNumber++;
            }

            // The stage index is advanced before the unlock check, even if nothing loads.
            SaveDataManager.singleton.PVESave.currentStageIndex++;
            //// and check unlocked
            if (SaveManager.Instance.IsLevelUnlcokked(levelPackNumber, levelNumber))
            {
                // An out-of-range pack or level index throws here and is caught by the popup
                // handler below.
                try
                {
                    string res = PrefabDatabase.Instance.levelPacks[levelPackNumber].levelResources[levelNumber];

                    StageData nextStageData = new StageData(res, levelPackNumber, levelNumber);
                    Hashtable sceneData = new Hashtable();
                    sceneData.Add(StageData, nextStageData);

                    SceneLoader.LoadLevel((int)Scenes.Ingame, true, sceneData);
                }
                catch
                {
                    // Closing or confirming the popup both go back to the main menu.
                    GuiPanelManager.Instance.OpenPopup("GenericPopup", GenericMessageData.New()
                        .Message(SmartLocalization.LanguageManager.Instance.GetTextValue("Popup.Generic.MoreComing"))
                        .Header(SmartLocalization.LanguageManager.Instance.GetTextValue("Popup.Generic.OutOfLevels").ToUpper()).Closeable(() =>
                        {
                            ReturnToMainMenu();
                        }).Okay(() =>
                        {
                            ReturnToMainMenu();
                        }).ToDictionary());
                }
            }
        }
        else if (IsTutorial)
        {
        }
    }

    public void PauseGame()
    {

    }

    /// <summary>
    /// Starts music selection only from Hidden, skipping the intro first; returns whether selection
    /// began.
    /// </summary>
    public bool BeginMusicSelect()
    {
        if (musicSelectState == MusicSelectState.Hidden)
        {
            SkipIntroAnim();

            musicSelectState = MusicSelectState.Selecting;
            onBeginMusicSelect();
            return true;

        }
        return false;
    }

    /// <summary>
    /// Accepted only while Selecting; saves the choice, notifies listeners and returns to Hidden
    /// after 0.8 s, during which StartGame is still refused and further selections are still
    /// accepted.
    /// </summary>
    public void SelectMusic(MusicType music)
    {
        if (musicSelectState == MusicSelectState.Selecting)
        {
            SaveManager.Instance.SetSelectedMusic(music);
            onMusicSelected(music);
            // The delay keeps the state Selecting for 0.8 s, so the game cannot start during that
            // window.
            StartCoroutine(SetMusicStateAfter(MusicSelectState.Hidden, .8f));
        }
    }

    private IEnumerator SetMusicStateAfter(MusicSelectState state, float seconds)
    {
        yield return new WaitForSeconds(seconds);

        musicSelectState = state;
    }
    /// <summary>
    /// Runs 5 s after Awake: clears the remote start ids and calls setStart on ServerField.
    /// </summary>
    private void SetCanJump()
    {
        AbsBehaviour<ServerField>.Instance.startEvent.Clear();
        AbsBehaviour<ServerField>.Instance.setStart(100000);
    }
    /// <summary>
    /// Only Select does anything, and only after the start grace period; Back is also ignored while
    /// the loading scene exists. An in-game tutorial mask swallows Select until it is hidden, then
    /// that flag is cleared. Real fight ignores input when time is up or after death and otherwise
    /// skips the intro and starts from BallAppeared or while not ready; other modes start only from
    /// BallAppeared.
    /// </summary>
    public void InputOccured(InputEventType inputType)
    {
        // Before the first Initialize ends startTimer is 0, so this blocks only during the first
        // 0.1 s of play time.
        if ((startTimer + startDelay) > Time.time)
        {
            return;
        }

        if (inputType == InputEventType.Back && null != LoadingScene.Instance)
        {
            return;
        }

        // Back and any other input types fall through with no effect.
        if (inputType == InputEventType.Select)
        {
            // The first Select after the mask closes clears the tutorial flag and is then handled
            // normally.
            if (GameManager.singleton.IsIngameTutorial)
            {
                if(Client.UI.UICommon.DlgBase<Client.UI.DlgTutorialMask,DlgTutorialMaskBehaviour>.singleton.IsVisible())
                {
                    return;
                }
                else
                {
                    GameManager.singleton.IsIngameTutorial = false;
                }
                
            }
            // Real fight can start straight from Initialized when ServerField is not ready,
            // because SkipIntroAnim makes the ball appear first.
            if (GameManager.singleton.IsCurrentGameMode(EGameMode.eGameMode_RealFight))
            {
                if(ArenaGameData.singleton.RemainTime() <= 0)
                {
                    return;
                }
                Debuger.LogError(LOGID.Old, "xxxxxxxxxxxxxxxxxxxx  real fight  xxxxxxxxxxxxx-------  skip intro anim   now state:" + state);
                if(state == GameState.Death)
                {
                    return;
                }
                // Death was already rejected above, so only BallAppeared or an unready server
                // state starts the game here.
                if (state == GameState.BallAppeared || AbsBehaviour<ServerField>.Instance.readyState == false)
                {
                    SkipIntroAnim();
                    StartGame();
                }
            }
            else
            {
                // Other modes need the ball to have appeared, via DropDownBall or SkipIntroAnim.
                if (state == GameState.BallAppeared)
                {
                    StartGame();
                }
            }
        }
    }

    /// <summary>
    /// Beat-listener callbacks this controller does not act on.
    /// </summary>
    public void Play(float beatLength) { }

    public void Stop() { }

    /// <summary>
    /// Counts every beat into the current PlayStats; RestartGame copies this count into a
    /// checkpoint restart so it carries over.
    /// </summary>
    public void Beat(int beatIndex, float beatTime)
    {
        PlayStats.numOfBeats++;
    }

    public void EnteringBeat(int beatIndex, float beatTime) { }

    public void LeavingBeat(int beatIndex, float beatTime) { }


    

    /// <summary>
    /// Set by Reborn and reset in Start; while true, StartGame skips its start events.
    /// </summary>
    public bool IsRevive { get; set; }
    /// <summary>
    /// True only for the local ball, never for remote players' balls.
    /// </summary>
    public bool IsUsingBall(Ball ball)
    {
        return ball == Instance.ballController.ball;
    }


    /// <summary>
    /// Revives the local ball and always returns true: at its current position, or at the level's
    /// leftmost tile moved forward to the last checkpoint when auto-revive is on, or at the last
    /// checkpoint otherwise. Tiles between the revive point and the ball are uncolored and snapped
    /// back, then level and beat time reset, the ball reborn, state set to BallAppeared and
    /// onRevive raised.
    /// </summary>
    public bool Reborn(bool fromCurrentPosition = false)
    {
        Position correctStart;
        // Reviving in place skips the tile reset below.
        if (fromCurrentPosition)
        {
            Debuger.Log(LOGID.Old, "lkjhgfdsyghvjhgfdsjkhgf");
            correctStart = ballController.ball.GetPosition();
        }
        else
        {
            // The checkpoint replaces the leftmost tile only when it lies further along, e.g.
            // leftmost index 0 and checkpoint index 40 gives a start at 40.
            if (SpellsAndEffectsManager.instance.autoRevivable)
            {
                correctStart = Instance.levelController.level.LevelData.tiles.GetLeftMost();
                // Without an available checkpoint the leftmost tile is used.
                if(Instance.playStatsController.IsCheckpointAvaible())
                {
                    if(correctStart.index < Instance.playStatsController.lastCheckpoint.lastCheckpointPosition.Value.index)
                    {
                        correctStart = Instance.playStatsController.lastCheckpoint.lastCheckpointPosition.Value;
                    }
                }
            }
            else
            {
                // Without auto-revive a checkpoint position is required; .Value throws if none was
                // recorded.
                correctStart = Instance.playStatsController.lastCheckpoint.lastCheckpointPosition.Value;
            }
            // The tile reset covers the range from the revive index to where the ball is now.
            int curBallPosIndex = ballController.ball.GetPosition().index;


            // Tile data between the revive index and the ball's current index.
            List<TileData> tileDatas = Instance.levelController.level.LevelData.GetTileDatas(correctStart.index, curBallPosIndex);
            for (int i = 0; i < tileDatas.Count; i++)
            {
                try
                {
                    Tile levelTile = levelController.level.GetTile(tileDatas[i].position);
                    if (null == levelTile)
                    {
                        continue;
                    }
                    // Each tile is uncolored and moved back to the world position computed for its
                    // data position.
                    levelTile.Colorize(false);
                    
                    Level.WorldCoords worldCoords = levelController.level.GetWorldCoordsForPosition(levelTile.data.position);
                    levelTile.transform.position = worldCoords.position;
                }
                catch(Exception e)
                {
                    // A failing tile is logged with its loop index and position, and the loop
                    // continues with the next tile.
                    Logger.LogError(e.ToString() + "  " + i + "   " + tileDatas[i].position);
                }
            }
        }
        Debuger.Log(LOGID.Old, " ballController.Reborn(correctStart);");
        // The level is reverted before the beat time is zeroed and the ball is reborn at the
        // chosen position.
        levelController.Revert();
        beatController.CurrentTime = 0;
        ballController.Reborn(correctStart);
        state = GameState.BallAppeared;

        // Fired only when subscribed, since onRevive has no empty default.
        if (onRevive != null)
        {
            onRevive();
        }

        // Set after onRevive, so revive handlers still see the previous value.
        IsRevive = true;

        return true;
    }
}
