/*
 * Manages playback objects for music, sound effects and voice lines, choosing per AudioDatabase
 * entry between a native Android path and Unity AudioSources. Each Play call gets a source wrapper
 * from a GetFreeELVIZOAudioSource overload. That overload first destroys idle wrappers of the same
 * kind and then creates a new one, so the three sets hold only active or just-created sources.
 * Sounds that are not 3D, and all voices, start from coroutines that share the
 * playingSoundInThisFrame flag. The same flag is held for a frame whenever a music cut plays, so
 * these starts are spread across frames. Volume changes arrive through a SaveManager event, and
 * app focus or pause callbacks pause and resume music.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using Utility;
using Utils;


public class NativeSourceManager : MonoBehaviour
{
    /// <summary>
    /// Forwarded to every Fade call in FadeIn, together with musicFadeTime.
    /// </summary>
    private int exchangeRate;

    /// <summary>
    /// True during the frame in which a sound, a voice or a music cut has just started;
    /// PlaySoundEnumerator and PlayVoiceEnumerator wait while it is set.
    /// </summary>
    private bool playingSoundInThisFrame;
    /// <summary>
    /// Set in Awake, cleared in OnDestroy, and looked up lazily by Instance when unassigned.
    /// </summary>
    private static NativeSourceManager instance;

    /// <summary>
    /// Wrappers of each kind. The matching GetFreeELVIZOAudioSource prunes idle entries and
    /// destroys their GameObjects, and the volume and mute loops walk these sets.
    /// </summary>
    private HashSet<NativeMusicSource> musicSourceList;
    private HashSet<NativeSoundSource> soundSourceList;
    private HashSet<NativeVoiceSource> voiceSourceList;

    /// <summary>
    /// Clips loaded by LoadWWW, keyed by voice type and used for voices that are not played
    /// natively; on non-Android platforms that is every voice.
    /// </summary>
    private Dictionary<VoiceType, AudioClip> voiceAudioDictionary;
    /// <summary>
    /// Static, so one list is shared by every manager; it records which native audio types were
    /// initialized and is recreated in Awake.
    /// </summary>
    private static LinkedList<NativeAudioType> initializedSystemList;

    /// <summary>
    /// Marked Serializable so Unity can show and store it in the inspector; it holds an AudioSource
    /// prefab, a file extension and a paused flag.
    /// </summary>
    [Serializable]
    public class AudioContainer
    {
        public Audio.Extension extersion;
        public AudioSource audioSourcePrefab;
        public bool paused;

        public AudioContainer(AudioSource audioSourcePrefab, Audio.Extension extersion)
        {
            this.extersion = extersion;
            this.audioSourcePrefab = audioSourcePrefab;
        }
    }

    /// <summary>
    /// Duration handed to Fade in FadeIn; hidden from the inspector, so only code sets it (default
    /// 1).
    /// </summary>
    [HideInInspector]
    public float musicFadeTime = 1f;

    /// <summary>
    /// ReferenceEquals tests for a real C# null instead of Unity's destroyed-object equality, so
    /// FindObjectOfType runs only when the field is unassigned. OnDestroy clears the field so a
    /// destroyed manager is not handed out.
    /// </summary>
    public static NativeSourceManager Instance
    {
        get
        {
            if (ReferenceEquals(instance, null)) instance = FindObjectOfType<NativeSourceManager>();
            return instance;
        }
    }

    /// <summary>
    /// Unloads native audio of all three kinds and empties the initialized list, so Initialize will
    /// run again for each type; OnApplicationQuit calls this.
    /// </summary>
    public void Release()
    {
        UnloadAll(NativeAudioType.Music);
        UnloadAll(NativeAudioType.Sound);
        UnloadAll(NativeAudioType.Voice);
        initializedSystemList.Clear();
    }

    /// <summary>
    /// Handler for SaveManager's volume event. Master refreshes all three sets, Music refreshes
    /// only music sources, and Sound refreshes both sound and voice sources because voices use the
    /// game sound volume. Sources that are not playing or are direct-muted keep their current
    /// volume.
    /// </summary>
    void OnChangeVolume(NativeAudioType type)
    {
        if (type == NativeAudioType.Music || type == NativeAudioType.Master)
        {
            foreach (var o in musicSourceList)
            {
                if (o.IsPlaying() && !o.IsDirectMute()) o.SetVolume(NativeAudioSource.GetGameMusicVolume());
            }
        }

        if (type == NativeAudioType.Sound || type == NativeAudioType.Master)
        {
            foreach (var o in soundSourceList)
            {
                if (o.IsPlaying() && !o.IsDirectMute()) o.SetVolume(NativeAudioSource.GetGameSoundVolume());
            }
            foreach (var o in voiceSourceList)
            {
                if (o.IsPlaying() && !o.IsDirectMute()) o.SetVolume(NativeAudioSource.GetGameSoundVolume());
            }
        }
    }

    /// <summary>
    /// Sets the global direct mute in NativeAudioSource, then zeroes or restores the volume of each
    /// playing source that is not itself direct-muted. Restoring uses the music volume for music
    /// and the sound volume for sounds and voices; sources started later are not touched here.
    /// </summary>
    public void MuteAllSoundAndMusic(bool mute = true)
    {
        NativeAudioSource.DirectMute(mute);
        foreach (var o in musicSourceList)
        {
            if (o.IsPlaying() && !o.IsDirectMute()) o.SetVolume(mute ? 0 : NativeAudioSource.GetGameMusicVolume());
        }

        foreach (var o in soundSourceList)
        {
            if (o.IsPlaying() && !o.IsDirectMute()) o.SetVolume(mute ? 0 : NativeAudioSource.GetGameSoundVolume());
        }
        foreach (var o in voiceSourceList)
        {
            if (o.IsPlaying() && !o.IsDirectMute()) o.SetVolume(mute ? 0 : NativeAudioSource.GetGameSoundVolume());
        }
    }

    /// <summary>
    /// Initializes a type's native backend at most once until it is unloaded. The type is recorded
    /// before the switch, so a type with no case here, such as Master, is recorded without any
    /// backend call.
    /// </summary>
    public void Initialize(int voiceNumber, NativeAudioType audioType)
    {
        if (!initializedSystemList.Contains(audioType))
        {
            initializedSystemList.AddLast(audioType);
            switch (audioType)
            {
                case NativeAudioType.Music:
                    NativeMusicSource.Initialize(voiceNumber);
                    break;
                case NativeAudioType.Sound:
                    NativeSoundSource.Initialize(voiceNumber, NativeAudioType.Sound);
                    break;
                case NativeAudioType.Voice:
                    NativeVoiceSource.Initialize(voiceNumber);
                    break;
            }
        }
    }

    /// <summary>
    /// Unloads the native backend for a type and drops it from the initialized list;
    /// LinkedList.Remove removes only the first match, so the empty loop repeats until no entry is
    /// left.
    /// </summary>
    public void UnloadAll(NativeAudioType audioType)
    {
        switch (audioType)
        {
            case NativeAudioType.Music:
                NativeMusicSource.UnloadAll();
                break;
            case NativeAudioType.Sound:
                NativeSoundSource.UnloadAll(NativeAudioType.Sound);
                break;
            case NativeAudioType.Voice:
                NativeVoiceSource.UnloadAll();
                break;
        }
        while (initializedSystemList.Remove(audioType))
        {
        }
    }

    /// <summary>
    /// Claims the singleton, subscribes to the volume and music cut events, then creates the
    /// collections; the static initialized list is reset here too.
    /// </summary>
    void Awake()
    {
        instance = this;
        SaveManager.Instance.onChangeVolumeEvent += OnChangeVolume;
        NativeMusicSource.onPlayMusicCutEvent += OnPlayMusicCut;

        initializedSystemList = new LinkedList<NativeAudioType>();
        musicSourceList = new HashSet<NativeMusicSource>();
        soundSourceList = new HashSet<NativeSoundSource>();
        voiceSourceList = new HashSet<NativeVoiceSource>();
        voiceAudioDictionary = new Dictionary<VoiceType, AudioClip>();
    }

    /// <summary>
    /// Set only when backgrounding actually paused playing music. Coming back then resumes only
    /// music that this class paused, and when both callbacks fire for one switch, the music is not
    /// paused or resumed twice.
    /// </summary>
    bool appWentBackground = false;

    void OnApplicationFocus(bool focusGained)
    {
        if (!focusGained)
        {
            if (!appWentBackground && IsPlayingMusic())
            {
                appWentBackground = true;
                PauseAllMusic();
            }
        }
        else
        {
            if (appWentBackground && IsPausedMusic())
            {
                appWentBackground = false;
                ResumeAllMusic();
            }
        }
    }

    /// <summary>
    /// Same logic as OnApplicationFocus for the pause callback; the shared flag lets whichever
    /// callback arrives first do the work.
    /// </summary>
    void OnApplicationPause(bool paused)
    {
        if (paused)
        {
            if (!appWentBackground && IsPlayingMusic())
            {
                appWentBackground = true;
                PauseAllMusic();
            }
        }
        else
        {
            if (appWentBackground && IsPausedMusic())
            {
                appWentBackground = false;
                ResumeAllMusic();
            }
        }
    }

    void OnApplicationQuit()
    {
        Release();
    }

    /// <summary>
    /// Stops pending coroutines so no queued sound or delayed resume runs after destruction, stops
    /// music and unsubscribes from both events.
    /// </summary>
    void OnDestroy()
    {
        instance = null;
        StopAllCoroutines();
        StopAllMusic();
        SaveManager.Instance.onChangeVolumeEvent -= OnChangeVolume;
        NativeMusicSource.onPlayMusicCutEvent -= OnPlayMusicCut;
    }

    #region MUSIC
    public void Load(MusicType[] musicTypes)
    {
        foreach (var o in musicTypes)
        {
            Load(o);
        }
    }

    /// <summary>
    /// Preloads native music cuts only on Android builds and only for entries in Native_Android
    /// mode. Without loadAllCuts only cut 1 is loaded; with it, cuts 1 to androidMusicCutsNumber
    /// are loaded, and a count of 0 loads nothing.
    /// </summary>
    public void Load(MusicType musicType, bool loadAllCuts = false)
    {
        if (PlatformChecker.PlatformType != PlatformTypes.AndroidRelease && PlatformChecker.PlatformType != PlatformTypes.AndroidDebug) return;

        var audioData = AudioDatabase.Instance.GetAudioData(musicType);

        if (audioData.playingMode == AudioDatabase.PlayingMode.Native_Android)
        {
            for (int i = 1; (i <= 1 || loadAllCuts) && i <= audioData.androidMusicCutsNumber; i++)
            {
                // Cut numbers get two digits: i = 3 gives prefix + "03", i = 12 gives prefix +
                // "12". Numbers of 100 or more are left as they are.
                var musicCutName = audioData.androidMusicCutsPrefix + (i >= 10 ? string.Empty + i : "0" + i);
                // Relative path Music/<folder>/<cut>.<ext>; the id passed to Load is only the file
                // name, in the same form Play uses for its cuts.
                var directory = 

                    "Music" + "/" + 

                    audioData.androidMusicCutsFolderName + "/" +

                    musicCutName + "." + audioData.androidMusicCutsExtension;

                NativeMusicSource.Load(musicCutName + "." + audioData.androidMusicCutsExtension, directory, true);
            }
        }
    }

    /// <summary>
    /// Returns early if a source of this type is already playing. On Android in native mode it
    /// builds the cut chain. On every platform it schedules playback one beat length ahead when a
    /// BeatController exists, otherwise at 0, and applies the mute state right after scheduling.
    /// </summary>
    public void Play(MusicType type, int waitForEndOfFrame = 1, bool isMute = false)
    {
        if (IsPlaying(type)) return;
        var audioSource = GetFreeELVIZOAudioSource(type);
        if (audioSource == null)
        {
            Logger.Log("Nincs audioSource: " + type);
            return;
        }
        audioSource.waitForEndOfFrame = waitForEndOfFrame;

        if (PlatformChecker.PlatformType == PlatformTypes.AndroidRelease || PlatformChecker.PlatformType == PlatformTypes.AndroidDebug)
        {
            NativeMusicSource.beatPackValue = 8;
            var audioData = AudioDatabase.Instance.GetAudioData(type);

            if (audioData.playingMode == AudioDatabase.PlayingMode.Native_Android)
            {
                audioSource.cutNumber = audioData.androidMusicCutsNumber;
                // Builds a circular chain of cuts: with 3 cuts the order is 01, 02, 03 and then
                // back to 01; with 1 or 0 cuts the first cut links to itself.
                var first = audioSource.actualMusicCut = new MusicCut(audioData.androidMusicCutsPrefix + "01." + audioData.androidMusicCutsExtension, 1);
                {
                    var musicCut = first;
                    for (int i = 2; i <= audioData.androidMusicCutsNumber; i++)
                    {
                        musicCut.nextMusicCuts = new MusicCut(audioData.androidMusicCutsPrefix + (i >= 10 ? string.Empty + i : "0" + i) + "." + audioData.androidMusicCutsExtension, i);
                        musicCut = musicCut.nextMusicCuts;
                    }
                    musicCut.nextMusicCuts = first;
                }
            }
        }

        {
            float playScheduled = 0;
            if (BeatController.Instance != null)
            {
                playScheduled = BeatController.Instance.Timeline.GetBeatLength();
            }

            // On devices whose model string contains this text, the start moves 0.125 earlier and
            // is stored as scheduledTime; a beat length of 0.5 becomes 0.375.
            if (SystemInfo.deviceModel.Contains("HUAWEI GRA"))
            {
                Logger.Log("HUAWEI GRA devices");
                playScheduled -= 0.125f;
                audioSource.scheduledTime = playScheduled;
            }

            audioSource.PlayScheduled(playScheduled);
            audioSource.Mute(isMute, isMute);
        }
    }

    /// <summary>
    /// Affects only sources that are currently playing this type; paused ones keep their mute
    /// state.
    /// </summary>
    public void Mute(MusicType type, bool mute, bool isDirectMute = false)
    {
        foreach (NativeMusicSource audioSource in musicSourceList)
        {
            if (audioSource.IsPlaying() && audioSource.type == type)
            {
                audioSource.Mute(mute, isDirectMute);
            }
        }
    }

    /// <summary>
    /// Crossfade. Every source of the requested type fades in; if it is not playing, an error is
    /// logged first but the fade still runs. Every other playing, unmuted music source fades out.
    /// </summary>
    public void FadeIn(MusicType type)
    {
        foreach (NativeMusicSource audioSource in musicSourceList)
        {
            if (audioSource.type == type)
            {
                if (!audioSource.IsPlaying())
                {
                    Logger.LogError("Nem megy a zene: " + type);
                }
                audioSource.Fade(true, musicFadeTime, exchangeRate);
            }
            else
            {
                if (audioSource.IsPlaying() && !audioSource.IsMuted())
                {
                    audioSource.Fade(false, musicFadeTime, exchangeRate);
                }
            }
        }
    }

    /// <summary>
    /// Pause acts only on playing sources of the type and Resume only on paused ones, so each does
    /// nothing to a source in the other state.
    /// </summary>
    public void Pause(MusicType type)
    {
        foreach (NativeMusicSource audioSource in musicSourceList)
        {
            if (audioSource.IsPlaying() && audioSource.type == type)
            {
                audioSource.Pause();
            }
        }
    }

    public void Resume(MusicType type)
    {
        foreach (NativeMusicSource audioSource in musicSourceList)
        {
            if (audioSource.IsPaused() && audioSource.type == type)
            {
                audioSource.Resume();
            }
        }
    }

    public void Stop(MusicType type)
    {
        foreach (NativeMusicSource audioSource in musicSourceList)
        {
            if (audioSource.IsPlaying() && audioSource.type == type)
            {
                audioSource.StopAudio();
            }
        }
    }

    public void PauseAllMusic()
    {
        NativeMusicSource.PauseAll();
    }

    /// <summary>
    /// Resumes through a coroutine that waits three frames before calling ResumeAll;
    /// StopAllCoroutines in OnDestroy cancels a pending resume.
    /// </summary>
    public void ResumeAllMusic()
    {
        StartCoroutine(ResumeAllMusicEnumerator());
    }

    /// <summary>
    /// Holds back sound and voice starts for the frame in which a music cut plays.
    /// </summary>
    private void OnPlayMusicCut()
    {
        StartCoroutine(WaitSoundEnumeratorEndOfFrame());
    }

    IEnumerator ResumeAllMusicEnumerator()
    {
        yield return null;
        yield return null;
        yield return null;
        NativeMusicSource.ResumeAll();
    }

    bool IsPlayingMusic()
    {
        foreach (var o in musicSourceList)
        {
            if (o.IsPlaying()) return true;
        }

        return false;
    }

    bool IsPausedMusic()
    {
        foreach (var o in musicSourceList)
        {
            if (o.IsPaused()) return true;
        }

        return false;
    }

    /// <summary>
    /// Tolerates a null set; only playing sources are stopped, so paused ones stay paused.
    /// </summary>
    public void StopAllMusic()
    {
        if (musicSourceList != null)
        {
            foreach (var o in musicSourceList)
            {
                if (o.IsPlaying()) o.StopAudio();
            }
        }
    }

    private bool IsPlaying(MusicType type)
    {
        foreach (NativeMusicSource audioSource in musicSourceList)
        {
            if (audioSource.type == type && audioSource.IsPlaying())
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Returns a newly created wrapper. First it removes each music source that is neither playing
    /// nor paused and destroys its GameObject. Then it builds a source from the entry's prefab,
    /// native when the entry is in Native_Android mode. It returns null only when the database has
    /// no entry for the type.
    /// </summary>
    private NativeMusicSource GetFreeELVIZOAudioSource(MusicType type)
    {
        AudioDatabase.MusicEntry audioData = AudioDatabase.Instance.GetAudioData(type);
        if (audioData == null)
        {
            return null;
        }

        LinkedList<NativeMusicSource> destroyables = new LinkedList<NativeMusicSource>();
        foreach (NativeMusicSource audioSource in musicSourceList)
        {
            // An exception from the state checks is logged and that source is kept.
            try
            {
                if (!audioSource.IsPlaying() && !audioSource.IsPaused())
                {
                    destroyables.AddLast(audioSource);
                }
            }
            catch (Exception e)
            {
                Logger.LogException(e);
            }
        }

        // Idle sources were collected first and are removed here, because a HashSet cannot be
        // changed while foreach is enumerating it.
        if (destroyables != null && destroyables.Count > 0 && destroyables.First != null)
        {
            for (var current = destroyables.First; current != null; current = current.Next)
            {
                musicSourceList.Remove(current.Value);
                if (current.Value != null && current.Value.audioSource != null && current.Value.audioSource.gameObject != null)
                {
                    Destroy(current.Value.audioSource.gameObject);
                }
            }
        }

        var audioClipSource = new NativeMusicSource(audioData.audioSource, this, transform, type, audioData.playingMode == AudioDatabase.PlayingMode.Native_Android);
        musicSourceList.Add(audioClipSource);
        return audioClipSource;
    }
    #endregion

    #region SOUND
    public void Load(SoundType[] soundTypes)
    {
        foreach (var o in soundTypes)
        {
            Load(o);
        }
    }

    /// <summary>
    /// Preloads a sound under its enum name from Sound/&lt;androidSoundName&gt;.&lt;extension&gt;:
    /// only on Android, only for native entries and only when that id is not yet loaded.
    /// </summary>
    public void Load(SoundType type)
    {
        var sound = AudioDatabase.Instance.GetAudioData(type);
        if (PlatformChecker.PlatformType != PlatformTypes.AndroidRelease && PlatformChecker.PlatformType != PlatformTypes.AndroidDebug) return;

        if (sound.nativeSound && !NativeSoundSource.IsLoaded(type.ToString(), NativeAudioType.Sound))
        {
            var directory = "Sound" + "/" + sound.androidSoundName + "." + sound.audioClipExtension;
            NativeSoundSource.Load(type.ToString(), directory, NativeAudioType.Sound);
        }
    }

    /// <summary>
    /// A source counts only while its position is below 0.12. Play therefore skips a repeat that
    /// comes right after the same sound starts, but a later call can overlap the older instance.
    /// </summary>
    public bool IsPlaying(SoundType type)
    {
        foreach (var soundSource in soundSourceList)
        {
            if (soundSource.type == type && soundSource.IsPlaying() && soundSource.GetPosition() < 0.12f)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// A pitch of 4 is the default and means the pitch is left unchanged; only values below 4 are
    /// applied. A null type or a just-started copy returns at once. On Android, a native sound that
    /// was not preloaded is logged and loaded here before the play is queued.
    /// </summary>
    public void Play(SoundType? type, Transform parent = null, float pitch = 4)
    {
        if (type == null || IsPlaying(type.Value)) return;
        AudioDatabase.SoundEntry sound = AudioDatabase.Instance.GetAudioData(type.Value);

        if (PlatformChecker.PlatformType == PlatformTypes.AndroidRelease || PlatformChecker.PlatformType == PlatformTypes.AndroidDebug)
        {
            if (sound.nativeSound)
            {
                if(!AndroidNativeAudioPlayer.IsLoaded(type.Value.ToString(), NativeAudioType.Sound))
                {
                    Logger.LogError("Ez a hang nincs előre betöltve: " + type);
                    Load(type.Value);
                }
            }
        }

        StartCoroutine(PlaySoundEnumerator(new SoundObject(type, sound.nativeSound, pitch, parent, sound.audioSourceData._3DSound)));
    }

    /// <summary>
    /// Holds the flag for exactly one frame.
    /// </summary>
    IEnumerator WaitSoundEnumeratorEndOfFrame()
    {
        playingSoundInThisFrame = true;
        yield return null;
        playingSoundInThisFrame = false;
    }

    /// <summary>
    /// Waits for the end of the frame. Sounds that are not 3D then keep waiting while another start
    /// holds the flag, which spaces them one frame apart; 3D sounds skip this wait. The flag is set
    /// for the frame of the start and cleared on the next frame.
    /// </summary>
    IEnumerator PlaySoundEnumerator(SoundObject sound)
    {
        yield return new WaitForEndOfFrame();
        //Ha 3D a hang, akkor nem várunk!
        if (!sound.is3D)
        {
            while (playingSoundInThisFrame)
            {
                yield return new WaitForEndOfFrame();
            }
        }

        playingSoundInThisFrame = true;

        PlaySound(sound);
        
        yield return null;

        playingSoundInThisFrame = false;
    }

    /// <summary>
    /// Play parameters captured for the deferred start; voices pass a null type and hand their
    /// VoiceType separately.
    /// </summary>
    class SoundObject
    {
        public SoundType? type;
        public bool nativeSound;
        public float pitch;
        public Transform parent;
        public bool is3D;

        public SoundObject(SoundType? type, bool nativeSound, float pitch, Transform parent = null, bool is3D = false)
        {
            this.type = type;
            this.nativeSound = nativeSound;
            this.pitch = pitch;
            this.parent = parent;
            this.is3D = is3D;
        }
    }

    /// <summary>
    /// Gets a fresh source and, for 3D sounds, reparents it under the given parent at that parent's
    /// origin. It applies pitch when below 4, plays, then sends Played with the source to the
    /// parent. Any exception is logged instead of ending the coroutine.
    /// </summary>
    private void PlaySound(SoundObject sound)
    {
        try
        {
            var type = sound.type;
            var soundSource = GetFreeELVIZOAudioSource(type.Value);
            soundSource.nativeSound = sound.nativeSound;

            if (soundSource != null)
            {
                if (sound.is3D)
                {
                    soundSource.audioSource.transform.parent = sound.parent;
                    soundSource.audioSource.transform.localPosition = Vector3.zero;
                }

                if (sound.pitch < 4)
                {
                    soundSource.SetPitch(sound.pitch);
                }

                soundSource.Play();

                if (sound.parent != null)
                {
                    sound.parent.SendMessage("Played", soundSource);
                }
            }
        }
        catch (Exception e)
        {
            Logger.LogException(e);
        }
    }

    /// <summary>
    /// Unlike the music versions, Stop and Pause here act on every source of the type without
    /// checking its state.
    /// </summary>
    public void Stop(SoundType type)
    {
        foreach (NativeSoundSource soundSource in soundSourceList)
        {
            if (soundSource.type == type)
            {
                soundSource.StopAudio();
            }
        }
    }

    public void Pause(SoundType type)
    {
        foreach (NativeSoundSource soundSource in soundSourceList)
        {
            if (soundSource.type == type)
            {
                soundSource.Pause();
            }
        }
    }

    public void Resume(SoundType type)
    {
        foreach (NativeSoundSource soundSource in soundSourceList)
        {
            if (soundSource.IsPaused() && soundSource.type == type)
            {
                soundSource.Resume();
            }
        }
    }

    /// <summary>
    /// Removes sources that are not playing or whose AudioSource is null and destroys their
    /// GameObjects. It then creates and registers a new source from the entry's prefab every time.
    /// </summary>
    private NativeSoundSource GetFreeELVIZOAudioSource(SoundType type)
    {
        NativeSoundSource op = null;
        var audioData = AudioDatabase.Instance.GetAudioData(type);
        LinkedList<NativeSoundSource> destroyables = new LinkedList<NativeSoundSource>();
        foreach (NativeSoundSource audioSource in soundSourceList)
        {
            try
            {
                if (!audioSource.IsPlaying() || audioSource.audioSource == null)
                {
                    destroyables.AddLast(audioSource);
                }
            }
            catch (Exception e)
            {
                Logger.LogException(e);
            }
        }

        if (destroyables != null && destroyables.Count > 0 && destroyables.First != null)
        {
            for (var current = destroyables.First; current != null; current = current.Next)
            {
                soundSourceList.Remove(current.Value);
                if (current.Value != null && current.Value.audioSource != null && current.Value.audioSource.gameObject != null)
                {
                    Destroy(current.Value.audioSource.gameObject);
                }
            }
        }

        op = new NativeSoundSource(audioData.audioSource, this, transform, type);
        soundSourceList.Add(op);
        return op;
    }
    #endregion

    #region VOICE
    /// <summary>
    /// Whether a voice is native comes from its equivalent sound entry. Native voices are checked
    /// in the native loader by enum name; the others are checked in the clip dictionary.
    /// </summary>
    public bool IsLoaded(VoiceType type)
    {
        var sound = AudioDatabase.Instance.GetAudioData(type);
        var audioSource = AudioDatabase.Instance.GetAudioData(sound.eqvivalentSoundType);
        if (audioSource.nativeSound)
            return NativeVoiceSource.IsLoaded(type.ToString());
        else
            return voiceAudioDictionary.ContainsKey(type);
    }

    /// <summary>
    /// Off Android, clips are loaded through LoadWWW. On Android, native voices load
    /// &lt;type&gt;.&lt;extension&gt; from persistentDataPath/Voice/ once per id, and other voices
    /// also go through LoadWWW.
    /// </summary>
    public void Load(VoiceType type)
    {
        if (PlatformChecker.PlatformType != PlatformTypes.AndroidRelease && PlatformChecker.PlatformType != PlatformTypes.AndroidDebug)
        {
            StartCoroutine(LoadWWW(type));
            return;
        }

        var sound = AudioDatabase.Instance.GetAudioData(type);
        var audioSource = AudioDatabase.Instance.GetAudioData(sound.eqvivalentSoundType);

        if (audioSource.nativeSound)
        {
            if(!NativeVoiceSource.IsLoaded(type.ToString())) 
            {
                var file = type.ToString() + "." + sound.extension;
                NativeVoiceSource.Load(type.ToString(), Application.persistentDataPath + "/Voice/", file);
            }
        }
        else
        {
            StartCoroutine(LoadWWW(type));
        }
    }

    /// <summary>
    /// Skips types already cached. It reads persistentDataPath/Voice/&lt;type&gt;.&lt;extension&gt;
    /// through a file URL and asks for a streamed, non-3D WAV clip whatever the extension. The
    /// dictionary is checked again after the download because another LoadWWW for the same type may
    /// have finished in the meantime, and Add would throw on a duplicate key.
    /// </summary>
    IEnumerator LoadWWW(VoiceType type)
    {
        AudioClip audioClip = null;
        if (voiceAudioDictionary.TryGetValue(type, out audioClip))
        {
            yield break;
        }

        AudioDatabase.VoiceEntry audioData = AudioDatabase.Instance.GetAudioData(type);
        var file = type.ToString() + "." + audioData.extension;

        var path = "file:///" + Application.persistentDataPath + "/Voice/" + file;
        var www = new WWW(path);
        yield return www;

        AudioClip newAudioClip = www.GetAudioClip(false, true, AudioType.WAV);
        newAudioClip.name = type.ToString();

        if (!voiceAudioDictionary.TryGetValue(type, out audioClip))
        {
            voiceAudioDictionary.Add(type, newAudioClip);
        }
    }

    public bool IsPlaying(VoiceType type)
    {
        foreach (var voice in voiceSourceList)
        {
            if (voice.type == type && voice.IsPlaying() && voice.GetPosition() < 0.12f)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Unlike the sound Play, this does not skip a voice that is already playing. On Android, a
    /// native voice that was not preloaded is logged and loaded here, then the start is deferred
    /// through PlayVoiceEnumerator.
    /// </summary>
    public void Play(VoiceType? type, float pitch = 4)
    {
        if (type == null) return;
        VoiceType voiceType = type.Value;
        
        AudioDatabase.VoiceEntry voice = AudioDatabase.Instance.GetAudioData(voiceType);
        AudioDatabase.SoundEntry sound = AudioDatabase.Instance.GetAudioData(voice.eqvivalentSoundType);

        if (PlatformChecker.PlatformType == PlatformTypes.AndroidRelease || PlatformChecker.PlatformType == PlatformTypes.AndroidDebug)
        {
            if (sound.nativeSound && !NativeVoiceSource.IsLoaded(voiceType.ToString()))
            {
                Logger.LogError("Ez a hang nincs előre betöltve: " + type);
                Load(voiceType);
            }
        }

        StartCoroutine(PlayVoiceEnumerator(new SoundObject(null, sound.nativeSound, pitch), voiceType));
    }

    public void Stop(VoiceType type)
    {
        foreach (var o in voiceSourceList)
        {
            if (o.type == type)
            {
                o.StopAudio();
            }
        }
    }

    /// <summary>
    /// Applies the same frame spacing as sounds that are not 3D, with no bypass; the start itself
    /// runs as a separate PlayVoice coroutine.
    /// </summary>
    IEnumerator PlayVoiceEnumerator(SoundObject sound, VoiceType type)
    {
        yield return new WaitForEndOfFrame();
        while (playingSoundInThisFrame)
        {
            yield return new WaitForEndOfFrame();
        }
        playingSoundInThisFrame = true;
        StartCoroutine(PlayVoice(sound, type));
        yield return null;
        playingSoundInThisFrame = false;
    }

    /// <summary>
    /// Creates a fresh voice source and applies pitch below 4. Off Android it forces non-native
    /// playback. For non-native playback it assigns the cached clip before Play; if LoadWWW has not
    /// finished, no clip is assigned here.
    /// </summary>
    IEnumerator PlayVoice(SoundObject sound, VoiceType type)
    {
        NativeVoiceSource voiceSource = GetFreeELVIZOAudioSource(type);
        if (sound.pitch < 4)
        {
            voiceSource.SetPitch(sound.pitch);
        }

        bool nativeSound = sound.nativeSound;
        if (PlatformChecker.PlatformType != PlatformTypes.AndroidRelease && PlatformChecker.PlatformType != PlatformTypes.AndroidDebug)
        {
            nativeSound = false;
        }
        voiceSource.nativeSound = nativeSound;

        AudioClip tempClip;
        if (voiceSource != null && !nativeSound && voiceAudioDictionary.TryGetValue(type, out tempClip) && voiceSource.audioSource != null)
        {
            voiceSource.audioSource.clip = voiceAudioDictionary[type];
        }

        voiceSource.Play();

        yield return null;
    }

    /// <summary>
    /// Removes each voice source that is not playing and destroys its GameObject, then builds a new
    /// one from the prefab of the voice's equivalent sound entry.
    /// </summary>
    private NativeVoiceSource GetFreeELVIZOAudioSource(VoiceType type)
    {
        NativeVoiceSource op = null;
        var audioData = AudioDatabase.Instance.GetAudioData(type);
        var audioSource = AudioDatabase.Instance.GetAudioData(audioData.eqvivalentSoundType);
        LinkedList<NativeVoiceSource> destroyables = new LinkedList<NativeVoiceSource>();
        foreach (NativeVoiceSource voiceSource in voiceSourceList)
        {
            try
            {
                if (!voiceSource.IsPlaying())
                {
                    destroyables.AddLast(voiceSource);
                }
            }
            catch (Exception e)
            {
                Logger.LogException(e);
            }
        }

        if (destroyables != null && destroyables.Count > 0 && destroyables.First != null)
        {
            for (var current = destroyables.First; current != null; current = current.Next)
            {
                voiceSourceList.Remove(current.Value);
                if (current.Value != null && current.Value.audioSource != null && current.Value.audioSource.gameObject != null)
                {
                    Destroy(current.Value.audioSource.gameObject);
                }
            }
        }

        op = new NativeVoiceSource(audioSource.audioSource, this, transform, type);
        voiceSourceList.Add(op);
        return op;
    }

    /// <summary>
    /// Releases only the native data; any clip in voiceAudioDictionary stays cached.
    /// </summary>
    public void Unload(VoiceType type)
    {
        NativeVoiceSource.Unload(type);
    }

    #endregion
}
