// Stands in for engine parts the audio code needs that the stand-in lacked: AudioSource.SetCustomCurve (nothing is heard,
// so a roll-off curve changes nothing the code reads back), and the serialized field values a prefab holds for its
// components, read from "<prefab name>.fields.json" beside the prefab file: { "path/of/child": { "Component": { "field": value } } }.
using System.IO;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace UnityEngine
{
    public static class AudioSourceCurveExtensions
    {
        public static void SetCustomCurve(this AudioSource source, AudioSourceCurveType type, AnimationCurve curve) { }
    }

    public static partial class Engine
    {
        internal static void FillPrefabFields(GameObject root, string prefabFile)
        {
            string file = Path.ChangeExtension(prefabFile, ".fields.json");
            if (!File.Exists(file)) return;
            var options = new JsonSerializerOptions { IncludeFields = true, Converters = { new JsonStringEnumConverter() } };
            using JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file));
            foreach (JsonProperty obj in doc.RootElement.EnumerateObject())
                foreach (JsonProperty comp in obj.Value.EnumerateObject())
                {
                    Component c = (obj.Name.Length == 0 ? root : EnsurePath(root, obj.Name)).GetComponent(FindType(comp.Name));
                    foreach (JsonProperty field in comp.Value.EnumerateObject())
                    {
                        FieldInfo f = c.GetType().GetField(field.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                        f.SetValue(c, JsonSerializer.Deserialize(field.Value.GetRawText(), f.FieldType, options));
                    }
                }
        }
    }
}
