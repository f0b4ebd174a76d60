/*
 * Manages the level editor's splines. It keeps one main GameSpline per editor layer in
 * data.gameSplines, along with lists of assistant splines and of clones of the main splines. It
 * also adds each main spline's GLSlotData to the camera's CurvyGLRenderer so that spline is drawn.
 * Level load and refresh events rebuild the dictionary through data.Init and InitSpline, while
 * editor actions coming from LevelEditorInputManager create, save, extend or refresh splines. Most
 * operations go through ActualSpline, so LevelEditorController.Instance.ActualLayer must already
 * have an entry in data.gameSplines. Awake subscribes to the input manager and level controller
 * singletons, so both must be reachable by then.
 */
using FluffyUnderware.Curvy;
using FluffyUnderware.Curvy.Components;
using System;
using System.Collections.Generic;
using UnityEngine;

public class LevelEditorCurvyController : MonoBehaviour
{
    /// <summary>
    /// Starts as an empty delegate, so it can be invoked without a null check.
    /// </summary>
    public Action onChangedCurvy = () => {};
    public GameSpline gameSplinePrefab;
    /// <summary>
    /// Layer name that InitSpline applies recursively to every main spline's hierarchy.
    /// </summary>
    public string splineLayerName = "Level Editor Curvy";
    public Camera myCamera;
    public GameObject root;
    public Canvas selectCanvas;
    private Color splineColor = Color.red;

    public CurvyControllerData data;

    private CurvySplineSegment selectedSegment;
    /// <summary>
    /// Offset added to the last segment's position by GetLastPosition. For example, a last point at
    /// (5,0,0) puts the new point at (6,0,0).
    /// </summary>
    public static Vector3 addLastControlPointVector = new Vector3(1, 0, 0);

    private static LevelEditorCurvyController instance;
    /// <summary>
    /// The first access searches the scene with FindObjectOfType and caches the result. It yields
    /// null if no controller exists, and it searches again whenever the cached object compares
    /// equal to null.
    /// </summary>
    public static LevelEditorCurvyController Instance
    {
        get
        {
            if (instance == null)
                instance = FindObjectOfType<LevelEditorCurvyController>();

            return instance;
        }
    }

    #region Create methods
    /// <summary>
    /// Frissíti a pályát, vagyis lementi aktuális spline-t, kitörli azt illetve létrehozza újra
    /// </summary>
    private void Refresh()
    {
        // The save must come before Clear, because Clear destroys every GameSpline in the scene.
        // The 3D level is then rebuilt in a coroutine.
        ActualSpline().Save();
        Clear();
        SelectObject(null);
        StartCoroutine(LevelEditorController.Instance.Refresh3DLevel());
    }

    /// <summary>
    /// Lementi a pálya spline-ait
    /// </summary>
    public void SaveAllSpline()
    {
        SelectObject(null);
        // gameSplines stays null until Init or EditorOpenedInit has run on data.
        if (data.gameSplines != null)
        {
            foreach (KeyValuePair<int, GameSpline> pair in data.gameSplines)
            {
                pair.Value.Save();
                // Writes each layer's spline name back into the level so the level refers to the
                // file just saved.
                LevelEditorController.Instance.SetSplineToLevel(pair.Key, pair.Value.SplineName);
            }
        }

        LevelEditorMainGuiController.Instance.ShowWarning("Splines saved!");
    }

    /// <summary>
    /// Az aktuális spline nevét a pálya nevéből és a rétegből képzi,
    /// majd lementi a spline-okat
    /// </summary>
    public void SaveAsNewName()
    {
        // The new name comes from GenerateName. For example, level "Forest" on layer 2 gives
        // "Curvy_Forest_2".
        ActualSpline().SplineName = GenerateName(LevelEditorController.Instance.ActualLayer);
        SaveAllSpline();
    }

    /// <summary>
    /// Létrehoz egy már létező GameSpline prefabot
    /// </summary>
    public GameSpline LoadGameSplinePrefab(string curvyPrefabName, SplineType type)
    {
        GameSpline loadedGameSplinePrefab = null;
        // With a null name nothing is loaded, and the null reference is what gets passed on below.
        // SaveAssistantGameSplines turns such list entries into null names.
        if(curvyPrefabName != null)
        {
            // The asset is loaded through Resources from FileManager.curvyFilesFolderPath joined
            // with the name, and the instance is placed under root.
            loadedGameSplinePrefab = Instantiate(Resources.Load<GameSpline>(FileManager.curvyFilesFolderPath + "/" + curvyPrefabName));
            loadedGameSplinePrefab.transform.SetParent(root.transform);
        }

        // The type decides where the spline goes. Main replaces the actual layer's spline through
        // InitSpline, while the other two types are appended to their lists.
        if(type == SplineType.Main)
            InitSpline(loadedGameSplinePrefab, curvyPrefabName);
        else if (type == SplineType.Assitanat)
            data.assistantSplines.Add(loadedGameSplinePrefab);
        else if (type == SplineType.MainClone)
            data.mainAssistantSplines.Add(loadedGameSplinePrefab);

        return loadedGameSplinePrefab;
    }

