/*
 * Drives one player's ball on a tile level, turning beat callbacks from the beat controller and
 * tap or hold input into ball actions. On each beat, Beat picks a jump if a tap landed within
 * epsilon of the beat time, otherwise a step, and Update can still turn that step into a jump for
 * a late tap. Action builds the tile path with GetPathForActon, decides whether the ball dies and
 * when, then hands the move to Ball and schedules pickups and checkpoints. In RealFight mode the
 * local ball reports reached conditions to the server, and remote balls replay jumps carried by
 * the beat. Relay mode keeps waiting balls keyed by position, and CheckRelay swaps one in when the
 * action starts on its tile.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using Common;
using Client.GameMain;
using Client.UI;
using Client.UI.UICommon;

public class BallController : MonoBehaviour, IBeatListener, IInputListener
{
    #region Member Variables
     [HideInInspector]
    public Ball ball;
    public ulong playID;
    /// <summary>
    /// Subtracted from the tile's world y whenever a ball is placed, in CreateBall, Reborn and
    /// CreateRelayBall.
    /// </summary>
    public float restVerticalOffset = 12;
    public float bouncingVerticalOffset = 25;
    private BeatController beatController;
    private LevelData levelData;



    /// <summary>
    /// Time of the current beat, set in EnteringBeat and reset to 0 in OnBallKilling.
    /// </summary>
    private float beatTime;
    private float beatLength;
    /// <summary>
    /// Beat-controller time of the last tap. It starts at float.MinValue so no beat falls within
    /// epsilon of it until a tap arrives.
    /// </summary>
    private float jumpTime;
    /// <summary>
    /// Tolerance window for matching a tap to a beat, set in Initialize from the beat length.
    /// </summary>
    private float epsilon;

    /// <summary>
    /// True after a beat produced a plain step, which lets Update upgrade it to a jump for a late
    /// tap. EnteringBeat and the upgrade itself clear it.
    /// </summary>
    private bool afterBeat;
    private bool debugInvicncible;

    private int currentBeatIndex;

    private Position targetPosition;

    private Position initialStartPosition;

    private float holdBegin;
    private float holdEnd;

    public bool isPlay;

    public System.Action<BallAction> onBallAction = (a) => { };
    public System.Action onInputJump = () => { };

    /// <summary>
    /// Starts at -1. SpringNext sets it to the next beat index, and when that beat arrives Action
    /// replaces whatever action it got with SpringNow.
    /// </summary>
    private int springWillAtIndex = -1;
    /// <summary>
    /// Action and ActionRelayBall do nothing on a beat whose index equals this value.
    /// </summary>
    private int laneChangingIndex = -1;

    #endregion

    #region Properties
    public float BeatTime {
        get { return beatTime; }
    }
    public float BeatLength {
        get { return beatLength; }
    }
    public float JumpTime {
        get { return jumpTime; }
    }
    public float Epsilon {
        get { return epsilon; }
    }

    public bool DebugInvincible {
        get { return debugInvicncible; }
        set { debugInvicncible = value; }
    }

    public int LaneChangingIndex {
        get { return laneChangingIndex; }
    }

    public bool IsBallInStartPosition() {
        return ball.GetPosition() == initialStartPosition;
    }


    #endregion



    #region Unity callbacks
    void Awake() {

        // Subscribes only in RealFight mode. OnDestroy checks the same mode, so the handler is
        // removed again.
        if (GameManager.singleton.IsCurrentGameMode(EGameMode.eGameMode_RealFight)) {
            GameConditionController.singleton.onConditionReached += SpellsGameData;
        }
    }

    void OnDestroy() {

        if (GameManager.singleton.IsCurrentGameMode(EGameMode.eGameMode_RealFight)) {
            GameConditionController.singleton.onConditionReached -= SpellsGameData;
        }
    }

    /// <summary>
    /// Reports a reached condition to the server. It only acts for the local player's controller
    /// outside the Death and Initialized states, and only when this ball is the main controller's
    /// ball.
    /// </summary>
    public void SpellsGameData(GameCondition condition) {
        if (playID != ulong.Parse(SaveManager.Instance.LocalPlayerId)) {
            return;
        }
        if (GameController.Instance.state == GameState.Death || GameController.Instance.state == GameState.Initialized) {
            return;
        }
        if (GameManager.singleton.IsCurrentGameMode(EGameMode.eGameMode_RealFight) && ball == GameController.Instance.ballController.ball) {
            ulong id = ulong.Parse(SaveManager.Instance.LocalPlayerId);
            uint condtion = (uint)condition;
            uint currendId = (uint)ball.GetPosition().index;
            uint currentHeight = ( uint ) ball.GetPosition().height;

            uint layer= ( uint ) ball.GetPosition().layer;

            // Arena progress is sent as the time of the event.
            uint time = ArenaGameData.singleton.CurrentProgress;
            uint chaejidUint = 0;

            // Jump conditions are sent only when the ball's tile index is not 0. passSpine,
            // gainPoints and doubleJump are never sent; any other condition, such as JumpForward,
            // is sent and the current range is updated.
            if (condition == GameCondition.jump) {
                if (currendId != 0) {
                    AbsBehaviour<ServerField>.Instance.SendDataSyns(id, condtion, currendId, currentHeight, layer, time, chaejidUint);
                    GameController.Instance.updateCurRange();
                }


            } else if (condition != GameCondition.passSpine && condition != GameCondition.gainPoints && condition != GameCondition.jump && condition != GameCondition.doubleJump) {
                AbsBehaviour<ServerField>.Instance.SendDataSyns(id, condtion, currendId, currentHeight, layer, time, chaejidUint);
                GameController.Instance.updateCurRange();
            }
        }
    }

    /// <summary>
    /// 重写获取位置。
    /// </summary>
    public Position setPosition(ulong playerID,Position pos) {
        Position posiTemp = new Position();

        if (playerID == ulong.Parse(SaveManager.Instance.LocalPlayerId)) {
            posiTemp = pos;    
        } else {
            posiTemp = AbsBehaviour<ServerField>.Instance.otherPosition(playerID);
        }
        return posiTemp;
    }
    
    public void Initialize(Position startPosition, ulong playerId, string name, CharacterId characterId, bool userfo, bool isRestarted = false) {
        startPosition = setPosition(playerId,startPosition);

        Debuger.Log(LOGID.Old, "DEV +++++++++  开始位置" + startPosition);

        // Killed and finished handlers are hooked only on the first initialization, so a restart
        // does not subscribe them twice.
        if (!isRestarted) {
            GameController.Instance.onBallKilled += OnBallKilled;
            GameController.Instance.onBallFinished += OnBallFinished;           
        }
        GameController.Instance.onBallKilling += OnBallKilling;
        CreateBall(characterId, name, playerId, startPosition, userfo);
        targetPosition = startPosition;
        initialStartPosition = startPosition;

        // The local ball listens to beats and input. Other players' balls listen only in RealFight
        // mode, registered under their player id.
        if (playerId.ToString() == SaveManager.Instance.LocalPlayerId) {
            beatController = GameController.Instance.beatController;
            beatController.AddBeatListener(this);
            GameController.Instance.inputController.AddInputListener(this);
        } else {
            if (GameManager.singleton.IsCurrentGameMode(EGameMode.eGameMode_RealFight)) {
                Debuger.Log(LOGID.Old, "添加其他的" + beatController + "索引" + playerId);
                beatController = GameController.Instance.beatController;
                beatController.AddBeatListenerOther(playerId, this);             
            }
        }

        if (GameManager.singleton.IsCurrentGameMode(EGameMode.eGameMode_Relay)) {
            relayEffect = Resources.Load("Effects/league_VFX_relay") as GameObject;
        }

        levelData = GameController.Instance.levelController.level.LevelData;
        // For example, a beat length of 0.5 s and a jumpTreshold of 0.2 give a window of 0.1 s on
        // each side of a beat.
        epsilon = beatController.Timeline.GetBeatLength() * ConfigDatabase.Instance.jumpTreshold;
        jumpTime = float.MinValue;
        beatTime = 0;
        Logger.Log("epsilon: " + epsilon);

        // Runs beat 0 at once, so the ball starts with a step action before the timeline begins.
        Beat(0, 0);
    }

    public void DestroyBall() {
        Destroy( ball.gameObject );
        ball = null;
    }

    void OnBallFinished() {
        ball.Finish();
    }

    void OnBallKilled() {
        ball.Kill();
    }

    /// <summary>
    /// RealFight uses the given character's prefab and adds a name label. Other modes load the
    /// saved used character's prefab but still initialize with the given id.
    /// </summary>
    void CreateBall(CharacterId id, string name, ulong playerId, Position startPosition, bool userfo) {
        if (GameManager.singleton.IsCurrentGameMode(EGameMode.eGameMode_RealFight)) {
            Debuger.Log(LOGID.Old, startPosition + "自己用户");
            Ball prefab = PrefabDatabase.Instance.GetBallPrefab(id);
            ball = (Ball) Instantiate(prefab);
            ball.transform.position = GameController.Instance.levelController.level.GetWorldCoordsForPosition(startPosition).position;
            ball.transform.position += new Vector3(0, -restVerticalOffset, 0);
            ball.GetComponent<Ball>().enabled = true;
            // The instance has no parent yet, so its local x and z are its world x and z at the
            // start tile.
            ball.lineX = ball.transform.localPosition.x;
            ball.lineZ = ball.transform.localPosition.z;
            ball.transform.SetParent(transform);
            ball.Initialize(id, startPosition);
            ball.SetBallForAnimation();
            movableAccessories = ball.GetComponent<MovableAccessories>();
            // The label is a child sitting 0.8 above the ball, and its text is cut to 15
            // characters plus "......". The local player and others get different colors.
            BallName = Instantiate(PrefabDatabase.Instance.GetBallName( ), ball.transform);
            BallName.transform.localPosition = new Vector3(0, 0.8f, 0);
            BallName.transform.GetComponent<TextMesh>().text = StringTruncat(name, 15, "......");
            if (playerId == ulong.Parse(SaveManager.Instance.LocalPlayerId)) {         
                BallName.transform.GetComponent<TextMesh>().color = new Color(0, 131, 298);
            }
            else {
                BallName.transform.GetComponent<TextMesh>().color = new Color(98, 98, 98);
            }
            Debuger.Log(LOGID.Old, "生成对应的角色对象");
        }
        else {
            Ball prefab = PrefabDatabase.Instance.GetBallPrefab(SaveManager.Instance.GetUsedCharacter( ));
            ball = (Ball) Instantiate(prefab);
             ball.transform.position = GameController.Instance.levelController.level.GetWorldCoordsForPosition(startPosition).position;
            ball.transform.position += new Vector3(0, -restVerticalOffset, 0);
            ball.GetComponent<Ball>().enabled = true;
            ball.lineX = ball.transform.localPosition.x;
            ball.lineZ = ball.transform.localPosition.z;
            ball.transform.SetParent(transform);
            ball.Initialize(id, startPosition);
            ball.SetBallForAnimation();
            movableAccessories = ball.GetComponent<MovableAccessories>();
        }
    }

    /// <summary>
    /// 截取长度
    /// </summary>
    /// <param name="oldStr">原始字符串</param>
    /// <param name="maxLength">新字符串最大长度</param>
    /// <param name="endWith">新字符串后加字符/字符串，一般为省略标识</param>
    /// <returns></returns>
    public static string StringTruncat(string oldStr, int maxLength, string endWith) {
        if (string.IsNullOrEmpty(oldStr)) return oldStr + endWith;
        if (maxLength < 1) throw new Exception("返回的字符串长度必须大于[0] ");
        if (oldStr.Length > maxLength)  //old 比需要的长，直接截取
        {
            string newStr = oldStr.Substring(0, maxLength);
            if (string.IsNullOrEmpty(endWith))
                return newStr;
            else
                return newStr + endWith;
        }
        return oldStr;  //比截取长度小的字符串，直接返回
    }
    /// <summary>
    /// 头上名字以及血条的朝向问题
    /// </summary>
    public void LookGamera(GameObject BallName) {
        // BallName exists only in RealFight, and the mode check keeps the label untouched in other
        // modes.
        if (GameController.Instance.cameraController.gameCamera != null) {
            if (GameManager.singleton.IsCurrentGameMode(EGameMode.eGameMode_RealFight)) {
                Quaternion b = Quaternion.LookRotation(GameController.Instance.cameraController.gameCamera.transform.position);
                BallName.transform.LookAt(GameController.Instance.cameraController.gameCamera.transform.position);
                // Slerp with t = 0 returns its first argument, so the label ends with the camera's
                // own rotation, replacing the LookAt result.
                BallName.transform.rotation = Quaternion.Slerp(GameController.Instance.cameraController.gameCamera.transform.rotation, b, 0f);
            }
        }
    }
    /// <summary>
    /// In Unity, a destroyed MonoBehaviour compares equal to null, so this returns if the
    /// controller was destroyed. Only the local player's ball jumps here, and only while the game
    /// is Playing.
    /// </summary>
    public void DoJump() {
        if (this==null) {
            return;
        }
        if (playID!= ulong.Parse( SaveManager.Instance.LocalPlayerId )) {
            return;
        }
        if (GameController.Instance==null) {
            return;
        }
        if (GameController.Instance.state != GameState.Playing) {
            return;
        }
        BallActionType actionType = BallActionHelper.GetActionForTile(levelData, ball.GetPosition());

        //current tile had not offset of jump forward, jump forward
        if (ball.GetPosition() != initialStartPosition && actionType == BallActionType.Step) {
            actionType = BallActionType.JumpForward;
        }
        if (actionType == BallActionType.JumpUp) {
            SpellsGameData(GameCondition.JumpUp);
        }
        if (actionType == BallActionType.JumpForward) {
            SpellsGameData(GameCondition.JumpForward);
        }
        // A default Position has index 0, which tells Action to use the ball's own position.
        Action(actionType, new Position());
        onInputJump();
    }

    /// <summary>
    /// pos is used only when its index is not 0, so tile 0 can never be passed explicitly.
    /// </summary>
    public void Action(BallActionType action, Position pos = default(Position)) {
        if (currentBeatIndex == laneChangingIndex) {
            return;
        }
        if (action == BallActionType.SpringNext) {
            springWillAtIndex = currentBeatIndex + 1;
        }
        // This runs on the beat scheduled by an earlier SpringNext and turns the current action
        // into SpringNow.
        if (currentBeatIndex == springWillAtIndex) {
            action = BallActionType.SpringNow;
        }

        Position ballPosition = ball.GetPosition();
        if (pos.index != 0) {
            ballPosition = pos;
        }
        if (GameManager.singleton.IsCurrentGameMode(EGameMode.eGameMode_Relay)) {
            GameController.Instance.ballController.CheckRelay(ballPosition);
        } else if (GameManager.singleton.IsCurrentGameMode(EGameMode.eGameMode_Arena)) {
            TileData target = levelData.GetTile(ballPosition.index + 1);
            if (levelData.IsEndTile(target.position)) {
                action = BallActionType.Step;
            }
        } else if (GameManager.singleton.IsCurrentGameMode(EGameMode.eGameMode_RealFight)) {
            TileData target = levelData.GetTile(ballPosition.index + 1);
            if (levelData.IsEndTile(target.position)) {
                action = BallActionType.Step;
            }
        }
        // In every mode, a step is forced when the next tile is the end tile, so the ball never
        // jumps onto or past it.
        if (levelData.IsEndTile(new Position(ballPosition.index + 1, ballPosition.height, 0))) {
            action = BallActionType.Step;
        }

        // GetPathForActon returns the shared path list, so after this line actionPath and path are
        // the same list. The next call, including one from ActionRelayBall, overwrites it.
        actionPath.Clear();
        actionPath = GetPathForActon(ballPosition, action, levelData);

        // Scans the middle entries of the path, skipping the first and the final landing entry,
        // for a tile that is not empty. ii stops at the first blocked entry; if none is blocked,
        // ii ends at lastPathCount.
        int ii = 1;
        int lastPathCount = actionPath.Count - 1;
        for (; ii < lastPathCount; ii++) {
            if (!levelData.IsTileEmpty(actionPath[ii])) {
                break;
            }
        }

        bool willBeKilled = false;
        // A blocked path kills the ball unless a shield is active, and the shield is used up. A
        // spike at the landing tile still kills regardless of the shield.
        if (ii != lastPathCount) {
            willBeKilled = true;
            if (SpellsAndEffectsManager.instance.HasEffect(EffectType.shield)) {
                willBeKilled = false;
                SpellsAndEffectsManager.instance.RemoveShield();
            }

        }

        targetPosition = actionPath[actionPath.Count - 1];

        if (levelData.GetTile(targetPosition).type == TileType.Spike) {
            willBeKilled = true;
        }

        // A spike under the ball kills it. Unlike the blocked-path case, the shield is checked
        // here but not removed.
        if (levelData.GetTile(ballPosition).type == TileType.Spike) {
            willBeKilled = true;
            if (SpellsAndEffectsManager.instance.HasEffect(EffectType.shield)) {
                willBeKilled = false;
            }
        }
        else {
            // When the ball survives its own tile, the tile behind it is reported as a passed
            // moving platform or spike.
            TileData lastTile = levelData.GetTile( ballPosition.index - 1);
            if (lastTile.type == TileType.HorizontalMoving) {
                GameConditionController.singleton.OnPassMovingPlat();
            } else if (lastTile.type == TileType.Spike) {
                GameConditionController.singleton.OnPassSpine();
            }
        }
        int height = targetPosition.height;

        if (debugInvicncible) {
            willBeKilled = false;
        }
        float killDelay = 0;
        if (willBeKilled) {
            if (SpellsAndEffectsManager.instance.HasEffect(EffectType.ghostState)) {
                willBeKilled = false;
            } else {
                // The delay is the fraction of the path covered before the block. For example,
                // with four path entries lastPathCount is 3; if entry 2 is blocked, the delay is
                // 1/3 × 2 ≈ 0.67. A dying ball also never rises above its start height.
                killDelay = 1f / lastPathCount * ii;
                if (height > ballPosition.height) {
                    height = ballPosition.height;
                }
            }
        }
        if (action == BallActionType.SpringNext) {
            height += 1;
        }

        ball.Action(action, ballPosition.index, ballPosition.height, targetPosition.index, height, beatTime, beatLength, afterBeat);


        ball.SetWillBeKilled(willBeKilled, ballPosition.index, killDelay);
        // Pickups are scheduled even for a ball that will die; checkpoints only for one that
        // survives.
        HandlePickupAndCheckpoint(action, willBeKilled);

        if (GameController.Instance.state == GameState.Playing) {
            onBallAction(new BallAction(action, currentBeatIndex));
        }
    }

    /// <summary>
    /// Adds each offset for the action to the ball position. It then appends a landing entry at the
    /// last offset's index, with the height the level gives for that tile and a third component of
    /// 0. SpringNow lands one index further. So n offsets always give n + 1 entries.
    /// </summary>
    List<Position> GetPathForActon(Position ballPosition, BallActionType action, LevelData levelData) {
        path.Clear();
        List<Position> offsets = BallActionHelper.GetOffsetForAction(action);

        int ii;
        for (ii = 0; ii < offsets.Count; ii++) {
            path.Add(ballPosition + offsets[ii]);
        }

        Position positionToGetHeightFrom = path[path.Count - 1];

        int height = positionToGetHeightFrom.height;
        height = levelData.GetTargetHeightForTile(positionToGetHeightFrom);

        if (action == BallActionType.SpringNow) {
            positionToGetHeightFrom.index = positionToGetHeightFrom.index + 1;
        }
        path.Add(new Position(positionToGetHeightFrom.index, height, 0));

        return path;
    }

    /// <summary>
    /// Uses the ball's current tile, plus the tile passed over by a forward jump, which gets a 0.5
    /// delay.
    /// </summary>
    void HandlePickupAndCheckpoint(BallActionType action, bool willBeKilled) {
        Position ballPosition = ball.GetPosition();

        PickupFromPosition(ballPosition, 0f);
        if (!willBeKilled) {
            CheckpointAtPosition(ballPosition, 0f);
        }

        if (action == BallActionType.JumpForward) {
            Position offset = new Position(1, 0, 0);
            Position posForward = ballPosition + offset;

            PickupFromPosition(posForward, 0.5f);
            if (!willBeKilled) {
                CheckpointAtPosition(posForward, 0.5f);
            }
        }
    }

    void PickupFromPosition(Position position, float delay) {
        TileData tileData = levelData.GetTileGrowingAdjusted(position);
        ball.SetWillPickUp(tileData, delay);
    }

    void CheckpointAtPosition(Position position, float delay) {
        TileData tileData = levelData.GetTile(position);
        if (tileData.type == TileType.Checkpoint) {
            // Checkpoints are not set in daily challenges.
            if (!GameController.Instance.IsDailyChallenge) {
                ball.SetWillCheckpoint(tileData, delay);
            }
        }
    }
    #endregion

    #region Update and helpers

    void Update() {
        // Handles a tap that comes after the beat already stepped: within epsilon of the beat
        // time, the step becomes a jump. Clearing afterBeat allows this at most once per beat.
        if (afterBeat && Mathf.Abs(beatTime - jumpTime) < epsilon) {
            DoJump();
            afterBeat = false;
        }
    }

    void LateUpdate() {
        LookGamera(BallName);
    }

    /// <summary>
    /// Half-open interval: holdEnd is float.MaxValue while the hold lasts and the release time
    /// after HoldUp.
    /// </summary>
    bool IsHeldDown(float time) {
        return (holdBegin <= time) && (time < holdEnd);
    }
    #endregion

    #region IBeatListener implementation

    public void Play(float beatLength) {
        // Stored for later calls to ball.Action, which receives it as the move's duration input.
        this.beatLength = beatLength;
        ball.StartPlaying();
        Debuger.Log(LOGID.Old, "play-----------" + transform.name + "   beginTime;" + Time.time);
    }


    public void Stop() {
        
    }

    /// <summary>
    /// Accessories are triggered on every beat, so CreateBall must have set movableAccessories
    /// first; Initialize does this before its Beat(0, 0). Reaching the end tile finishes the game
    /// on this beat.
    /// </summary>
    public void Beat(int beatIndex, float beatTime, ulong jumpHero = 0, BallActionType type = BallActionType.Step, Position pos = default(Position)) {
        movableAccessories.Triggered();
        currentBeatIndex = beatIndex;

        if (levelData.IsEndTile(ball.GetPosition())) {
            GameManager.singleton.OnBallAchieveEnd();
            GameController.Instance.FinishGame();
            GameConditionController.singleton.OnTerminalPointReached();
        }

        if (playID == ulong.Parse(SaveManager.Instance.LocalPlayerId)) {
            // Early tap: with epsilon 0.1 and a beat at 2.0, a tap at 1.95 jumps on the beat. A
            // tap at 2.05 gets a step here, and Update then jumps.
            if (Mathf.Abs(beatTime - jumpTime) < epsilon) {
                DoJump();
            }
            else {
                Action(BallActionType.Step);
                afterBeat = true;
            }
        }
        else if (playID ==  jumpHero) {
            Debuger.LogError(LOGID.Old, "玩家：" + playID + "   跳了一下  type：" + type + "  pos:" + pos);
            Action(type, pos);
        }
        else {
            Action(BallActionType.Step);
            afterBeat = true;
        }
    }

    public void EnteringBeat(int beatIndex, float beatTime) {
        this.beatTime = beatTime;
        // Resets the late-tap window so a step from the previous beat is not upgraded.
        afterBeat = false;
        ball.Increment();
    }

    public void LeavingBeat(int beatIndex, float beatTime) {
    }

    #endregion

    #region IInputListener implementation

    public void InputOccured(InputEventType inputType) {
        if (inputType == InputEventType.Tap) {
            // In RealFight, taps are ignored once the arena time has run out.
            if (GameManager.singleton.IsCurrentGameMode(EGameMode.eGameMode_RealFight)) {
                if (ArenaGameData.singleton.RemainTime() <= 0)
                    return;
            }

            jumpTime = GameController.Instance.beatController.CurrentTime;
        }
        if (inputType == InputEventType.HoldDown) {
            holdBegin = GameController.Instance.beatController.CurrentTime;
            holdEnd = float.MaxValue;
        }
        if (inputType == InputEventType.HoldUp) {
            holdEnd = GameController.Instance.beatController.CurrentTime;
        }
    }

    #endregion

    /// <summary>
    /// Two-argument beat callback; forwards with no jumping player (0), a step and a default
    /// position.
    /// </summary>
    public void Beat(int beatIndex, float beatTime) {
        Beat(beatIndex, beatTime, 0, BallActionType.Step, new Position());
    }

    public LevelData LevelData {
        set {
            levelData = value;
        }
        get {
            return levelData;
        }
    }

    //创建一个等待接力的角色
    int m_CreatedRelayIndex = 0;
    /// <summary>
    /// Skips vertical growing tiles. Candidates are the owned characters minus the one in use, and
    /// m_CreatedRelayIndex walks through them so each is placed at most once. For example, owning 4
    /// characters gives 3 waiting balls, after which go is set to null. On success, go receives the
    /// waiting effect and index the tile index.
    /// </summary>
    public void CreateRelayBall(TileData tileData, Tile tile, ref GameObject go, ref int index) {

        if (tileData.type == TileType.VerticalGrowing) {
            return;
        }

        List<CharacterId> existingIds = SaveManager.Instance.GetAllOwnedCharacters( ); //all character have
        existingIds.Remove( SaveManager.Instance.GetUsedCharacter( ) );

        Ball ball = null;

        Logger.Log( m_CreatedRelayIndex + "  " + existingIds.Count );
        //create ball
        if (m_CreatedRelayIndex < existingIds.Count)              
        {
            Logger.Log( !existingIds[ m_CreatedRelayIndex ].Equals( SaveManager.Instance.GetUsedCharacter( ) ) );
            ball = CreateRelayBall( existingIds[ m_CreatedRelayIndex ],
                tileData );
            ActionRelayBall( BallActionType.Step, ball );
            m_CreatedRelayIndex++;

            ball.Base.transform.localScale = Vector3.one;
            go = Instantiate( Resources.Load( "Effects/league_VFX_waitRelay" ), tile.transform ) as GameObject;
            index = tile.data.position.index;
        }
        else {
            go = null;
        }
    }

    public void ClearRelayBalls() {
        foreach (Ball b in relayBalls.Values) {
            Destroy( b.gameObject );
        }

        relayBalls.Clear();
    }

    List<Position> actionPath = new List<Position>( 10 );
    List<Position> path = new List<Position>( 5 );

    //Dictionary for relay
    private Dictionary<Position, Ball> relayBalls = new Dictionary<Position, Ball>( );

    public System.Action<int> onBallRelay = (a) => { };

    /// <summary>
    /// Called from Action with the position the action starts from. If a waiting ball sits there,
    /// the current ball is destroyed and replaced, and the waiting ball leaves the dictionary. The
    /// rest of Action then moves the new ball.
    /// </summary>
    public void CheckRelay(Position index) {
        if (relayBalls.ContainsKey( index )) {

            ball.enabled = false;
            Destroy( ball.gameObject );
            ball = relayBalls[index];
            relayBalls.Remove( index );

            ball.SetBallForAnimation( );
            if (null != relayEffect) {
                Instantiate( relayEffect, ball.transform );
            }
            AudioManager.singleton.PlayLeagueRelay( );

            Logger.Log( "relay count " + relayBalls.Count );

            onBallRelay( index.index );
        }
    }

    /// <summary>
    /// Without a ball, every owned character but the used one remains. Otherwise it counts waiting
    /// balls ahead of the current tile plus characters not yet placed. For example, with 5 owned, 2
    /// placed and 1 waiting ahead: 1 + 5 − 1 − 2 = 3.
    /// </summary>
    public int GetRemainRelayCount() {
        int count = 0;
        if (ball == null) {
            return SaveManager.Instance.GetAllOwnedCharacters().Count - 1;
        }
        int index = ball.GetPosition().index;
        foreach (Position key in relayBalls.Keys) {
            if (index < key.index) {
                count++;
            }
        }
        return count + SaveManager.Instance.GetAllOwnedCharacters().Count - 1 - m_CreatedRelayIndex;
    }

    GameObject relayEffect;

    /// <summary>
    /// Moves the existing ball back to correctStart and re-initializes it as CharacterId.Blob. It
    /// also resets the start position that DoJump compares against, then replays beat 0.
    /// </summary>
    public void Reborn(Position correctStart) {
        ball.transform.position = GameController.Instance.levelController.level.GetWorldCoordsForPosition( correctStart ).position;
        ball.transform.position += new Vector3( 0, -restVerticalOffset, 0 );
        ball.Initialize( CharacterId.Blob, correctStart );
        initialStartPosition = correctStart;
        ball.SkipIntro( );
        Beat( 0, 0 );

        // The relay-style step moves the ball without shield, ghost, pickup or event handling.
        ActionRelayBall( BallActionType.Step, ball );
    }

    Ball CreateRelayBall(CharacterId id, TileData tileData) {
        Position pos = tileData.position;
        Level.WorldCoords wc = GameController.Instance.levelController.level.GetWorldCoordsForPosition(tileData.position );
        Ball prefab = PrefabDatabase.Instance.GetBallPrefab(id);
        Ball ball = (Ball) Instantiate(prefab);
        ball.transform.position = wc.position;
        ball.transform.position += new Vector3(0, -restVerticalOffset, 0);
        ball.GetComponent<Ball>().enabled = true;
        ball.lineX = ball.transform.localPosition.x;
        ball.lineZ = ball.transform.localPosition.z;
        ball.transform.SetParent(transform);
        ball.Initialize(id, pos);
        ball.SetBallForAnimation();
        ball.SkipIntro();
        // At most one waiting ball exists per position; a new one destroys the old.
        if (relayBalls.ContainsKey( pos )) {
            Destroy( relayBalls[pos].gameObject );
            relayBalls.Remove( pos );
        }
        relayBalls.Add( pos, ball );
        return ball;
    }

    /// <summary>
    /// A reduced form of Action for balls other than the active one. It has no spring scheduling,
    /// shield, ghost, relay check, pickups, conditions or onBallAction, and always passes afterBeat
    /// as false. It still writes the targetPosition field.
    /// </summary>
    void ActionRelayBall(BallActionType action, Ball ball) {
        if (currentBeatIndex == laneChangingIndex) {
            return;
        }
        levelData = GameController.Instance.levelController.level.LevelData;


        Position ballPosition = ball.GetPosition();
        // This local list is still the shared path list returned by GetPathForActon.
        List<Position> actionPath = GetPathForActon(ballPosition, action, levelData);
        int ii = 1;
        int lastPathCount = actionPath.Count - 1;
        for (; ii < lastPathCount; ii++) {
            if (!levelData.IsTileEmpty(actionPath[ii])) {
                break;
            }
        }

        bool willBeKilled = false;
        if (ii != lastPathCount) {
            willBeKilled = true;
        }

        targetPosition = actionPath[actionPath.Count - 1];

        if (levelData.GetTile(targetPosition).type == TileType.Spike) {
            willBeKilled = true;
        }

        if (levelData.GetTile(ballPosition).type == TileType.Spike) {
            willBeKilled = true;
        }
        int height = targetPosition.height;

        if (debugInvicncible) {
            willBeKilled = false;
        }
        float killDelay = 0;
        if (willBeKilled) {
            killDelay = 1f / lastPathCount * ii;
            if (height > ballPosition.height) {
                height = ballPosition.height;
            }
        }
        if (action == BallActionType.SpringNext) {
            height += 1;
        }



        ball.Action(action, ballPosition.index, ballPosition.height, targetPosition.index, height, beatTime, beatLength, false);

    }

    void OnBallKilling() {
        beatTime = 0;
        GameManager.singleton.OnBallKilling( );

        // With revives left and a checkpoint available, the revive dialog follows; otherwise the
        // result dialog follows and game over is sent. Auto-revive only reports the death and
        // shows no dialog. A spell acting on death reports it, then shows the dialog after 0.5 s.
        if (GameManager.singleton.GetRemainReviveTime( ) > 0 && GameController.Instance.playStatsController.IsCheckpointAvaible( )) {
            if (SpellsAndEffectsManager.instance.autoRevivable) {
                GameConditionController.singleton.OnDeath( false );
            }
            else if (SpellsAndEffectsManager.instance.hasSpellActOnDeath) {
                GameConditionController.singleton.OnDeath( false );
                TimerManager.Instance.AddDelayTimer( "SpellOnDeathInPVP", 0.5f, ( ) => {
                    DlgBase<DlgRevive, DlgReviveBehaviour>.singleton.SetVisible( true );


                } );
            }
            else {
                DlgBase<DlgRevive, DlgReviveBehaviour>.singleton.SetVisible( true );
            }
        }
        else {
            if (SpellsAndEffectsManager.instance.autoRevivable) {
                GameConditionController.singleton.OnDeath( false );
            }
            else if (SpellsAndEffectsManager.instance.hasSpellActOnDeath) {
                GameConditionController.singleton.OnDeath( false );
                TimerManager.Instance.AddDelayTimer( "SpellOnDeathInPVP", 0.5f, ( ) => {
                    DlgBase<DlgResult, DlgResultBehaviour>.singleton.SetVisible( true );

                    GameManager.singleton.SendGameOver( );
                } );
            }
            else {
                DlgBase<DlgResult, DlgResultBehaviour>.singleton.SetVisible( true );

                GameManager.singleton.SendGameOver( );
            }
        }
    }



    /// <summary>
    /// Created only in RealFight mode; null in other modes.
    /// </summary>
    private GameObject BallName;

    private MovableAccessories movableAccessories;
}
