/*
 * Holds inspector-configured environment settings for each theme and serves them by ThemeId
 * through a scene singleton. Awake turns the serialized list into a dictionary, and GetThemeData
 * reads from that dictionary, so lookups need Awake to have run first.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelEditorEnvironmentConfig : MonoBehaviour
{
    private static LevelEditorEnvironmentConfig instance;

    /// <summary>
    /// Awake assigns the instance, and this getter searches the scene when it is read before that.
    /// </summary>
    public static LevelEditorEnvironmentConfig Instance
    {
        get
        {
            if (instance == null)
            {
                instance = (LevelEditorEnvironmentConfig)FindObjectOfType(typeof(LevelEditorEnvironmentConfig));
            }
            return instance;
        }
    }

    public Material errorMaterial;
    public List<ThemeData> themeDataList;

    [HideInInspector]
    public bool inverseSplineOffset;
    [HideInInspector]
    public bool globalPrefabXOffset;

    private Dictionary<ThemeId, ThemeData> themeDataDictionary;

    /// <summary>
    /// Returns null for a theme that has no entry in themeDataList.
    /// </summary>
    public ThemeData GetThemeData(ThemeId themeId)
    {
        return !this.themeDataDictionary.ContainsKey(themeId) ? null : this.themeDataDictionary[themeId];
    }

    void Awake()
    {
        instance = this;
        this.themeDataDictionary = new Dictionary<ThemeId, ThemeData>();
        // The first entry for a theme wins, and later duplicates are skipped and logged as an
        // error naming the theme.
        foreach (var themeData in this.themeDataList)
        {
            if (!this.themeDataDictionary.ContainsKey(themeData.theme))
            {
                this.themeDataDictionary.Add(themeData.theme, themeData);
            }
            else
            {
                Logger.LogError("Ez a téma kéteszer van configolva: " + themeData.theme);
            }
        }
    }

    /// <summary>
    /// Marked serializable so Unity can edit and store these nested settings in the inspector as
    /// part of themeDataList.
    /// </summary>
    [System.Serializable]
    public class ThemeData
    {
        public List<EnvironmentSplineData> splineDataList;
        public ThemeId theme;
        public Vector2 defaultEnvironmentDistanceMinMax;

        /// <summary>
        /// Holds the settings for one spline of environment objects in a theme, with default
        /// offset, rotation, distance and scale ranges given as Vector2 pairs.
        /// </summary>
        [System.Serializable]
        public class EnvironmentSplineData
        {
            public float mainSplineAndThisDistance;
            public bool checkConflictWithExistsEnvironmentElements;
            public bool checkConflictWithGamePlatforms;
            public Vector2 defaultEnvironmentPositionOffsetMinMaxXaxis;
            public Vector2 defaultEnvironmentPositionOffsetMinMaxYaxis;
            public Vector2 defaultEnvironmentRotationOffsetMinMaxYaxisIncrease;
            public bool rotateByAngle;
            public float firstControlPointOffset = -1f;
            public float lastControlPointOffset = 1f;
            public Vector2 environmentDistanceMinMax;
            public bool overrideEnvironmentDistance;
            public float defaultEnvironmentScaleMultiplier = 1f;
            public float angle = 90f;

            public List<EnvironmentPrefabData> environmentPrefabDataList;

            /// <summary>
            /// Holds per-prefab settings; each override flag is followed by the Vector2 it pairs
            /// with.
            /// </summary>
            [System.Serializable]
            public class EnvironmentPrefabData
            {
                [AssetPath("t:prefab", "Assets/Prefabs/Environments/Resources", true, false, true)]
                public string environmentPrefab;
                /// <summary>
                /// The inspector limits this to the range 0 to 1, and it defaults to 1.
                /// </summary>
                [Range(0, 1)]
                public float weight = 1;
                public bool overrideEnvironmentPositionOffsetMinMaxXaxis;
                public Vector2 positionOffsetMinMaxXaxis;
                public bool overrideEnvironmentPositionOffsetMinMaxYaxis;
                public Vector2 positionOffsetMinMaxYaxis;
                public bool overrideEnvironmentRotationOffsetMinMaxYaxisIncrease;
                public Vector2 rotationOffsetMinMaxYaxisIncrease;
                public bool checkConflictWithExistsEnvironmentElements = true;
                public bool checkConflictWithGamePlatforms = true;
                public Vector2 environmentPrefabMinMaxScaleMultiplier = Vector2.one;
            }
        }
    }
}