    public GameSpline ActualSpline()
    {
        // The Dictionary indexer throws KeyNotFoundException when the actual layer has no spline
        // yet.
        return data.gameSplines[LevelEditorController.Instance.ActualLayer];
    }

    public List<string> SaveMainSplineClones()
    {
        List<string> result = new List<string>();

        return result;
    }

    public List<string> SaveAssistantGameSplines()
    {
        List<string> result = new List<string>();

        // A null entry adds a null name, so each position in the result matches the same position
        // in assistantSplines.
        for (int i = 0; i < data.assistantSplines.Count; i++)
        {
            if (data.assistantSplines[i] == null)
            {
                result.Add(null);
                continue;
            }

            // The name always uses layer 0 and is rewritten on each save. For example, index 3 in
            // level "Forest" becomes "Assistant_Curvy_Forest_0_3".
            data.assistantSplines[i].SplineName = "Assistant_" + GenerateName(0) + "_" + i;
            data.assistantSplines[i].Save();
            result.Add(data.assistantSplines[i].SplineName);
        }

        return result;
    }

    public List<GameSpline> CreateMainAssistantSplines()
    {
        // Previous clones are destroyed first, so repeated calls replace the set instead of adding
        // to it.
        if(data.mainAssistantSplines != null)
        {
            foreach (var spline in data.mainAssistantSplines)
            {
                Destroy(spline.gameObject);
            }

            data.mainAssistantSplines.Clear();
        }
        else
            data.mainAssistantSplines = new List<GameSpline>();

        int index = 0;
        // One clone is made per main spline, in dictionary order. The index counts clones, not
        // layer keys, so layer keys 0 and 3 give names ending in _0 and _1.
        foreach (GameSpline originalSpline in data.gameSplines.Values)
        {
            GameSpline newAssistantSpline = Instantiate(originalSpline);
            newAssistantSpline.transform.SetParent(root.transform);
            newAssistantSpline.transform.position = originalSpline.transform.position;
            // Initialize runs on the copy before its orientation coroutine starts.
            newAssistantSpline.Initialize();
            newAssistantSpline.name = GenerateMainSplineName(index++);
            // The refresh and bake runs as a coroutine, so the returned clones may not be finished
            // when this method returns.
            StartCoroutine(newAssistantSpline.RefreshAndBakeOrientation());
            data.mainAssistantSplines.Add(newAssistantSpline);
        }

        return data.mainAssistantSplines;
    }

    /// <summary>
    ///  Létrehoz egy asszisztens game spline-t
    /// </summary>
    /// <param name="invertSplineOffset">True esetén a spline offset = offset * -1</param>
    /// <param name="offset">Eltolás a game spline nélkül, a game splinehoz képest</param>
    public GameSpline CreateAssistantGameSpline(bool invertSplineOffset, float offset, float beginControlpointOffset, 
        float endControlpointOffset, Vector3 orientation, GameSpline originalGameSpline)
    {
        int layer = LevelEditorController.Instance.ActualLayer;
        // For example, an offset of 2 with invertSplineOffset true gives -2.
        float targetOffset = invertSplineOffset == false ? offset : -1 * offset;

        GameSpline newAssistantSpline = Instantiate(originalGameSpline);
        // Unlike the other splines, this copy goes under the original's parent rather than under
        // root.
        newAssistantSpline.transform.SetParent(originalGameSpline.transform.parent);
        newAssistantSpline.transform.position = originalGameSpline.transform.position;
        newAssistantSpline.Initialize();
        // The count is read before the Add below, so the suffix equals the index the new entry
        // will have.
        newAssistantSpline.name = "Assistant_" + GenerateName(0) + "_" + data.assistantSplines.Count;
        // The control points are shifted over later frames by the coroutine, not before this
        // method returns.
        StartCoroutine(newAssistantSpline.OffsetControlPointsWihtTangent(targetOffset, beginControlpointOffset, endControlpointOffset, orientation));

        data.assistantSplines.Add(newAssistantSpline);

        return newAssistantSpline;
    }

