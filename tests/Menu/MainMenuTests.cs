using ALLETOR.GuiManager;
using Client.GameMain;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The start from the splash to the main menu, and the menu's buttons, as the Player runs them (game server in-process).
public class MainMenuTests
{
    const string Panel = "MainMenuGuiManager/Main Menu Controller Panel(Clone)/";
    const string Map = "MainMenuGuiManager/WorldMapPanel(Clone)/";

    [Fact]
    public void StartUp_GoesFromSplashToTheMainMenuInGameMain_WithTheSelectedCharacter()
    {
        GameHost.Boot();
        Assert.Equal(Client.Common.EnumGameState.eGameState_GameMain, GameStateManager.singleton.EGameState);
        Assert.True(GameHost.Menu.gameObject.activeInHierarchy);
        Assert.NotNull(GameHost.Menu.selectedCharacterPosition.GetComponentInChildren<Ball>());
        Assert.False(GameHost.Menu.DEBUG_Coin.activeSelf); // the debug controls only in a debug build
        Assert.False(GameHost.Menu.DEBUG_UnlockAllLevels.activeSelf);
    }

    [Fact]
    public void MainMenu_ShowsTheServersCoinsAndTheLoginName()
    {
        GameHost.NewPlayer(); // the coins as the server has them
        Assert.StartsWith("Player", AccountDataManager.singleton.playerName);
        Assert.Equal(AccountDataManager.singleton.playerName, GameHost.Text(Panel + "Root/TopBar/PlayerSummary/NameText"));
        Assert.Equal(AccountDataManager.singleton.coinsFromServer.ToString(), GameHost.Text(Panel + "Root/TopBar/Currency/CoinsText"));
    }

    [Fact]
    public void AdventureButton_OpensTheWorldMap_AndBackReturnsToTheMenu()
    {
        GameHost.Boot();
        GameHost.Click(Panel + "Root/Buttons/AdventureButton");
        Assert.True(GameHost.Find(Map + "WorldMap/Platforms/Platform 0").activeInHierarchy);
        Assert.False(GameHost.Menu != null && GameHost.Menu.gameObject.activeInHierarchy);
        GameHost.Click(Map + "Root/BackButton");
        Assert.True(GameHost.Menu.gameObject.activeInHierarchy);
    }

    [Theory]
    [InlineData("Root/TopBar/Currency/CoinsButton", "UIRoot/eNormal/DlgShop")]
    [InlineData("Root/Buttons/OptionObj", "UIRoot/eNormal/DlgOptions")]
    [InlineData("Root/TopBar/AccountButton", "UIRoot/eNormal/DlgAccount")]
    public void MenuButtons_OpenTheirDialogs(string button, string dialog)
    {
        GameHost.Boot();
        GameHost.Click(Panel + button);
        Assert.True(GameHost.Find(dialog)?.activeInHierarchy == true, dialog);
    }

    [Fact]
    public void ChoosingALevelOnTheWorldMap_AndPlay_LoadsTheIngameScene()
    {
        GameHost.Boot();
        GameHost.Click(Panel + "Root/Buttons/AdventureButton");
        GameHost.Find(Map + "WorldMap/Platforms/Platform 0").SendMessage("OnMouseUpAsButton");
        GameHost.Frames(2);
        Assert.True(GameHost.Find(Map + "WorldMap/Platforms/Platform 0").GetComponent<PlatformCoin>().selected);
        GameHost.Click(Map + "Root/PlayButton");
        GameHost.Until(() => SceneManager.GetActiveScene().buildIndex == 2, 300);
        Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal(EGameMode.eGameMode_PVE, GameManager.singleton.CurrentGameMode);
    }

    [Fact]
    public void ArenaButton_WhileTheArenaIsLocked_ShowsATip_AndStaysOnTheMenu()
    {
        GameHost.Boot();
        GameHost.Click(Panel + "Root/Buttons/ArenaLockedGo");
        Assert.True(GameHost.Find("UIRoot/eTop/DlgTips").activeInHierarchy);
        Assert.True(GameHost.Menu.gameObject.activeInHierarchy);
        Assert.Null(UnityEngine.Object.FindObjectOfType<PelviVelPanel>());
    }

