// Engine stand-in (pending, to fold into its place): Animator, AudioSource and AudioClip as far as the dialogs call them.
namespace UnityEngine
{
    public class Animator : Behaviour
    {
        string playingState;

        public void Play(string stateName) { playingState = stateName; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }

        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = clip != null; }
    }

    public sealed class AudioClip : Object
    {
        AudioClip() { }
    }
}