    public void DeleteAllMainAssistantSpline()
    {
        if (data.mainAssistantSplines != null)
        {
            foreach (var spline in data.mainAssistantSplines)
            {
                Destroy(spline.gameObject);
            }
            data.mainAssistantSplines.Clear();
        }
    }

    public void DeleteAllAssistantGameSpline()
    {
        if (data.assistantSplines != null)
        {
            foreach (var spline in data.assistantSplines)
            {
                // Null entries, which LoadGameSplinePrefab can add, are skipped.
                if (spline != null)
                    Destroy(spline.gameObject);
            }
            data.assistantSplines.Clear();
        }
    }

    public void DeleteAssistantGameSpline(int index)
    {
        // The slot stays in the list, so the other indices do not shift. Once destroyed, the entry
        // compares equal to null in the null checks of the save and delete-all methods.
        Destroy(data.assistantSplines[index].gameObject);
    }

    private void CreateDefaultCurvyToActualLayer()
    {
        Vector3 begin = Vector3.zero;
        // The default spline is a straight line along X from the origin. For example, a level
        // length of 50 gives control points (0,0,0) and (50,0,0).
        Vector3 end = new Vector3(LevelEditorController.Instance.GetLevelLength(LevelEditorController.Instance.ActualLayer), 0, 0);
        GameSpline newSpline = Instantiate(gameSplinePrefab);
        newSpline.AddLastControlPoint(begin);
        newSpline.AddLastControlPoint(end);
        InitSpline(newSpline, GenerateName(LevelEditorController.Instance.ActualLayer));
    }
    #endregion

    #region EventHandler
    /// <summary>
    /// Eseménykezelő, a LevelEditorController.Instance.onLevelLoadedEvent és onLevelRefreshedEvent eseményekkel hívódik meg.
    /// Újrainicializálja az adatokat, és betölti a pálya rétegeihez tartozó spline-okat.
    /// </summary>
    private void OnLevelLoadedEvent(Level level)
    {
        // Töröljük az előző listákat
        data.curvyRenderer.Splines.Clear();
        // This needs curvyRenderer to have been set by an earlier Init or EditorOpenedInit. Init
        // replaces only the dictionary, so the assistant lists are kept.
        data.Init(myCamera.GetComponent<CurvyGLRenderer>());

        foreach (var pair in level.SplinesForLayer)
        {
            // Each layer's spline is registered under the prefab name stored in the level data for
            // that same layer key.
            InitSpline(pair.Value, level.LevelData.splinesForLayer[pair.Key].prefabName, pair.Key);
        }
    }

    private void OnLevelEditorOpenedEvent()
    {
        // Resets the dictionary and the assistant list, but leaves mainAssistantSplines as they
        // are.
        data.EditorOpenedInit(myCamera.GetComponent<CurvyGLRenderer>());
    }
    #endregion

    #region Private functions
    private string GenerateName(int layer)
    {
        return "Curvy_" + LevelEditorController.Instance.LevelName + "_" + layer;
    }

    private string GenerateMainSplineName(int layer)
    {
        return "MainSplineClone_" + LevelEditorController.Instance.LevelName + "_" + layer;
    }

    private void InitSpline(GameSpline spline, string splineName)
    {
        InitSpline(spline, splineName, LevelEditorController.Instance.ActualLayer);
    }

    /// <summary>
    /// Makes the spline the only main spline of the layer and the only render slot for it, then
    /// records its name in the level.
    /// </summary>
    private void InitSpline(GameSpline spline, string splineName, int layer)
    {
        spline.SplineName = splineName;

        spline.transform.SetParentAndZero(root.transform);
        spline.transform.ChangeLayersRecursively(splineLayerName);
        if (data.gameSplines.ContainsKey(layer))
        {
            // List.Remove drops only one match, so the loop runs until no copy of the old slot
            // remains. Only then is the old spline destroyed.
            while (data.curvyRenderer.Splines.Remove(data.gameSplines[layer].GLSlotData)) { }
            Destroy(data.gameSplines[layer].gameObject);

            data.gameSplines[layer] = spline;
        }
        else
        { 
            data.gameSplines.Add(layer, spline);
        }

        // The same removal is applied to the new slot, so after the Add it appears exactly once.
        if(data.curvyRenderer.Splines.Contains(data.gameSplines[layer].GLSlotData))
        {
            while (data.curvyRenderer.Splines.Remove(data.gameSplines[layer].GLSlotData)) { }
        }
        data.curvyRenderer.Splines.Add(data.gameSplines[layer].GLSlotData);
        LevelEditorController.Instance.SetSplineToLevel(layer, splineName);
        LevelEditorController.Instance.RefreshData();
    }

    private void SelectObject(GameObject gameObj)
    {
    }

