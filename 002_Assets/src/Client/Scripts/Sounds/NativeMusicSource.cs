/*
 * Plays a music track through a Unity AudioSource or, on Android builds with cuts enabled, as a
 * chain of short native clips swapped on beat boundaries. BeatController calls Beat on every beat.
 * On the first beat of each eight-beat pack, the current cut is stopped, the matching link of the
 * MusicCut chain becomes actualMusicCut and is played, and a coroutine queues the load of the cut
 * after it. When scheduledTime is nonzero, PrevBeat arms the swap one beat early and delays it by
 * that many seconds. PauseAll and ResumeAll reach every subscribed instance through private static
 * events.
 */
using System;
using System.Collections;
using UnityEngine;

public class NativeMusicSource : NativeAudioSource {
    /// <summary>
    /// Tempo the cut lengths are computed from: 60/177 is about 0.339 s per beat, whatever rate the
    /// beat clock runs at.
    /// </summary>
    public const float defaultBPM = 177f;
    /// <summary>
    /// Raised once PlayMusic hands a cut to the native player. Starting from an empty delegate lets
    /// it be invoked without a null check.
    /// </summary>
    public static Action onPlayMusicCutEvent = delegate {
    };
    /// <summary>
    /// Private broadcasts behind PauseAll and ResumeAll. Each constructed instance adds its OnPause
    /// and OnResume to them.
    /// </summary>
    private static Action onPauseAllEvent = delegate {
    };
    private static Action onResumeAllEvent = delegate {
    };
    /// <summary>
    /// Frames PlayMusic yields before starting the native clip. The Load coroutine waits this many
    /// frames plus five.
    /// </summary>
    public int waitForEndOfFrame;
    /// <summary>
    /// Beats per cut, so cut k covers game beats 8(k-1)+1 through 8k.
    /// </summary>
    public static int beatPackValue = 8;
    public static int soundNumber = 0;

    /// <summary>
    /// Seconds. A magnitude above 0.00001 makes Beat hand each beat to PrevBeat, which arms the
    /// swap on the last beat of a pack and waits this long before switching.
    /// </summary>
    public float scheduledTime;
    public MusicType type;

    /// <summary>
    /// The cut now playing. The Android cut path reads it and its nextMusicCuts without null
    /// checks, so it must be set before playback or beats reach it.
    /// </summary>
    public MusicCut actualMusicCut;

    /// <summary>
    /// musicCuts is first set true and then overwritten, so the argument decides. The source joins
    /// BeatController only if that instance already exists when the constructor runs.
    /// </summary>
    public NativeMusicSource(AudioSource audioSourcePrefab, MonoBehaviour script, Transform parent, MusicType type, bool musicCuts) : base(audioSourcePrefab, script, parent) {
        this.cutNumber = 2;
        this.musicCuts = true;
        this.firstPlay = true;
        this.type = type;
        this.musicCuts = musicCuts;

        base.audioSource.gameObject.name = type.ToString();

        stopped = true;

        if (BeatController.Instance != null) {
            BeatController.Instance.AddBeatListener(this);
            if (actualMusicCut != null) {
                StartCoroutine(Load(actualMusicCut.id));
            }
        }

        onResumeAllEvent += OnResume;
        onPauseAllEvent += OnPause;
    }

    /// <summary>
    /// Pack index limit: once the pack index passes it, Beat and PrevBeat advance one link without
    /// comparing beat tags. GetDuration also multiplies by it.
    /// </summary>
    public int cutNumber;

    bool musicCuts;
    bool firstPlay;

    ~NativeMusicSource() {
        onResumeAllEvent -= OnResume;
        onPauseAllEvent -= OnPause;
    }

    /// <summary>
    /// Zeroes the native volume of the current cut. Both native stops in this class run it first.
    /// </summary>
    public void MuteCut() {
        if ((PlatformChecker.PlatformType == PlatformTypes.ANDROID_NATIVE ||
             PlatformChecker.PlatformType == PlatformTypes.ANDROID)
            && musicCuts && actualMusicCut != null) {
            AndroidNativeAudioPlayer.SetVolume(actualMusicCut.id, 0, NativeAudioType.Music);
        }
    }

