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
        Popup<SurePopup>().OnOkayClick();
        Assert.Equal("Level Loader 2", Object.FindObjectOfType<SceneLoader>().name);
        GameHost.Frames(150);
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
