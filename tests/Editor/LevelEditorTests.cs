using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The level editor (scene 5) driven through its own GUI controller, popups and key input. The editor's buttons reach
// these methods through the scene's action list; here they are called as the buttons would.
public class LevelEditorTests
{
    static string StartEditor()
    {
        string data = GameHost.UseFreshDataFolder();
        BuildScenes.Register();
        Engine.LoadSceneNow(5);
        GameHost.Frames(10);
        return data;
    }

    static LevelEditorMainGuiController Gui { get { return LevelEditorMainGuiController.Instance; } }

    static T Popup<T>() where T : Component { return Object.FindObjectOfType<T>(); }

    static void EnterName(string name)
    {
        GameHost.Frames(2);
        var popup = Popup<EnterNamePopup>();
        popup.GetComponentsInChildren<UnityEngine.UI.Text>()[0].text = name;
        popup.OnOkayClick();
        GameHost.Frames(2);
    }

    static void OpenFromList(string name)
    {
        GameHost.Frames(2);
        FileListElement element = Popup<OpenFilePopup>().GetComponentsInChildren<FileListElement>().Single(e => e.name == name);
        element.toggle.Select();
        Popup<OpenFilePopup>().OnOkayClick();
        GameHost.Frames(10);
    }

    // Selects the 2-D cell right of the current one with the arrow key of the default profile and places the chosen tile.
    static Position PaintNext()
    {
        LevelEditorInputManager.Instance.ChangeSelectedInputModule(SelectedModule.Editor2D);
        LevelEditorInputManager.Instance.ChangeSelectedInputModule(SelectedModule.Editor2D);
        Input.Press(KeyCode.RightArrow);
        GameHost.Frames(2);
        Gui.CreateTile();
        GameHost.Frames(2);
        return Level2DEditorController.Instance.lastSelectedTileData;
    }

    static bool Placed(Position p)
    {
        TileData tile = LevelEditorController.Instance.GetTileDataWithPosition(p);
        return tile != null && !tile.IsEmpty;
    }

    static Level View(string name) { return Level2DEditorController.Instance.levelRoot.transform.Find(name).GetComponent<Level>(); }

    static void Key(KeyCode key, int frames = 2) { Input.Press(key); GameHost.Frames(frames); }

    static Vector3[] SplinePoints()
    {
        return LevelEditorCurvyController.Instance.ActualSpline().CurvySpline.ControlPoints.Select(p => p.transform.localPosition).ToArray();
    }

    static Vector3[] EnvironmentItems() { return Object.FindObjectsOfType<EnvironmentItem>().Select(i => i.transform.position).ToArray(); }

    [Fact]
    public void AShippedLevelWithCoinsLoadsIntoBothViews()
    {
        StartEditor();
        Gui.OpenLevel();
        OpenFromList("level_1_1");
        Level level2D = View("Level 2D");
        var tiles = level2D.LevelData.tiles.Cast<TileData>().ToList();
        Assert.Contains(tiles, t => t.pickupData.type == PickupType.Coin);
        Assert.Equal(tiles.Count, View("Level 3D").TileCount);
        Assert.Equal(tiles.Count, level2D.TileCount);
        Assert.All(level2D.Tiles.Values.Where(t => t.data.pickupData.type == PickupType.Coin), t => Assert.NotNull(t.pickup));
        Assert.StartsWith("Name: level_1_1\n", GameHost.Find("GuiPanelManager/Level Editor Controller Panel(Clone)/Info Text").GetComponent<UnityEngine.UI.Text>().text);
    }

    [Fact]
    public void ASplineIsAddedSavedAndLoadedBackWithTheLevel()
    {
        string data = StartEditor();
        Gui.CreateNewLevel();
        EnterName("curve");
        PaintNext();
        PaintNext();
        Key(KeyCode.K);
        Vector3[] points = SplinePoints();
        Assert.Equal(2, points.Length);
        Assert.True(points[1].x > points[0].x);
        Key(KeyCode.S);
        string file = Path.Combine(data, "Levels", "CurvyPrefabs", "Curvy_curve_0.txt");
        string saved = File.ReadAllText(file);

        Gui.CreateNewLevel();
        EnterName("other");
        Gui.OpenLevel();
        OpenFromList("curve");
        Assert.Equal("Curvy_curve_0", LevelEditorCurvyController.Instance.ActualSpline().SplineName);
        Assert.Equal(points, SplinePoints());

        // Open Curve: the saved spline's prefab by its name (LoadGameSplinePrefab) carries its points, saved again unchanged
        Gui.OpenCurve();
        OpenFromList("Curvy_curve_0");
        Assert.Equal(points, SplinePoints());
        Key(KeyCode.J);
        Assert.Equal(saved, File.ReadAllText(file));
    }

