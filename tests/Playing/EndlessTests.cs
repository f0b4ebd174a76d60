using System;
using System.Collections;
using System.Linq;
using UnityEngine;
using Xunit;

// The endless run (the main menu's endless button: Ingame with the endless data, segments added ahead of the ball from
// the shipped endless files) and the daily challenge (Ingame with the day's data: a level of segments chosen by its seed).
public class EndlessTests : IDisposable
{
    public EndlessTests()
    {
        GameHost.Boot();
    }

    public void Dispose()
    {
        Engine.LoadSceneNow(6);
    }

    static GameController Game { get { return GameController.Instance; } }

    static void WaitForBall()
    {
        Assert.True(GameHost.Until(() => Game != null && Game.state == GameState.BallAppeared, 900));
    }

    [Fact]
    public void EndlessRunFromTheMenuGrowsFromTheShippedSegmentsUntilTheBallDies()
    {
        var menu = UnityEngine.Object.FindObjectOfType<MainMenuControllerPanel>();
        menu.DEBUG_Endless.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
        WaitForBall();
        Assert.True(Game.IsEndless);
        Assert.NotNull(Game.endlessController);
        Input.Press(KeyCode.Space);
        GameHost.Frames(1);
        Assert.Equal(GameState.Playing, Game.state);

        Assert.True(GameHost.Until(() => Game.state != GameState.Playing, 3000));
        Assert.Equal(GameState.FinishedFailed, Game.state);
        LevelData level = Game.levelController.level.LevelData;
        int index = Game.ballController.ball.GetPosition().index;
        Assert.True(index > 10, "died at " + index); // past the warm-up, on tiles of the segments
        Assert.Contains(level.tiles.Data.Values, t => t.type == TileType.Spike && t.position.index > 5);
        GameHost.Frames(60);
        Assert.False(UnityEngine.Object.FindObjectOfType<ALLETOR.GuiManager.GuiPanelManager>().GetLoadedPanelWithId("PVEResultPanel").panel.gameObject.activeSelf); // no result body for an endless run: the panel hides itself
    }

    static string[] StartDaily(DateTime date, int tiles)
    {
        Common.Singleton<Client.GameMain.GameManager>.singleton.CurrentGameMode = EGameMode.eGameMode_PVE;
        var daily = new DailyChallengeData(date, null, tiles, 3, DailyChallengeDifficulty.Easy);
        SceneLoader.LoadLevel(2, true, new Hashtable { { GameController.DailyChallengeData, daily } });
        WaitForBall();
        Assert.True(Game.IsDailyChallenge);
        return Game.levelController.level.LevelData.tiles.Data.Values.OrderBy(t => t.position.index).ThenBy(t => t.position.height)
            .Select(t => t.position + " " + t.type).ToArray();
    }

    [Fact]
    public void DailyChallengeOfADateIsTheSameLevelEachTimeAndEndsPastItsLength()
    {
        var day = new DateTime(2024, 3, 7, 15, 0, 0);
        string[] first = StartDaily(day, 40);
        Assert.Contains(first, t => t.EndsWith(" End"));
        LevelData level = Game.levelController.level.LevelData;
        Position end = level.tiles.Data.Values.Single(t => t.type == TileType.End).position;
        Assert.True(end.index >= 40 && end.index == level.tiles.GetRightMost().index);

        Assert.Equal(first, StartDaily(day.Date.AddHours(2), 40));
    }
}
