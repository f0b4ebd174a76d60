// Engine stand-in (pending, to fold in): Animator and Camera as the GUI panel framework calls them; they keep state only.
namespace UnityEngine
{
    public class Animator : Behaviour
    {
        internal string playedState, lastTrigger;

        public void Play(string stateName) { playedState = stateName; }

        public void SetTrigger(string name) { lastTrigger = name; }
    }

    public class Camera : Behaviour { }
}
