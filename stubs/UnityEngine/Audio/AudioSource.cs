// Engine stand-in: UnityEngine.AudioSource. Nothing is heard: the source keeps its settings and a play position on the audio
// clock (AudioSettings.dspTime); it plays from Play/PlayScheduled until Stop/Pause or, unless it loops, until its clip has run out.
using System;

namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        [NonSerialized] bool playing;
        [NonSerialized] double startedAt;
        [NonSerialized] float from;

        public AudioClip clip { get; set; }

        public float volume { get; set; } = 1f;

        public float pitch { get; set; } = 1f;

        public bool loop { get; set; }

        public bool playOnAwake { get; set; } = true;

        public float panStereo { get; set; }

        public float spatialBlend { get; set; }

        public float reverbZoneMix { get; set; } = 1f;

        public float dopplerLevel { get; set; } = 1f;

        public float minDistance { get; set; } = 1f;

        public float maxDistance { get; set; } = 500f;

        public AudioRolloffMode rolloffMode { get; set; }

        float Position()
        {
            if (!playing) return from;
            return from + (float)Math.Max(0d, AudioSettings.dspTime - startedAt) * Math.Abs(pitch);
        }

        bool Ended { get { return playing && !loop && (clip == null || Position() >= clip.length); } }

        public bool isPlaying { get { return playing && !Ended; } }

        public float time
        {
            get
            {
                if (Ended) return 0f;
                float p = Position();
                return loop && clip != null && clip.length > 0f ? p % clip.length : p;
            }
            set
            {
                from = Math.Max(0f, value);
                if (startedAt < AudioSettings.dspTime) startedAt = AudioSettings.dspTime;
            }
        }

        public void Play() { PlayScheduled(AudioSettings.dspTime); }

        public void PlayScheduled(double time)
        {
            if (playing) from = 0f;
            playing = true;
            startedAt = time;
        }

        public void Pause()
        {
            if (!isPlaying) return;
            from = this.time;
            playing = false;
        }

        public void SetCustomCurve(AudioSourceCurveType type, AnimationCurve curve) { }

        public void Stop()
        {
            playing = false;
            from = 0f;
        }
    }

    public enum AudioRolloffMode { Logarithmic, Linear, Custom }

    public enum AudioSourceCurveType { CustomRolloff, SpatialBlend, ReverbZoneMix, Spread }

    public enum AudioType { UNKNOWN = 0, WAV = 20 }
}
