// Stand-in for FullSerializer's fsJsonParser and fsJsonPrinter; the JSON text work is done by Newtonsoft.Json.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace FullSerializer
{
	public static class fsJsonParser
	{
		public static fsResult Parse(string input, out fsData data)
		{
			data = null;
			if (string.IsNullOrEmpty(input))
				return fsResult.Fail("No input");
			try
			{
				using (var reader = new JsonTextReader(new StringReader(input)) { DateParseHandling = DateParseHandling.None, FloatParseHandling = FloatParseHandling.Double })
					data = FromToken(JToken.ReadFrom(reader));
				return fsResult.Success;
			}
			catch (JsonException e)
			{
				return fsResult.Fail(e.Message);
			}
		}

		static fsData FromToken(JToken token)
		{
			switch (token.Type)
			{
				case JTokenType.Object:
					var dict = fsData.CreateDictionary();
					foreach (var p in (JObject)token) dict.AsDictionary[p.Key] = FromToken(p.Value);
					return dict;
				case JTokenType.Array:
					var list = fsData.CreateList();
					foreach (var item in (JArray)token) list.AsList.Add(FromToken(item));
					return list;
				case JTokenType.Integer:
					object v = ((JValue)token).Value;
					return v is long || v is int ? new fsData(Convert.ToInt64(v)) : new fsData(Convert.ToDouble(v));
				case JTokenType.Float: return new fsData((double)token);
				case JTokenType.Boolean: return new fsData((bool)token);
				case JTokenType.Null:
				case JTokenType.Undefined: return fsData.Null;
				default: return new fsData((string)token);
			}
		}
	}

	public static class fsJsonPrinter
	{
		public static string CompressedJson(fsData data) { return ToToken(data).ToString(Formatting.None); }

		static JToken ToToken(fsData data)
		{
			switch (data.Type)
			{
				case fsDataType.Object:
					var obj = new JObject();
					foreach (var p in data.AsDictionary) obj.Add(p.Key, ToToken(p.Value));
					return obj;
				case fsDataType.Array:
					var arr = new JArray();
					foreach (var item in data.AsList) arr.Add(ToToken(item));
					return arr;
				case fsDataType.Null: return JValue.CreateNull();
				default: return new JValue(data.RawValue);
			}
		}
	}
}
