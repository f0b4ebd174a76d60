// Engine stand-in: UnityEngine.AudioSettings (the audio clock runs with the engine's real-time clock) and UnityEngine.Microphone
// (one default device that records silence into a clip of the asked length).
namespace UnityEngine
{
    public static class AudioSettings
    {
        public static double dspTime { get { return Time.realtimeSinceStartup; } }
    }

    public static class Microphone
    {
        static AudioClip recording;
        static double startedAt;
        static bool looping;

        public static AudioClip Start(string deviceName, bool loop, int lengthSec, int frequency)
        {
            recording = AudioClip.Create("Microphone", lengthSec * frequency, 1, frequency, false);
            startedAt = AudioSettings.dspTime;
            looping = loop;
            return recording;
        }

        public static bool IsRecording(string deviceName)
        {
            return recording != null && (looping || AudioSettings.dspTime - startedAt < recording.length);
        }

        public static void End(string deviceName) { recording = null; }
    }
}
