// Engine stand-in: UnityEngine.Shader. No shader runs; it names shaders and keeps the global properties and keywords.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Shader : Object
    {
        static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();
        static readonly Dictionary<string, int> propertyIds = new Dictionary<string, int>();
        static readonly Dictionary<int, object> globals = new Dictionary<int, object>();
        static readonly HashSet<string> keywords = new HashSet<string>();

        Shader() { }

        public static Shader Find(string name)
        {
            if (!shaders.TryGetValue(name, out Shader shader)) shaders[name] = shader = new Shader { name = name };
            return shader;
        }

        public static int PropertyToID(string name)
        {
            if (!propertyIds.TryGetValue(name, out int id)) propertyIds[name] = id = propertyIds.Count + 1;
            return id;
        }

        public static int globalMaximumLOD { get; set; } = int.MaxValue;

        public static void EnableKeyword(string keyword) { keywords.Add(keyword); }

        public static void DisableKeyword(string keyword) { keywords.Remove(keyword); }

        public static void SetGlobalFloat(string name, float value) { globals[PropertyToID(name)] = value; }

        public static void SetGlobalFloat(int nameID, float value) { globals[nameID] = value; }

        public static void SetGlobalColor(int nameID, Color value) { globals[nameID] = (Vector4)value; }

        public static void SetGlobalVector(int nameID, Vector4 value) { globals[nameID] = value; }
    }
}