    [Fact]
    public void OptionsReturn_AfterTheMenuPanelOpenedAgain_GoesBackToTheMenu()
    {
        GameHost.Boot();
        Assert.True(GameHost.Until(() => MailsDataManager.instance.initialiazed), "no mails"); // the mailbox opens once they came
        GameHost.Click(Panel + "Root/Buttons/MailsButton");
        GameHost.Click("UIRoot/eNormal/DlgMails/UIFrame/ReturnButton");
        Assert.True(GameHost.Menu != null && GameHost.Menu.gameObject.activeInHierarchy);
        GameHost.Click(Panel + "Root/Buttons/OptionObj"); // the second opening added its listener again: the options open twice
        Assert.True(GameHost.Find("UIRoot/eNormal/DlgOptions").activeInHierarchy);
        GameHost.Click("UIRoot/eNormal/DlgOptions/BottomLeft/ReturnButton");
        Assert.True(GameHost.Menu != null && GameHost.Menu.gameObject.activeInHierarchy);
        Assert.Null(UnityEngine.Object.FindObjectOfType<PelviVelPanel>());
    }

    [Fact]
    public void ALockedLevelOnTheWorldMap_ShowsTheLockedPopup_AndStaysLocked()
    {
        GameHost.NewPlayer(); // only the tutorial's stage is open
        GameHost.Click(Panel + "Root/Buttons/AdventureButton");
        PlatformCoin open = GameHost.Find(Map + "WorldMap/Platforms/Platform 0").GetComponent<PlatformCoin>();
        PlatformCoin locked = GameHost.Find(Map + "WorldMap/Platforms/Platform 1").GetComponent<PlatformCoin>();
        Assert.True(locked.locked);
        Assert.True(locked.lockObject.activeSelf);

        locked.SendMessage("OnMouseUpAsButton", null);
        GameHost.Frames(30);
        var popup = (GenericMessagePopup)GuiPanelManager.Instance.GetTopPopup();
        Assert.Equal("LEVEL LOCKED", popup.headerText.text);
        Assert.False(locked.selected);
        Assert.True(open.selected);
        popup.okayButton.onClick.Invoke();
        GameHost.Frames(30);
        Assert.Null(GuiPanelManager.Instance.GetTopPopup());

        locked.SendMessage("OnMouseUpAsButton", null); // asked again after the popup: still refused
        GameHost.Frames(30);
        Assert.NotNull(GuiPanelManager.Instance.GetTopPopup());
        Assert.False(locked.selected);
        Assert.False(SaveManager.Instance.IsLevelUnlcokked(locked.levelPackNumber, locked.levelNumber));
        ((GenericMessagePopup)GuiPanelManager.Instance.GetTopPopup()).okayButton.onClick.Invoke();
        GameHost.Frames(30);
    }

    [Fact]
    public void OptionsLanguageButton_ChangesTheLanguageAndTheShownTexts_AndBack()
    {
        const string Options = "UIRoot/eNormal/DlgOptions/Options/";
        const string Sound = Options + "BottomButtonContainer/MusicSound/StateButtonSound";
        GameHost.Boot();
        GameHost.Click(Panel + "Root/Buttons/OptionObj");
        Assert.Equal("English", GameHost.Text(Options + "TopButtomContainer/Language/StateButtonLanguage"));
        Assert.Equal("On", GameHost.Text(Sound));

        GameHost.Click(Options + "TopButtomContainer/Language/ButtonLanguage");
        Assert.Equal("简体中文", GameHost.Text(Options + "TopButtomContainer/Language/StateButtonLanguage"));
        Assert.Equal("开", GameHost.Text(Sound));
        Assert.Equal("zh-CHS", SaveManager.Instance.GetLanguageCode("en"));

        GameHost.Click(Options + "TopButtomContainer/Language/ButtonLanguage"); // the last language leads to the first
        Assert.Equal("English", GameHost.Text(Options + "TopButtomContainer/Language/StateButtonLanguage"));
        Assert.Equal("On", GameHost.Text(Sound));
    }
}
