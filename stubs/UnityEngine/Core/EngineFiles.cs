// Engine stand-in: where the player finds the game's shipped files (the Resources and StreamingAssets folders of both parts) and what a prefab file holds.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace UnityEngine
{
    public static partial class Engine
    {
        static string projectRoot;
        static List<string> resourceFolders;

        /// <summary>The folder holding the game's two parts; found upwards from the working folder or the program.</summary>
        public static string ProjectRoot
        {
            get
            {
                if (projectRoot != null) return projectRoot;
                foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
                    for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
                        if (File.Exists(Path.Combine(d.FullName, "Game.csproj"))) return projectRoot = d.FullName;
                return projectRoot = Directory.GetCurrentDirectory();
            }
            set { projectRoot = value; resourceFolders = null; }
        }

        static IEnumerable<string> Parts() { return new[] { "001_Assets", "002_Assets" }.Select(p => Path.Combine(ProjectRoot, p)).Where(Directory.Exists); }

        static List<string> ResourceFolders()
        {
            resourceFolders ??= Parts().SelectMany(p => Directory.GetDirectories(p, "Resources", SearchOption.AllDirectories)).ToList();
            // what the game's editor saved into Resources while running (Unity's editor: Assets/Resources): the data folder's Resources
            string saved = Path.Combine(Application.DataFolder(), "Resources");
            return Directory.Exists(saved) ? resourceFolders.Append(saved).ToList() : resourceFolders;
        }

        internal static string StreamingAssetsFolder()
        {
            return Parts().SelectMany(p => Directory.GetDirectories(p, "StreamingAssets", SearchOption.AllDirectories)).FirstOrDefault()
                ?? Path.Combine(ProjectRoot, "002_Assets", "StreamingAssets");
        }

        /// <summary>The shipped file for a Resources path (any extension but .cs), or null.</summary>
        internal static string FindResource(string path)
        {
            path = path.Replace('\\', '/');
            foreach (string folder in ResourceFolders())
            {
                string full = Path.Combine(folder, path);
                string dir = Path.GetDirectoryName(full);
                if (!Directory.Exists(dir)) continue;
                string name = Path.GetFileName(full);
                string hit = Directory.GetFiles(dir).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == name && !f.EndsWith(".cs") && !f.EndsWith(".meta"))
                    ?? (File.Exists(full) ? full : null);
                if (hit != null) return hit;
            }
            return null;
        }

        internal static IEnumerable<string> ResourceFolderFiles(string path)
        {
            foreach (string folder in ResourceFolders())
            {
                string dir = Path.Combine(folder, path.Replace('\\', '/'));
                if (!Directory.Exists(dir)) continue;
                foreach (string f in Directory.GetFiles(dir).Where(f => !f.EndsWith(".cs") && !f.EndsWith(".meta")))
                    yield return (path.TrimEnd('/') + "/" + Path.GetFileNameWithoutExtension(f)).TrimStart('/');
            }
        }

        internal static GameObject EnsurePath(GameObject root, string path)
        {
            GameObject current = root;
            foreach (string part in path.Split('/').Where(p => p.Length > 0))
            {
                Transform next = current.transform.Find(part);
                if (next == null)
                {
                    var child = new GameObject(part);
                    child.transform.SetParent(current.transform, false);
                    next = child.transform;
                }
                current = next.gameObject;
            }
            return current;
        }

        /// <summary>The serialized field values a prefab holds, from "&lt;prefab&gt;.fields.json" beside the prefab file:
        /// { "path/of/child": { "Component": { "field": value } } }, enums as their names; an event field (a button's m_OnClick)
        /// takes "Type.Method" or a list of them: the calls of a public method without arguments on that component ("Type.Method(text)":
        /// with that string argument); a reference
        /// to an object of the prefab (a GameObject or component field, an array of them, or one inside a plain-data field) is its path
        /// ("" the root); null leaves the field unset (None), and the wiring passes it by.</summary>
        internal static void FillPrefabFields(GameObject root, string prefabFile)
        {
            string file = Path.ChangeExtension(prefabFile, ".fields.json");
            if (!File.Exists(file)) return;
            var options = new JsonSerializerOptions { IncludeFields = true, Converters = { new JsonStringEnumConverter(), new PersistentEventConverter(), new PathConverter(root) } };
            using JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file));
            foreach (JsonProperty obj in doc.RootElement.EnumerateObject())
                foreach (JsonProperty comp in obj.Value.EnumerateObject())
                {
                    Component c = (obj.Name.Length == 0 ? root : EnsurePath(root, obj.Name)).GetComponent(FindType(comp.Name));
                    foreach (JsonProperty field in comp.Value.EnumerateObject())
                    {
                        FieldInfo f = c.GetType().GetField(field.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                        if (field.Value.ValueKind == JsonValueKind.Null) { f.SetValue(c, null); (c.unsetFields ??= new HashSet<string>()).Add(f.Name); continue; }
                        if (f.GetValue(c) is Events.UnityEventBase ev) AddPersistentCalls(ev, root, field.Value);
                        else if (typeof(Object).IsAssignableFrom(ElementType(f.FieldType)))
                        {
                            Type element = ElementType(f.FieldType);
                            var refs = (field.Value.ValueKind == JsonValueKind.Array ? field.Value.EnumerateArray().ToArray() : new[] { field.Value })
                                .Select(p => EnsurePath(root, p.GetString())).Select(g => element == typeof(GameObject) ? (object)g : g.GetComponent(element)).ToArray();
                            Array array = Array.CreateInstance(element, refs.Length);
                            Array.Copy(refs, array, refs.Length);
                            f.SetValue(c, f.FieldType.IsArray ? array : f.FieldType.IsGenericType ? Activator.CreateInstance(f.FieldType, array) : refs[0]);
                        }
                        else f.SetValue(c, JsonSerializer.Deserialize(field.Value.GetRawText(), f.FieldType, options));
                    }
                }
        }

        /// <summary>The element type of an array or List field, else the field's type.</summary>
        static Type ElementType(Type t) => t.IsArray ? t.GetElementType() : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : t;

        /// <summary>A reference to an object of the prefab inside a plain-data field: its path.</summary>
        sealed class PathConverter : JsonConverterFactory
        {
            readonly GameObject root;

            public PathConverter(GameObject root) { this.root = root; }

            public override bool CanConvert(Type type) { return typeof(Object).IsAssignableFrom(type); }

            public override JsonConverter CreateConverter(Type type, JsonSerializerOptions options)
            {
                return (JsonConverter)Activator.CreateInstance(typeof(Reference<>).MakeGenericType(type), new object[] { root });
            }

            sealed class Reference<T> : JsonConverter<T> where T : Object
            {
                readonly GameObject root;

                public Reference(GameObject root) { this.root = root; }

                public override T Read(ref Utf8JsonReader reader, Type type, JsonSerializerOptions options)
                {
                    GameObject go = EnsurePath(root, reader.GetString());
                    return (T)(type == typeof(GameObject) ? go : (Object)go.GetComponent(type));
                }

                public override void Write(Utf8JsonWriter writer, T value, JsonSerializerOptions options) { throw new NotSupportedException(); }
            }
        }

        static void AddPersistentCalls(Events.UnityEventBase ev, GameObject root, JsonElement value)
        {
            foreach (JsonElement call in value.ValueKind == JsonValueKind.Array ? value.EnumerateArray().ToArray() : new[] { value })
            {
                string text = call.GetString(), argument = null;
                int paren = text.IndexOf('(');
                if (paren > 0) { argument = text.Substring(paren + 1, text.Length - paren - 2); text = text.Substring(0, paren); }
                int dot = text.LastIndexOf('.');
                Type type = FindType(text.Substring(0, dot));
                ev.persistentCalls.Add(new Events.PersistentCall { target = root?.GetComponentInChildren(type, true), typeName = type.FullName, methodName = text.Substring(dot + 1), argument = argument });
            }
        }

        /// <summary>An event inside a field's serialized data (a list of entries each holding one): "Type.Method" or a list of
        /// them, called on the live component of that type.</summary>
        sealed class PersistentEventConverter : JsonConverterFactory
        {
            public override bool CanConvert(Type type) { return typeof(Events.UnityEventBase).IsAssignableFrom(type); }

            public override JsonConverter CreateConverter(Type type, JsonSerializerOptions options)
            {
                return (JsonConverter)Activator.CreateInstance(typeof(EventConverter<>).MakeGenericType(type));
            }

            sealed class EventConverter<T> : JsonConverter<T> where T : Events.UnityEventBase
            {
                public override T Read(ref Utf8JsonReader reader, Type type, JsonSerializerOptions options)
                {
                    var ev = (T)Activator.CreateInstance(type);
                    using JsonDocument doc = JsonDocument.ParseValue(ref reader);
                    AddPersistentCalls(ev, null, doc.RootElement);
                    return ev;
                }

                public override void Write(Utf8JsonWriter writer, T value, JsonSerializerOptions options) { throw new NotSupportedException(); }
            }
        }
    }
}
