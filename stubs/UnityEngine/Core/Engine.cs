// Engine stand-in: the player loop that Unity runs (lifecycle messages, coroutines, Invoke, Destroy, Instantiate,
// scene loading from the build's scene list, and the wiring a scene or prefab would hold). The host (stubs/Player) drives it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static partial class Engine
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static bool creatingAsset;
        static int suspended;
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Object> destroyQueue = new List<Object>();
        static readonly List<KeyValuePair<float, Object>> delayedDestroys = new List<KeyValuePair<float, Object>>();
        static readonly List<Invocation> invocations = new List<Invocation>();
        static readonly Dictionary<string, MethodInfo> methodCache = new Dictionary<string, MethodInfo>();
        static readonly Dictionary<string, Type> typeCache = new Dictionary<string, Type>();

        class Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public float due, repeat;
        }

        /// <summary>The build's scene list: index → name → the root objects with their component type names
        /// (a root listing none is an instance of the game's Resources prefab of its name, where there is one).</summary>
        public static readonly List<SceneSpec> BuildScenes = new List<SceneSpec>();

        public sealed class SceneSpec
        {
            public string Name;
            public List<KeyValuePair<string, string[]>> Roots = new List<KeyValuePair<string, string[]>>();

            public SceneSpec(string name) { Name = name; }

            public SceneSpec With(string objectName, params string[] components)
            {
                Roots.Add(new KeyValuePair<string, string[]>(objectName, components));
                return this;
            }
        }

        static int pendingScene = -1;
        static readonly List<AsyncOperation> pendingOps = new List<AsyncOperation>();
        internal static int activeScene = -1;

        /// <summary>Every live root object, in hierarchy order.</summary>
        public static IReadOnlyList<GameObject> Roots { get { return roots.Where(r => !r.destroyed).ToList(); } }

        internal static IEnumerable<GameObject> AllGameObjects()
        {
            foreach (GameObject root in roots.ToArray())
                foreach (GameObject go in Tree(root))
                    yield return go;
        }

        internal static IEnumerable<GameObject> Tree(GameObject go)
        {
            if (go.destroyed) yield break;
            yield return go;
            foreach (Transform child in go.transform.children.ToArray())
                foreach (GameObject g in Tree(child.gameObject))
                    yield return g;
        }

        public static Type FindType(string name)
        {
            if (typeCache.TryGetValue(name, out Type found)) return found;
            // a short name only names an engine object: a host may have loaded other types of the same name (Text)
            foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try { types = asm.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
                found = types.FirstOrDefault(t => t.FullName == name) ?? types.FirstOrDefault(t => t.Name == name && !t.IsNested && typeof(Object).IsAssignableFrom(t));
                if (found != null) break;
            }
            return typeCache[name] = found;
        }

        // ---- messages ----

        internal static MethodInfo FindMethod(Type type, string name)
        {
            string key = type.FullName + ":" + name;
            if (methodCache.TryGetValue(key, out MethodInfo m)) return m;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(x => x.Name == name && x.GetParameters().Length <= 1 && !x.IsGenericMethodDefinition)
                    .OrderBy(x => x.GetParameters().Length).FirstOrDefault();
            return methodCache[key] = m;
        }

        static bool Send(MonoBehaviour mb, string name, object arg = null)
        {
            MethodInfo m = FindMethod(mb.GetType(), name);
            if (m == null) return false;
            Run(mb, m, arg);
            return true;
        }

        static void Run(MonoBehaviour mb, MethodInfo m, object arg)
        {
            try
            {
                object[] args = m.GetParameters().Length == 0 ? null : new[] { arg };
                object result = m.Invoke(mb, args);
                if (result is IEnumerator routine) StartCoroutine(mb, routine, null);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            catch (ArgumentException e) { Debug.LogException(e); }
        }

        internal static bool CallByName(Component c, string name, object value)
        {
            return c is MonoBehaviour mb && !mb.destroyed && Send(mb, name, value);
        }

        static IEnumerable<MonoBehaviour> Behaviours(GameObject go) { return go.components.OfType<MonoBehaviour>().Where(b => !b.destroyed).ToArray(); }

        internal static void OnComponentAdded(Component c)
        {
            if (suspended > 0 || !(c is MonoBehaviour mb) || !c.gameObject.activeInHierarchy) return;
            Wake(mb);
        }

        static void Wake(MonoBehaviour mb)
        {
            if (!mb.awoken) { mb.awoken = true; Send(mb, "Awake"); }
            if (mb.enabled && !mb.live && !mb.destroyed && mb.gameObject.activeInHierarchy) { mb.live = true; Send(mb, "OnEnable"); }
        }

        static void Sleep(MonoBehaviour mb)
        {
            if (!mb.live) return;
            mb.live = false;
            Send(mb, "OnDisable");
        }

        internal static void OnBecameActive(GameObject go)
        {
            if (suspended > 0) return;
            foreach (GameObject g in Tree(go).ToArray())
                if (g.activeInHierarchy)
                    foreach (MonoBehaviour mb in Behaviours(g)) Wake(mb);
        }

        internal static void OnBecameInactive(GameObject go)
        {
            foreach (GameObject g in Tree(go).ToArray())
                foreach (MonoBehaviour mb in Behaviours(g))
                {
                    Sleep(mb);
                    StopAllCoroutines(mb);
                }
        }

        internal static void OnEnabledChanged(MonoBehaviour mb, bool value)
        {
            if (suspended > 0) return;
            if (value) Wake(mb);
            else Sleep(mb);
        }

        internal static Transform ReplaceTransform(GameObject go, Transform old)
        {
            var rt = (Transform)Activator.CreateInstance(typeof(RectTransform), true);
            rt.Attach(go);
            rt.localPosition = old.localPosition;
            rt.localRotation = old.localRotation;
            rt.localScale = old.localScale;
            Transform parent = old.parent;
            int index = old.GetSiblingIndex();
            foreach (Transform child in old.children.ToArray()) { old.children.Remove(child); rt.children.Add(child); child.ReParentRaw(rt); }
            if (parent != null) { parent.children[index] = rt; rt.ReParentRaw(parent); }
            go.components[go.components.IndexOf(old)] = rt;
            return rt;
        }

        // ---- the frame ----

        /// <summary>Runs one frame of the player loop.</summary>
        public static void Step()
        {
            Time.Advance();
            var live = AllGameObjects().Where(g => g.activeInHierarchy).SelectMany(Behaviours).ToList();
            foreach (MonoBehaviour mb in live)
                if (!mb.started && mb.isActiveAndEnabled && !mb.destroyed) { mb.started = true; Send(mb, "Start"); }
            live = live.Where(mb => mb.started && mb.isActiveAndEnabled && !mb.destroyed).ToList();
            foreach (MonoBehaviour mb in live) if (mb.isActiveAndEnabled && !mb.destroyed) Send(mb, "FixedUpdate");
            foreach (MonoBehaviour mb in live) if (mb.isActiveAndEnabled && !mb.destroyed) Send(mb, "Update");
            RunInvocations();
            Animator.RunEvents();
            ResumeCoroutines(false);
            foreach (MonoBehaviour mb in live) if (mb.isActiveAndEnabled && !mb.destroyed) Send(mb, "LateUpdate");
            foreach (Event e in Event.ThisFrame().ToList())
            {
                Event.current = e;
                foreach (MonoBehaviour mb in live) if (mb.isActiveAndEnabled && !mb.destroyed) Send(mb, "OnGUI");
            }
            Event.current = null;
            ResumeCoroutines(true);
            foreach (var d in delayedDestroys.Where(d => d.Key <= Time.time).ToList()) { delayedDestroys.Remove(d); destroyQueue.Add(d.Value); }
            foreach (Object o in destroyQueue.ToArray()) DestroyNow(o);
            destroyQueue.Clear();
            if (pendingScene >= 0 && pendingOps.All(op => op.allowSceneActivation)) { int index = pendingScene; pendingScene = -1; LoadSceneNow(index); }
        }

        /// <summary>Sends OnApplicationQuit to every live behaviour, as the player does on exit.</summary>
        public static void Quit()
        {
            foreach (MonoBehaviour mb in AllGameObjects().SelectMany(Behaviours).ToList()) Send(mb, "OnApplicationQuit");
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) return null;
            var co = new Coroutine(owner, routine, methodName);
            coroutines.Add(co);
            Advance(co, false);
            return co;
        }

        static void Advance(Coroutine co, bool endOfFrame)
        {
            while (!co.finished)
            {
                if (co.waitingOn != null && !Ready(co, endOfFrame)) return;
                co.waitingOn = null;
                IEnumerator top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); Finish(co); return; }
                if (!more)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) Finish(co);
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
                if (y is WaitForSeconds w) co.waitingOn = new float[] { Time.time + w.seconds };
                else if (y is WaitForEndOfFrame) co.waitingOn = y;
                else if (y is Coroutine || y is AsyncOperation) co.waitingOn = y;
                else co.waitingOn = new int[] { Time.frameCount + 1 };
                return;
            }
        }

        static bool Ready(Coroutine co, bool endOfFrame)
        {
            switch (co.waitingOn)
            {
                case WaitForEndOfFrame _: return endOfFrame;
                case float[] until: return !endOfFrame && Time.time >= until[0];
                case int[] frame: return !endOfFrame && Time.frameCount >= frame[0];
                case Coroutine other: return other.finished;
                case AsyncOperation op: return op.isDone;
                default: return true;
            }
        }

        static void Finish(Coroutine co)
        {
            co.finished = true;
            coroutines.Remove(co);
        }

        static void ResumeCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in coroutines.ToArray())
                if (!co.finished && !co.owner.destroyed) Advance(co, endOfFrame);
        }

        internal static void StopCoroutine(MonoBehaviour owner, Coroutine co) { if (co != null) Finish(co); }

        internal static void StopCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (Coroutine co in coroutines.Where(c => c.owner == owner && c.routine == routine).ToArray()) Finish(co);
        }

        internal static void StopAllCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine co in coroutines.Where(c => ReferenceEquals(c.owner, owner)).ToArray()) Finish(co);
        }

        // ---- Invoke ----

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
        {
            invocations.Add(new Invocation { owner = owner, method = method, due = Time.time + time, repeat = repeat });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            invocations.RemoveAll(i => ReferenceEquals(i.owner, owner) && (method == null || i.method == method));
        }

        static void RunInvocations()
        {
            foreach (Invocation inv in invocations.Where(i => i.due <= Time.time).ToList())
            {
                if (inv.owner.destroyed) { invocations.Remove(inv); continue; }
                if (inv.repeat > 0f) inv.due += inv.repeat;
                else invocations.Remove(inv);
                if (!Send(inv.owner, inv.method)) Debug.LogError("Trying to Invoke method: " + inv.owner.GetType().Name + "." + inv.method + " couldn't be called.");
            }
        }

        // ---- Destroy ----

        internal static void DestroyAtEndOfFrame(Object obj) { if (!destroyQueue.Contains(obj)) destroyQueue.Add(obj); }

        internal static void DestroyLater(Object obj, float t) { delayedDestroys.Add(new KeyValuePair<float, Object>(Time.time + t, obj)); }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (GameObject g in Tree(go).Reverse().ToArray()) DestroyComponents(g);
                foreach (GameObject g in Tree(go).ToArray()) g.destroyed = true;
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
                roots.Remove(go);
            }
            else if (obj is Component c)
            {
                if (c is Transform) { DestroyNow(c.gameObject); return; }
                DestroyComponent(c);
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        // Every behaviour of the object gets OnDestroy while its siblings can still be found, then all of them go.
        static void DestroyComponents(GameObject g)
        {
            Component[] all = g.components.ToArray();
            foreach (Component c in all) if (c is MonoBehaviour mb && !mb.destroyed) Retire(mb);
            foreach (Component c in all) c.destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour mb) Retire(mb);
            c.destroyed = true;
        }

        static void Retire(MonoBehaviour mb)
        {
            Sleep(mb);
            if (mb.awoken) Send(mb, "OnDestroy");
            StopAllCoroutines(mb);
            CancelInvoke(mb, null);
        }

        // ---- Instantiate ----

        internal static Object Clone(Object original, Transform parent, bool worldPositionStays)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null) return original.ShallowClone();
            var map = new Dictionary<Object, Object>();
            suspended++;
            GameObject copy;
            try
            {
                copy = CloneTree(source, map);
                copy.name = source.name + "(Clone)";
                foreach (var pair in map.ToList())
                    if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
                if (parent != null) copy.transform.SetParent(parent, worldPositionStays);
            }
            finally { suspended--; }
            if (copy.activeInHierarchy) OnBecameActive(copy);
            return original is GameObject ? copy : map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name, source.transform.GetType(), new Type[0]);
            go.active = source.active;
            go.layer = source.layer;
            go.tag = source.tag;
            map[source] = go;
            map[source.transform] = go.transform;
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localRotation = source.transform.localRotation;
            go.transform.localScale = source.transform.localScale;
            if (source.transform is RectTransform from) ((RectTransform)go.transform).CopyFrom(from);
            foreach (Component c in source.components)
                if (!(c is Transform) && !c.destroyed) // one a RequireComponent already added is the copy
                    map[c] = go.components.FirstOrDefault(x => x.GetType() == c.GetType() && !map.ContainsValue(x)) ?? go.AddComponent(c.GetType());
            foreach (Transform child in source.transform.children.ToArray())
                if (!child.destroyed) CloneTree(child.gameObject, map).transform.SetParent(go.transform, false);
            return go;
        }

        static readonly Assembly standIn = typeof(Engine).Assembly;

        static IEnumerable<FieldInfo> CopiedFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || t.Assembly == standIn || f.IsDefined(typeof(SerializeField), true)))
                        yield return f;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            if (to is Behaviour b) b.enabled = ((Behaviour)from).enabled;
            to.unsetFields = from.unsetFields;
            foreach (FieldInfo f in CopiedFields(from.GetType())) f.SetValue(to, CopyValue(f.GetValue(from), map, 0));
        }

        static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
        {
            if (value == null || depth > 8) return value;
            if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
            Type type = value.GetType();
            if (type.IsPrimitive || type.IsEnum || value is string || value is Delegate) return value;
            if (value is Array array)
            {
                Array copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map, depth + 1), i);
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value) list.Add(CopyValue(item, map, depth + 1));
                return list;
            }
            if (!type.IsValueType && type.IsDefined(typeof(SerializableAttribute), false) && type.GetConstructor(Type.EmptyTypes) != null)
            {
                object copy = Activator.CreateInstance(type);
                foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if (!f.IsInitOnly && !f.IsNotSerialized) f.SetValue(copy, CopyValue(f.GetValue(value), map, depth + 1));
                return copy;
            }
            return value;
        }

        // ---- what a scene or prefab would hold ----

        internal static void Suspend() { suspended++; }

        internal static void Resume() { suspended--; }

        /// <summary>Fills the null engine-typed fields of the game's components in these trees, as a scene or prefab would.</summary>
        internal static void Wire(IList<GameObject> trees)
        {
            var all = trees.SelectMany(Tree).ToList();
            foreach (GameObject go in all.ToArray())
                foreach (Component c in go.components.ToArray())
                {
                    if (c.GetType().Assembly == standIn) continue;
                    for (Type t = c.GetType(); t != null && t.Assembly != standIn; t = t.BaseType)
                        foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                            if ((f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && !f.IsInitOnly && f.GetValue(c) == null
                                && (c.unsetFields == null || !c.unsetFields.Contains(f.Name)))
                            {
                                object value = WiredValue(go, f, all);
                                if (value != null) f.SetValue(c, value);
                            }
                }
        }

        static object WiredValue(GameObject owner, FieldInfo f, List<GameObject> all)
        {
            Type type = f.FieldType;
            if (type == typeof(AnimationCurve) || type == typeof(Gradient)) return Activator.CreateInstance(type);
            if (type == typeof(string)) return "";
            if (type.IsArray) return Array.CreateInstance(type.GetElementType(), 0);
            object data = SerializedValue(type, 0);
            if (data != null || !typeof(Object).IsAssignableFrom(type)) return data;
            bool engineType = type.Assembly == standIn;
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                GameObject named = all.FirstOrDefault(g => Matches(g.name, f.Name) && g.transform.IsChildOf(owner.transform)) // its own child first
                    ?? all.FirstOrDefault(g => Matches(g.name, f.Name));
                if (named != null)
                {
                    if (type == typeof(GameObject)) return named;
                    Component found = named.GetComponent(type);
                    if (found != null) return found;
                    if (engineType && !type.IsAbstract) return named.AddComponent(type);
                }
                if (engineType && type != typeof(Transform) && owner.GetComponent(type) != null) return owner.GetComponent(type);
                if (!engineType || type == typeof(Transform) || type.IsAbstract && type != typeof(GameObject))
                {
                    if (!engineType) return all.Select(g => g.GetComponent(type)).FirstOrDefault(x => x != null) ?? PrefabOfType(f);
                    if (type.IsAbstract) return null;
                }
                if (!engineType) return null;
                creatingAsset = false;
                var child = new GameObject(f.Name);
                child.transform.SetParent(owner.transform, false);
                all.Add(child);
                if (type == typeof(GameObject)) return child;
                return type == typeof(Transform) ? child.transform : child.GetComponent(type) ?? child.AddComponent(type);
            }
            if (engineType && !type.IsAbstract) return Placeholder(type, f.Name);
            return null;
        }

        /// <summary>A "...Prefab" field of a game component type with no such object at hand: the prefab of that type in Resources.</summary>
        static Object PrefabOfType(FieldInfo f)
        {
            if (!f.Name.EndsWith("Prefab")) return null;
            string name = ResourceFolderFiles("").FirstOrDefault(n => FindResource(n).EndsWith(".prefab") && Matches(n, f.FieldType.Name));
            return name == null ? null : Resources.Load(name, f.FieldType);
        }

        /// <summary>What a scene holds for an unset serialized field of plain data: an empty list, or the class with its own such fields set.</summary>
        static object SerializedValue(Type type, int depth)
        {
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(type);
            if (depth > 3 || !type.IsClass || type.IsAbstract || typeof(Object).IsAssignableFrom(type) || !type.IsDefined(typeof(SerializableAttribute), false)
                || type.GetConstructor(Type.EmptyTypes) == null) return null;
            object value = Activator.CreateInstance(type);
            foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                if ((f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && !f.IsInitOnly && f.GetValue(value) == null)
                {
                    object inner = f.FieldType == typeof(string) ? "" : SerializedValue(f.FieldType, depth + 1);
                    if (inner != null) f.SetValue(value, inner);
                }
            return value;
        }

        static bool Matches(string objectName, string fieldName)
        {
            string a = objectName.Replace(" ", "").Replace("_", "").ToLowerInvariant();
            string b = fieldName.TrimStart('_').Replace("_", "").ToLowerInvariant();
            if (b.StartsWith("m") && fieldName.StartsWith("m_")) b = b.Substring(1);
            return a == b;
        }

        /// <summary>A blank placeholder asset: missing art.</summary>
        internal static Object Placeholder(Type type, string name)
        {
            var asset = (Object)Activator.CreateInstance(type, true);
            asset.name = name;
            return asset;
        }

        // ---- scenes ----

        internal static void RequestScene(int index, AsyncOperation op)
        {
            if (index < 0 || index >= BuildScenes.Count)
            {
                Debug.LogError("Scene with build index " + index + " couldn't be loaded because it has not been added to the build settings");
                return;
            }
            pendingScene = index;
            if (op != null)
            {
                pendingOps.Add(op);
                op.doneWhen = () => activeScene == index && !pendingOps.Contains(op);
            }
        }

        /// <summary>Loads scene index now: unloads the objects of the last scene and builds this one's root objects.</summary>
        public static void LoadSceneNow(int index)
        {
            SceneSpec spec = BuildScenes[index];
            // the scene's roots go as the objects of one tree go (DestroyNow): the last first
            foreach (GameObject root in roots.ToArray().Reverse())
                if (!root.dontDestroyOnLoad) DestroyNow(root);
            var created = new List<GameObject>();
            suspended++;
            try
            {
                foreach (var entry in spec.Roots)
                {
                    if (entry.Value.Length == 0 && FindResource(entry.Key) is string prefab && prefab.EndsWith(".prefab"))
                    {   // a prefab instance the scene holds
                        var instance = (GameObject)Clone(Resources.Load<GameObject>(entry.Key), null, false);
                        instance.name = entry.Key;
                        created.Add(instance);
                        continue;
                    }
                    var go = new GameObject(entry.Key);
                    created.Add(go);
                    foreach (string typeName in entry.Value)
                    {
                        Type t = FindType(typeName);
                        if (t == null) Debug.LogWarning("Scene " + spec.Name + ": " + typeName + " is not in the build");
                        else go.AddComponent(t);
                    }
                }
                Wire(created);
            }
            finally { suspended--; }
            activeScene = index;
            Time.OnSceneLoaded();
            foreach (GameObject go in created) if (go.activeInHierarchy) OnBecameActive(go);
            var ops = pendingOps.ToList();
            pendingOps.Clear();
            foreach (AsyncOperation op in ops) op.Complete();
            SceneManagement.SceneManager.RaiseLoaded(index);
        }
    }
}
