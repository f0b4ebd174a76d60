using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Client.GameMain;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Xunit;

// The start from the splash to the main menu, and the menu's buttons, as the Player runs them (game server in-process).
public class MainMenuTests
{
    const string Panel = "MainMenuGuiManager/Main Menu Controller Panel(Clone)/";
    const string Map = "MainMenuGuiManager/WorldMapPanel(Clone)/";
    static GameServer server;

    static int FreePort()
    {
        var l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        int port = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        return port;
    }

    static MainMenuControllerPanel MenuPanel()
    {
        return UnityEngine.Object.FindObjectOfType<MainMenuControllerPanel>();
    }

    static void FramesUntil(Func<bool> done, int max = 600)
    {
        for (int i = 0; i < max && !done(); i++) Engine.Step();
    }

    /// <summary>The game started once from scene 0 (as the Player does), then back on the main menu for each test.</summary>
    static void ToMainMenu()
    {
        if (server == null)
        {
            GameHost.UseFreshDataFolder();
            string http = "http://127.0.0.1:" + FreePort();
            Environment.SetEnvironmentVariable("GAME_HTTP", http);
            server = GameServer.Start(0, http);
            Environment.SetEnvironmentVariable("GAME_SERVER", "127.0.0.1:" + server.Port);
            BuildScenes.Register();
            Engine.LoadSceneNow(0);
        }
        else if (SceneManager.GetActiveScene().buildIndex != 1 || MenuPanel() == null) SceneLoader.LoadLevel(1);
        FramesUntil(() => SceneManager.GetActiveScene().buildIndex == 1 && MenuPanel() != null && AccountDataManager.singleton.initialiazed);
        GameHost.Frames(60);
    }

    static GameObject Find(string path)
    {
        string[] parts = path.Split(new[] { '/' }, 2);
        return Engine.Roots.Where(r => r.name == parts[0]).Select(r => r.transform.Find(parts[1])).FirstOrDefault(t => t != null)?.gameObject;
    }

    static void Click(string path)
    {
        GameObject go = Find(path);
        Assert.True(go != null && go.activeInHierarchy, path);
        ExecuteEvents.ExecuteHierarchy(go, new PointerEventData(EventSystem.current) { pointerPress = go }, ExecuteEvents.pointerClickHandler);
        GameHost.Frames(30);
    }

    [Fact]
    public void StartUp_GoesFromSplashToTheMainMenuInGameMain_WithTheSelectedCharacter()
    {
        ToMainMenu();
        Assert.Equal(Client.Common.EnumGameState.eGameState_GameMain, GameStateManager.singleton.EGameState);
        Assert.True(MenuPanel().gameObject.activeInHierarchy);
        Assert.NotNull(MenuPanel().selectedCharacterPosition.GetComponentInChildren<Ball>());
    }

    [Fact]
    public void MainMenu_ShowsTheServersCoinsAndTheLoginName()
    {
        ToMainMenu();
        Assert.StartsWith("Player", AccountDataManager.singleton.playerName);
        Assert.Equal(AccountDataManager.singleton.playerName, Find(Panel + "Root/TopBar/PlayerSummary/NameText").GetComponent<UnityEngine.UI.Text>().text);
        Assert.Equal(AccountDataManager.singleton.coinsFromServer.ToString(), Find(Panel + "Root/TopBar/Currency/CoinsText").GetComponent<UnityEngine.UI.Text>().text);
    }

    [Fact]
    public void AdventureButton_OpensTheWorldMap_AndBackReturnsToTheMenu()
    {
        ToMainMenu();
        Click(Panel + "Root/Buttons/AdventureButton");
        Assert.True(Find(Map + "WorldMap/Platforms/Platform 0").activeInHierarchy);
        Assert.False(MenuPanel() != null && MenuPanel().gameObject.activeInHierarchy);
        Click(Map + "Root/BackButton");
        Assert.True(MenuPanel().gameObject.activeInHierarchy);
    }

    [Theory]
    [InlineData("Root/TopBar/Currency/CoinsButton", "UIRoot/eNormal/DlgShop")]
    [InlineData("Root/Buttons/OptionObj", "UIRoot/eNormal/DlgOptions")]
    [InlineData("Root/TopBar/AccountButton", "UIRoot/eNormal/DlgAccount")]
    public void MenuButtons_OpenTheirDialogs(string button, string dialog)
    {
        ToMainMenu();
        Click(Panel + button);
        Assert.True(Find(dialog)?.activeInHierarchy == true, dialog);
    }

    [Fact]
    public void ChoosingALevelOnTheWorldMap_AndPlay_LoadsTheIngameScene()
    {
        ToMainMenu();
        Click(Panel + "Root/Buttons/AdventureButton");
        Find(Map + "WorldMap/Platforms/Platform 0").SendMessage("OnMouseUpAsButton");
        GameHost.Frames(2);
        Assert.True(Find(Map + "WorldMap/Platforms/Platform 0").GetComponent<PlatformCoin>().selected);
        Click(Map + "Root/PlayButton");
        FramesUntil(() => SceneManager.GetActiveScene().buildIndex == 2, 300);
        Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal(EGameMode.eGameMode_PVE, GameManager.singleton.CurrentGameMode);
    }

    [Fact]
    public void ArenaButton_WhileTheArenaIsLocked_ShowsATip_AndStaysOnTheMenu()
    {
        ToMainMenu();
        Click(Panel + "Root/Buttons/ArenaLockedGo");
        Assert.True(Find("UIRoot/eTop/DlgTips").activeInHierarchy);
        Assert.True(MenuPanel().gameObject.activeInHierarchy);
        Assert.Null(UnityEngine.Object.FindObjectOfType<PelviVelPanel>());
    }
}