    #region NATIVEMETHODS

    /// <summary>
    /// Keeps the count in the static field and passes it to the native player's music
    /// initialization.
    /// </summary>
    public static void Initialize(int soundNumber) {
        NativeMusicSource.soundNumber = soundNumber;
        AndroidNativeAudioPlayer.Initialize(soundNumber, NativeAudioType.Music);
    }

    /// <summary>
    /// Both Load overloads do nothing unless the platform is Android and musicCuts is true.
    /// </summary>
    public static void Load(string id, string directory, bool musicCuts) {
        if ((PlatformChecker.PlatformType == PlatformTypes.ANDROID_NATIVE ||
             PlatformChecker.PlatformType == PlatformTypes.ANDROID)
            && musicCuts) {
            AndroidNativeAudioPlayer.Load(id, directory, NativeAudioType.Music);
        }
    }

    public static void Load(string id, string path,string file, bool musicCuts) {
        if ((PlatformChecker.PlatformType == PlatformTypes.ANDROID_NATIVE ||
             PlatformChecker.PlatformType == PlatformTypes.ANDROID)
            && musicCuts) {
            AndroidNativeAudioPlayer.Load(id, path, file, NativeAudioType.Music);
        }
    }

    public static void UnloadAll() {
        if (PlatformChecker.PlatformType == PlatformTypes.ANDROID_NATIVE ||
            PlatformChecker.PlatformType == PlatformTypes.ANDROID) {
            AndroidNativeAudioPlayer.UnLoadAll(NativeAudioType.Music);
        }
    }

    /// <summary>
    /// Returns true only on Android with musicCuts set and a positive native id for the clip name.
    /// The native id is looked up and logged before the platform check.
    /// </summary>
    public static bool IsLoaded(string id, bool musicCuts) {


        Logger.Log("IsLoaded music nativeId: " + AndroidNativeAudioPlayer.GetSoundIdByClipName(id, NativeAudioType.Music));

        if ((PlatformChecker.PlatformType == PlatformTypes.ANDROID_NATIVE ||
             PlatformChecker.PlatformType == PlatformTypes.ANDROID)
            && musicCuts) {
            return AndroidNativeAudioPlayer.GetSoundIdByClipName(id, NativeAudioType.Music) > 0;
        }

        return false;
    }

    #endregion

    public override void SetVolume(float volume) {
        base.SetVolume(volume);
        if ((PlatformChecker.PlatformType == PlatformTypes.ANDROID_NATIVE ||
             PlatformChecker.PlatformType == PlatformTypes.ANDROID)
            && musicCuts && actualMusicCut != null) {
            AndroidNativeAudioPlayer.SetVolume(actualMusicCut.id, volume, NativeAudioType.Music);
        }
    }

    /// <summary>
    /// On the cut path the length comes from tempo, not the clip: (60/177)*8*cutNumber is about
    /// 5.42 s when cutNumber is 2.
    /// </summary>
    public override float GetDuration() {
        if (IsAndroidAudio(musicCuts)) {
            return (60f/defaultBPM)*1f*beatPackValue*cutNumber;
        }

        return base.GetDuration();
    }

    /// <summary>
    /// Position is the finished cuts times one cut length plus the time since startTime. For
    /// example, a cut tagged beat 3 with 1 s elapsed gives 2*2.712+1, about 6.42 s.
    /// </summary>
    public override float GetPosition() {
        if (IsAndroidAudio(musicCuts)) {
            return (actualMusicCut.beat - 1)*GetMusicCutDuration() + (Time.unscaledTime - startTime);
        }

        return base.GetPosition();
    }