    [Fact]
    public void AnEnvironmentWithItemsIsSavedClearedAndLoadedBack()
    {
        string data = StartEditor();
        Gui.CreateNewLevel();
        EnterName("scenery");
        for (int i = 0; i < 4; i++) PaintNext();
        Key(KeyCode.K);
        var panel = Object.FindObjectOfType<LevelEditorGUI>();
        panel.transform.Find("Toolbar/Main Spline Clones").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
        GameHost.Frames(2);
        panel.transform.Find("Toolbar/Assistant Splines").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
        GameHost.Frames(2);
        Key(KeyCode.G, 40);
        Vector3[] items = EnvironmentItems();
        Assert.NotEmpty(items);

        Key(KeyCode.E);
        Assert.True(File.Exists(Path.Combine(data, "Levels", "EnvironmentSaveFiles", "Environment_scenery.txt")));
        Key(KeyCode.End);
        Assert.Empty(EnvironmentItems());
        Key(KeyCode.F8);
        OpenFromList("Environment_scenery");
        Assert.Equal(items.OrderBy(p => p.x), EnvironmentItems().OrderBy(p => p.x));
    }

    [Fact]
    public void ALevelIsPaintedSavedLoadedRenamedAndDeleted()
    {
        string data = StartEditor();
        string folder = Path.Combine(data, "Levels", "LevelSaveFiles");
        Gui.CreateNewLevel();
        EnterName("first");
        Position cell = PaintNext();
        Assert.True(Placed(cell));
        Gui.SaveLevel();
        Assert.True(File.Exists(Path.Combine(folder, "first.txt")));
        string backup = Path.Combine(data, "Levels", "Backup", "first.txt");
        Assert.True(File.Exists(backup));
        Gui.RecoverFromBackup();
        GameHost.Frames(2);
        Popup<OpenFilePopup>().GetComponentsInChildren<FileListElement>().Single(e => e.name == "first").deleteButton.onClick.Invoke();
        GameHost.Frames(2);
        Assert.False(File.Exists(backup));
        Assert.True(File.Exists(Path.Combine(folder, "first.txt")));
        Popup<OpenFilePopup>().Close();
        GameHost.Frames(2);

        Gui.CreateNewLevel();
        EnterName("second");
        Assert.False(Placed(cell));
        Gui.OpenLevel();
        OpenFromList("first");
        Assert.Equal("first", LevelEditorController.Instance.LevelName);
        Assert.True(Placed(cell));

        Gui.RenameLevel();
        EnterName("renamed");
        Assert.False(File.Exists(Path.Combine(folder, "first.txt")));
        Assert.True(File.Exists(Path.Combine(folder, "renamed.txt")));

        Gui.OpenLevel();
        var element = Popup<OpenFilePopup>().GetComponentsInChildren<FileListElement>().Single(e => e.name == "renamed");
        element.deleteButton.onClick.Invoke();
        GameHost.Frames(2);
        Assert.False(File.Exists(Path.Combine(folder, "renamed.txt")));
    }

    [Fact]
    public void AnExistingNameIsRefusedAndTestPlayAsksBeforeSavingOverIt()
    {
        string data = StartEditor();
        Gui.CreateNewLevel();
        EnterName("taken");
        Gui.SaveLevel();
        Gui.CreateNewLevel();
        EnterName("taken");
        Assert.Equal("This level already exists!", Popup<EnterNamePopup>().GetComponentsInChildren<UnityEngine.UI.Text>()[1].text);
        Popup<EnterNamePopup>().Close();
        GameHost.Frames(2);

        Gui.OpenLevel();
        OpenFromList("taken");
        Gui.TestFromStart();
        GameHost.Frames(2);
        Assert.NotNull(Popup<SurePopup>());
        Assert.Null(Object.FindObjectOfType<SceneLoader>());
        TextWriter error = System.Console.Error;
        var log = new StringWriter();
        System.Console.SetError(log);
        try
        {
            Popup<SurePopup>().OnOkayClick();
            Assert.Equal("Level Loader 2", Object.FindObjectOfType<SceneLoader>().name);
            GameHost.Frames(150);
        }
        finally { System.Console.SetError(error); }
        Assert.DoesNotContain("OnDestroy", log.ToString()); // the editor's objects leave without throwing
        Assert.Equal(2, UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex);
        Assert.NotNull(Object.FindObjectOfType<GameController>());
    }

    [Fact]
    public void AChangedKeyBindingIsKeptAndReset()
    {
        string data = StartEditor();
        var keys = new LevelEditorInputManager.KeyCodeCombination(new System.Collections.Generic.List<KeyCode> { KeyCode.D });
        ProfileManager.Instance.SetKeyForAction(LevelEditorActionType.LastSelectionMoveRight, keys, "dontchange");

        Engine.LoadSceneNow(5);
        GameHost.Frames(10);
        LevelEditorInputManager.Instance.ChangeSelectedInputModule(SelectedModule.Editor2D);
        LevelEditorInputManager.Instance.ChangeSelectedInputModule(SelectedModule.Editor2D);
        Position before = Level2DEditorController.Instance.lastSelectedTileData;
        Input.Press(KeyCode.D);
        GameHost.Frames(2);
        Assert.Equal(before.index + 1, Level2DEditorController.Instance.lastSelectedTileData.index);

        ProfileManager.Instance.ResetProfile();
        Assert.Contains(LevelEditorInputManager.Instance.userActionsWithKeys, a => a.actionType == LevelEditorActionType.LastSelectionMoveRight
            && a.keyCodeCombination.keyCodes.SequenceEqual(new[] { KeyCode.RightArrow }));
    }
}