    private void AddLastControlPoint()
    {
        // The new point is placed at GetLastPosition, one step past the current last segment.
        SelectObject(ActualSpline().AddLastControlPoint(GetLastPosition()).gameObject);
    }

    private void AddNextControlPoint()
    {
        // Without a selected segment, this logs an error and adds nothing.
        if (selectedSegment == null)
        {
            Logger.LogError("Empty selected");
            return;
        }

        SelectObject(ActualSpline().AddNextControlPoint(selectedSegment, GetLastPosition()).gameObject);
    }

    private void Clear()
    {
        if (data.gameSplines != null)
        {
            foreach (KeyValuePair<int, GameSpline> pair in data.gameSplines)
            {
                // Entries are not removed from data here; only the objects are destroyed.
                Destroy(pair.Value.gameObject);
            }
        }

        // This also removes assistant and clone splines, and any other GameSpline in the scene.
        foreach (GameSpline spline in FindObjectsOfType<GameSpline>())
        {
            Destroy(spline.gameObject);
        }
    }
    private Vector3 GetLastPosition()
    {
        return addLastControlPointVector + ActualSpline().GetCurvySplineLastSegmentPosition();
    }

    private void Awake()
    {
        LevelEditorInputManager.Instance.onEditorActionActivated += OnEditorActionActivated;
        LevelEditorController.Instance.onLevelLoadedEvent += OnLevelLoadedEvent;
        LevelEditorController.Instance.onLevelRefreshedEvent += OnLevelLoadedEvent;
        LevelEditorController.Instance.onLevelEditorOpenedEvent += OnLevelEditorOpenedEvent;
    }

    private void Start()
    {
        selectCanvas.renderMode = RenderMode.ScreenSpaceCamera;
    }

    /// <summary>
    /// Each action type is checked with its own if rather than else-if. SaveLevel saves the splines
    /// too.
    /// </summary>
    private void OnEditorActionActivated(LevelEditorActionType actionType)
    {
        if(actionType == LevelEditorActionType.CreateCurvy)
        {
            CreateDefaultCurvyToActualLayer();
        }

        if (actionType == LevelEditorActionType.SaveCurvy 
            || actionType == LevelEditorActionType.SaveLevel)
        {
            SaveAllSpline();
        }

        if (actionType == LevelEditorActionType.SaveAsCurvyWithLevelName)
        {
            SaveAsNewName();
            SaveAllSpline();
        }

        if (actionType == LevelEditorActionType.AddCurvyNextControlPoint)
        {
            AddNextControlPoint();
        }

        // Deletion happens only when a segment is selected.
        if (actionType == LevelEditorActionType.DeleteCurvySelectedPoint && selectedSegment != null)
        {
            ActualSpline().DeleteControlPoint(selectedSegment);
            SelectObject(null);
        }

        if (actionType == LevelEditorActionType.Camera3DShowOrHidePlatforms)
        {
            // Toggles the visibility of the platforms root. RefreshLevel3D below runs only while
            // that root is active.
            Level3DEditorController.Instance.levelRoot.gameObject.SetActive(!Level3DEditorController.Instance.levelRoot.activeSelf);
        }

        if (actionType == LevelEditorActionType.RefreshLevel3D && Level3DEditorController.Instance.levelRoot.activeSelf)
        {
            Refresh();
        }
    }
    #endregion

    #region Data
    /// <summary>
    /// Because data is a field, calls such as data.Init change it in place; a local copy of this
    /// struct would not carry changes back.
    /// </summary>
    [Serializable]
    public struct CurvyControllerData
    {
        public Dictionary<int, GameSpline> gameSplines;
        public List<GameSpline> mainAssistantSplines;
        public List<GameSpline> assistantSplines;
        public CurvyGLRenderer curvyRenderer;

        public void EditorOpenedInit(CurvyGLRenderer curvyRenderer)
        {
            gameSplines = new Dictionary<int, GameSpline>();
            assistantSplines = new List<GameSpline>();
            this.curvyRenderer = curvyRenderer;
        }

        /// <summary>
        /// Unlike EditorOpenedInit, this keeps the assistant list and replaces only the dictionary
        /// and the renderer.
        /// </summary>
        public void Init(CurvyGLRenderer curvyRenderer)
        {
            gameSplines = new Dictionary<int, GameSpline>();
            this.curvyRenderer = curvyRenderer;
        }
    }

    /// <summary>
    /// Selects where LoadGameSplinePrefab stores the loaded spline.
    /// </summary>
    public enum SplineType
    {
        Main,
        Assitanat,
        MainClone
    }
    #endregion
}
