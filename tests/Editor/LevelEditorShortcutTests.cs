using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The editor as the player drives it: a key of the profile runs the method the scene's action list names, a toolbar
// button runs its action type, the name popup's field and okay button hand the name on.
public class LevelEditorShortcutTests
{
    static void Key(KeyCode key) { Input.Press(key); GameHost.Frames(5); }

    static void Click(Component root, string path) { root.transform.Find(path).GetComponent<Button>().onClick.Invoke(); GameHost.Frames(5); }

    static int Tiles2D() { return Level2DEditorController.Instance.levelRoot.transform.Find("Level 2D").GetComponent<Level>().TileCount; }

    [Fact]
    public void KeysAndToolbarButtonsNamePaintSaveUndoAndRedo()
    {
        string data = GameHost.UseFreshDataFolder();
        BuildScenes.Register();
        Engine.LoadSceneNow(5);
        GameHost.Frames(10);

        Key(KeyCode.N);
        var popup = Object.FindObjectOfType<EnterNamePopup>();
        popup.GetComponentInChildren<InputField>().TypeAndEndEdit("keyed");
        Click(popup, "Okay Button");
        Assert.Equal("keyed", LevelEditorController.Instance.LevelName);

        Key(KeyCode.Mouse0); // the first click in the 2-D view selects the module, the second keeps it
        Key(KeyCode.Mouse0);
        Key(KeyCode.RightArrow);
        Key(KeyCode.Return);
        Assert.Equal(1, Tiles2D());
        Key(KeyCode.S);
        Assert.True(File.Exists(Path.Combine(data, "Levels", "LevelSaveFiles", "keyed.txt")));

        var panel = Object.FindObjectOfType<LevelEditorGUI>();
        Click(panel, "Toolbar/Undo");
        Assert.Equal(0, Tiles2D());
        Click(panel, "Toolbar/Redo");
        Assert.Equal(1, Tiles2D());
    }

    [Fact]
    public void TheRightMouseButtonIsTheContextMenuInputOfTheProfile()
    {
        GameHost.UseFreshDataFolder();
        BuildScenes.Register();
        Engine.LoadSceneNow(5);
        GameHost.Frames(10);
        var actions = new System.Collections.Generic.List<LevelEditorActionType>();
        LevelEditorInputManager.Instance.onEditorActionActivated += actions.Add;

        Key(KeyCode.Mouse1);
        Assert.Equal(new[] { LevelEditorActionType.OpenContextMenu }, actions);
    }
}
