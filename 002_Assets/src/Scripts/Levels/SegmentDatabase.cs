/*
 * Holds level segments grouped by difficulty and picks the next one with a seeded System.Random.
 * At seeding, a difficulty curve and a noise entry are chosen. Their values at the current tile
 * count give a 0–1 difficulty, which selects a Weight bucket, and a random draw against that
 * bucket's cumulative weights picks the difficulty list to draw from. ReadSegment loads each save
 * once into a cache and hands out a new LevelData each call. Reseeding with InitWithSeed restarts
 * the random sequence, so the same seed and the same calls give the same segments; ReduceCoins
 * draws from that sequence too.
 */
using System;
using System.Collections.Generic;
using Common;
using UnityEngine;

public class SegmentDatabase : MonoBehaviour {
    private static SegmentDatabase instance;
    public int seed = 13303790;
    public List<DifficultyCurve> difficultyCurves;
    public List<NoiseEntry> noiseEntries;
    public List<Weight> weightEntries;
    public List<Weight> dailyWeightEntries;
    /// <summary>
    /// Maps difficulties to the same list objects as the inspector fields, so removing disabled
    /// segments in Initialize also empties them from those fields.
    /// </summary>
    private Dictionary<Difficulty, List<Segment>> allSegments = new Dictionary<Difficulty, List<Segment>>();
    private int testindex = 0;
    [Serializable]
    public class SegmentPath {
        [AssetPath("*.bytes", "Assets/SaveFiles/Resources/LevelSaveFiles", recursive: false)]
        public string name;

        public SegmentPath(string name) {
            this.name = name;
        }

    }

    /// <summary>
    /// When non-empty, RandomSegment ignores difficulty and returns these names in order, wrapping
    /// around.
    /// </summary>
    public List<SegmentPath> test;

    public List<Segment> segments;
    public List<Segment> veryEasySegments;
    public List<Segment> easySegments;
    public List<Segment> meduimSegments;
    public List<Segment> hardSegments;
    public List<Segment> veryHardSegments;

    private System.Random random;

    private Dictionary<string, LevelData> cache = new Dictionary<string, LevelData>();
    private DifficultyCurve actualCurve;
    private NoiseEntry actualNoise;
    /// <summary>
    /// Once set by InitWithSeed it is never cleared, so a later InitWithSeed without a weight keeps
    /// it.
    /// </summary>
    private Weight forcedWeight;

    public static SegmentDatabase Instance
    {
        get
        {
            if (object.ReferenceEquals(instance, null)) {
                instance = GameObject.FindObjectOfType<SegmentDatabase>();
            }
            return instance;
        }
    }

    /// <summary>
    /// Scales every weight of an entry by 1.02 until their sum reaches 1.05, e.g. a sum of 1.0 goes
    /// 1.02 → 1.0404 → 1.0612. Entries already at 1.05 or more are left alone, and
    /// dailyWeightEntries are not touched.
    /// </summary>
    public void ValidateWeights() {
        for (int j = 0; j < weightEntries.Count; j++) {
            float sum = 0f;
            while (sum < 1.05f) {
                sum = 0f;
                for (int i = 0; i < weightEntries[j].weights.Count; i++) {
                    sum += weightEntries[j].weights[i].weight;
                }
                if (sum < 1.05f) {
                    for (int i = 0; i < weightEntries[j].weights.Count; i++) {
                        Weight temp = weightEntries[j];
                        var t = temp.weights[i];
                        t.weight *= 1.02f;
                        temp.weights[i] = t;
                        weightEntries[j] = temp;
                    }
                }
            }
        }
    }
    void Awake() {
        Initialize();
    }

    public void Initialize() {
        instance = this;
        allSegments[Difficulty.VERY_EASY] = veryEasySegments;
        allSegments[Difficulty.EASY] = easySegments;
        allSegments[Difficulty.MEDIUM] = meduimSegments;
        allSegments[Difficulty.HARD] = hardSegments;
        allSegments[Difficulty.VERY_HARD] = veryHardSegments;
        foreach (var item in allSegments.Values) {
            // Iterates backwards so RemoveAt does not skip the element that shifts into the
            // removed slot.
            for (int i = item.Count - 1; i >= 0; i--) {
                if (!item[i].enabled) {
                    item.RemoveAt(i);
                }
            }
        }
        // GetWeightForDifficulty searches adjacent entries, which relies on ascending difficulty
        // order.
        weightEntries.Sort((a, b) => { return a.difficulty.CompareTo(b.difficulty); });
        InitWithSeed(seed);
    }

    public void InitWithSeed(int seed, Weight w = null) {
        random = new System.Random(seed);
        // The noise seed comes from the first draw, and the curve and noise choices from the next
        // two, so a given seed always selects the same trio.
        Simplex.Noise.Seed = random.Next();
        actualCurve = SelectDifficultyCurve();
        actualNoise = SelectNoiseEntry();
        if (w != null) {
            forcedWeight = w;
        }
    }

