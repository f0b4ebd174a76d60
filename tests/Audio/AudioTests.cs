using System.Collections.Generic;
using System.IO;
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

    [Fact]
    public void RecordedVoiceIsWrittenAsA16BitWavOfAtMostTheAskedSeconds()
    {
        string data = GameHost.UseFreshDataFolder();
        AudioClip clip = Microphone.Start(null, false, 3, 48000);
        string folder = Path.Combine(data, "Voice");
        SavWav.Save("Jump001", clip, folder, 2);

        byte[] wav = File.ReadAllBytes(Path.Combine(folder, "Jump001.wav"));
        var r = new BinaryReader(new MemoryStream(wav));
        Assert.Equal("RIFF", new string(r.ReadChars(4)));
        Assert.Equal(wav.Length - 8, r.ReadInt32());
        Assert.Equal("WAVEfmt ", new string(r.ReadChars(8)));
        r.ReadInt32();
        Assert.Equal(1, r.ReadInt16());          // PCM
        Assert.Equal(1, r.ReadInt16());          // mono
        Assert.Equal(48000, r.ReadInt32());
        r.ReadBytes(8);
        Assert.Equal("data", new string(r.ReadChars(4)));
        Assert.Equal(2 * 48000 * 2, r.ReadInt32()); // 2 s of 16-bit samples, not the 3 recorded
    }
}