    /// <summary>
    /// On the cut path a clip that is not loaded is only logged, and playback is still attempted.
    /// </summary>
    public override void Play() {
        base.Play();
        if ((PlatformChecker.PlatformType == PlatformTypes.ANDROID_NATIVE ||
             PlatformChecker.PlatformType == PlatformTypes.ANDROID)
            && musicCuts) {
            if (!IsLoaded(actualMusicCut.id, true)) {
                Logger.LogError("MusicSource->Nem töltődött be:" + actualMusicCut.id);
            }
            StartCoroutine(PlayMusic());

            Logger.Log("Play music cut id: " + actualMusicCut.id);
        } else {
            if (audioSource) {
                audioSource.Play();
            }
        }
    }

    /// <summary>
    /// IsPlaying is read after the wait, so the state when the frames end decides whether the
    /// native clip starts. The fourth argument 0 is the value NativeSoundSource passes for a
    /// non-looping clip.
    /// </summary>
    IEnumerator PlayMusic() {
        for (int i = 0; i < waitForEndOfFrame; i++) {
            yield return null;
        }
        if (IsPlaying()) {
            AndroidNativeAudioPlayer.Play(actualMusicCut.id, GetVolume(), 1, 0, audioSource.pitch, NativeAudioType.Music);
            onPlayMusicCutEvent();
        }
    }

    /// <summary>
    /// time is a delay in seconds. The AudioSource path adds it to the current DSP clock.
    /// </summary>
    public override void PlayScheduled(float time) {
        base.PlayScheduled(time);
        if ((PlatformChecker.PlatformType == PlatformTypes.ANDROID_NATIVE ||
             PlatformChecker.PlatformType == PlatformTypes.ANDROID)
            && musicCuts) {
            StartCoroutine(PlayScheduledAudioEnumerator(time, musicCuts));
        } else {
            audioSource.PlayScheduled(AudioSettings.dspTime + time);
        }
    }

    public override void Pause() {
        base.Pause();
        if ((PlatformChecker.PlatformType == PlatformTypes.ANDROID_NATIVE ||
             PlatformChecker.PlatformType == PlatformTypes.ANDROID)
            && musicCuts) {
            AndroidNativeAudioPlayer.Pause(actualMusicCut.id, NativeAudioType.Music);
        } else {
            if (audioSource) {
                audioSource.Pause();
            }
        }
    }

    public override void Resume() {
        base.Resume();
        if ((PlatformChecker.PlatformType == PlatformTypes.ANDROID_NATIVE ||
             PlatformChecker.PlatformType == PlatformTypes.ANDROID)
            && musicCuts) {
            AndroidNativeAudioPlayer.Resume(actualMusicCut.id, NativeAudioType.Music);
        } else {
            if (audioSource) {
                audioSource.Play();
            }
        }
    }

    /// <summary>
    /// (60/177)*8 is about 2.712 s, the length of one eight-beat cut.
    /// </summary>
    public float GetMusicCutDuration() {
        return ((float) 60/defaultBPM)*1f*beatPackValue;
    }

    public void OnPause() {
        Pause();
    }

    public void OnResume() {
        Resume();
    }

	#region STATIC METHODS

	/// <summary>
	/// On Android the native player pauses all music first. The event then makes each subscribed
	/// instance run its own Pause, which also updates base state.
	/// </summary>
	public static void PauseAll() {
        if ((PlatformChecker.PlatformType == PlatformTypes.ANDROID_NATIVE ||
             PlatformChecker.PlatformType == PlatformTypes.ANDROID)) {
            AndroidNativeAudioPlayer.PauseAll(NativeAudioType.Music);
        }
        // Without this broadcast, the per-instance state would not follow the global pause.
        onPauseAllEvent();
    }

    public static void ResumeAll() {
        if ((PlatformChecker.PlatformType == PlatformTypes.ANDROID_NATIVE ||
             PlatformChecker.PlatformType == PlatformTypes.ANDROID)) {
            AndroidNativeAudioPlayer.ResumeAll(NativeAudioType.Music);
        }
        onResumeAllEvent();
    }

    #endregion

