/*
 * Runs the level editor as a scene singleton that owns one LevelData and two Level views built
 * from it, a 2D editing view and a 3D view, both held in a LevelEditorData struct. Start raises
 * the opened event, and its handler instantiates both views. Loading, undo, redo and refresh all
 * go through the private LoadLevel coroutine, which reads LevelData from storage only in the All
 * case and otherwise just rebuilds a view. Edits change LevelData and then write an in-memory undo
 * point, while saves write to the resources directory after a game-directory backup. Names
 * containing "endless" use the XLevelData byte format instead of SerializedLevelDataManager.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LevelEditorController : MonoBehaviour
{
    public Level levelPrefab;

    /// <summary>
    /// Each event starts as an empty lambda, so it can be invoked without a null check even when
    /// nobody has subscribed. Awake adds this class's own handlers to the loaded and opened events.
    /// </summary>
    public Action onLevelEditorOpenedEvent = () => { };
    public Action onLevelEditorClosedEvent = () => { };
    public Action<Level> onLevelLoadedEvent = (Level a) => { };
    public Action<Level> onLevelRefreshedEvent = (Level a) => { };
    public Action<string> onLevelSavedEvent = (string a) => { };
    public Action<int> onChangedLayerEvent = (int a) => { };
    public Action<ThemeId> onChangedThemeEvent = (ThemeId a) => { };
    public Action<LevelEditorData> onChangedLevelEditorData = (LevelEditorData a) => { };

    /// <summary>
    /// Awake sets this field, and Instance looks it up lazily if it is read before Awake runs.
    /// </summary>
    private static LevelEditorController instance;
    /// <summary>
    /// This is a struct held in a field, so calls like data.Init() change it in place. Passing data
    /// to onChangedLevelEditorData hands subscribers a copy, but level2D and level3D in that copy
    /// still refer to the same Level components.
    /// </summary>
    private LevelEditorData data = new LevelEditorData();
    /// <summary>
    /// Selects which view LoadLevel and ClearEditorView act on; All also makes LoadLevel read
    /// LevelData from storage.
    /// </summary>
    private enum EditorType
    {
        All,
        Editor2D,
        Editor3D
    }
    /// <summary>
    /// Holds the shared editor state: the loaded LevelData, both Level views, the beautify flag,
    /// the current layer and whether CreateLevelPrefab has run. The scanning helpers look only at
    /// the 2D view's tiles.
    /// </summary>
    public struct LevelEditorData
    {
        public string levelName;
        public LevelData levelData;
        public Level level2D;
        public Level level3D;
        public bool beautify;
        public bool levelPrefabsInitialized;
        public int actualLayer;

        /// <summary>
        /// Sets the name, then resets the layer and beautify through the parameterless Init; it is
        /// used before loading a named level.
        /// </summary>
        public void Init(string levelName)
        {
            this.levelName = levelName;
            this.Init();
        }

        /// <summary>
        /// Resets the current layer to 0 and turns beautify on, leaving levelName and levelData as
        /// they are.
        /// </summary>
        public void Init()
        {
            this.actualLayer = 0;
            this.beautify = true;
        }

        /// <summary>
        /// Copies the 2D view's minimum height into levelData; SaveLevel(bool) calls this before
        /// writing so the stored minHeight matches the tiles.
        /// </summary>
        public void UpdateLevelData()
        { 
            this.levelData.minHeight = this.GetLevelMinHeight();
        }

        public int GetLevelMinHeight()
        {
            return this.level2D.GetLevelMinHeight();
        }

        /// <summary>
        /// Counts the 2D tiles whose pickup type is anything other than PickupType.None.
        /// </summary>
        public int GetPickUpNumber()
        {
            int count = 0;
            foreach (KeyValuePair<Position, Tile> a in this.level2D.Tiles)
            {
                if(a.Value.data.pickupData.type != PickupType.None)
                {
                    count++;
                }
            }
            return count;
        }

        /// <summary>
        /// Finds the highest tile index on the given layer, starting from 0, so an empty layer
        /// gives 0. For example, tiles at index 3 and 7 on layer 1 and at index 9 on layer 0 give 7
        /// for layer 1.
        /// </summary>
        public int GetLevelMaxIndex(int layer)
        {
            int max = 0;
            foreach (KeyValuePair<Position, Tile> a in this.level2D.Tiles)
            {
                if (a.Value.data.position.index > max && a.Value.data.position.layer == layer)
                {
                    max = a.Value.data.position.index;
                }
            }
            return max;
        }

        /// <summary>
        /// Without a layer argument the result comes from the Level itself rather than from a scan
        /// here.
        /// </summary>
        public int GetLevelMaxIndex()
        {
            return this.level2D.GetLevelMaxIndex();
        }

        /// <summary>
        /// Finds the highest height among tiles in the given index column across all layers, or 0
        /// when the column is empty.
        /// </summary>
        public int GetLevelMaxHeight(int index)
        {
            int max = 0;
            foreach (KeyValuePair<Position, Tile> a in this.level2D.Tiles)
            {
                if (a.Value.data.position.height > max && a.Value.data.position.index == index)
                {
                    max = a.Value.data.position.height;
                }
            }
            return max;
        }

        public int GetLevelMaxHeight()
        {
            int max = 0;
            foreach (KeyValuePair<Position, Tile> a in this.level2D.Tiles)
            {
                if (a.Value.data.position.height > max)
                {
                    max = a.Value.data.position.height;
                }
            }
            return max;
        }

        /// <summary>
        /// Finds the highest layer used by any 2D tile, or 0 when there are none; DeleteMaxLayer
        /// relies on this.
        /// </summary>
        public int GetLevelMaxLayer()
        {
            int max = 0;
            foreach (KeyValuePair<Position, Tile> a in this.level2D.Tiles)
            {
                if (a.Value.data.position.layer > max)
                {
                    max = a.Value.data.position.layer;
                }
            }
            return max;
        }
    }

    /// <summary>
    /// Falls back to FindObjectOfType when read before Awake has assigned the instance.
    /// </summary>
    public static LevelEditorController Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<LevelEditorController>();
            }
            return instance;
        }
    }

    public int ActualLayer
    {
        get
        {
            return this.data.actualLayer;
        }
    }

    public string LevelName
    {
        get
        {
            return this.data.levelName;
        }
    }

    public ThemeId ThemeID
    {
        get
        {
            return this.data.levelData.themeId;
        }
    }

    public string EnvironmentName
    {
        get
        {
            return this.data.levelData.environmentName;
        }
        set
        {
            this.data.levelData.environmentName = value;
        }
    }

    public bool IsBeautify
    {
        get
        {
            return this.data.beautify;
        }
        // Changing the flag rebuilds the 2D view through RefreshLevel, so the change shows
        // straight away.
        set
        {
            this.data.beautify = value;
            this.StartCoroutine(this.RefreshLevel(EditorType.Editor2D));
        }
    }

    /// <summary>
    /// Returns the highest index on the layer, not a count: a layer using indices 0 to 4 gives 4.
    /// </summary>
    public int GetLevelLength(int layer)
    {
        return this.data.GetLevelMaxIndex(layer);
    }

    public int GetLevelMinHeight()
    {
        return this.data.GetLevelMinHeight();
    }

    public int GetLevelMaxHeight(int index)
    {
        return this.data.GetLevelMaxHeight(index);
    }

    public int GetLevelMaxLayer()
    {
        return this.data.GetLevelMaxLayer();
    }

    /// <summary>
    /// If the 3D view holds tiles, the current level is saved first, under its old name, because
    /// the new name is assigned afterwards. Both views then get one fresh LevelData, and the loaded
    /// event makes OnLevelLoadedEvent reset the layer and beautify and write the first undo point.
    /// </summary>
    public void CreateLevel(string levelName)
    {
        if (this.data.level3D.TileCount > 0)
        {
            this.SaveLevel(FileManager.DirectoryType.ResourcesDirectory, FileManager.FileType.LevelSave, false);
        }
        this.ClearEditorView(EditorType.Editor2D);
        this.ClearEditorView(EditorType.Editor3D);
        this.data.levelData = new LevelData();
        this.data.level2D.SetLevelData(this.data.levelData);
        this.data.level3D.SetLevelData(this.data.levelData);
        this.data.levelName = levelName;

        this.onLevelLoadedEvent(this.data.level3D);
    }

    /// <summary>
    /// Refreshes minHeight and writes a game-directory backup, then saves to the resources
    /// directory. The saved event and the on-screen message follow only when that last save reports
    /// success.
    /// </summary>
    public bool SaveLevel(bool overrideFile = false)
    {
        this.data.UpdateLevelData();
        this.CreateLevelBackup();
        if (this.SaveLevel(FileManager.DirectoryType.ResourcesDirectory, FileManager.FileType.LevelSave, overrideFile))
        {
            this.onLevelSavedEvent(this.data.levelName);
            LevelEditorMainGuiController.Instance.ShowWarning("Level [" + this.data.levelName + "] saved!");
            return true;
        }
        return false;
    }

    /// <summary>
    /// The backup is written under the current name before the name changes, and the new name is
    /// kept even if the save returns false.
    /// </summary>
    public bool SaveAsLevel(string newLevelName)
    {
        this.CreateLevelBackup();
        this.data.levelName = newLevelName;
        if (this.SaveLevel(FileManager.DirectoryType.ResourcesDirectory, FileManager.FileType.LevelSave, false))
        {
            this.onLevelSavedEvent(this.data.levelName);
            LevelEditorMainGuiController.Instance.ShowWarning("Level [" + this.data.levelName + "] saved!");
            return true;
        }
        return false;
    }

    /// <summary>
    /// Writes a backup of the loaded level before deleting the named file, which need not be the
    /// loaded one.
    /// </summary>
    public bool RemoveLevel(string levelName, FileManager.DirectoryType directoryType, FileManager.FileType fileType)
    {
        this.CreateLevelBackup();
        return SerializedLevelDataManager.RemoveLevelData(levelName, directoryType, fileType);
    }

    /// <summary>
    /// Saves under the new name first and deletes the old file only after that save succeeds. On
    /// failure the old name is restored, so the loaded level keeps pointing at its existing file.
    /// </summary>
    public bool RenameLevel(string newLevelName)
    {
        this.CreateLevelBackup();
        bool res = false;
        var oldLevelName = this.data.levelName;
        this.data.levelName = newLevelName;
        // The assignment inside the condition keeps the save result for the return value.
        if (res = this.SaveLevel(FileManager.DirectoryType.ResourcesDirectory, FileManager.FileType.LevelSave, false))
        {
            this.RemoveLevel(oldLevelName, FileManager.DirectoryType.ResourcesDirectory, FileManager.FileType.LevelSave);
        }
        else
        {
            this.data.levelName = oldLevelName;
        }
        return res;
    }

    /// <summary>
    /// Hands the level name to the in-game scene in a Hashtable, under the key that OnLevelDataSet
    /// reads, and leaves the start position unchanged.
    /// </summary>
    public void TestLevel()
    {
        Hashtable data = new Hashtable();
        LevelEditorTestData testData = new LevelEditorTestData();
        testData.levelName = this.data.levelName;
        testData.overrideStartPosition = false;
        
        data.Add("LevelEditorTestData", testData);
        SceneLoader.LoadLevel((int)Scenes.Ingame, true, data);
    }

    /// <summary>
    /// Works like TestLevel, but asks the game to start at startPosition and, if requested, run
    /// endlessly.
    /// </summary>
    public void TestLevelToSelectedPosition(Position startPosition, bool endless = false)
    {
        Hashtable data = new Hashtable();
        LevelEditorTestData testData = new LevelEditorTestData();
        testData.levelName = this.data.levelName;
        testData.overrideStartPosition = true;
        testData.startPosition = startPosition;
        testData.endless = endless;
        data.Add("LevelEditorTestData", testData);
        SceneLoader.LoadLevel((int)Scenes.Ingame, true, data);
    }

    /// <summary>
    /// Reloads the level from the in-memory undo slot for the current name. Because this goes
    /// through the private LoadLevel, onLevelLoadedEvent is not raised and no new undo point is
    /// written.
    /// </summary>
    public void Undo()
    {
        if (this.ExitsUndoBackup())
        {
            StartCoroutine(this.LoadLevel(EditorType.All, FileManager.DirectoryType.Memory, FileManager.FileType.LevelMemoryUndoSave));
        }
    }

    public bool ExitsUndoBackup()
    {
        return FileManager.ExistsLavelSaveInMemory(this.data.levelName, FileManager.FileType.LevelMemoryUndoSave);
    }

    public void Redo()
    {
        if (this.ExitsRedoBackup())
        {
            StartCoroutine(this.LoadLevel(EditorType.All, FileManager.DirectoryType.Memory, FileManager.FileType.LevelMemoryRedoSave));
        }
    }

    public bool ExitsRedoBackup()
    {
        return FileManager.ExistsLavelSaveInMemory(this.data.levelName, FileManager.FileType.LevelMemoryRedoSave);
    }

    /// <summary>
    /// Passes the current layer to LevelData.Insert and then records an undo point; the views are
    /// not rebuilt here.
    /// </summary>
    public void Insert(int fromIndex, int insertValue)
    {
        this.data.levelData.Insert(fromIndex, this.data.actualLayer, insertValue);
        this.CreateUndoPoint();
    }

    /// <summary>
    /// Resets the editor state for the name and waits until both views are rebuilt from the
    /// resources directory. It then raises the loaded event, whose handler records an undo point.
    /// </summary>
    public IEnumerator LoadLevel(string levelName)
    {
        this.data.Init(levelName);
        yield return this.StartCoroutine(this.LoadLevel(EditorType.All, FileManager.DirectoryType.ResourcesDirectory, FileManager.FileType.LevelSave));
        this.onLevelLoadedEvent(this.data.level3D);
    }

    /// <summary>
    /// Follows the same flow as LoadLevel(string), but reads the backup that CreateLevelBackup
    /// wrote to the game directory.
    /// </summary>
    public IEnumerator LoadBackupLevel(string levelName)
    {
        this.data.Init(levelName);
        yield return this.StartCoroutine(this.LoadLevel(EditorType.All, FileManager.DirectoryType.GameDirectory, FileManager.FileType.LevelBackupSave));
        this.onLevelLoadedEvent(this.data.level3D);
    }

    /// <summary>
    /// Notifies listeners of the current state, then overwrites the single in-memory undo slot for
    /// the current name; Undo restores whatever was written here last.
    /// </summary>
    public bool CreateUndoPoint()
    {
        this.onChangedLevelEditorData(this.data);
        return this.SaveLevel(FileManager.DirectoryType.Memory, FileManager.FileType.LevelMemoryUndoSave, false);
    }

    /// <summary>
    /// Save, save-as, rename and remove all call this before touching the main file.
    /// </summary>
    public bool CreateLevelBackup()
    {
        return this.SaveLevel(FileManager.DirectoryType.GameDirectory, FileManager.FileType.LevelBackupSave, false);
    }

    /// <summary>
    /// Chooses between the XLevelData byte format and SerializedLevelDataManager by whether the
    /// clipboard file type's name contains "endless". The file is stored under that type name with
    /// overwriting on.
    /// </summary>
    public bool SaveLevelDataToClipboard(LevelData clipboardLevelData)
    {
        if(FileManager.FileType.LevelClipboardSave.ToString().Contains("endless"))
        { 
            Config.XLevelData xlevelData = new Config.XLevelData(clipboardLevelData);
            return FileManager.Save(FileManager.FileType.LevelClipboardSave.ToString(), Config.XLevelData.SerializeToBytes(xlevelData), FileManager.DirectoryType.GameDirectory, FileManager.FileType.LevelClipboardSave, true);
        }
        return SerializedLevelDataManager.SaveLevelData(FileManager.FileType.LevelClipboardSave.ToString(), clipboardLevelData, FileManager.DirectoryType.GameDirectory, FileManager.FileType.LevelClipboardSave, true);
    }

    /// <summary>
    /// Reads the clipboard back, using the same format test as SaveLevelDataToClipboard.
    /// </summary>
    public LevelData LoadLevelDataInClipboard()
    {
        if (FileManager.FileType.LevelClipboardSave.ToString().Contains("endless"))
        {
            var xlevelData = Config.XLevelData.Deserialize(FileManager.LoadBytes(this.data.levelName, FileManager.DirectoryType.GameDirectory, FileManager.FileType.LevelClipboardSave));
            return new LevelData(xlevelData);
        }
        return SerializedLevelDataManager.LoadLevelData(FileManager.FileType.LevelClipboardSave.ToString(), FileManager.DirectoryType.GameDirectory, FileManager.FileType.LevelClipboardSave);
    }

    /// <summary>
    /// This is the core load-and-rebuild coroutine. For Editor2D or Editor3D it only rebuilds that
    /// view from the LevelData already set on it. Only All reads storage, deserializes LevelData,
    /// gives it to both views and then rebuilds both.
    /// </summary>
    private IEnumerator LoadLevel(EditorType editorType, FileManager.DirectoryType directoryType, FileManager.FileType fileType, bool clearBeforeLoad = true)
    {
        if(clearBeforeLoad)
        {
            this.ClearEditorView(editorType);
        } 
        yield return null;
        if (editorType == EditorType.Editor2D)
        {
            yield return this.StartCoroutine(this.data.level2D.BuildLevel(this.data.actualLayer, false));
            this.Beautify();
        }
        else if (editorType == EditorType.Editor3D)
        {
            yield return this.StartCoroutine(this.data.level3D.BuildLevel(-1, true));
            this.data.level3D.Beautify();
        }
        else if (editorType == EditorType.All)
        {
            // Names containing "endless" are stored as XLevelData bytes, and every other name uses
            // SerializedLevelDataManager, matching the choice in SaveLevel.
            if (this.data.levelName.Contains("endless"))
            {
                var xlevelData = Config.XLevelData.Deserialize(FileManager.LoadBytes(this.data.levelName, directoryType, fileType));
                this.data.levelData = new LevelData(xlevelData);
            }
            else
            { 
                this.data.levelData = SerializedLevelDataManager.LoadLevelData(this.data.levelName, directoryType, fileType);
            }
            this.data.level2D.SetLevelData(this.data.levelData);
            this.data.level3D.SetLevelData(this.data.levelData);
            // The 2D rebuild runs alongside without being awaited, so the coroutine finishes when
            // the 3D rebuild does.
            this.StartCoroutine(this.LoadLevel(EditorType.Editor2D, directoryType, fileType));
            yield return this.StartCoroutine(this.LoadLevel(EditorType.Editor3D, directoryType, fileType));
        }
    }
    

    /// <summary>
    /// Writes the current LevelData under the current name to the slot chosen by directory and file
    /// type: resources, backup or memory. A null or empty name skips the endless check and goes to
    /// SerializedLevelDataManager.
    /// </summary>
    private bool SaveLevel(FileManager.DirectoryType directoryType, FileManager.FileType fileType, bool overrideFile = false)
    {
        if (!String.IsNullOrEmpty(this.data.levelName) && this.data.levelName.Contains("endless"))
        { 
            Config.XLevelData xlevelData = new Config.XLevelData(this.data.levelData);
            return FileManager.Save(this.data.levelName, Config.XLevelData.SerializeToBytes(xlevelData), directoryType, fileType, overrideFile);
        }
        return SerializedLevelDataManager.SaveLevelData(this.data.levelName, this.data.levelData, directoryType, fileType, overrideFile);
    }

    /// <summary>
    /// One clone of the ghost tile is moved to each selected position, and CreateTile clones it
    /// again with the current layer forced, so the selection's layer is ignored. The 3D view is
    /// then beautified, and one undo point covers the whole batch.
    /// </summary>
    public void CreateTiles(LinkedList<TileData> selectedTileDataList, TileData ghostTileData)
    {
        var item = ghostTileData.CreateClone();
        foreach (var data in selectedTileDataList)
        {
            item.position = data.position;
            this.CreateTile(item);
        }
        this.data.level3D.Beautify();
        this.CreateUndoPoint();
    }

    /// <summary>
    /// Places each given tile on the current layer, then beautifies the 3D view and records a
    /// single undo point.
    /// </summary>
    public void CreateTiles(LinkedList<TileData> tileDataList)
    {
        foreach (var data in tileDataList)
        {
            this.CreateTile(data);
        }
        this.data.level3D.Beautify();
        this.CreateUndoPoint();
    }

    /// <summary>
    /// With deleteColumn, every tile below each selected one in the same index and layer is removed
    /// too; for example, a selection at height 3 deletes heights 3, 2, 1 and 0.
    /// </summary>
    public void DeleteTiles(LinkedList<TileData> selectedTileDataList, bool deleteColumn = false)
    {
        foreach (var data in selectedTileDataList)
        {
            this.DeleteTileAtPosition(data.position);
            if (deleteColumn)
            {
                for (int i = data.position.height - 1; i >= 0; i--)
                {
                    this.DeleteTileAtPosition(new Position(data.position.index, i, data.position.layer));
                }
            }
        }
        this.data.level3D.Beautify();
        this.CreateUndoPoint();
    }

    public Level.WorldCoords GetWorldCoordsForPosition(Position positon)
    {
        return this.data.level3D.GetWorldCoordsForPosition(positon);
    }

    public Tile GetTileWithPosition(Position position)
    {
        return this.data.level2D.GetTile(position);
    }

    public TileData GetTileDataWithPosition(Position position)
    {
        return this.data.levelData.GetTile(position);
    }

    /// <summary>
    /// There is no upper bound, so moving past the last used layer opens an empty layer. The 2D
    /// view is rebuilt first, and then onChangedLayerEvent fires.
    /// </summary>
    public void NextLayer()
    {
        this.data.actualLayer += 1;
        this.StartCoroutine(this.ChangedLayer());
    }

    /// <summary>
    /// Stays at 0 at the bottom, but still refreshes and raises the layer event.
    /// </summary>
    public void PreviousLayer()
    {
        if (this.data.actualLayer > 0)
        {
            this.data.actualLayer -= 1;
        }
        this.StartCoroutine(this.ChangedLayer());
    }

    public void DeleteMaxLayer()
    {
        this.DeleteAllTileWithLayer(this.data.GetLevelMaxLayer());
    }

    /// <summary>
    /// Finds tiles by layer through the 3D view's tiles, removes them from LevelData and records
    /// one undo point; the views are not rebuilt here.
    /// </summary>
    public void DeleteAllTileWithLayer(int layerIndex)
    {
        foreach (KeyValuePair<Position, Tile> a in this.data.level3D.Tiles)
        {
            if (a.Value.data.position.layer == layerIndex)
            {
                this.DeleteTileAtPosition(a.Value.data.position);
            }
        }
        this.CreateUndoPoint();
    }

    /// <summary>
    /// Stores the theme in LevelData, starts a 3D rebuild without waiting for it, and raises the
    /// theme event at once.
    /// </summary>
    public void SetTheme(ThemeId theme)
    {
        this.data.levelData.themeId = theme;
        this.StartCoroutine(this.Refresh3DLevel());
        this.onChangedThemeEvent(theme);
    }

    /// <summary>
    /// Keeps one SplineData per layer, replacing any existing entry for that layer.
    /// </summary>
    public void SetSplineToLevel(int layer, string splineName)
    {
        if (this.data.levelData.splinesForLayer.ContainsKey(layer))
        {
            this.data.levelData.splinesForLayer[layer] = new SplineData(splineName);
        }
        else
        {
            this.data.levelData.splinesForLayer.Add(layer, new SplineData(splineName));
        }
    }

    /// <summary>
    /// Raises onLevelRefreshedEvent only after the 3D rebuild has finished.
    /// </summary>
    public IEnumerator Refresh3DLevel()
    {
        yield return this.StartCoroutine(this.RefreshLevel(EditorType.Editor3D));
        this.onLevelRefreshedEvent(this.data.level3D);
    }

    public void Beautify()
    {
    }

    /// <summary>
    /// Lets callers push the current state to listeners without any other change.
    /// </summary>
    public void RefreshData()
    {
        this.onChangedLevelEditorData(this.data);
    }

    /// <summary>
    /// The handlers are subscribed here, before Start raises the opened event, so CreateLevelPrefab
    /// runs from that event.
    /// </summary>
    void Awake()
    {
        instance = this;
        this.onLevelLoadedEvent += OnLevelLoadedEvent;
        this.onLevelEditorOpenedEvent += this.OnLevelEditorOpenedEvent;
        this.data.levelPrefabsInitialized = false;
    }

    void Start()
    {
        this.onLevelEditorOpenedEvent();
    }

    /// <summary>
    /// Raises the closed event, then unsubscribes the handlers that Awake added.
    /// </summary>
    void OnDestroy()
    {
        this.onLevelEditorClosedEvent();
        this.onLevelLoadedEvent -= OnLevelLoadedEvent;
        this.onLevelEditorOpenedEvent -= this.OnLevelEditorOpenedEvent;
    }

    /// <summary>
    /// Expects the test data under the same key that TestLevel uses; a Hashtable without that key
    /// is ignored.
    /// </summary>
    private void OnLevelDataSet(Hashtable data)
    {
        LevelEditorTestData editorTestData = null;
        if(data.ContainsKey("LevelEditorTestData"))
        {
            editorTestData = (LevelEditorTestData)data["LevelEditorTestData"];
        }
        else
        {
            return;
        }
        this.StartCoroutine(this.LoadLevelData(editorTestData));
    }

    /// <summary>
    /// Polls once per second until CreateLevelPrefab has built the views, then starts loading the
    /// named level without waiting and applies the theme straight away.
    /// </summary>
    private IEnumerator LoadLevelData(LevelEditorTestData editorTestData)
    {
        while (!this.data.levelPrefabsInitialized)
        {
            yield return new WaitForSeconds(1);
        }
        this.StartCoroutine(this.LoadLevel(editorTestData.levelName));
        this.SetTheme(editorTestData.themeId);
    }

    /// <summary>
    /// Keeps the index and height from the given tile but always uses the current layer. For
    /// example, a ghost at index 5, height 2 while layer 3 is active becomes index 5, height 2,
    /// layer 3.
    /// </summary>
    private void CreateTile(TileData ghostTileData)
    {
        var item = ghostTileData.CreateClone();
        item.position = new Position(item.position.index, item.position.height, this.data.actualLayer);
        this.data.levelData.CreateTile(item);
    }

    private void DeleteTileAtPosition(Position position)
    {
        this.data.levelData.RemoveTileAtPosition(position, true);
    }

    /// <summary>
    /// The memory save acts as a gate: the view is rebuilt only if it succeeds, and for a single
    /// view LoadLevel does not read that file back. Listeners are notified of the state either way.
    /// </summary>
    private IEnumerator RefreshLevel(EditorType type)
    {
        if(this.SaveLevel(FileManager.DirectoryType.Memory, FileManager.FileType.LevelMemoryRefreshSave, false))
        {
            yield return this.StartCoroutine(this.LoadLevel(type, FileManager.DirectoryType.Memory, FileManager.FileType.LevelMemoryRefreshSave));
        }
        this.onChangedLevelEditorData(this.data);
    }

    private IEnumerator ChangedLayer()
    {
        yield return this.StartCoroutine(this.RefreshLevel(EditorType.Editor2D));
        this.onChangedLayerEvent(this.data.actualLayer);
    }

    /// <summary>
    /// Builds both views from the same prefab around one new LevelData. The 2D view goes under the
    /// 2D editor's root through SetParentAndZero and uses 2D prefab sizes; the 3D view goes under
    /// the 3D editor's root through SetParent and uses sizes from the level config. Setting
    /// levelPrefabsInitialized at the end releases LoadLevelData.
    /// </summary>
    private void CreateLevelPrefab()
    {
        var level2D = Instantiate(this.levelPrefab);
        this.data.levelData = new LevelData();
        BetterSetParent.SetParentAndZero(level2D.gameObject.transform, Level2DEditorController.Instance.levelRoot.transform);
        level2D.gameObject.name = "Level 2D";
        this.data.level2D = level2D;
        level2D.transform.localScale = Vector3.one;
        level2D.Initialize(this.data.levelData.themeId, new Tile2DPrefabProvider(), Prefab2DDatabase.Instance.tileWidth, Prefab2DDatabase.Instance.tileHeight, Prefab2DDatabase.Instance.smallHeight, true);
        level2D.SetLevelData(this.data.levelData);

        var level3D = Instantiate(this.levelPrefab);
        level3D.gameObject.transform.SetParent(Level3DEditorController.Instance.levelRoot.transform);
        level3D.gameObject.name = "Level 3D";
        this.data.level3D = level3D;
        level3D.transform.localScale = Vector3.one;
        level3D.Initialize(this.data.levelData.themeId, new Tile3DPrefabProvider(this.data.levelData.themeId), ConfigDatabase.Instance.levelConfig.tileWidth, ConfigDatabase.Instance.levelConfig.tileHeight, ConfigDatabase.Instance.levelConfig.smallHeight, true);
        level3D.SetLevelData(this.data.levelData);

        this.data.levelPrefabsInitialized = true;
        EnvironmentManager.Instance.Initialize(true, ThemeId.Laboratory);
    }

    private void OnLevelEditorOpenedEvent()
    {
        this.CreateLevelPrefab();
    }

    /// <summary>
    /// Runs after every load or new level: it resets the layer and beautify and writes the first
    /// undo point for the loaded state.
    /// </summary>
    private void OnLevelLoadedEvent(Level level)
    {
        this.data.Init();
        this.CreateUndoPoint();
    }

    /// <summary>
    /// The null checks let this run before CreateLevelPrefab has created the views, and All clears
    /// both views.
    /// </summary>
    private void ClearEditorView(EditorType editorType)
    {
        if (editorType == EditorType.Editor2D && this.data.level2D != null)
        {
            this.data.level2D.DestroyGameObjects();
        }
        else if (editorType == EditorType.Editor3D && this.data.level3D != null)
        {
            this.data.level3D.DestroyGameObjects();
        }
        else if (editorType == EditorType.All)
        {
            this.ClearEditorView(EditorType.Editor2D);
            this.ClearEditorView(EditorType.Editor3D);
        }
    }
}
