using ALLETOR.GuiManager;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PanelTests
{
    // The main menu scene's parts the panels use: the menu's panel manager and the camera PelviVelPanel refreshes.
    static GameObject[] MenuScene()
    {
        GameHost.UseFreshDataFolder();
        Client.Data.DataManager.Instance.Init();
        var camera = new GameObject("Camera");
        camera.AddComponent<Camera>();
        camera.AddComponent<PostRenderEffect>();
        var manager = new GameObject("MainMenuGuiManager");
        manager.SetActive(false);
        manager.AddComponent<MainMenuGuiManager>().initiallyOpen.id = "PelviVelPanel"; // as FIRST_SCREEN_OF_MENU sets it
        manager.SetActive(true);
        GameHost.Frames(3);
        return new[] { camera, manager };
    }

    static void CleanUp(GameObject[] scene)
    {
        foreach (GameObject go in scene) Object.DestroyImmediate(go);
    }

    static bool Shown(string id)
    {
        GuiPanel panel = GuiPanelManager.Instance.GetLoadedPanelWithId(id).panel;
        return panel.gameObject.activeInHierarchy;
    }

    [Fact]
    public void OpeningByIdPassesTheMessagesAndBackReturnsToThePanelBefore()
    {
        GameObject[] scene = MenuScene();
        int posts = 0;
        GuiPanelManager.Instance.OpenPanel("Voicemaker Panel");
        GameHost.Frames(30);
        GuiPanelManager.Instance.OpenPanel("PelviVelPanel", PelviVelPanelData.New().Post(() => posts++).ToDictionary());
        GameHost.Frames(30);
        Assert.True(Shown("PelviVelPanel"));
        Assert.False(Shown("Voicemaker Panel"));
        Assert.Equal(1, posts);

        GuiPanelManager.Instance.OpenPanel("MusicSelectPanel");
        GameHost.Frames(30);
        Assert.True(Shown("MusicSelectPanel"));
        Assert.False(Shown("PelviVelPanel"));

        GuiPanelManager.Instance.BackToPreviousPanel();
        GameHost.Frames(30);
        Assert.True(Shown("PelviVelPanel"));
        Assert.False(Shown("MusicSelectPanel"));
        Assert.Equal(2, posts);

        GuiPanelManager.Instance.onBackToPer();
        GameHost.Frames(30);
        Assert.True(Shown("Voicemaker Panel"));
        CleanUp(scene);
    }

    [Fact]
    public void GenericPopupShowsItsTextsAndItsButtonRunsTheActionAndCloses()
    {
        GameObject[] scene = MenuScene();
        int okays = 0;
        GuiPanelManager.Instance.OpenPopup("GenericPopup", GenericMessageData.SimpleOkay("HEADER", "the message", () => okays++));
        GameHost.Frames(30);
        var popup = (GenericMessagePopup)GuiPanelManager.Instance.GetTopPopup();
        Assert.True(popup.gameObject.activeInHierarchy);
        Assert.Equal("HEADER", popup.headerText.text);
        Assert.Equal("the message", popup.messageText.text);
        Assert.False(popup.yesButton.gameObject.activeSelf);

        popup.okayButton.onClick.Invoke();
        GameHost.Frames(30);
        Assert.Equal(1, okays);
        Assert.False(popup.gameObject.activeInHierarchy);

        GuiPanelManager.Instance.OpenPopup("GenericPopup", GenericMessageData.SureToQuit());
        GameHost.Frames(30);
        Assert.False(Application.QuitRequested);
        popup.yesButton.onClick.Invoke();
        Assert.True(Application.QuitRequested);
        CleanUp(scene);
    }

    [Fact]
    public void WaitPopupShowsUntilTheLastWaitEnds()
    {
        GameObject[] scene = MenuScene();
        WaitPopup.StartWait();
        WaitPopup.StartWait();
        GameHost.Frames(30);
        GuiPanel wait = GuiPanelManager.Instance.GetLoadedPopupWithId("WaitPopup").panel;
        Assert.True(wait.gameObject.activeInHierarchy);
        WaitPopup.EndWait();
        GameHost.Frames(30);
        Assert.True(wait.gameObject.activeInHierarchy);
        WaitPopup.EndWait();
        GameHost.Frames(30);
        Assert.False(wait.gameObject.activeInHierarchy);
        Assert.Null(GuiPanelManager.Instance.GetTopPopup());
        CleanUp(scene);
    }
}
