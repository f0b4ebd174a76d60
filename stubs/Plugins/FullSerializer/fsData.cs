// Stand-in for FullSerializer's fsData (the JSON tree), fsResult and the fsObject/fsProperty/fsIgnore attributes; written from how the game calls them.
using System;
using System.Collections.Generic;

namespace FullSerializer
{
	public sealed class fsData
	{
		object _value;

		public fsData() { Type = fsDataType.Null; }
		public fsData(bool b) { Type = fsDataType.Boolean; _value = b; }
		public fsData(double f) { Type = fsDataType.Double; _value = f; }
		public fsData(long i) { Type = fsDataType.Int64; _value = i; }
		public fsData(string s) { Type = s == null ? fsDataType.Null : fsDataType.String; _value = s; }
		public fsData(Dictionary<string, fsData> dict) { Type = fsDataType.Object; _value = dict; }
		public fsData(List<fsData> list) { Type = fsDataType.Array; _value = list; }

		public static fsData Null { get { return new fsData(); } }
		public static fsData CreateDictionary() { return new fsData(new Dictionary<string, fsData>(StringComparer.Ordinal)); }
		public static fsData CreateList() { return new fsData(new List<fsData>()); }

		public fsDataType Type { get; private set; }
		public bool IsNull { get { return Type == fsDataType.Null; } }
		public bool IsDictionary { get { return Type == fsDataType.Object; } }
		public bool IsList { get { return Type == fsDataType.Array; } }
		public bool IsString { get { return Type == fsDataType.String; } }
		public bool IsDouble { get { return Type == fsDataType.Double; } }

		public Dictionary<string, fsData> AsDictionary { get { return As<Dictionary<string, fsData>>(fsDataType.Object); } }
		public List<fsData> AsList { get { return As<List<fsData>>(fsDataType.Array); } }
		public string AsString { get { return As<string>(fsDataType.String); } }
		public long AsInt64 { get { return IsDouble ? (long)(double)_value : As<long>(fsDataType.Int64); } }

		internal object RawValue { get { return _value; } }

		T As<T>(fsDataType type)
		{
			if (Type != type)
				throw new InvalidCastException("fsData is " + Type + ", not " + type);
			return (T)_value;
		}

		public override string ToString() { return fsJsonPrinter.CompressedJson(this); }
	}

	public struct fsResult
	{
		List<string> _messages;
		bool _failed;

		public static readonly fsResult Success = new fsResult();
		public static fsResult Fail(string message) { return new fsResult { _failed = true, _messages = new List<string> { message } }; }

		public bool Succeeded { get { return !_failed; } }
		public bool Failed { get { return _failed; } }
		public bool HasWarnings { get { return !_failed && _messages != null && _messages.Count > 0; } }
		public IEnumerable<string> RawMessages { get { return _messages ?? new List<string>(); } }
		public string FormattedMessages { get { return string.Join(",\n", RawMessages); } }

		public fsResult AssertSuccess()
		{
			if (Failed) throw new Exception(FormattedMessages);
			return this;
		}

		public fsResult AssertSuccessWithoutWarnings()
		{
			if (Failed || HasWarnings) throw new Exception(FormattedMessages);
			return this;
		}
	}

	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Interface)]
	public sealed class fsObjectAttribute : Attribute
	{
		public string VersionString;
		public Type[] PreviousModels;
		public fsMemberSerialization MemberSerialization = fsMemberSerialization.Default;

		public fsObjectAttribute() { }
		public fsObjectAttribute(string versionString, params Type[] previousModels)
		{
			VersionString = versionString;
			PreviousModels = previousModels;
		}
	}

	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	public sealed class fsPropertyAttribute : Attribute
	{
		public string Name;
		public fsPropertyAttribute() : this(string.Empty) { }
		public fsPropertyAttribute(string name) { Name = name; }
	}

	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	public sealed class fsIgnoreAttribute : Attribute { }
}
