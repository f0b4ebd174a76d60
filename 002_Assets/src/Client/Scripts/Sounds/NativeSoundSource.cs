/*
 * Plays a sound effect keyed by its SoundType name, either through the Unity AudioSource or, on
 * Android with nativeSound set, through the native player on the channel held in nativeAudioType.
 * The public overrides pass type.ToString() to internal overloads, which update base state first
 * and then pick the native or AudioSource path. Static helpers forward initialization, loading and
 * unloading to the native player without any platform check.
 */
using UnityEngine;

public class NativeSoundSource : NativeAudioSource {
    public SoundType type;

    /// <summary>
    /// Channel used by every native call in the instance methods. The constructor sets it to Sound.
    /// </summary>
    protected NativeAudioType nativeAudioType;

    /// <summary>
    /// Defaults to false, so the AudioSource path is taken until something sets it.
    /// </summary>
    public bool nativeSound;

    /// <summary>
    /// A null type leaves this.type at its default value.
    /// </summary>
    public NativeSoundSource(AudioSource audioSourcePrefab, MonoBehaviour script, Transform parent, SoundType? type) : base(audioSourcePrefab, script, parent) {
        this.nativeAudioType = NativeAudioType.Sound;
        if (type != null) {
            this.type = type.Value;
        }

        base.audioSource.gameObject.name = type.ToString();
    }

	#region NATIVEMETHODS

	public static void Initialize(int soundNumber, NativeAudioType audioType = NativeAudioType.Sound) {
        AndroidNativeAudioPlayer.Initialize(soundNumber, audioType);
    }

    public static void Load(string id, string directory, NativeAudioType audioType = NativeAudioType.Sound) {
        AndroidNativeAudioPlayer.Load(id, directory, audioType);
    }

    public static void Load(string id, string path, string file, NativeAudioType audioType = NativeAudioType.Sound) {
        AndroidNativeAudioPlayer.Load(id,path,file, audioType);
    }

    /// <summary>
    /// A positive native id for the clip name counts as loaded.
    /// </summary>
    public static bool IsLoaded(string id, NativeAudioType audioType = NativeAudioType.Sound) {
        return AndroidNativeAudioPlayer.GetSoundIdByClipName(id, audioType) > 0;
    }

    public static void Unload(string id, NativeAudioType audioType = NativeAudioType.Sound) {
        AndroidNativeAudioPlayer.Unload(id, audioType);
    }

    /// <summary>
    /// Unloads by the enum name, the same id the instance methods use.
    /// </summary>
    public static void Unload(SoundType type, NativeAudioType audioType = NativeAudioType.Sound) {
        Unload(type.ToString(), audioType);
    }

    public static void UnloadAll(NativeAudioType audioType = NativeAudioType.Sound) {
        AndroidNativeAudioPlayer.UnLoadAll(audioType);
    }

    #endregion

    /// <summary>
    /// Seconds of unscaled time since startTime. Nothing here subtracts paused time.
    /// </summary>
    public override float GetPosition() {
        return Time.unscaledTime - startTime;
    }

    /// <summary>
    /// Every override below uses the type name as the native clip id.
    /// </summary>
    public override void SetVolume(float volume) {
        SetVolume(type.ToString(), volume);
    }

    public override void Play() {
        Play(type.ToString());
    }

    public override void Pause() {
        Pause(type.ToString());
    }

    public override void Resume() {
        Resume(type.ToString());
    }

    public override void StopAudio() {
        StopAudio(type.ToString());
    }

    public override void Release() {
        Release(type.ToString());
    }
    
    /// <summary>
    /// Sends audioSource.volume as base.SetVolume leaves it, not the argument itself.
    /// </summary>
    internal void SetVolume(string id, float volume) {
        base.SetVolume(volume);
        if ((PlatformChecker.PlatformType == PlatformTypes.ANDROID_NATIVE ||
             PlatformChecker.PlatformType == PlatformTypes.ANDROID)
            && nativeSound) {

            AndroidNativeAudioPlayer.SetVolume(id, audioSource.volume, nativeAudioType);
        }
    }

    internal void Play(string id) {
        base.Play();
        if ((PlatformChecker.PlatformType == PlatformTypes.ANDROID_NATIVE || 
             PlatformChecker.PlatformType == PlatformTypes.ANDROID)
            && nativeSound) {

            // A loop count of -1 repeats while audioSource.loop is set, and 0 plays once.
            AndroidNativeAudioPlayer.Play(id, GetVolume(), 1, audioSource.loop ? -1 : 0, audioSource.pitch, nativeAudioType);
        } else {
            if (audioSource) {
                audioSource.Play();
            }
        }
    }

    internal void Pause(string id) {
        base.Pause();
        if ((PlatformChecker.PlatformType == PlatformTypes.ANDROID_NATIVE || 
             PlatformChecker.PlatformType == PlatformTypes.ANDROID)
            && nativeSound) {

            AndroidNativeAudioPlayer.Pause(id, nativeAudioType);
        } else {
            if (audioSource) {
                audioSource.Pause();
            }
        }
    }

    /// <summary>
    /// The AudioSource path resumes by calling Play.
    /// </summary>
    internal void Resume(string id) {
        base.Resume();
        if ((PlatformChecker.PlatformType == PlatformTypes.ANDROID_NATIVE || 
             PlatformChecker.PlatformType == PlatformTypes.ANDROID)
            && nativeSound) {

            AndroidNativeAudioPlayer.Resume(id, nativeAudioType);
        } else {
            if (audioSource) {
                audioSource.Play();
            }
        }
    }

    internal void StopAudio(string id) {
        base.StopAudio();
        if ((PlatformChecker.PlatformType == PlatformTypes.ANDROID_NATIVE || 
             PlatformChecker.PlatformType == PlatformTypes.ANDROID)
            && nativeSound) {

            // Mutes before the native Stop.
            Mute(true);
            AndroidNativeAudioPlayer.Stop(id, nativeAudioType);
        } else {
            if (audioSource) {
                audioSource.Stop();
            }
        }
    }

    /// <summary>
    /// Unloads the native clip after base.Release. The AudioSource path only runs base.Release.
    /// </summary>
    internal void Release(string id) {
        base.Release();
        if ((PlatformChecker.PlatformType == PlatformTypes.ANDROID_NATIVE ||
             PlatformChecker.PlatformType == PlatformTypes.ANDROID)
            && nativeSound) {

            AndroidNativeAudioPlayer.Unload(id, nativeAudioType);
        }
    }

    /// <summary>
    /// Always fades on the Sound channel, whatever nativeAudioType holds.
    /// </summary>
    public void Fade(bool fadeIn, float fadeTime, int exchangeRate) {
        Fade(fadeIn, fadeTime, exchangeRate, NativeAudioType.Sound);
    }
}
