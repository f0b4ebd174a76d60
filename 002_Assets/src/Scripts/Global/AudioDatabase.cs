/*
 * Holds the inspector-configured music, sound and voice tables and the per-channel mixer volumes,
 * and owns one hidden AudioSource that serves as a template. Reading an entry's audioSource
 * rewrites that single shared source from the entry's settings and returns it, so every entry
 * hands back the same object. A caller must use or copy the returned source before another entry's
 * getter overwrites it. Lookups scan their array and return the first entry whose type matches, or
 * null when none does.
 */
using UnityEngine;
using System;

public class AudioDatabase : MonoBehaviour
{
    /// <summary>
    /// The type of the playing.
    /// </summary>
	public enum PlayingMode{
        Unity_Editor_iOS,
        Native_Android,
    }

    /// <summary>
    /// The type of the mixer channel.
    /// </summary>
    public enum MixerChannelTypes{
        none,
        Music,
        Character,
        Menu,
        Environment,
    }
    
    /// <summary>
    /// The type of the audio entry.
    /// </summary>
    [Serializable]
    public class AudioEntry
    {
        /// <summary>
        /// Chooses where the clip lives. Unity_Editor_iOS puts audioClip on the template source;
        /// Native_Android leaves the source without a clip.
        /// </summary>
        public PlayingMode playingMode;
        
        public AudioClip audioClip;

        public NativeAudioSourceData audioSourceData;
        
        /// <summary>
        /// Gets the shared audio source, set up from the settings of this entry.
        /// </summary>
        /// <value>The audio source.</value>
        public AudioSource audioSource
        {
            get{
                // Native_Android entries clear the clip, so a clip left by an earlier entry never
                // stays on the shared source.
                if (playingMode == PlayingMode.Unity_Editor_iOS)
                    instance.audioSourcePrefab.clip = audioClip;
                else if (playingMode == PlayingMode.Native_Android)
                    instance.audioSourcePrefab.clip = null;
                    
                // The getter reads the static field instead of the Instance property, so Awake
                // must already have run; before that, audioSourcePrefab is null.
                instance.audioSourcePrefab.playOnAwake = audioSourceData.playOnAwake;
                instance.audioSourcePrefab.loop = audioSourceData.loop;
                // The entry volume is multiplied by its channel volume. For example, an entry
                // volume of 0.8 on a Music channel set to 0.5 gives 0.4.
                instance.audioSourcePrefab.volume = audioSourceData.volume * GetMixerChanelVolume(audioSourceData.mixerChannel);
                instance.audioSourcePrefab.pitch = audioSourceData.pitch;
                instance.audioSourcePrefab.panStereo = audioSourceData.stereoPan;
                
                if (audioSourceData._3DSound)
                {
                    instance.audioSourcePrefab.spatialBlend = audioSourceData.spatialBlend;
                    instance.audioSourcePrefab.reverbZoneMix = audioSourceData.reverbZoneMix;
                    instance.audioSourcePrefab.dopplerLevel = audioSourceData.dopplerLevel;
                    // The distance is scaled only when an AudioListenerManager exists. For
                    // example, a maxDistance of 15 with soundDistanceScale 2 gives 30; with no
                    // listener manager it stays 15.
                    instance.audioSourcePrefab.maxDistance = audioSourceData.maxDistance * (AudioListenerManager.Instance ? AudioDatabase.Instance.soundDistanceScale : 1f);
                    // Setting minDistance to 0 with a Custom rolloff lets fallOffCurve alone shape
                    // attenuation across the whole 0 to maxDistance range.
                    instance.audioSourcePrefab.minDistance = 0;
                    instance.audioSourcePrefab.rolloffMode = AudioRolloffMode.Custom;
                    
                    instance.audioSourcePrefab.SetCustomCurve(AudioSourceCurveType.CustomRolloff, Instance.fallOffCurve);
                }
                else
                {
                    // The 2D branch resets the spatial fields, so values written by an earlier 3D
                    // entry do not carry over on the shared source.
                    instance.audioSourcePrefab.spatialBlend = 0;
                    instance.audioSourcePrefab.reverbZoneMix = 0;
                    instance.audioSourcePrefab.dopplerLevel = 0;
                    instance.audioSourcePrefab.maxDistance = 500;
                }

                return instance.audioSourcePrefab;
            }
        }

        /// <summary>
        /// Returns 1 when no mixer channel matches. If several channels share a type, the last one
        /// in the list wins, because the loop does not stop at the first match.
        /// </summary>
        float GetMixerChanelVolume(MixerChannelTypes cH)
        {
            float k = 1;
            for (int i = 0; i < instance.Mixer.Count; i++) {
                if (instance.Mixer[i].mixerChannelTypes == cH) {
                    k = instance.Mixer[i].volume;
                }
            }
            return k;
        }
    }

    [Serializable]
    public class MusicEntry : AudioEntry
    {
        public MusicType type;
        public Audio.Extension androidMusicCutsExtension;
        [AssetPath("*.*", "Assets/StreamingAssets/Music", false, true, true)]
        public string androidMusicCutsFolderName;

        public string androidMusicCutsPrefix;
        public int androidMusicCutsNumber;
    }
    