    /// <summary>
    /// Mutes the cut before the native Stop.
    /// </summary>
    public override void StopAudio() {
        base.StopAudio();
        if ((PlatformChecker.PlatformType == PlatformTypes.ANDROID_NATIVE ||
             PlatformChecker.PlatformType == PlatformTypes.ANDROID)
            && musicCuts) {
            MuteCut();
            AndroidNativeAudioPlayer.Stop(actualMusicCut.id, NativeAudioType.Music);
        } else {
            if (audioSource) {
                audioSource.Stop();
            }
        }
    }

    /// <summary>
    /// Unsubscribing here drops the static events' references to this instance. The current cut is
    /// then unloaded on the cut path.
    /// </summary>
    public override void Release() {
        base.Release();
        onResumeAllEvent -= OnResume;
        onPauseAllEvent -= OnPause;
        if ((PlatformChecker.PlatformType == PlatformTypes.ANDROID_NATIVE ||
             PlatformChecker.PlatformType == PlatformTypes.ANDROID)
            && musicCuts) {
            AndroidNativeAudioPlayer.Unload(actualMusicCut.id, NativeAudioType.Music);
        }
    }

    public override void Beat(int beatIndex, float beatTime) {
        base.EnteringBeat(beatIndex, beatTime);
        if ((PlatformChecker.PlatformType == PlatformTypes.ANDROID_NATIVE ||
             PlatformChecker.PlatformType == PlatformTypes.ANDROID)
            && musicCuts) {
            // A nonzero scheduledTime hands the beat to PrevBeat, which switches cuts one beat
            // early after a delay.
            if (Mathf.Abs(scheduledTime) > 0.00001f) {
                PrevBeat(beatIndex);
                Logger.Log("MusicSource [scheduledTime:" + scheduledTime + "]");
                Logger.Log("MusicSource P8");
            } else {
                // Acts on the first beat of each pack: beats 1, 9 and 17 give pack index
                // (beatIndex-1)/8+1 of 1, 2 and 3.
                if (!stopped && !paused && (beatIndex - 1)%beatPackValue == 0) {
                    Logger.Log("MusicSource [gameBeat:" + beatIndex + ", musicBeat" + actualMusicCut.beat + "]");
                    // Advances one link when the next cut is tagged for this pack or the pack
                    // index is past cutNumber. For example, beat 17 gives index 3, and with
                    // cutNumber 2 the test 2<3 advances regardless of tags.
                    if (actualMusicCut.nextMusicCuts.beat == (beatIndex - 1)/beatPackValue + 1 ||
                        cutNumber < (beatIndex - 1)/beatPackValue + 1) {
                        StopMusicCut();
                        actualMusicCut = actualMusicCut.nextMusicCuts;
                        Logger.Log("MusicSource [Next]");
                    } else {
                        // Otherwise the chain is walked for a link whose successor is tagged for
                        // this pack. The counter allows 301 steps. If nothing matches, the current
                        // cut is stopped and kept. Every link reached must have a non-null
                        // nextMusicCuts.
                        int i = 300;
                        MusicCut cut = actualMusicCut.nextMusicCuts;
                        while (true) {
                            if (i-- < 0) {
                                StopMusicCut();
                                Logger.Log("MusicSource [BUG]");
                                break;
                            }
                            if (cut.nextMusicCuts.beat == (beatIndex - 1)/beatPackValue + 1) {
                                StopMusicCut();
                                actualMusicCut = cut.nextMusicCuts;
                                break;
                            }
                            cut = cut.nextMusicCuts;
                        }
                        Logger.Log("MusicSource [Elcsúszott]");
                        Logger.Log("MusicSource [gameBeat:" + beatIndex + ", musicBeat" + actualMusicCut.beat + "]");
                    }

                    // Plays the chosen cut and queues its successor's load so that cut is ready by
                    // the next pack.
                    Play();
                    StartCoroutine(Load(actualMusicCut.nextMusicCuts.id));
                } else if (beatIndex == 1) {
                    Play();
                    StartCoroutine(Load(actualMusicCut.nextMusicCuts.id));
                }
            }
        } else {
            // do nothing because it's an AudioSource component
        }
    }

