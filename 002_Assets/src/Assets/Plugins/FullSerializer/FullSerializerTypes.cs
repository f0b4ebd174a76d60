/*
 * Declares serializer data kinds, member opt-in modes and per-type serialization hooks; two hooks
 * take fsData by ref, so they can replace the caller's data.
 */
using System;

namespace FullSerializer
{
	public enum fsDataType
	{
		Array = 0,
		Object = 1,
		Double = 2,
		Int64 = 3,
		Boolean = 4,
		String = 5,
		Null = 6,
	}

	public interface fsISerializationCallbacks
	{
		void OnBeforeSerialize(Type storageType);
		void OnAfterSerialize(Type storageType, ref fsData data);
		void OnBeforeDeserialize(Type storageType, ref fsData data);
		void OnAfterDeserialize(Type storageType);
	}

	public enum fsMemberSerialization
	{
		OptIn = 0,
		OptOut = 1,
		Default = 2,
	}
}