    [Serializable]
    public class SoundEntry : AudioEntry
    {
        public SoundType type;
        public Audio.Extension audioClipExtension;
        [AssetPath("*.*", "Assets/StreamingAssets/Sound", false, false, true)]
        public string androidSoundName;

        /// <summary>
        /// True exactly when the entry plays through the Native_Android path.
        /// </summary>
        public bool nativeSound
        {
            get{
                return playingMode == PlayingMode.Native_Android;
            }
        }

        /// <summary>
        /// When randomPitch is set, minMaxPitch.x and .y are the lower and upper bounds that
        /// AudioEvents draws a random pitch between.
        /// </summary>
        public bool randomPitch = false;
        public Vector2 minMaxPitch = new Vector2(0.8f, 1.2f);
    }

    [Serializable]
    public class VoiceEntry
    {
        public VoiceType type;
        public VoiceName name;
        public Audio.Extension extension;
        /// <summary>
        /// Links this voice to the sound it replaces. AudioEvents plays the voice instead of that
        /// sound when the player has recorded it.
        /// </summary>
        public SoundType eqvivalentSoundType;
        [Range(0, 5)]
        public float clipSize;
        /// <summary>
        /// A random pitch between these two values is drawn each time the voice is chosen.
        /// </summary>
        public float minPitch;
        public float maxPitch;
        [Range(0, 1)]
        public float volume = 1;
    }


    [Serializable]
    public class MixerChannel
    {
        public MixerChannelTypes mixerChannelTypes;
        public float volume = 1;
    }

    [Serializable]
    public class NativeAudioSourceData
    {
        public bool _3DSound;

        public bool playOnAwake;

        public bool loop;

        public MixerChannelTypes mixerChannel;

        [Range(-1f, 1f)]
        public float stereoPan;
        
        [Range(0f, 1f)]
        public float spatialBlend;
        
        [Range(0f, 5f)]
        public float dopplerLevel;

        public float maxDistance = 15f;

        [Range(0f, 1f)]
        public float volume = 1;

        [Range(-3f, 3f)]
        public float pitch = 1;
        
        [Range(0f, 1.1f)]
        public float reverbZoneMix = 1;
    }

    public const string androidNativeSoundPaths = "Assets/StreamingAssets/Sound";
    public const string musicDirectory = "Music";
    public const string soundDirectory = "Sound";

    public float soundDistanceScale;

    /// <summary>
    /// This static field is read directly by the nested entry classes. Awake assigns it, and the
    /// Instance property fills it on demand.
    /// </summary>
    private static AudioDatabase instance;
    public AnimationCurve fallOffCurve = new AnimationCurve();
    
    public static AudioDatabase Instance
    {
        get
        {
            // ReferenceEquals skips Unity's overloaded null check, so a destroyed but still
            // assigned instance is returned as is instead of being searched for again.
            if (ReferenceEquals(instance, null))
            {
                instance = FindObjectOfType<AudioDatabase>();
            }
            
            return instance;
        }
    }
    
    public MusicEntry[] musicEntrties;
    public SoundEntry[] soundEntrties;
    public VoiceEntry[] voiceEntrties;

    public System.Collections.Generic.List<MixerChannel> Mixer = new System.Collections.Generic.List<MixerChannel>();

    AudioSource audioSourcePrefab;

    /// <summary>
    /// Awake creates the template source as a child object, which every AudioEntry.audioSource read
    /// then reconfigures.
    /// </summary>
    void Awake()
    {
        instance = this;
        
        GameObject audioSource = new GameObject("Audio Source Prefab");
        audioSourcePrefab = audioSource.AddComponent<AudioSource>();
        audioSourcePrefab.transform.SetParent(transform);
    }

    /// <summary>
    /// Gets the type of the audio data by.
    /// </summary>
    /// <returns>The audio data by type.</returns>
    /// <param name="type">Type.</param>
    public MusicEntry GetAudioData(MusicType type)
    {
        // The first music entry with a matching type wins. A missing type returns null without
        // logging.
        foreach (var i in musicEntrties)
        {
            if (i.type == type)
            {
                return i;
            }            
        }
        
        return null;
    }

    /// <summary>
    /// Gets the type of the audio data by.
    /// </summary>
    /// <returns>The audio data by type.</returns>
    /// <param name="type">Type.</param>
    public SoundEntry GetAudioData(SoundType type)
    {
        // Same first-match scan as the music lookup, but a missing sound type also logs a warning
        // before returning null.
        foreach (var i in soundEntrties)
        {
            if (i.type == type)
            {
                return i;
            }            
        }

        Logger.LogWarning("Hiányzó adat (type:" + type.ToString() + ")");
        return null;
    }

    /// <summary>
    /// Gets the type of the audio data by.
    /// </summary>
    /// <returns>The audio data by type.</returns>
    /// <param name="type">Type.</param>
    public VoiceEntry GetAudioData(VoiceType type)
    {
        // A missing voice type logs an error. Callers that read fields from the result without
        // checking will then fail on null.
        foreach (var i in voiceEntrties)
        {
            if (i.type == type)
            {
                return i;
            }            
        }

        Logger.LogError("Hiányzó adat (type:" + type.ToString() + ")");
        return null;
    }
}
