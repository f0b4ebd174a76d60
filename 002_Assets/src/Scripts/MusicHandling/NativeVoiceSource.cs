/*
 * Voice variant of NativeSoundSource that always uses the Voice audio type; each instance method
 * passes the voice type's enum name as the id to the base class's id-based overloads.
 */
using UnityEngine;

public class NativeVoiceSource : NativeSoundSource
{
    public VoiceType type;
    /// <summary>
    /// Passes null as the base sound type and sets the audio type afterwards; the created
    /// GameObject is named after the voice type.
    /// </summary>
    public NativeVoiceSource(AudioSource audioSourcePrefab, MonoBehaviour script, Transform parent, VoiceType type)
        : base(audioSourcePrefab, script, parent, null)
    {
        nativeAudioType = NativeAudioType.Voice;
        this.type = type;

        audioSource.gameObject.name = type.ToString();
    }

    /// <summary>
    /// These static helpers hide the base versions with new and fix the audio type to Voice, so
    /// voice ids are loaded and checked under Voice.
    /// </summary>
    public new static void Initialize(int soundNumber)
    {
        NativeSoundSource.Initialize(soundNumber, NativeAudioType.Voice);
    }

    public new static void Load(string id, string directory)
    {
        NativeSoundSource.Load(id, directory, NativeAudioType.Voice);
    }

    public new static void Load(string id, string path, string file)
    {
        NativeSoundSource.Load(id, path, file, NativeAudioType.Voice);
    }

    public new static bool IsLoaded(string id)
    {
        return NativeSoundSource.IsLoaded(id, NativeAudioType.Voice);
    }

    public static void Unload(VoiceType type)
    {
        NativeSoundSource.Unload(type.ToString(), NativeAudioType.Voice);
    }

    public static void UnloadAll()
    {
        NativeSoundSource.UnloadAll(NativeAudioType.Voice);
    }

    public override void SetVolume(float volume)
    {
        SetVolume(type.ToString(), volume);
    }

    public override void Play()
    {
        base.Play(type.ToString());
    }

    public override void Pause()
    {
        base.Pause(type.ToString());
    }

    public override void Resume()
    {
        base.Resume(type.ToString());
    }

    public override void StopAudio()
    {
        base.StopAudio(type.ToString());
    }

    public override void Release()
    {
        Release(type.ToString());
    }
}
