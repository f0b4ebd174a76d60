// Engine stand-in: UnityEngine.Animator. No clip plays; it records the state asked for on each layer and
// keeps the parameters set on it, for the code that reads them back.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        // A copy made by Instantiate starts afresh, as the engine's does.
        [NonSerialized] Dictionary<string, object> parameters;
        [NonSerialized] Dictionary<int, AnimatorStateInfo> states;

        Dictionary<string, object> Parameters { get { return parameters ?? (parameters = new Dictionary<string, object>()); } }

        Dictionary<int, AnimatorStateInfo> States { get { return states ?? (states = new Dictionary<int, AnimatorStateInfo>()); } }

        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            States[Math.Max(layer, 0)] = new AnimatorStateInfo(stateName, float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime);
        }

        public void CrossFade(string stateName, float normalizedTransitionDuration) { Play(stateName); }

        public void StopPlayback() { }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return States.TryGetValue(layerIndex, out AnimatorStateInfo info) ? info : new AnimatorStateInfo(null, 0f);
        }

        public void SetTrigger(string name) { Parameters[name] = true; }

        public void SetBool(string name, bool value) { Parameters[name] = value; }

        public bool GetBool(string name) { return Get(name, false); }

        public void SetInteger(string name, int value) { Parameters[name] = value; }

        public int GetInteger(string name) { return Get(name, 0); }

        public void SetFloat(string name, float value) { Parameters[name] = value; }

        public float GetFloat(string name) { return Get(name, 0f); }

        T Get<T>(string name, T fallback) { return Parameters.TryGetValue(name, out object v) && v is T t ? t : fallback; }
    }

    public struct AnimatorStateInfo
    {
        readonly string state;

        internal AnimatorStateInfo(string state, float normalizedTime)
        {
            this.state = state;
            this.normalizedTime = normalizedTime;
        }

        public float normalizedTime { get; }

        public bool IsName(string name) { return state != null && (name == state || name == "Base Layer." + state); }
    }

    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }

        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }
}
