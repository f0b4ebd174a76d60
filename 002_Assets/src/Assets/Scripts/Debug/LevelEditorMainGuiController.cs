/*
 * Central controller for the level editor's main toolbar: its public methods are button handlers
 * that open popups through GuiPanelManager, and they forward the chosen names to
 * LevelEditorController, Level2DEditorController and the other editor controllers. Start runs over
 * several frames. It creates an unnamed level, maps each editor module to its camera and
 * subscribes to input, load and save events. Only then does it find the LevelEditorGUI panel and
 * lock the file buttons until a level is loaded or saved. Save and test handlers share three test
 * flags, so a test the user asked for can still run after they confirm an overwrite.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ALLETOR.GuiManager;

public class LevelEditorMainGuiController : MonoBehaviour 
{
    /// <summary>
    /// Buttons whose tooltips ShowTooltip turns on and off together.
    /// </summary>
    public List<LevelEditorButton> editorBtns = new List<LevelEditorButton>();
    /// <summary>
    /// Tile entry used as the template when CreateTile builds a new tile.
    /// </summary>
    public Prefab2DDatabase.TileDataEntry selected;

    [HideInInspector] public float view3Dwidth = 16, view3Dheight = 9;
    public Transform root;
    /// <summary>
    /// Filled by FindCams; each module maps to the camera of the first active CameraWindow found
    /// for it.
    /// </summary>
    public Dictionary<SelectedModule, UnityEngine.Camera> moduleCams;

    private static LevelEditorMainGuiController instance;
    /// <summary>
    /// Tooltip state that ShowTooltip toggles; false means the tooltips are hidden.
    /// </summary>
    private bool showing;
    private int pos;
    /// <summary>
    /// Stays null until Start has waited its extra frames, so ShowWarning and the file-button code
    /// can only use it after that.
    /// </summary>
    private LevelEditorGUI panel;
    /// <summary>
    /// Set by the save and test handlers before saving, and read later by OverrideIt to decide
    /// which test to run once an overwrite is confirmed.
    /// </summary>
    private bool testFromStart, testFromSelection, testAsEndless;
    /// <summary>
    /// False while FindCams rebuilds the camera map, so OnEditorActionActivated ignores input until
    /// the map is complete.
    /// </summary>
    bool initialized = false;

    public static LevelEditorMainGuiController Instance {
        get {
            // ReferenceEquals ignores Unity's overloaded null check, so the scene is searched only
            // while the field has never been set; Awake normally sets it first.
            if (object.ReferenceEquals(instance, null)) {
                instance = GameObject.FindObjectOfType(typeof(LevelEditorMainGuiController)) as LevelEditorMainGuiController;
            }
            return instance;
        }
    }

    /// <summary>
    /// Rebuilds the module-to-camera map from every CameraWindow found. Windows on inactive
    /// GameObjects are skipped, and when two windows share a module the first one found wins.
    /// </summary>
    public void FindCams() {
        initialized = false;
        moduleCams = new Dictionary<SelectedModule, UnityEngine.Camera>();
        CameraWindow[] cameras = FindObjectsOfType<CameraWindow>();
        foreach (var camera in cameras) {
            if (!camera.gameObject.activeSelf) continue;
            if (!moduleCams.ContainsKey (camera.module)) {
                moduleCams.Add (camera.module, camera.GetComponent<UnityEngine.Camera> ());
            }    
        }
        initialized = true;
    }
    public void SelectPlatform(int index)
    {
        return;
    }

    /// <summary>
    /// Does nothing until Start has found the panel. The warning is shown in red through the
    /// panel's own coroutine.
    /// </summary>
    public void ShowWarning(string err)
    {
        if (panel == null) return;
        panel.StartCoroutine(panel.DisplayWarning("<color=#ff0000>" + err + "</color>"));
    }
    #region Initialization functions
    private void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Rescans the cameras, so windows created by the 3D editor are added to the module map.
    /// </summary>
    private void OnLevel3DEditorInitialized()
    {
        FindCams();
    }

    /// <summary>
    /// Runs as a coroutine so that other editor objects get a frame to initialize before this one
    /// creates a level and subscribes to their events.
    /// </summary>
    private IEnumerator Start()
    {
        LevelEditorInputManager.Instance.ChangeSelectedInputModule(SelectedModule.None);

        yield return null;
        // Passes a null name, which starts the editor with a new unnamed level, so SaveLevel and
        // the test buttons will first ask for a name.
        CreatePopupCallback(null);
        FindCams();

        Debuger.Log(LOGID.Old, "main gui subscription");
        LevelEditorInputManager.Instance.onEditorActionActivated += OnEditorActionActivated;
        LevelEditorController.Instance.onLevelLoadedEvent += OnLevelLoadedEvent;
        LevelEditorController.Instance.onLevelSavedEvent += OnLevelSavedEvent;
        // Waits three more frames before looking for LevelEditorGUI; the panel is not looked up
        // any earlier.
        yield return null;
        yield return null;
        yield return null;
        panel = FindObjectOfType<LevelEditorGUI>();

        // File-panel buttons stay disabled until the first load or save event turns them back on.
        for (int i = 0; i < panel.filePanelDeactiveButtons.Count; i++)
        {            
            panel.filePanelDeactiveButtons[i].interactable = false;
        }
    }

    void OnLevelSavedEvent (string name)
    {
        StartCoroutine(FilePanelButtonsInteractableActive());
    }

    void OnLevelLoadedEvent (Level level)
    {
        StartCoroutine(FilePanelButtonsInteractableActive());
    }

    /// <summary>
    /// Waits one second after a load or save, then turns the file-panel buttons back on.
    /// </summary>
    IEnumerator FilePanelButtonsInteractableActive()
    {
        yield return new WaitForSeconds(1f);

        for (int i = 0; i < panel.filePanelDeactiveButtons.Count; i++)
        {            
            panel.filePanelDeactiveButtons[i].interactable = true;
        }
    }

    /// <summary>
    /// Ignored while any popup is open or while the camera map is being rebuilt. For Select, the
    /// first non-None module whose camera pixelRect contains the mouse becomes the input module; a
    /// click outside every camera selects ControlPanel.
    /// </summary>
    private void OnEditorActionActivated(LevelEditorActionType action)
    {
        if (GuiPanelManager.Instance.GetTopPopup () != null || !initialized) {
            return;
        }
        if (action == LevelEditorActionType.Select) {
            bool isInAModule = false;
            foreach (var pair in moduleCams) {
                Vector2 mousePos = Input.mousePosition;
                // Example: with a module's camera rect at (0,0) size 640x360 and the mouse at
                // (100,50), that module is selected and the loop stops.
                if (pair.Value.pixelRect.Contains(mousePos) && pair.Key != SelectedModule.None) {
                    LevelEditorInputManager.Instance.ChangeSelectedInputModule(pair.Key);
                    isInAModule = true;
                    break;
                }
            }
            if (!isInAModule) {
                LevelEditorInputManager.Instance.ChangeSelectedInputModule(SelectedModule.ControlPanel);
            }
            Logger.Log("Selected module is: " + LevelEditorInputManager.Instance.SelectedModule);
        }
    }

    #endregion

    #region Level Editor GUI controllers
    /// <summary>
    /// Every press flips all tooltips together, between shown and hidden.
    /// </summary>
    public void ShowTooltip()
    {
        if (!showing)
        {
            for (int i = 0; i < editorBtns.Count; i++)
            {
                editorBtns[i].ShowTooltip();
            }
            showing = true;
        }
        else
        {
            for (int i = 0; i < editorBtns.Count; i++)
            {
                editorBtns[i].HideTooltip();
            }
            showing = false;
        }
    }

    public void EditKeys()
    {
        GuiPanelManager.Instance.OpenPopup("LevelEditor/EditKeysPopup");
    }

    #region File buttons
    /// <summary>
    /// Existing level save names plus the empty string are passed as forbidden names, so the popup
    /// refuses a blank name or a duplicate one.
    /// </summary>
    public void CreateNewLevel()
    {
        List<string> list = new List<string>(FileManager.GetFileNames(FileManager.DirectoryType.ResourcesDirectory, FileManager.FileType.LevelSave));
        list.Add(string.Empty);

        Dictionary<object, object> messages = new Dictionary<object, object>
        {
            { EnterNamePopup.OKAY_DELEGATE, new System.Action<string>(CreatePopupCallback) },
            { EnterNamePopup.BAD_NAMES, list }
        };
        GuiPanelManager.Instance.OpenPopup("LevelEditor/Enter Name Popup", messages);
    }

    private void CreatePopupCallback(string name)
    {
        LevelEditorController.Instance.CreateLevel(name);
    }

    /// <summary>
    /// The same file popup handles both load and delete for level saves in the resources directory.
    /// </summary>
    public void OpenLevel()
    {
        List<string> list = new List<string>(FileManager.GetFileNames(FileManager.DirectoryType.ResourcesDirectory, FileManager.FileType.LevelSave));

        Dictionary<object, object> messages = new Dictionary<object, object>
        {
            { OpenFilePopup.OKAY_DELEGATE, new System.Action<string>(LoadPopupCallback) },
            { OpenFilePopup.DELETE_DELEGATE, new System.Action<string>(DeletePopupCallback) },
            { OpenFilePopup.LIST_OF_OPTIONS, list }
        };
        GuiPanelManager.Instance.OpenPopup("LevelEditor/OpenFilePopup", messages);
    }

    private void LoadPopupCallback(string name)
    {
        StartCoroutine(LevelEditorController.Instance.LoadLevel(name));
    }

    private void DeletePopupCallback(string name)
    {
        LevelEditorController.Instance.RemoveLevel(name, FileManager.DirectoryType.ResourcesDirectory, FileManager.FileType.LevelSave);
    }

    /// <summary>
    /// With no level name yet this turns into Save As. Otherwise it clears the test flags so that a
    /// confirmed overwrite only saves.
    /// </summary>
    public void SaveLevel()
    {
        if (string.IsNullOrEmpty(LevelEditorController.Instance.LevelName))
        {
            SaveLevelAs();
        }
        else
        {
            testFromStart = false;
            testFromSelection = false;
            testAsEndless = false;
            // The handler is attached only for the length of this call, so the overwrite prompt
            // appears only if this save raises the event.
            FileManager.onExistsFileNotOverrideEvent += OnOverrideNeccessary;
            LevelEditorController.Instance.SaveLevel(true);
            FileManager.onExistsFileNotOverrideEvent -= OnOverrideNeccessary;
        }
        
    }

    private void OnOverrideNeccessary(FileManager.ErrorData err)
    {
        Dictionary<object, object> messages = new Dictionary<object, object>
        {
            { SurePopup.OKAY_DELEGATE, new System.Action(OverrideIt) },
            { SurePopup.MESSAGE, "Do you really want to overwrite the existing level with this one?" }
        };
        GuiPanelManager.Instance.OpenPopup("LevelEditor/Sure Popup", messages);

    }

    /// <summary>
    /// Runs when the user confirms the overwrite prompt. It saves again and, if that succeeds,
    /// starts whichever test the flags recorded before the first save.
    /// </summary>
    void OverrideIt ()
    {
        if(LevelEditorController.Instance.SaveLevel(true))
        {
            if (testFromStart)
            {                
                LevelEditorController.Instance.TestLevel();                
            }
            else if (testFromSelection)
            {
                LevelEditorController.Instance.TestLevelToSelectedPosition(Level2DEditorController.Instance.lastSelectedTileData, testAsEndless);
            }
        }
    }

    /// <summary>
    /// Offers the current name as the default text and forbids empty and existing names.
    /// </summary>
    public void SaveLevelAs()
    {
        Dictionary<object, object> messages = new Dictionary<object, object>();

        List<string> list = new List<string>(FileManager.GetFileNames(FileManager.DirectoryType.ResourcesDirectory, FileManager.FileType.LevelSave));
        list.Add(string.Empty);
        messages[EnterNamePopup.BAD_NAMES] = list;
        messages[EnterNamePopup.OKAY_DELEGATE] = new System.Action<string>(SaveAsCallback);
        messages[EnterNamePopup.DEFAULT_STRING] = LevelEditorController.Instance.LevelName;
        GuiPanelManager.Instance.OpenPopup("LevelEditor/Enter Name Popup", messages);
    }

    private void SaveAsCallback(string name)
    {
        LevelEditorController.Instance.SaveAsLevel(name);
    }

    /// <summary>
    /// Uses the same name popup and forbidden-name rules as Save As, but the callback renames the
    /// level instead of saving it.
    /// </summary>
    public void RenameLevel()
    {
        Dictionary<object, object> messages = new Dictionary<object, object>();
        List<string> list = new List<string>(FileManager.GetFileNames(FileManager.DirectoryType.ResourcesDirectory, FileManager.FileType.LevelSave));
        list.Add(string.Empty);
        messages[EnterNamePopup.OKAY_DELEGATE] = new System.Action<string>(RenameCallback);
        messages[EnterNamePopup.DEFAULT_STRING] = LevelEditorController.Instance.LevelName;
        messages[EnterNamePopup.BAD_NAMES] = list;
        GuiPanelManager.Instance.OpenPopup("LevelEditor/Enter Name Popup", messages);
    }

    private void RenameCallback(string newName)
    {
        LevelEditorController.Instance.RenameLevel(newName);
    }

    /// <summary>
    /// Lists backup saves from the game directory rather than the resources directory, and the
    /// chosen file is loaded or deleted there.
    /// </summary>
    public void RecoverFromBackup()
    {
        List<string> list = new List<string>(FileManager.GetFileNames(FileManager.DirectoryType.GameDirectory, FileManager.FileType.LevelBackupSave));

        Dictionary<object, object> messages = new Dictionary<object, object>
        {
            { OpenFilePopup.OKAY_DELEGATE, new System.Action<string>(RecoverPopupOk) },
            { OpenFilePopup.DELETE_DELEGATE, new System.Action<string>(RecoverPopupDelete) },
            { OpenFilePopup.LIST_OF_OPTIONS, list }
        };
        GuiPanelManager.Instance.OpenPopup("LevelEditor/RecoverPopup", messages);
    }

    private void RecoverPopupOk(string name)
    {
        StartCoroutine(LevelEditorController.Instance.LoadBackupLevel(name));
    }

    private void RecoverPopupDelete(string name)
    {
        LevelEditorController.Instance.RemoveLevel(name, FileManager.DirectoryType.GameDirectory, FileManager.FileType.LevelBackupSave);
    }
    #endregion

    #region Edit buttons
    public void Undo()
    {
        LevelEditorController.Instance.Undo();
    }

    public void Redo()
    {
        LevelEditorController.Instance.Redo();
    }

    public void Copy()
    {
        Level2DEditorController.Instance.CopySelectedItems();
    }

    public void Paste()
    {
        Level2DEditorController.Instance.PasteCutawayItems();
    }

    public void Cut()
    {
        Level2DEditorController.Instance.CutSelectedItems();
    }
    #endregion

    #region Selection buttons
    /// <summary>
    /// Builds a 1x1 tile of the selected type and takes the growing, moving, pickup and checkpoint
    /// data from the selected entry.
    /// </summary>
    public void CreateTile()
    {
        TileData tileData = new TileData(1, 1, 0, selected.type);
        tileData.growingTileData = selected.growingTileData;
        tileData.movingTileData = selected.movingTileData;
        tileData.pickupData = selected.pickupData;
        tileData.checkpointData = selected.checkpointData;

        // The ghost tile type has to be set before the call below, which creates copies of the
        // ghost at every selected position.
        Level2DEditorController.Instance.GhostTileType = tileData; 

        Level2DEditorController.Instance.CreateTileToSelectedPositions();
        
    }

    public void DeleteTile()
    {
        Level2DEditorController.Instance.RemoveTileSelectedItems(false);
    }

    #endregion

    #region Move buttons
    /// <summary>
    /// Forwards the offset unchanged to Level2DEditorController.Insert.
    /// </summary>
    public void Move(int x)
    {
        Level2DEditorController.Instance.Insert(x);
    }
    #endregion

    #region Test buttons
    /// <summary>
    /// The flags are set to (start=true, selection=false, endless=false) before saving. If the save
    /// returns false because the file exists, OverrideIt can run the same test after the user
    /// confirms.
    /// </summary>
    public void TestFromStart()
    {
        if (string.IsNullOrEmpty(LevelEditorController.Instance.LevelName))
        {
            SaveLevelAs();
        }
        else
        {
            FileManager.onExistsFileNotOverrideEvent += OnOverrideNeccessary;
            testFromStart = true;
            testFromSelection = false;
            testAsEndless = false;
            if (LevelEditorController.Instance.SaveLevel(false))
            {
                LevelEditorController.Instance.TestLevel();
            }
            FileManager.onExistsFileNotOverrideEvent -= OnOverrideNeccessary;
        }
    }

    /// <summary>
    /// Same save-then-test flow as TestFromStart, with flags (false, true, false); the test starts
    /// from the last selected tile and is not endless.
    /// </summary>
    public void TestFromSelection()
    {
        if (string.IsNullOrEmpty(LevelEditorController.Instance.LevelName))
        {
            SaveLevelAs();
        }
        else
        {
            FileManager.onExistsFileNotOverrideEvent += OnOverrideNeccessary;
            testFromStart = false;
            testFromSelection = true;
            testAsEndless = false;
            if (LevelEditorController.Instance.SaveLevel(false))
            {
                LevelEditorController.Instance.TestLevelToSelectedPosition(Level2DEditorController.Instance.lastSelectedTileData, false);
            }
            FileManager.onExistsFileNotOverrideEvent -= OnOverrideNeccessary;
        }
    }

    /// <summary>
    /// Same flow as TestFromSelection, but testAsEndless is true, so both the direct test and an
    /// OverrideIt test run in endless mode.
    /// </summary>
    public void TestFromSelectionAsEndless()
    {
        if (string.IsNullOrEmpty(LevelEditorController.Instance.LevelName))
        {
            SaveLevelAs();
        }
        else
        {
            FileManager.onExistsFileNotOverrideEvent += OnOverrideNeccessary;
            testFromStart = false;
            testFromSelection = true;
            testAsEndless = true;
            if (LevelEditorController.Instance.SaveLevel(false))
            {
                LevelEditorController.Instance.TestLevelToSelectedPosition(Level2DEditorController.Instance.lastSelectedTileData, true);
            }
            FileManager.onExistsFileNotOverrideEvent -= OnOverrideNeccessary;
        }
    }

    #endregion

    #region Curve buttons

    public void ClearCurve()
    {
        Debuger.Log(LOGID.Old, "Q Select");
    }

    /// <summary>
    /// Lists curve prefab files and loads the chosen one as the main spline. This popup has no
    /// delete callback.
    /// </summary>
    public void OpenCurve()
    {
        List<string> list = new List<string>(FileManager.GetFileNames(FileManager.DirectoryType.ResourcesDirectory, FileManager.FileType.CurvyPrefab));

        Dictionary<object, object> messages = new Dictionary<object, object>
        {
            { OpenFilePopup.OKAY_DELEGATE, new System.Action<string>(LoadCurvyPopupCallback) },
            { OpenFilePopup.LIST_OF_OPTIONS, list }
        };
        GuiPanelManager.Instance.OpenPopup("LevelEditor/OpenFilePopup", messages);
    }

    private void LoadCurvyPopupCallback(string name)
    {
        LevelEditorCurvyController.Instance.LoadGameSplinePrefab(name, LevelEditorCurvyController.SplineType.Main);
    }

    public void SaveCurve()
    {
    }

    #endregion

    #region Layer buttons

    public void PreviousLayer()
    {
        LevelEditorController.Instance.PreviousLayer();
    }

    public void NextLayer()
    {
        LevelEditorController.Instance.NextLayer();
    }

    #endregion

    #region Environment buttons

    /// <summary>
    /// Lists environment saves. The chosen file is loaded as a coroutine on this object, or its
    /// save file is removed.
    /// </summary>
    public void OpenEnvironment()
    {
        List<string> list = new List<string>(FileManager.GetFileNames(FileManager.DirectoryType.ResourcesDirectory, FileManager.FileType.EnvironmentSave));

        Dictionary<object, object> messages = new Dictionary<object, object>
        {
            { OpenFilePopup.OKAY_DELEGATE, new System.Action<string>(LoadEnvironmentPopupCallback) },
            { OpenFilePopup.DELETE_DELEGATE, new System.Action<string>(DeleteEnvironmentPopupCallback) },
            { OpenFilePopup.LIST_OF_OPTIONS, list }
        };
        GuiPanelManager.Instance.OpenPopup("LevelEditor/OpenFilePopup", messages);
    }

    private void LoadEnvironmentPopupCallback(string name)
    {
        StartCoroutine(LevelEditorEnvironmentController.Instance.LoadEnvironment(name));
    }

    private void DeleteEnvironmentPopupCallback(string name)
    {
        LevelEditorEnvironmentController.Instance.RemoveEnvironmentSaveFile(name);
    }

    #endregion

    #endregion

}