    public void Sort() {
        weightEntries.Sort();
    }



    /// <summary>
    /// Keeps only coin tiles whose height equals the computed topmost target height and whose tile
    /// object exists and is active. If more remain than coins, it shuffles them with the seeded
    /// random and, for the first coins positions, sets the pickup type to Coin and reinitializes
    /// the tile. Otherwise nothing is changed.
    /// </summary>
    public void ReduceCoins(Level currentData, int coins) {
        var coinTiles = new List<TileData>(currentData.LevelData.ListPickups(PickupType.Coin, true));
        int h = 0;
        // i advances only when a tile is kept, because RemoveAt moves the next tile into slot i.
        for (int i = 0; i < coinTiles.Count;) {
            h = currentData.LevelData.CalculateTargetTopestHeight(coinTiles[i].position.index, coinTiles[i].position.height, coinTiles[i].position.layer);
            Tile t = currentData.GetTile(coinTiles[i].position);
            if (h != coinTiles[i].position.height ||  t == null ||  !t.gameObject.activeSelf) {
                coinTiles.RemoveAt(i);
            }
            else {
                i++;
            }
        }

        Logger.Log(string.Format("Reducing {0} coins to {1}",coinTiles.Count,coins));
        if (coins < coinTiles.Count) {
            ListShuffler.Shuffle(coinTiles, random);
            for (int i = 0; i < coins; i++) {
                Position p = new Position(coinTiles[i].position.index, coinTiles[i].position.height, coinTiles[i].position.layer);
                currentData.LevelData.tiles[p].pickupData.type = PickupType.Coin;
                currentData.Tiles[p].Initialize(currentData, false);
            }
        }
    }

    public void TryToLoadDataAutomatically() {
        segments.Clear();
        veryEasySegments.Clear();
        easySegments.Clear();
        meduimSegments.Clear();
        hardSegments.Clear();
        veryHardSegments.Clear();

        LinkedList<string> levels = FileManager.GetFileNames(FileManager.DirectoryType.ResourcesDirectory,
            FileManager.FileType.LevelSave);
        // Only names containing "endless" are used. "very_easy" and "very_hard" are tested before
        // "easy" and "hard" because they contain those words, and names matching no difficulty
        // word are dropped.
        foreach (string name in levels) {
            if (name.Contains("endless")) {
                Segment s = new Segment();
                s.name = name;
                s.enabled = true;

                if (name.Contains("very_easy")) {
                    veryEasySegments.Add(s);
                }
                else if (name.Contains("easy")) {
                    easySegments.Add(s);
                }
                else if (name.Contains("medium")) {
                    meduimSegments.Add(s);
                }
                else if (name.Contains("very_hard")) {
                    veryHardSegments.Add(s);
                }
                else if (name.Contains("hard")) {
                    hardSegments.Add(s);
                }
            }
        }
        // Sorting uses Segment.CompareTo, so every name must end in "_" followed by an integer,
        // and "x_2" sorts before "x_10".
        veryEasySegments.Sort();
        easySegments.Sort();
        meduimSegments.Sort();
        hardSegments.Sort();
        veryHardSegments.Sort();

        segments.AddRange(veryEasySegments);
        segments.AddRange(easySegments);
        segments.AddRange(meduimSegments);
        segments.AddRange(hardSegments);
        segments.AddRange(veryHardSegments);
    }

    /// <summary>
    /// The cached LevelData is never returned; callers get a new object with a new tile matrix and
    /// spline dictionary built from it, and may shift its tiles.
    /// </summary>
    public LevelData ReadSegment(Segment s) {
        LevelData d;
        if (!cache.TryGetValue(s.name, out d)) {
            Logger.Log("Loading " + s.name);
            d = LevelData.CreateFromSave(s.name);
            cache[s.name] = d;
        }

        LevelData copy = new LevelData();
        copy.tiles = new SparseMatrixTileData(d.tiles);
        copy.splinesForLayer = new Dictionary<int, SplineData>(d.splinesForLayer);
        copy.environmentName = d.environmentName;
        return copy;
    }

    public void TestEverything() {
        test.Clear();
        for (int i = 0; i < segments.Count; i++) {
            test.Add(new SegmentPath(segments[i].name));
        }
    }

    public Segment RandomSegment(int tileCount) {



        if (test.Count > 0) {
            Segment s = null;
            s = new Segment();
            s.name = test[testindex].name;
            testindex = (testindex + 1) % test.Count;
            s.enabled = true;
            Logger.Log(s.name);
            return s;
        }


        Difficulty difficulty = GetNextDifficulty(tileCount);
        List<Segment> list = allSegments[difficulty];
        // Next(0, Count) gives an index from 0 to Count − 1.
        Segment retVal = list[random.Next(0, list.Count)];
        Debuger.Log(LOGID.Old, "segment : " + retVal.name);
        return retVal;
    }

