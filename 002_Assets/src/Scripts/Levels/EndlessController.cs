/*
 * Builds an endless level segment by segment. rightMost holds the rightmost tile of what has been
 * built, and each new segment is placed from rightMost.index + 1 with a vertical shift. In endless
 * play, each ball action checks whether the ball is within distanceToSpawn of rightMost. If so, it
 * loads a segment (the game manager's next segment in PVP, otherwise a random one from
 * SegmentDatabase) and builds it in a coroutine. Every tenth action, it also removes tiles far
 * behind the ball. Relay, arena and daily modes instead chain BuildSegment calls, each waiting for
 * the previous one to finish. Initialize must set levelController, and GenerateFirst must set
 * rightMost, before any building.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Client.GameMain;
using Common;
using FluffyUnderware.Curvy;
using UnityEngine;

public class EndlessController : MonoBehaviour {
    /// <summary>
    /// Set in Awake. The Instance getter falls back to FindObjectOfType when it is read before
    /// Awake has run.
    /// </summary>
    private static EndlessController instance;

    /// <summary>
    /// Keys are the starting tile indices of the segments. Only the seed-driven BuildDaily fills
    /// this list.
    /// </summary>
    private SortedList<int, string>
        segmentNamesForIndex = new SortedList<int, string>(); //key->index, value->segment name

    public Position lastPlayerPos;

    public int distanceToSpawn = 10;
    public int distanceToDespawn = 3;
    /// <summary>
    /// Rightmost tile of the built level. It is refreshed inside BuildSegment after the new tiles
    /// are added.
    /// </summary>
    private Position rightMost;

    private LevelData data;
    private LevelController levelController;
    private bool buildInProgress;
    /// <summary>
    /// Counts ball actions, so that despawning runs only on every tenth one.
    /// </summary>
    private int freeDuration;
    /// <summary>
    /// Positions are collected first and removed after the loop, so the tile collection is not
    /// modified while it is being enumerated.
    /// </summary>
    private List<Position> toFree = new List<Position>();

    public static EndlessController Instance
    {
        get
        {
            if (object.ReferenceEquals(instance, null)) {
                instance = GameObject.FindObjectOfType<EndlessController>();
            }
            return instance;
        }
    }

    private void Awake() {
        instance = this;
    }

    void OnBallAction(BallAction action) {
        // While a segment is being built, rightMost is stale, so no second build may start from
        // it.
        if (buildInProgress) return;
        Position playersPos = GameController.Instance.ballController.ball.GetPosition();
        lastPlayerPos = playersPos;
        freeDuration++;
        if (freeDuration % 10 == 0) {
            foreach (TileData item in levelController.level.LevelData.tiles) {
                // Only tiles with a smaller index than the ball, and farther than
                // distanceToDespawn from it, are freed.
                if (item.position.index < playersPos.index && item.position.DistanceTo(playersPos) > distanceToDespawn) {
                    toFree.Add(item.position);
                }
            }
            for (int i = 0; i < toFree.Count; i++) {
                // The flag passed is true only for the final removal in the batch.
                levelController.level.LevelData.RemoveTileAtPosition(toFree[i], i == toFree.Count - 1);
            }
            toFree.Clear();
        }
        // For example, if DistanceTo reports 8 with the default distanceToSpawn of 10, a build
        // starts and buildInProgress blocks further actions until it finishes.
        if (playersPos.DistanceTo(rightMost) < distanceToSpawn) {
            Logger.LogError("rightmost " + rightMost + "  home " + playersPos + "  " + playersPos.DistanceTo(rightMost) + "  " + distanceToSpawn);
            buildInProgress = true;
            LevelData d = null;
            if (GameManager.singleton.IsPVPMode()) {
                d = SegmentDatabase.Instance.ReadSegment(GameManager.singleton.GetNextSegment());
            }
            else {
                d = SegmentDatabase.Instance.ReadSegment(SegmentDatabase.Instance.RandomSegment(rightMost.index));
            }

            d.tiles.Trim();
            // BuildSegment adds the returned shift to every tile height of the segment.
            int shift = levelController.level.LevelData.CalculateShiftOnY(d);
            StartCoroutine(BuildSegment(rightMost.index, shift, d));
        }
    }

    /// <summary>
    /// Builds one segment per relay entry, waiting for each to finish before starting the next. It
    /// stops early if the manager returns no more data.
    /// </summary>
    public IEnumerator BuildRelay() {
        yield return null;
        for (int i = 0; i < RelayGameData.singleton.relaySegmentsData.Count; i++) {
            LevelData d = GameManager.singleton.GetNextSegmentData();
            if (d == null) {
                yield break;
            }
            d.tiles.Trim();
            int shift = levelController.level.LevelData.CalculateShiftOnY(d);
            yield return StartCoroutine(BuildSegment(rightMost.index, shift, d));
        }
    }

    /// <summary>
    /// Keeps building while the game manager asks for more segments. The segment reported as last
    /// gets an End tile.
    /// </summary>
    public IEnumerator BuildArena() {
        yield return null;
        while (GameManager.singleton.NeedBuildNextSegment()) {
            LevelData d = SegmentDatabase.Instance.ReadSegment(GameManager.singleton.GetNextSegment());
            d.tiles.Trim();
            int shift = levelController.level.LevelData.CalculateShiftOnY(d);
            bool end = ArenaGameData.singleton.IsLastSegment();
            yield return StartCoroutine(BuildSegment(rightMost.index, shift, d, end));
        }
    }

    /// <summary>
    /// Returns the name of the segment with the largest start index strictly below index. With keys
    /// 0:"a" and 25:"b", index 25 gives "a", index 26 gives "b", and index 0 gives an empty string.
    /// </summary>
    public string GetSegmentNameForIndex(int index) {
        string result = string.Empty;
        foreach (var item in segmentNamesForIndex) {
            if (item.Key >= index) {
                break;
            }
            result = item.Value;
        }
        return result;
    }

    /// <summary>
    /// Reseeds the database so the same seed and weight draw the same segment sequence, and
    /// collects segments without building them.
    /// </summary>
    public DailyChallengeSaveData GetAllDailyLevelData(DailyChallengeData data) {
        DailyChallengeSaveData dailyChallengeSaveData = new DailyChallengeSaveData();
        SegmentDatabase.Instance.InitWithSeed(data.seed, data.weight);
        LevelData tmp = new LevelData();
        tmp.tiles = new SparseMatrixTileData();

        for (int i = 0; i < data.numberOfTiles;) {
            Segment nextSegment = SegmentDatabase.Instance.RandomSegment(rightMost.index);
            LevelData nextLevelData = SegmentDatabase.Instance.ReadSegment(nextSegment);
            dailyChallengeSaveData.segments.Add(nextLevelData);
            nextLevelData.tiles.RecalculateBoundsOnDelete();
            // The count grows by each segment's rightmost index. With numberOfTiles 20 and
            // segments reaching 12 and 15, i goes 0 → 12 → 27 and two segments are kept.
            i += nextLevelData.tiles.GetRightMost().index;
        }

        return dailyChallengeSaveData;
    }

    /// <summary>
    /// Builds previously generated segments in order. idx accumulates their lengths from the
    /// current rightMost, and the segment that reaches numberOfTiles is marked as the end and stops
    /// the loop. Coins are then reduced to the target count and the level is made static.
    /// </summary>
    public IEnumerator BuildDaily(DailyChallengeData data, DailyChallengeSaveData dailyChallengeSaveData) {
        SegmentDatabase.Instance.InitWithSeed(data.seed, data.weight);
        int idx = rightMost.index;
        for (int i = 0; i < dailyChallengeSaveData.segments.Count; i++) {
            LevelData nextLevelData = dailyChallengeSaveData.segments[i];
            nextLevelData.tiles.Trim();
            int shift = levelController.level.LevelData.CalculateShiftOnY(nextLevelData);
            idx += nextLevelData.tiles.GetRightMost().index;
            bool end = idx >= data.numberOfTiles;
            yield return StartCoroutine(BuildSegment(rightMost.index, shift, nextLevelData, end));
            if (end) {
                break;
            }
        }
        SegmentDatabase.Instance.ReduceCoins(levelController.level, data.numberOfCoins);
        levelController.level.MakeStatic();
    }

    /// <summary>
    /// Draws segments from the reseeded database and records each one's start index and name. The
    /// end segment is predicted as the one whose rightmost tile would reach numberOfTiles.
    /// </summary>
    public IEnumerator BuildDaily(DailyChallengeData data) {
        segmentNamesForIndex = new SortedList<int, string>();
        SegmentDatabase.Instance.InitWithSeed(data.seed, data.weight);
        while (rightMost.index < data.numberOfTiles) {
            Segment nextSegment = SegmentDatabase.Instance.RandomSegment(rightMost.index);
            segmentNamesForIndex.Add(rightMost.index, nextSegment.name);
            LevelData nextLevelData = SegmentDatabase.Instance.ReadSegment(nextSegment);
            nextLevelData.tiles.Trim();
            int shift = levelController.level.LevelData.CalculateShiftOnY(nextLevelData);
            bool end = rightMost.index + nextLevelData.tiles.GetRightMost().index >= data.numberOfTiles;
            yield return StartCoroutine(BuildSegment(rightMost.index, shift, nextLevelData, end));
        }
        SegmentDatabase.Instance.ReduceCoins(levelController.level, data.numberOfCoins);
        levelController.level.MakeStatic();
    }

    void OnEnvLoadFail() {
    }

    /// <summary>
    /// Places a loaded segment after startX. It loads and instantiates the layer 0 spline prefab
    /// and moves that spline's control points to one tile-width step past the last segment's end
    /// along its end tangent. It then registers the runtime segment and waits for the spline to
    /// initialize before starting the environment load and creating the ground. Finally, it copies
    /// the shifted tiles into the level, refreshes rightMost, runs Prepare and Beautify, and clears
    /// buildInProgress.
    /// </summary>
    IEnumerator BuildSegment(int startX, int shiftY, LevelData data, bool end = false) {
        CurvySpline defaultSpline = null;
        if (data.splinesForLayer.ContainsKey(0)) {
            defaultSpline = Resources.Load<CurvySpline>(FileManager.curvyFilesFolderPath + "/" + data.splinesForLayer[0].prefabName);
        }
        GameSpline gameSpline = levelController.level.Spline;
        CurvySpline mainGameSpline = null;
        CurvySpline next = null;
        if (gameSpline != null) {
            mainGameSpline = gameSpline.GetComponent<CurvySpline>();
        }
        if (defaultSpline != null) {
            next = (CurvySpline)GameObject.Instantiate(defaultSpline);
        }
        Position newRightMost = new Position();
        data.tiles.RecalculateBoundsOnDelete();
        Position segmentStart = data.tiles.GetLeftMost();
        Position segmentEnd = data.tiles.GetRightMost();

        TileData newStart = data.tiles[segmentStart];
        // With startX 40 and a segment whose leftmost index is 0, the segment starts at index 41.
        segmentStart.index += startX + 1;
        segmentStart.height += shiftY;
        segmentEnd.index += startX + 1;
        segmentEnd.height += shiftY;

        Level.RuntimeSegment rt = levelController.level.GetLastSegment();
        Level.WorldCoords lastSegWorldCoord = levelController.level.GetWorldCoordsForPosition(rt.end);

        Vector3 worldDir = Vector3.zero;
        // If the tangent cannot be read, worldDir stays zero and the new spline starts exactly at
        // the last segment's end.
        try {
            worldDir = rt.spline.GetTangent(1f) * ConfigDatabase.Instance.levelConfig.tileWidth;
        }
        catch (Exception) {
            Logger.Log("asd");
        }
        if (next != null) {
            foreach (var item in next.ControlPoints) {
                // Control points in the prefab are relative, so they are offset into world space
                // here.
                item.position += lastSegWorldCoord.position + worldDir;
            }
        }

        var segment = new Level.RuntimeSegment();
        segment.start = segmentStart;
        segment.end = segmentEnd;
        segment.spline = next;
        segment.env = new List<EnvironmentItem>();
        
        levelController.level.AddNewSegmentSpline(segment);

        levelController.level.LevelData.tiles.RecalculateBoundsOnDelete();

        rightMost = levelController.level.LevelData.tiles.GetRightMost();
        // Environment loading and CreateGround both take the spline, so they wait until it is
        // initialized.
        yield return new WaitWhile(() => { return !next.IsInitialized; });
        string env = data.environmentName;
        if (!string.IsNullOrEmpty(env)) {
            StartCoroutine(EnvironmentManager.Instance.LoadEnvironment(env, next, segment.OnEnvLoadSuccess, OnEnvLoadFail, 20));
        }
        EnvironmentManager.Instance.CreateGround(next);
        if (end) {
            // Marked before the copy loop, so the tile added to the level already carries the End
            // type.
            Position p = data.tiles.GetRightMost();
            data.tiles[p].type = TileType.End;
        }

        foreach (TileData tile in data.tiles) {
            // Tile positions in data are changed in place while being added.
            tile.position.index += startX + 1;
            tile.position.height += shiftY;
            levelController.level.LevelData.CreateTile(tile);
            if (tile.position.index > newRightMost.index) {
                newRightMost = tile.position;
            }
        }

        levelController.level.LevelData.tiles.RecalculateBoundsOnDelete();

        rightMost = levelController.level.LevelData.tiles.GetRightMost();
        // Attaches the newest segment's spline object and the segment to the new rightmost tile,
        // but only if that tile has a runtime object.
        if (levelController.level.Tiles.ContainsKey(rightMost)) {
            levelController.level.Tiles[rightMost].stuffToDestroy.Add(levelController.level.GetLastSegment().spline.gameObject);
            levelController.level.Tiles[rightMost].segment = segment;
        }
        levelController.level.Prepare();
        levelController.level.Beautify();
        buildInProgress = false;
        yield break;
    }

    /// <summary>
    /// Subscription is skipped on restart, so a restart does not add the handler again. Outside
    /// Arena the first branch subscribes; in Arena the second does, unless RealFight is also the
    /// current mode.
    /// </summary>
    public void Initialize(LevelController levelController, bool IsEndless, bool isRestarted = false) {
        this.levelController = levelController;
        if (IsEndless) {
            if (!isRestarted && !GameManager.singleton.IsCurrentGameMode(EGameMode.eGameMode_Arena)) {
                Debuger.Log(LOGID.Old, "GameController.Instance.ballController.onBallAction");
                GameController.Instance.ballController.onBallAction += OnBallAction;
            }
            else if (!isRestarted && !GameManager.singleton.IsCurrentGameMode(EGameMode.eGameMode_RealFight)) {
                Debuger.Log(LOGID.Old, "GameController.Instance.ballController.onBallAction");
                GameController.Instance.ballController.onBallAction += OnBallAction;
            }
        }
        EnvironmentManager.Instance.Initialize(false, ThemeId.Laboratory, 1, null);
    }

    /// <summary>
    /// Only stores the controller, with no ball subscription and no environment initialization.
    /// </summary>
    public void Initialize(LevelController levelController) {
        this.levelController = levelController;
    }

    /// <summary>
    /// Waits two frames and 0.2 seconds, then runs the spawn and despawn check twice, one frame
    /// apart, with a default action.
    /// </summary>
    IEnumerator Warmup() {
        yield return null;
        yield return null;
        yield return new WaitForSeconds(0.2f);
        OnBallAction(default(BallAction));
        yield return null;
        OnBallAction(default(BallAction));
    }

    /// <summary>
    /// The flag has no effect. rightMost becomes index 4 of the five-column strip, so the first
    /// spawned segment starts at index 5.
    /// </summary>
    public LevelData GenerateFirst(bool generateRandomStuffToWarmUpPools = true) {
        if (generateRandomStuffToWarmUpPools) {
        }
        LevelData initLevelData = new LevelData();

        initLevelData = CreateWarmup(5);
        rightMost = initLevelData.tiles.GetRightMost();
        return initLevelData;
    }

    /// <summary>
    /// Each column gets an Empty tile at height 0 and a Basic tile at height 1. Column 0's upper
    /// tile is then replaced with the Start tile.
    /// </summary>
    private LevelData CreateWarmup(int lenght) {
        LevelData d = new LevelData();
        d.tiles = new SparseMatrixTileData();
        for (int i = 0; i < lenght; i++) {
            d.tiles[i, 0, 0] = new TileData(i, 0, 0, TileType.Empty);
            d.tiles[i, 1, 0] = new TileData(i, 1, 0, TileType.Basic);
        }
        d.tiles[0, 1, 0] = new TileData(0, 1, 0, TileType.Start);
        d.splinesForLayer = new Dictionary<int, SplineData>();
        d.splinesForLayer.Add(0, new SplineData("Curve_endless_start"));

        return d;
    }
}

public class EndlessData {
    public string testSegment;
}
