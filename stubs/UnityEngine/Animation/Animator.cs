// Engine stand-in: UnityEngine.Animator. No clip plays; it records the state asked for on each layer and
// keeps the parameters set on it, for the code that reads them back.
// Animation events: the clips' events are declared in the game's Resources/AnimationEvents.json,
// {"StateOrTrigger": [{"time": 1.0, "function": "Name"}]}. A Play of that state or a SetTrigger of that trigger
// (standing for the state it leads to) starts them afresh, dropping the ones still pending (an empty list just drops
// them); each is sent (SendMessage) to the animator's object once the state has played that many seconds.
// What a state's clip shows or hides is in Resources/AnimationStates.json, {"StateOrParameter": {"path/under/the/animator": true}}:
// a Play of that state, a SetTrigger or a SetBool to true of that parameter (standing for the state it leads to) sets those objects
// active (true) or inactive (false).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        // A copy made by Instantiate starts afresh, as the engine's does.
        [NonSerialized] Dictionary<string, object> parameters;
        [NonSerialized] Dictionary<int, AnimatorStateInfo> states;

        Dictionary<string, object> Parameters { get { return parameters ?? (parameters = new Dictionary<string, object>()); } }

        Dictionary<int, AnimatorStateInfo> States { get { return states ?? (states = new Dictionary<int, AnimatorStateInfo>()); } }

        public class AnimationEventEntry { public float time { get; set; } public string function { get; set; } }

        static Dictionary<string, List<AnimationEventEntry>> eventTable;
        static readonly List<Animator> withEvents = new List<Animator>();
        [NonSerialized] List<KeyValuePair<float, string>> pendingEvents;

        void StartEvents(string name)
        {
            if (eventTable == null)
            {
                TextAsset file = Resources.Load<TextAsset>("AnimationEvents");
                eventTable = file == null ? new Dictionary<string, List<AnimationEventEntry>>()
                    : JsonSerializer.Deserialize<Dictionary<string, List<AnimationEventEntry>>>(file.text);
            }
            if (!eventTable.TryGetValue(name, out List<AnimationEventEntry> entries)) return;
            pendingEvents = entries.Select(e => new KeyValuePair<float, string>(Time.time + e.time, e.function)).ToList();
            if (!withEvents.Contains(this)) withEvents.Add(this);
        }

        static Dictionary<string, Dictionary<string, bool>> stateTable;

        void ShowState(string name)
        {
            if (stateTable == null)
            {
                TextAsset file = Resources.Load<TextAsset>("AnimationStates");
                stateTable = file == null ? new Dictionary<string, Dictionary<string, bool>>()
                    : JsonSerializer.Deserialize<Dictionary<string, Dictionary<string, bool>>>(file.text);
            }
            if (!stateTable.TryGetValue(name, out Dictionary<string, bool> objects)) return;
            foreach (var o in objects)
            {
                Transform t = transform.Find(o.Key);
                if (t != null) t.gameObject.SetActive(o.Value);
            }
        }

        /// <summary>Sends the animation events that are due (the player loop calls it each frame).</summary>
        internal static void RunEvents()
        {
            foreach (Animator a in withEvents.ToArray())
            {
                if (a == null || a.pendingEvents.Count == 0) { withEvents.Remove(a); continue; }
                if (!a.isActiveAndEnabled) continue;
                foreach (var e in a.pendingEvents.Where(e => e.Key <= Time.time).ToList())
                {
                    a.pendingEvents.Remove(e);
                    a.gameObject.SendMessage(e.Value, SendMessageOptions.DontRequireReceiver);
                }
            }
        }

        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            StartEvents(stateName);
            ShowState(stateName);
            States[Math.Max(layer, 0)] = new AnimatorStateInfo(stateName, float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime);
        }

        public void CrossFade(string stateName, float normalizedTransitionDuration) { Play(stateName); }

        public void StopPlayback() { }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return States.TryGetValue(layerIndex, out AnimatorStateInfo info) ? info : new AnimatorStateInfo(null, 0f);
        }

        public void SetTrigger(string name) { Parameters[name] = true; StartEvents(name); ShowState(name); }

        public void SetBool(string name, bool value) { Parameters[name] = value; if (value) ShowState(name); }

        public bool GetBool(string name) { return Get(name, false); }

        public void SetInteger(string name, int value) { Parameters[name] = value; }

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