    /// <summary>
    /// Acts on the last beat of each pack: beats 8, 16 and 24 give target index beatIndex/8+1 of 2,
    /// 3 and 4. The swap then lands scheduledTime seconds after the beat before the new pack.
    /// </summary>
    public void PrevBeat(int beatIndex) {
        if (!stopped && !paused && beatIndex%beatPackValue == 0) {
            Logger.Log("MusicSource PrevBeat [gameBeat:" + beatIndex + ", musicBeat" + actualMusicCut.beat + "]");
            // Advances on a matching tag or a pack index past cutNumber, the same tests Beat uses.
            if (actualMusicCut.nextMusicCuts.beat == beatIndex/beatPackValue + 1) {
                StartCoroutine(StartNextBeat());
            } else if (cutNumber < beatIndex/beatPackValue + 1) {
                StartCoroutine(StartNextBeat());
            } else {
                int i = 300;
                MusicCut cut = actualMusicCut.nextMusicCuts;
                while (true) {
                    // After 301 steps with no match, the cut is stopped and replayed without
                    // advancing.
                    if (i-- < 0) {
                        StartCoroutine(StartNextBeat(false, cut));
                        break;
                    }
                    if (cut.nextMusicCuts.beat == beatIndex/beatPackValue + 1) {
                        StartCoroutine(StartNextBeat(true, cut));
                        break;
                    }
                    cut = cut.nextMusicCuts;
                }
                Logger.Log("MusicSource [Elcsúszott]");
                Logger.Log("MusicSource [gameBeat:" + beatIndex + ", musicBeat" + actualMusicCut.beat + "]");
            }
        } else if (beatIndex == 0) {
            StartCoroutine(StartNextBeat(false));
        }
    }

    /// <summary>
    /// Waits scheduledTime seconds and stops the cut. It then advances one link, or to the
    /// successor of a searched cut when one is given. firstPlay is true from the constructor, so
    /// the first call plays even if IsPlaying is false; later calls play only while IsPlaying.
    /// </summary>
    IEnumerator StartNextBeat(bool nextCut = true, MusicCut cut = null) {
        yield return new WaitForSeconds(scheduledTime);
        StopMusicCut();
        if (nextCut) {
            if (cut == null) {
                actualMusicCut = actualMusicCut.nextMusicCuts;
            } else {
                actualMusicCut = cut.nextMusicCuts;
            }
            Logger.Log("MusicSource [Next]");
        }
        if (IsPlaying() || firstPlay) {
            Play();
            firstPlay = false;
            StartCoroutine(Load(actualMusicCut.nextMusicCuts.id));
        }
    }

    /// <summary>
    /// Has no platform check of its own; only the Android cut path calls it.
    /// </summary>
    void StopMusicCut() {
        MuteCut();
        AndroidNativeAudioPlayer.Stop(actualMusicCut.id, NativeAudioType.Music);
    }

    public void Fade(bool fadeIn, float fadeTime, int exchangeRate) {
        Fade(fadeIn, fadeTime, exchangeRate, NativeAudioType.Music);
    }

    /// <summary>
    /// Waits the frames, then returns at once off Android. With cuts on, it builds the path
    /// Music/&lt;folder&gt;/&lt;id&gt;, so folder Cuts and id c2 give Music/Cuts/c2, and it loads
    /// the clip only if IsLoaded reports it missing.
    /// </summary>
    IEnumerator Load(string id) {
        for (int i = 0; i < waitForEndOfFrame + 5; i++) {
            yield return null;
        }

        if (PlatformChecker.PlatformType != PlatformTypes.ANDROID_NATIVE &&
             PlatformChecker.PlatformType != PlatformTypes.ANDROID) {
            yield break;
        }

        if (musicCuts) {
            AudioDatabase.MusicEntry entry = AudioDatabase.Instance.GetAudioData(type);

            string path = "Music/"+entry.androidMusicCutsFolderName;
            path = path + "/" + id;

            Logger.Log("MusicSource Load("+path+")");

            if (!IsLoaded(id, musicCuts)) {
                Load(id, path, musicCuts);
            }
        }
    }
}
