/*
 * Wraps a Unity AudioSource for beat-driven playback and keeps its own play state from
 * unscaled-time timestamps, so it can answer IsPlaying and drift queries without relying on the
 * source alone. Volumes passed to SetVolume are relative and get scaled by the prefab's own
 * volume, while the saved master, music and sound settings give the game volume. Fade runs
 * coroutines on the owning MonoBehaviour that wait until playback reaches a chosen beat and then
 * ramp the volume. Static fields remember the latest fade-in and fade-out target, so an older fade
 * stops once a newer one claims the slot. The beat and play methods are virtual hooks for
 * subclasses.
 */
using System;
using System.Collections;
using UnityEngine;

public class NativeAudioSource : IBeatListener
{
    /// <summary>
    /// Invoked after a fade finishes in either direction, unless a fade-in was superseded.
    /// </summary>
    public static Action onEndFadeIn = () => { };

    /// <summary>
    /// Latest source asked to fade in or out; FadeEnumerator stops when it finds a different source
    /// here.
    /// </summary>
    private static NativeAudioSource nextFadeIn = null;
    private static NativeAudioSource nextFadeOut = null;

    /// <summary>
    /// Global switch that forces the music volume to 0.
    /// </summary>
    private static bool directMute = false;

    public AudioSource audioSource;
    public float defaultVolume;
    public bool activeFade = false;

    protected float startTime;
    protected float pausedTime;
    protected float startFadeTime;

    protected bool paused = false;
    protected bool stopped = false;

    protected bool isDirectMute = false;

    protected MonoBehaviour monoBehaviourScript;

    /// <summary>
    /// The instantiated source keeps the prefab's volume as defaultVolume and starts at that value
    /// times the music volume. With a null prefab, audioSource stays null.
    /// </summary>
    public NativeAudioSource(AudioSource audioSourcePrefab, MonoBehaviour script, Transform parent)
    {
        if (audioSourcePrefab)
        {
            AudioSource instantiated = UnityEngine.Object.Instantiate(audioSourcePrefab);
            audioSource = instantiated;
            defaultVolume = instantiated.volume;
            instantiated.volume = GetGameMusicVolume() * defaultVolume;
            instantiated.transform.parent = parent;
        }

        monoBehaviourScript = script;
    }

    #region STATIC

    public static void DirectMute(bool mute)
    {
        directMute = mute;
    }

    /// <summary>
    /// Music volume is the music setting times the master setting, or 0 while DirectMute(true) is
    /// in effect. Sound volume ignores that switch.
    /// </summary>
    public static float GetGameMusicVolume()
    {
        return directMute == false ? SaveManager.Instance.MusicVolume * SaveManager.Instance.MasterVolume : 0;
    }

    public static float GetGameSoundVolume()
    {
        return SaveManager.Instance.SoundVolume * SaveManager.Instance.MasterVolume;
    }

    #endregion

    #region FUNCTIONALITY

    public virtual void Release()
    {
        StopAudio();
    }

    #region Getter

    public virtual bool IsPaused()
    {
        return paused;
    }

    public virtual bool IsStopped()
    {
        return stopped;
    }

    public virtual bool IsPlaying()
    {
        if (this == null)
        {
            return false;
        }

        if (audioSource == null)
        {
            return false;
        }

        // True when a looping source is neither paused nor stopped, when the computed end of a
        // non-looping clip (startTime plus clip length) is still ahead, or when Unity reports the
        // source as playing.
        if (IsLoop() && !IsPaused() && !IsStopped() || audioSource.clip != null && startTime + GetDuration() > Time.unscaledTime && !IsLoop() || audioSource.isPlaying)
        {
            return true;
        }

        return false;
    }

    public virtual bool IsDirectMute()
    {
        return isDirectMute;
    }

    public virtual bool IsMuted()
    {
        return GetVolume() <= 0.01f;
    }

    public virtual float GetVolume()
    {
        return audioSource.volume;
    }

    public virtual float GetDuration()
    {
        return audioSource.clip.length;
    }

    public virtual float GetPosition()
    {
        return audioSource.time;
    }

    public virtual float GetSlipping()
    {
        // Positive when the audio runs ahead of the clock: a start at 10, a current time of 12 and
        // a position of 2.1 give 0.1.
        return GetPosition() - (Time.unscaledTime - startTime);
    }
    #endregion
    #region Setter

    public virtual void SetPosition(float time)
    {
        audioSource.time = time;
    }

    public virtual void SetVolume(float volume)
    {
        // The argument is relative to the prefab volume: a defaultVolume of 0.5 and a volume of
        // 0.8 set 0.4.
        audioSource.volume = volume * defaultVolume;
    }

    public virtual void SetPitch(float pitch)
    {
        audioSource.pitch = pitch;
    }

    #endregion

    public virtual void PlayScheduled(float time)
    {
        // Stores a start time in the future. Unlike Play, it leaves stopped unchanged.
        startTime = Time.unscaledTime + time;
        paused = false;
    }

    public virtual void Play()
    {
        if (IsPaused())
        {
            Resume();
        }
        else
        {
            startTime = Time.unscaledTime;
            paused = false;
            stopped = false;
        }
    }

    public virtual void Pause()
    {
        pausedTime = Time.unscaledTime;
        paused = true;
    }

    public virtual void Resume()
    {
        // Moves the start forward by the length of the pause. A start at 10, a pause at 14 and a
        // resume at 20 give 16, so 4 seconds still count as elapsed.
        startTime = Time.unscaledTime - (pausedTime - startTime);
        paused = false;
    }

    public virtual void Mute(bool mute, bool isDirectMute = false)
    {
        // The direct-mute flag records mute only when the call marks it as direct. Unmuting always
        // restores the music volume.
        this.isDirectMute = !isDirectMute ? false : mute;

        SetVolume(!mute ? GetGameMusicVolume() : 0);
    }

