using System;
using Client.UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The daily challenge: the menu's challenge button opens "Daily Challenge Controller Panel"; a difficulty (Medium and Hard
// once the save unlocks them), Play starts the Ingame scene with the day's challenge, and after the run the menu scene
// opens on the panel again, the run's percent kept in the save.
public class DailyChallengeTests : IDisposable
{
    const string PanelPath = "MainMenuGuiManager/Daily Challenge Controller Panel(Clone)/";

    public DailyChallengeTests()
    {
        GameHost.Boot();
    }

    public void Dispose()
    {
        Engine.LoadSceneNow(6);
    }

    static DailyChallengeControllerPanel OpenPanel()
    {
        GameHost.Menu.PlayDailyChallenge(); // the challenge button's call (the button shows once the tutorial is done)
        GameHost.Frames(30);
        var panel = UnityEngine.Object.FindObjectOfType<DailyChallengeControllerPanel>();
        Assert.True(panel != null && panel.isActiveAndEnabled);
        return panel;
    }

    [Fact]
    public void EasyRunFromThePanelKeepsItsPercentAndComesBackToThePanel()
    {
        DailyChallengeControllerPanel panel = OpenPanel();
        GameHost.Click(PanelPath + "Root/Difficulties/Easy");
        Assert.Equal(DailyChallengeDifficulty.Easy, SaveManager.Instance.GetDailyChallengeDifficulty());
        Assert.True(panel.playButton.interactable);
        GameHost.Click(PanelPath + "Root/playButton");

        GameController game = null;
        Assert.True(GameHost.Until(() => (game = GameController.Instance) != null && game.state == GameState.BallAppeared, 900));
        Assert.Equal(DateTime.Now.Date, game.dailyChallengeData.date);
        Assert.Equal(DailyChallengeDifficulty.Easy, game.dailyChallengeData.difficulty);
        Assert.Equal(panel.numberOfTiles, game.dailyChallengeData.numberOfTiles);
        Input.Press(KeyCode.Space);
        GameHost.Frames(1);
        Assert.Equal(GameState.Playing, game.state);
        Assert.True(GameHost.Until(() => game.state != GameState.Playing, 3000));
        Assert.Equal(GameState.FinishedFailed, game.state);
        int percent = Mathf.RoundToInt(game.PlayStats.progress * 100f);
        Assert.InRange(percent, 1, 99);
        Assert.Equal(percent, SaveManager.Instance.GetDailyChallengePercentage());

        PVEResultPanel result = null;
        Assert.True(GameHost.Until(() => (result = UnityEngine.Object.FindObjectOfType<PVEResultPanel>()) != null && result.uiBody.activeInHierarchy, 300));
        Assert.Equal(percent + "%", result.processText.text);
        result.returnButton.onClick.Invoke();
        Assert.True(GameHost.Until(() => SceneManager.GetActiveScene().buildIndex == 1
            && (panel = UnityEngine.Object.FindObjectOfType<DailyChallengeControllerPanel>()) != null && panel.isActiveAndEnabled, 900));
        Assert.Equal(percent + "%", panel.percentText.text);
        Assert.Equal("1", panel.triesText.text);

        GameHost.Click(PanelPath + "Root/BackButton");
        Assert.True(GameHost.Menu.isActiveAndEnabled);
        Assert.Equal(percent + "%", GameHost.Menu.dailyChallengePercentText.text);
    }

    [Fact]
    public void MediumIsRefusedWhileLockedThenUnlockedByThreeEasyDaysWithItsNotification()
    {
        GameHost.NewPlayer();
        DailyChallengeControllerPanel panel = OpenPanel();
        Assert.True(panel.mediumLocked.activeSelf);
        Assert.False(panel.playButton.interactable); // a new day: no difficulty chosen yet
        GameHost.Click(PanelPath + "Root/Difficulties/Medium");
        Assert.Equal(DailyChallengeDifficulty.Unselected, SaveManager.Instance.GetDailyChallengeDifficulty());
        Assert.Equal("Clear an easy challenge to unlock normal challenges.", GameHost.Text("UIRoot/eTop/DlgTips/Center/LabelTips"));
        GameHost.Click(PanelPath + "Root/BackButton");

        // Easy cleared on days the save has not counted yet, as the end of a run records it, until the config's count
        int needed = ConfigDatabase.Instance.dailyNumberOfCompletionNeededToUnlockNextDifficulty.noOfEasy;
        for (int day = 1; day <= needed; day++)
        {
            Assert.False(SaveManager.Instance.IsDailyChallengeDifficultyUnlocked(DailyChallengeDifficulty.Medium));
            SaveManager.Instance.ClearDailyChallengeProgress();
            SaveManager.Instance.BallKilledOnDaily(DailyChallengeDifficulty.Easy, new Position(200, 0, 0), 100);
            SaveManager.Instance.BallKilledOnDaily(DailyChallengeDifficulty.Easy, new Position(201, 0, 0), 100); // the same day counts once
        }
        Assert.True(SaveManager.Instance.IsDailyChallengeDifficultyUnlocked(DailyChallengeDifficulty.Medium));
        Assert.False(SaveManager.Instance.IsDailyChallengeDifficultyUnlocked(DailyChallengeDifficulty.Hard));

        panel = OpenPanel();
        Assert.False(panel.mediumLocked.activeSelf);
        Assert.True(panel.mediumNew.activeSelf);
        Assert.True(panel.hardLocked.activeSelf);
        GameHost.Click(PanelPath + "Root/Difficulties/Medium");
        Assert.Equal(DailyChallengeDifficulty.Medium, SaveManager.Instance.GetDailyChallengeDifficulty());
        Assert.True(panel.difficultyIndicator.transform.Find("Medium").gameObject.activeSelf);
        GameHost.Click(PanelPath + "Root/BackButton");

        // the menu's first opening on a later day raises the unlock dialog, once
        Assert.False(DlgUnlockChallenge.singleton.IsVisible());
        SaveManager.Instance.RegisterGameLaunch(DateTime.Now.AddDays(-1).ToBinary());
        GameHost.Menu.InitDailyChallengeStuff();
        Assert.True(DlgUnlockChallenge.singleton.IsVisible());
        Assert.Equal("Clear an easy challenge to unlock normal challenges.", DlgUnlockChallenge.singleton.uiBehaviour.m_ContentText.GetText());
        Assert.False(SaveManager.Instance.GetDailyChallengeUnlockedNotificationIsNeededToShow(DailyChallengeDifficulty.Medium));
    }
}
