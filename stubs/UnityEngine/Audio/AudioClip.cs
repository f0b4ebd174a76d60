// Engine stand-in: UnityEngine.AudioClip, sample data held in memory (a blank clip holds no samples: silence of no length);
// WAV bytes (PCM 8/16/24/32-bit or 32-bit float) decode into a clip.
using System;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        float[] data = new float[0];

        AudioClip() { }

        public int samples { get; private set; }

        public int channels { get; private set; } = 1;

        public int frequency { get; private set; } = 44100;

        public float length { get { return frequency > 0 ? (float)samples / frequency : 0f; } }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip
            {
                name = name, samples = lengthSamples, channels = channels, frequency = frequency,
                data = new float[lengthSamples * channels]
            };
        }

        public bool GetData(float[] data, int offsetSamples)
        {
            if (this.data.Length == 0) return false;
            for (int i = 0; i < data.Length; i++) data[i] = this.data[(offsetSamples * channels + i) % this.data.Length];
            return true;
        }

        /// <summary>Decodes a RIFF/WAVE file; what is not one gives a blank clip.</summary>
        internal static AudioClip FromWav(byte[] wav, string name)
        {
            var clip = new AudioClip { name = name };
            if (wav == null || wav.Length < 12 || BitConverter.ToInt32(wav, 0) != 0x46464952 || BitConverter.ToInt32(wav, 8) != 0x45564157)
                return clip;
            int format = 0, bits = 0;
            for (int pos = 12; pos + 8 <= wav.Length;)
            {
                string id = System.Text.Encoding.ASCII.GetString(wav, pos, 4);
                int size = Math.Min(BitConverter.ToInt32(wav, pos + 4), wav.Length - pos - 8);
                int at = pos + 8;
                if (id == "fmt ")
                {
                    format = BitConverter.ToUInt16(wav, at);
                    clip.channels = BitConverter.ToUInt16(wav, at + 2);
                    clip.frequency = BitConverter.ToInt32(wav, at + 4);
                    bits = BitConverter.ToUInt16(wav, at + 14);
                    if (format == 0xFFFE && size >= 26) format = BitConverter.ToUInt16(wav, at + 24);
                }
                else if (id == "data" && bits > 0 && clip.channels > 0)
                {
                    int width = bits / 8, count = size / width;
                    clip.data = new float[count];
                    for (int i = 0; i < count; i++)
                    {
                        int p = at + i * width;
                        clip.data[i] = format == 3 && bits == 32 ? BitConverter.ToSingle(wav, p)
                            : bits == 8 ? (wav[p] - 128) / 128f
                            : bits == 16 ? BitConverter.ToInt16(wav, p) / 32768f
                            : bits == 24 ? ((wav[p] | wav[p + 1] << 8 | (sbyte)wav[p + 2] << 16)) / 8388608f
                            : BitConverter.ToInt32(wav, p) / 2147483648f;
                    }
                    clip.samples = count / clip.channels;
                    break;
                }
                pos = at + size + (size & 1);
            }
            return clip;
        }
    }
}
