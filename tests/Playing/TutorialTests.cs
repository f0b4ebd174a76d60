using System;
using System.Collections;
using UnityEngine;
using Xunit;

// The first-play tutorial: the world map's first platform starts the Ingame scene with the tutorial data of the first
// level of the first pack; its four sections (a perfect jump, lanes, coins, the finish) each end at a checkpoint or the end.
public class TutorialTests : IDisposable
{
    public TutorialTests()
    {
        GameHost.Boot();
    }

    public void Dispose()
    {
        Engine.LoadSceneNow(6);
    }

    static GameController Game { get { return GameController.Instance; } }

    static TutorialPopup OpenPopup(string text)
    {
        TutorialPopup popup = null;
        GameHost.Until(() => (popup = UnityEngine.Object.FindObjectOfType<TutorialPopup>()) != null && popup.isActiveAndEnabled && popup.tutorialText.text == text, 900);
        Assert.Equal(text, popup?.tutorialText.text);
        return popup;
    }

    /// <summary>Starts the tutorial as the world map's first platform does.</summary>
    static void StartTutorial()
    {
        Common.Singleton<Client.GameMain.GameManager>.singleton.CurrentGameMode = EGameMode.eGameMode_PVE;
        var data = new Hashtable { { GameController.TutorialData, new TutorialData { levelResource = PrefabDatabase.Instance.levelPacks[0].levelResources[0] } } };
        SceneLoader.LoadLevel(2, true, data);
    }

    /// <summary>Confirms the section's popup, waits for the input to come back and taps to start.</summary>
    static void PlaySection(string objective)
    {
        TutorialPopup popup = OpenPopup(objective);
        popup.okButton.onClick.Invoke();
        GameHost.Frames(20);
        Input.Press(KeyCode.Space);
        GameHost.Frames(1);
        Assert.Equal(GameState.Playing, Game.state);
    }

    /// <summary>Taps on the beat at which the ball is on this tile: it jumps over the next one.</summary>
    static void JumpFrom(int index)
    {
        BallController balls = Game.ballController;
        Assert.True(GameHost.Until(() => balls.ball.GetPosition().index == index - 1
            && Game.beatController.CurrentTime + Time.deltaTime * 1.5f >= balls.BeatTime + balls.BeatLength, 900)); // the next frame is the nearest to the beat
        Input.Press(KeyCode.Space);
        GameHost.Frames(3);
    }

    static void SectionEnds(GameState state)
    {
        Assert.True(GameHost.Until(() => Game.state != GameState.Playing, 900));
        Assert.Equal(state, Game.state);
    }

    // tutorial: a spike on 4, checkpoint 6; a gap on 9, checkpoint 11; coins on 12 and 13, checkpoint 15; a spike on 17, the end on 20.
    [Fact]
    public void TutorialPlayedThroughCompletesAndUnlocksTheFirstStage()
    {
        StartTutorial();
        PlaySection("MAKE 1 PERFECT JUMPS");
        JumpFrom(3);
        SectionEnds(GameState.FinishedSuccess);
        Assert.Equal(1, Game.tutorialController.numberOfPerfectJumps);
        Assert.Equal(1, SaveManager.Instance.GetTutorialSection());

        PlaySection("CHANGE LANES");
        Assert.Equal(6, Game.ballController.ball.GetPosition().index); // restarted on the section's checkpoint
        JumpFrom(8);
        SectionEnds(GameState.FinishedSuccess);

        PlaySection("COLLECT THE COINS");
        SectionEnds(GameState.FinishedSuccess);
        Assert.Equal(3, SaveManager.Instance.GetTutorialSection());

        PlaySection("REACH THE FINISH");
        JumpFrom(16);
        SectionEnds(GameState.FinishedSuccess);
        Assert.Equal(20, Game.ballController.ball.GetPosition().index);
        Assert.True(SaveManager.Instance.IsLevelUnlcokked(0, 1)); // the tutorial's stage is finished

        TutorialCompletePopup complete = null;
        Assert.True(GameHost.Until(() => (complete = UnityEngine.Object.FindObjectOfType<TutorialCompletePopup>()) != null && complete.uiBody.activeInHierarchy, 900));
        complete.confirmButton.onClick.Invoke();
        Assert.True(SaveManager.Instance.IsTutorialCompleted());
        Assert.True(GameHost.Until(() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex == 1, 900));
    }

    [Fact]
    public void FallInALaterSectionOffersARetryFromItsCheckpoint()
    {
        StartTutorial();
        PlaySection("MAKE 1 PERFECT JUMPS");
        JumpFrom(3);
        SectionEnds(GameState.FinishedSuccess);
        PlaySection("CHANGE LANES");
        SectionEnds(GameState.FinishedFailed); // no jump: into the gap on 9
        Assert.Equal(9, Game.ballController.ball.GetPosition().index);

        TutorialPopup popup = OpenPopup("TRY AGAIN");
        Assert.True(popup.failed.activeSelf);
        Assert.True(popup.cancelButton.gameObject.activeSelf); // give up: back to the menu
        Assert.Equal(1, SaveManager.Instance.GetTutorialSection());
        popup.okButton.onClick.Invoke();

        PlaySection("CHANGE LANES");
        Assert.Equal(6, Game.ballController.ball.GetPosition().index);
        Assert.False(SaveManager.Instance.IsLevelUnlcokked(0, 1));
    }
}
