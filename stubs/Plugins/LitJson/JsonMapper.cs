// Stand-in for LitJson's JsonMapper: maps JSON text onto the public fields and properties of a type and back; Newtonsoft.Json does the work.
using Newtonsoft.Json;

namespace LitJson
{
    public static class JsonMapper
    {
        public static T ToObject<T>(string json) { return JsonConvert.DeserializeObject<T>(json); }

        public static string ToJson(object obj) { return JsonConvert.SerializeObject(obj); }
    }
}