    /// <summary>
    /// Finds the segment whose name equals the map's name in the list for the map's difficulty. It
    /// returns null when there is no map data or no match.
    /// </summary>
    public Segment GetSegment(int mapId) {
        Game.DataMap data = Game.DataMapManager.Instance.GetDataByMapId(mapId);
        if (data != null) {
            Difficulty difficulty = (Difficulty)data.Difficulty;
            List<Segment> list = allSegments[difficulty];
            foreach (Segment s in list) {
                if (s.name.Equals(data.MapName)) {
                    return s;
                }
            }
        }
        return null;
    }

    private DifficultyCurve SelectDifficultyCurve() {
        int id = random.Next(0, difficultyCurves.Count);
        return difficultyCurves[id];
    }

    private NoiseEntry SelectNoiseEntry() {
        int id = random.Next(0, noiseEntries.Count);
        return noiseEntries[id];
    }

    private Difficulty GetNextDifficulty(int tileCount) {
        var diffCurve = actualCurve.GetDifficulty(tileCount);
        var noise = actualNoise.GetNoise(tileCount);
        // For example, a curve value of 0.6 plus noise of 0.55 clamps to 1.0.
        var difficulty = Mathf.Clamp01(diffCurve + noise);
        Weight w = GetWeightForDifficulty(difficulty);
        return w.GetDifficulty(RandomFloatRange.Next(random, 0f, 1f));
    }

    /// <summary>
    /// Returns the first entry whose difficulty and the next entry's difficulty bracket the value.
    /// With entries at 0, 0.3 and 0.7, a value of 0.5 gives the 0.3 entry and 0.3 gives the 0
    /// entry. Values above the last entry give the last entry, and values below the first give the
    /// first.
    /// </summary>
    private Weight GetWeightForDifficulty(float difficulty) {
        if (forcedWeight != null) {
            return forcedWeight;
        }
        for (int i = 0; i < weightEntries.Count - 1; i++) {
            if (weightEntries[i].difficulty <= difficulty && weightEntries[i + 1].difficulty >= difficulty) {
                return weightEntries[i];
            }
        }
        return difficulty > weightEntries[weightEntries.Count - 1].difficulty ? weightEntries[weightEntries.Count - 1] : weightEntries[0];
    }
}

[Serializable]
public class Weight : IComparable<Weight> {
    public List<WeightForDifficulty> weights;

    [Range(0f, 1f)]
    public float difficulty;

    /// <summary>
    /// Walks cumulative weights, comparing randomValue minus 0.05. With weights 0.2, 0.5, 0.35 and
    /// randomValue 0.6, 0.55 is not below 0.2 but is below 0.7, so the second difficulty is chosen.
    /// If no weight matches, VERY_HARD is returned.
    /// </summary>
    public Difficulty GetDifficulty(float randomValue) {
        float lastWeightSum = 0f;
        for (int i = 0; i < weights.Count; i++) {
            if (randomValue - 0.05f < weights[i].weight + lastWeightSum) {
                var t = weights[i];
                return t.difficulty;
            }
            lastWeightSum += weights[i].weight;
        }
        return Difficulty.VERY_HARD;
    }

    public override string ToString() {
        string s = string.Empty;
        foreach (var item in weights) {
            // Entries are joined with no separator between them.
            s += item.difficulty + ": " + item.weight;
        }
        return s;
    }

    public int CompareTo(Weight other) {
        return this.difficulty.CompareTo(other.difficulty);
    }
}

[Serializable]
public class DifficultyCurve {
    [Tooltip("X represents tilecount, Y represents difficulty between 0 and 1")]
    public AnimationCurve curve;

    [Range(0f, 1f)]
    public float difficulty;

    /// <summary>
    /// Only the curve is evaluated; the difficulty field is not used here.
    /// </summary>
    public float GetDifficulty(int tileCount) {
        return curve.Evaluate(tileCount);
    }
}

[Serializable]
public class NoiseEntry {
    public float amplitude;
    public float frequency;
    [SerializeField]
    private AnimationCurve preview;

    public float GetNoise(int tileCount) {
        // Samples the Simplex noise seeded in InitWithSeed at tileCount × frequency and scales it
        // by amplitude.
        float retVal = Simplex.Noise.Generate(tileCount * frequency) * amplitude;
        return retVal;
    }
}

[Serializable]
public class Segment : IComparable {
    [AssetPath("*.bytes", "Assets/SaveFiles/Resources/LevelSaveFiles", recursive: false)]
    public string name;
    public bool enabled = true;

    /// <summary>
    /// Orders segments by the integer after the last underscore in their names; a non-Segment
    /// compares as equal.
    /// </summary>
    public int CompareTo(object obj) {
        if (obj is Segment) {
            Segment ps = obj as Segment;
            int indexA = name.LastIndexOf('_') + 1;
            string stringA = name.Substring(indexA);
            indexA = int.Parse(stringA);
            int indexB = ps.name.LastIndexOf('_') + 1;
            string stringB = ps.name.Substring(indexB);
            indexB = int.Parse(stringB);
            return indexA.CompareTo(indexB);
        }
        return 0;
    }
}
