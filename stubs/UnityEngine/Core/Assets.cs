// Engine stand-in: asset types (text, scriptable objects) and Resources, which reads the game's Resources folders:
// a text or bytes file, a prefab from a plain prefab file ("path/of/child: ComponentA, ComponentB" a line, root path empty;
// "(inactive)" at the end of a line: the object is saved inactive),
// a scriptable object of the game from a JSON file of its fields, else, for art, a blank placeholder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] data;

        public TextAsset() : this("") { }

        public TextAsset(string text) { data = Encoding.UTF8.GetBytes(text); }

        internal TextAsset(byte[] bytes) { data = bytes; }

        public string text { get { return Encoding.UTF8.GetString(data); } }

        public byte[] bytes { get { return data; } }

        public override string ToString() { return text; }
    }

    public class ScriptableObject : Object
    {
    }

    public static class Resources
    {
        static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

        public static Object Load(string path, Type type)
        {
            string file = Engine.FindResource(path);
            if (typeof(Component).IsAssignableFrom(type))
                return LoadPrefab(path, file)?.GetComponent(type);
            if (type == typeof(GameObject) || type == typeof(Object) && (file == null || file.EndsWith(".prefab")))
                return LoadPrefab(path, file);
            if (type == typeof(TextAsset) || type == typeof(Object))
                return file == null ? null : new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileNameWithoutExtension(path) };
            if (type.IsAbstract || !typeof(Object).IsAssignableFrom(type)) return null;
            if (typeof(ScriptableObject).IsAssignableFrom(type) && type.Assembly != typeof(Engine).Assembly)
                return file == null ? null : LoadScriptable(path, file, type);
            return Engine.Placeholder(type, Path.GetFileName(path));
        }

        /// <summary>A scriptable object asset of the game: its serialized fields, as a JSON data file.</summary>
        static Object LoadScriptable(string path, string file, Type type)
        {
            var so = (ScriptableObject)JsonSerializer.Deserialize(File.ReadAllText(file), type, new JsonSerializerOptions { IncludeFields = true });
            so.name = Path.GetFileName(path);
            return so;
        }

        static GameObject LoadPrefab(string path, string file)
        {
            string key = path.Replace('\\', '/');
            string cacheKey = file == null ? key : key + "@" + File.GetLastWriteTimeUtc(file).Ticks; // a prefab saved again loads again
            if (prefabs.TryGetValue(cacheKey, out GameObject cached) && cached != null) return cached;
            Engine.creatingAsset = true;
            Engine.Suspend();
            try
            {
                var root = new GameObject(Path.GetFileName(key));
                if (file != null && file.EndsWith(".prefab"))
                {
                    foreach (string line in File.ReadAllLines(file))
                    {
                        if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#")) continue;
                        bool inactive = line.TrimEnd().EndsWith("(inactive)");
                        string entry = inactive ? line.TrimEnd().Substring(0, line.TrimEnd().Length - "(inactive)".Length) : line;
                        int colon = entry.IndexOf(':');
                        string childPath = (colon < 0 ? entry : entry.Substring(0, colon)).Trim();
                        GameObject go = childPath.Length == 0 ? root : Engine.EnsurePath(root, childPath);
                        if (inactive) go.active = false;
                        if (colon < 0) continue;
                        foreach (string typeName in entry.Substring(colon + 1).Split(',').Select(s => s.Trim()).Where(s => s.Length > 0))
                        {
                            Type t = Engine.FindType(typeName);
                            if (t == null) Debug.LogWarning("Prefab " + path + ": " + typeName + " is not in the build");
                            else if (go.GetComponent(t) == null) go.AddComponent(t);
                        }
                    }
                    Engine.FillPrefabFields(root, file);
                    Engine.Wire(new List<GameObject> { root });
                }
                return prefabs[cacheKey] = root;
            }
            finally
            {
                Engine.creatingAsset = false;
                Engine.Resume();
            }
        }

        public static T[] LoadAll<T>(string path) where T : Object { return LoadAll(path, typeof(T)).Cast<T>().ToArray(); }

        public static Object[] LoadAll(string path, Type type)
        {
            return Engine.ResourceFolderFiles(path).Select(p => Load(p, type)).Where(o => o != null).ToArray();
        }

        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
    }
}