    public virtual void StopAudio()
    {
        stopped = true;
        paused = false;
        startTime = 0;
    }

    #region ABSTRACT INTERFACE METHODS

    /// <summary>
    /// Empty defaults for subclasses to override.
    /// </summary>
    public virtual void Play(float beatLength) { }
    public virtual void Stop() { }

    #endregion

    #region INTERFACE METHODS

    public virtual void Beat(int beatIndex, float beatTime) { }
    public virtual void EnteringBeat(int beatIndex, float beatTime) { }

    public virtual void LeavingBeat(int beatIndex, float beatTime) { }

    #endregion

    public bool IsAndroidAudio(bool musicCuts)
    {
        PlatformTypes? x = PlatformChecker.PlatformType;
        // True on Android or Win64, and only when musicCuts is set.
        return ((x.GetValueOrDefault() == PlatformTypes.Android && x.HasValue) || (x.GetValueOrDefault() == PlatformTypes.Win64 && x.HasValue)) && musicCuts;
    }

    public bool IsLoop()
    {
        return audioSource.loop;
    }

    /// <summary>
    /// Coroutines run on the MonoBehaviour that was given to the constructor.
    /// </summary>
    protected Coroutine StartCoroutine(IEnumerator enumerator)
    {
        Coroutine coroutine = monoBehaviourScript.StartCoroutine(enumerator);

        return coroutine;
    }

    #endregion

    #region FADE

    public void Fade(bool fadeIn, float fadeTime, int exchangeRate, NativeAudioType audioType)
    {
        float beatRate = BeatController.Instance.Timeline.GetBeatLength();
        float position = GetPosition();
        // The target beat is the current beat number plus exchangeRate; if that lies past the
        // clip's end, it is counted from the start instead. For example, a beat length of 0.5 and
        // a position of 3.1 give beat 6, and an exchangeRate of 4 targets beat 10 at 5.0 s. With a
        // 4.5 s clip, the target becomes beat 4.
        float rate = (int)Mathf.Round(position / beatRate);
        float nextRate = rate + exchangeRate;
        if (nextRate * beatRate >= GetDuration())
        {
            nextRate = exchangeRate;
        }

        // Claiming the slot makes any earlier fade in the same direction stop at its next step.
        if (fadeIn)
        {
            nextFadeIn = this;
        }
        else
        {
            nextFadeOut = this;
        }

        StartCoroutine(FadeStarterEnumerator(nextRate, beatRate, fadeIn, fadeTime, audioSource.volume, audioType));
    }

    /// <summary>
    /// Waits one frame, then polls every quarter beat until the playback position reaches the
    /// target beat. It then starts the volume ramp toward the music or the sound volume, depending
    /// on audioType.
    /// </summary>
    private IEnumerator FadeStarterEnumerator(float nextRate, float oneRate, bool fadeIn, float fadeTime, float myVolume, NativeAudioType audioType)
    {
        yield return null;

        while (true)
        {
            int rate = Mathf.RoundToInt(GetPosition() / oneRate);
            if (rate >= nextRate)
            {
                float startAt = Time.unscaledTime;
                StartCoroutine(FadeEnumerator(fadeIn, myVolume, audioType == NativeAudioType.Music ? GetGameMusicVolume() : GetGameSoundVolume(), startAt, startAt + fadeTime));
                break;
            }

            yield return new WaitForSeconds(oneRate / 4f);
        }
    }

    private IEnumerator FadeEnumerator(bool fadeIn, float myVolume, float gameVolume, float startTime, float endTime)
    {
        yield return null;

        float step = 0;

        while (true)
        {
            // t runs from 0 to 1 over the fade. The volume changes only once t passes the previous
            // value plus 0.33, so a fade takes about four steps (near 0, 0.33, 0.66 and 1), and
            // frames in between are skipped.
            float t = Mathf.InverseLerp(startTime, endTime, Time.unscaledTime);
            if (t < step && t < 1f)
            {
                yield return null;
                continue;
            }

            Logger.Log("Music fade step:" + step);
            float vol = GetVolume();
            step = t + 0.33f;
            // The ramp continues while the actual source volume is below the scaled target for a
            // fade-in, or above 0 for a fade-out; otherwise the fade is finished.
            if (fadeIn && vol < gameVolume * defaultVolume || !fadeIn && vol > 0f)
            {
                if (fadeIn)
                {
                    if (nextFadeIn != this)
                    {
                        break;
                    }
                    SetVolume(Mathf.Lerp(myVolume, gameVolume, t));
                }
                else
                {
                    if (nextFadeOut != this)
                    {
                        break;
                    }
                    SetVolume(Mathf.Lerp(myVolume, 0f, t));
                }
                yield return null;
            }
            else
            {
                // A fade-in that lost its slot ends muted rather than at full volume.
                if (fadeIn && nextFadeIn != this)
                {
                    Mute(true, true);
                    break;
                }

                // A finished fade-in ends unmuted and a finished fade-out ends muted, both marked
                // as a direct mute.
                Mute(!fadeIn, true);

                if (fadeIn)
                {
                    SetVolume(GetVolume());
                }

                onEndFadeIn();
                break;
            }
        }
    }

    protected IEnumerator PlayScheduledAudioEnumerator(float time, bool musicCuts = false)
    {
        // With no BeatController, the source is marked as not stopped before the wait. After the
        // wait it plays only if a BeatController exists and musicCuts is false.
        if (BeatController.Instance == null)
        {
            stopped = false;
        }
        yield return new WaitForSeconds(time);
        if (BeatController.Instance != null && !musicCuts)
        {
            Play();
        }
    }
    #endregion
}
