// Engine stand-in: UnityEngine.Events, the listener lists that UI widgets and the game's scripts invoke.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
    public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);

    /// <summary>A call a scene or prefab holds: a public method of a component without arguments or with the string argument
    /// it holds, the one of the prefab's tree (target) or, if none there, the live one of that type.</summary>
    [System.Serializable]
    public class PersistentCall
    {
        public Object target;
        public string typeName;
        public string methodName;
        public string argument;

        internal void Invoke()
        {
            Object t = target != null ? target : Object.FindObjectOfType(Engine.FindType(typeName));
            if (t != null && argument != null) ((UnityAction<string>)System.Delegate.CreateDelegate(typeof(UnityAction<string>), t, methodName))(argument);
            else if (t != null) ((UnityAction)System.Delegate.CreateDelegate(typeof(UnityAction), t, methodName))();
        }
    }

    public abstract class UnityEventBase
    {
        internal List<PersistentCall> persistentCalls = new List<PersistentCall>();

        protected void InvokePersistent() { foreach (PersistentCall c in persistentCalls.ToArray()) c.Invoke(); }
    }

    [System.Serializable]
    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) { listeners.Add(call); }

        public void RemoveListener(UnityAction call) { listeners.Remove(call); }

        public void RemoveAllListeners() { listeners.Clear(); }

        public void Invoke() { InvokePersistent(); foreach (UnityAction a in listeners.ToArray()) a(); }
    }

    [System.Serializable]
    public abstract class UnityEvent<T0> : UnityEventBase
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) { listeners.Add(call); }

        public void RemoveListener(UnityAction<T0> call) { listeners.Remove(call); }

        public void RemoveAllListeners() { listeners.Clear(); }

        public void Invoke(T0 arg0) { InvokePersistent(); foreach (UnityAction<T0> a in listeners.ToArray()) a(arg0); }
    }

    [System.Serializable]
    public abstract class UnityEvent<T0, T1> : UnityEventBase
    {
        readonly List<UnityAction<T0, T1>> listeners = new List<UnityAction<T0, T1>>();

        public void AddListener(UnityAction<T0, T1> call) { listeners.Add(call); }

        public void Invoke(T0 arg0, T1 arg1) { InvokePersistent(); foreach (UnityAction<T0, T1> a in listeners.ToArray()) a(arg0, arg1); }
    }

    [System.Serializable]
    public abstract class UnityEvent<T0, T1, T2> : UnityEventBase
    {
        readonly List<UnityAction<T0, T1, T2>> listeners = new List<UnityAction<T0, T1, T2>>();

        public void Invoke(T0 arg0, T1 arg1, T2 arg2) { InvokePersistent(); foreach (UnityAction<T0, T1, T2> a in listeners.ToArray()) a(arg0, arg1, arg2); }
    }
}
