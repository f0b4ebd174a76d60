using System;
using System.Collections;
using UnityEngine;
using Xunit;

// Playing a stage of the first pack: the game starts the Ingame scene from the main menu as the world map does
// (PVE mode, SceneLoader.LoadLevel with the stage data), then the ball is driven by beats and the space key.
public class StageTests : IDisposable
{
    public StageTests() { GameHost.Boot(); }

    public void Dispose()
    {
        Engine.LoadSceneNow(6); // an empty scene: the stage's objects go
    }

    static GameController StartStage(string level, int pack, int number)
    {
        Common.Singleton<Client.GameMain.GameManager>.singleton.CurrentGameMode = EGameMode.eGameMode_PVE;
        var data = new Hashtable { { GameController.StageData, new StageData(level, pack, number) } };
        SceneLoader.LoadLevel(2, true, data);
        GameHost.Until(() => GameController.Instance != null && GameController.Instance.state == GameState.BallAppeared, 300);
        return GameController.Instance;
    }

    static Ball Ball { get { return GameController.Instance.ballController.ball; } }

    /// <summary>Waits for the ball to land on this tile, then taps (space) at once.</summary>
    static void JumpFrom(int index)
    {
        Assert.True(GameHost.Until(() => Ball.GetPosition().index == index));
        Input.Press(KeyCode.Space);
        GameHost.Frames(3);
    }

    static GameController StartPlaying(int number = 1)
    {
        GameController game = StartStage("level_1_1", 0, number);
        Assert.Equal(GameState.BallAppeared, game.state); // the start machine's intro dropped the ball
        Input.Press(KeyCode.Space);
        GameHost.Frames(1);
        Assert.Equal(GameState.Playing, game.state);
        return game;
    }

    // level_1_1: start, a coin on 3, a checkpoint on 4, a spike on 6, a coin on 8, a gap on 9, the end on 12.
    [Fact]
    public void StageFinishedByTheRightInputs()
    {
        int coins = SaveManager.Instance.coins;
        GameController game = StartPlaying(2); // a stage whose coins no other run collected (the save keeps them per stage)
        JumpFrom(5);
        JumpFrom(8);
        Assert.True(GameHost.Until(() => game.state != GameState.Playing));
        Assert.Equal(GameState.FinishedSuccess, game.state);
        Assert.Equal(12, Ball.GetPosition().index);
        Assert.Equal(1, game.CurCheckpoint);
        GameHost.Frames(30);
        var result = UnityEngine.Object.FindObjectOfType<PVEResultPanel>();
        Assert.True(result.isActiveAndEnabled);
        Assert.Equal("2", result.coinsText.text);
        Assert.Equal(coins + 2, SaveManager.Instance.coins);
        Assert.Equal(1f, SaveManager.Instance.GetLevelProgress(0, 2).percent);
    }

    /// <summary>A new player (1000 coins) finishes level_1_1 with its 2 coins (as a stage whose coins no other run took): the result panel.</summary>
    static PVEResultPanel FinishWithBothCoins(int number)
    {
        SaveManager.Instance.ResetNotSavedCoin(); // what a stage before left unreported was another player's (the run keeps one save)
        GameHost.NewPlayer();
        GameController game = StartPlaying(number);
        JumpFrom(5);
        JumpFrom(8);
        Assert.True(GameHost.Until(() => game.state == GameState.FinishedSuccess));
        GameHost.Frames(30);
        var result = UnityEngine.Object.FindObjectOfType<PVEResultPanel>();
        Assert.Equal("2", result.coinsText.text);
        return result;
    }

    /// <summary>The result panel's return (it reports the stage's coins), then the world map's back: the menu's coins.</summary>
    static string ReturnToTheMenu(PVEResultPanel result)
    {
        result.returnButton.onClick.Invoke();
        Assert.True(GameHost.Until(() => GameHost.Find("MainMenuGuiManager/WorldMapPanel(Clone)/Root/BackButton") != null, 900));
        GameHost.Wait(1);
        GameHost.Click("MainMenuGuiManager/WorldMapPanel(Clone)/Root/BackButton");
        Assert.True(GameHost.Until(() => GameHost.Menu != null));
        GameHost.Wait(1);
        return GameHost.Text("MainMenuGuiManager/Main Menu Controller Panel(Clone)/Root/TopBar/Currency/CoinsText");
    }

    /// <summary>The server's count, as a new login brings it.</summary>
    static uint ServerCoins()
    {
        GameNetManager.singleton.DisConnect();
        GameNetManager.singleton.ConnectToServer(false);
        Assert.True(GameHost.Until(() => GameNetManager.singleton.IsLogin));
        return AccountDataManager.singleton.coinsFromServer;
    }

    [Fact]
    public void AStagesCoinsAreCountedOnceInTheMenuAfterReturning()
    {
        PVEResultPanel result = FinishWithBothCoins(3);
        Assert.Equal("1002", ReturnToTheMenu(result));
        Assert.Equal(1002u, ServerCoins());
        Assert.Equal(1002, SaveManager.Instance.coins);
    }

    [Fact]
    public void ALoginBeforeTheStagesCoinsAreReportedKeepsThemAndCountsThemOnce()
    {
        PVEResultPanel result = FinishWithBothCoins(4);
        Assert.Equal(1000u, ServerCoins()); // not reported yet
        Assert.Equal(1002, SaveManager.Instance.coins);
        SaveManager.Instance.SaveToServer(); // an upload meanwhile (every grant uploads the save)
        Assert.Equal("1002", ReturnToTheMenu(result));
        Assert.Equal(1002u, ServerCoins());
    }

    [Fact]
    public void TapOutsideTheBeatWindowIsNoJump()
    {
        GameController game = StartPlaying();
        Assert.True(GameHost.Until(() => Ball.GetPosition().index == 5));
        GameHost.Frames(5); // half a beat late: the ball steps on
        Input.Press(KeyCode.Space);
        Assert.True(GameHost.Until(() => game.state != GameState.Playing));
        Assert.Equal(GameState.FinishedFailed, game.state);
        Assert.Equal(6, Ball.GetPosition().index);
    }

    [Fact]
    public void DeathAtASpikeOffersTheReviveAtTheTablesPrice()
    {
        GameHost.NewPlayer(); // 50 diamonds
        GameController game = StartPlaying();
        Assert.True(GameHost.Until(() => game.state != GameState.Playing));
        Assert.Equal(GameState.FinishedFailed, game.state);
        Assert.Equal(6, Ball.GetPosition().index);
        GameHost.Frames(30);
        var revive = UnityEngine.Object.FindObjectOfType<PVERevivePanel>();
        Assert.True(revive.isActiveAndEnabled);
        string[] cost = Game.DataPve_revivepriceManager.Instance.GetDataByID(1).ReviveCost.Split(';')[0].Split('_'); // the first checkpoint's price
        Assert.Equal(cost[1], revive.costText.text);
        int diamonds = SaveManager.Instance.diamonds;
        revive.reviveButton.onClick.Invoke();
        GameHost.Frames(30);
        Assert.Equal(diamonds - int.Parse(cost[1]), SaveManager.Instance.diamonds);
        Assert.Equal(GameState.BallAppeared, game.state);
        Assert.Equal(4, Ball.GetPosition().index); // back on the checkpoint
    }

    [Fact]
    public void FallIntoAGapEndsTheRun()
    {
        GameController game = StartPlaying();
        JumpFrom(5);
        Assert.True(GameHost.Until(() => game.state != GameState.Playing));
        Assert.Equal(GameState.FinishedFailed, game.state);
        Assert.Equal(9, Ball.GetPosition().index);
    }
}
