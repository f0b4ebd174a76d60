// Engine stand-in: UnityEngine.Events, the listener lists that UI widgets and the game's scripts invoke.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
    public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);

    public abstract class UnityEventBase
    {
        public abstract int GetPersistentEventCount();
    }

    [System.Serializable]
    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) { listeners.Add(call); }

        public void RemoveListener(UnityAction call) { listeners.Remove(call); }

        public void RemoveAllListeners() { listeners.Clear(); }

        public override int GetPersistentEventCount() { return 0; }

        public void Invoke() { foreach (UnityAction a in listeners.ToArray()) a(); }
    }

    [System.Serializable]
    public abstract class UnityEvent<T0> : UnityEventBase
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) { listeners.Add(call); }

        public void RemoveListener(UnityAction<T0> call) { listeners.Remove(call); }

        public void RemoveAllListeners() { listeners.Clear(); }

        public override int GetPersistentEventCount() { return 0; }

        public void Invoke(T0 arg0) { foreach (UnityAction<T0> a in listeners.ToArray()) a(arg0); }
    }

    [System.Serializable]
    public abstract class UnityEvent<T0, T1> : UnityEventBase
    {
        readonly List<UnityAction<T0, T1>> listeners = new List<UnityAction<T0, T1>>();

        public void AddListener(UnityAction<T0, T1> call) { listeners.Add(call); }

        public void RemoveListener(UnityAction<T0, T1> call) { listeners.Remove(call); }

        public void RemoveAllListeners() { listeners.Clear(); }

        public override int GetPersistentEventCount() { return 0; }

        public void Invoke(T0 arg0, T1 arg1) { foreach (UnityAction<T0, T1> a in listeners.ToArray()) a(arg0, arg1); }
    }

    [System.Serializable]
    public abstract class UnityEvent<T0, T1, T2> : UnityEventBase
    {
        readonly List<UnityAction<T0, T1, T2>> listeners = new List<UnityAction<T0, T1, T2>>();

        public void AddListener(UnityAction<T0, T1, T2> call) { listeners.Add(call); }

        public void RemoveListener(UnityAction<T0, T1, T2> call) { listeners.Remove(call); }

        public void RemoveAllListeners() { listeners.Clear(); }

        public override int GetPersistentEventCount() { return 0; }

        public void Invoke(T0 arg0, T1 arg1, T2 arg2) { foreach (UnityAction<T0, T1, T2> a in listeners.ToArray()) a(arg0, arg1, arg2); }
    }
}
