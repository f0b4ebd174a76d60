using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

public class AudioTests
{
    [Fact]
    public void StageMusicSwitchesToTheCutOfTheBeatOnAndroid()
    {
        GameHost.UseFreshDataFolder();
        PlatformTypes? platform = PlatformChecker.PlatformType;
        PlatformChecker.PlatformType = PlatformTypes.AndroidRelease;
        var beats = new GameObject("Beats").AddComponent<BeatController>();
        var audio = Object.Instantiate(Resources.Load<AudioEvents>("Audio Events"));
        try
        {
            GameHost.Frames(2);
            audio.player.Initialize(1, NativeAudioType.Music);
            audio.player.Load(MusicType.Laboratory001, true);
            Assert.True(AndroidNativeAudioPlayer.IsLoaded("Laboratory001_08.ogg", NativeAudioType.Music));
            audio.player.Play(MusicType.Laboratory001, 0);
            var music = (HashSet<NativeMusicSource>)typeof(NativeSourceManager)
                .GetField("musicSourceList", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(audio.player);
            NativeMusicSource source = Assert.Single(music);

            beats.Play(0);
            int beat = 0;
            while (beat < 1) { GameHost.Frames(1); beat = beats.Timeline.GetBeatIndex(beats.CurrentTime); }
            Assert.Equal(1, source.actualMusicCut.beat);   // beat 1 starts the first cut
            Assert.True(source.IsPlaying());
            while (beat < 9) { GameHost.Frames(1); beat = beats.Timeline.GetBeatIndex(beats.CurrentTime); }
            Assert.Equal(2, source.actualMusicCut.beat);   // every 8 beats the next cut
            while (beat < 65) { GameHost.Frames(1); beat = beats.Timeline.GetBeatIndex(beats.CurrentTime); }
            Assert.Equal("Laboratory001_01.ogg", source.actualMusicCut.id); // after the 8th cut it starts over
        }
        finally
        {
            PlatformChecker.PlatformType = platform;
            Object.DestroyImmediate(audio.gameObject);
            Object.DestroyImmediate(beats.gameObject);
        }
    }

    [Fact]
    public void UiSoundsPlayAtTheOptionsVolume()
    {
        GameHost.UseFreshDataFolder();
        AudioSource source = AudioManager.singleton.GetComponent<AudioSource>();
        AudioManager.singleton.PlayPositive();
        Assert.Equal("Positive", source.clip.name);
        Assert.Equal(1f, source.volume);
        SaveManager.Instance.MasterVolume = 0f;   // sound off in the options
        AudioManager.singleton.PlayNegative();
        Assert.Equal(0f, source.volume);
        SaveManager.Instance.MasterVolume = 1f;
    }
}
