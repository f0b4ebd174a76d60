using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The voice maker: the menu's voice maker button opens "Voicemaker Panel"; a voice type recorded there is saved as
// Voice/<type>.wav under the data folder and played in a stage in place of the default sound.
public class VoiceMakerTests : IDisposable
{
    public VoiceMakerTests()
    {
        GameHost.Boot();
    }

    public void Dispose()
    {
        Engine.LoadSceneNow(6);
    }

    [Fact]
    public void RecordedDeathVoiceIsSavedAndPlaysInPlaceOfTheDefaultDeathSound()
    {
        const string panel = "MainMenuGuiManager/Voicemaker Panel(Clone)/Root/";
        GameHost.Click("MainMenuGuiManager/Main Menu Controller Panel(Clone)/Root/Buttons/VoiceMakerButton");
        GameHost.Click(panel + "Categories/BallKilled");
        Assert.Equal("DEATH", GameHost.Text(panel + "CategoryNameText"));
        GameHost.Click(panel + "RecordButton");
        GameHost.Wait(3);
        string wav = Path.Combine(Application.persistentDataPath, "Voice", "BallKilled.wav");
        Assert.Equal(44 + 4 * 48000 * 2, new FileInfo(wav).Length); // 16-bit mono, the 4 seconds kept of a voice other than a jump
        Assert.Contains(VoiceType.BallKilled, SaveManager.Instance.ExistsVoiceMakers);
        GameHost.Click(panel + "BackButton");

        GameHost.Menu.DEBUG_Endless.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
        Assert.True(GameHost.Until(() => GameController.Instance != null && GameController.Instance.state == GameState.BallAppeared, 900));
        Input.Press(KeyCode.Space);
        Assert.True(GameHost.Until(() => GameController.Instance.state == GameState.FinishedFailed, 3000));
        GameHost.Frames(5);
        AudioSource[] sources = UnityEngine.Object.FindObjectsOfType<AudioSource>();
        AudioSource voice = Assert.Single(sources, s => s.name == "BallKilled");
        Assert.True(voice.isPlaying);
        Assert.Equal("BallKilled", voice.clip.name);
        Assert.DoesNotContain(sources, s => s.name == "Game_Die");
    }
}
