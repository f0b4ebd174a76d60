/*
 * Converts a message with two unsigned integers, a combat identifier and a remaining time, to and
 * from the protobuf wire format. The byte-array and instance-less overloads pass their input to
 * one of three stream readers. These read to end of stream, up to a varint length prefix, or up to
 * a length the caller gives. Both fields are matched by their one-byte keys and all other keys are
 * skipped. Serialize always writes both fields, and the byte-array and length-prefixed writers
 * wrap that output.
 */
using System;
using System.Collections.Generic;
using System.Linq;

#pragma warning disable CS1591, CS0612, NotNullConditionIsAlwaysTrue, NotNullConditionIsAlwaysTrue, NotNullConditionIsAlwaysTrue
namespace Elvizo
{
	/// <summary>
	/// Both values are plain uint with no range checks; absent fields keep their current values.
	/// </summary>
	[global::System.Serializable]
	public class CombatStartNotify
	{
		public CombatStartNotify() {}
		
		/// <summary>
		/// Wire field 1, varint, key byte 8.
		/// </summary>
		private uint _CombatId;
		public uint CombatId
		{
			get { return _CombatId; }
			set { _CombatId = value; }
		}
		/// <summary>
		/// Wire field 2, varint, key byte 16; its unit is not fixed by this code, and it is passed
		/// through as received.
		/// </summary>
		private uint _LeftTime;
		public uint LeftTime
		{
			get { return _LeftTime; }
			set { _LeftTime = value; }
		}

		public static global::Elvizo.CombatStartNotify Deserialize(global::System.IO.Stream stream)
		{
			var instance = new global::Elvizo.CombatStartNotify();
			Deserialize(stream, instance);
			return instance;
		}

		/// <summary>
		/// For a message embedded in a larger stream behind a varint length.
		/// </summary>
		public static global::Elvizo.CombatStartNotify DeserializeLengthDelimited(global::System.IO.Stream stream)
		{
			var instance = new global::Elvizo.CombatStartNotify();
			DeserializeLengthDelimited(stream, instance);
			return instance;
		}
		public static global::Elvizo.CombatStartNotify DeserializeLength(global::System.IO.Stream stream, int length)
		{
			var instance = new global::Elvizo.CombatStartNotify();
			DeserializeLength(stream, length, instance);
			return instance;
		}

		public static global::Elvizo.CombatStartNotify Deserialize(byte[] buffer)
		{
			var instance = new global::Elvizo.CombatStartNotify();
			using (var ms = new global::System.IO.MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}

		/// <summary>
		/// Decodes into an existing instance, so a buffer carrying only LeftTime leaves CombatId as
		/// it was.
		/// </summary>
		public static global::Elvizo.CombatStartNotify Deserialize(byte[] buffer, global::Elvizo.CombatStartNotify instance)
		{
			using (var ms = new global::System.IO.MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}

		/// <summary>
		/// Ends normally at end of stream; a value cut off mid-varint is left to ReadUInt32 to
		/// handle.
		/// </summary>
		public static global::Elvizo.CombatStartNotify Deserialize(global::System.IO.Stream stream, global::Elvizo.CombatStartNotify instance)
		{
					while (true)
            		{
                        int keyByte = stream.ReadByte();
                        if (keyByte == -1)
                        {
                            break;
                        }
                        
                        
			switch(keyByte)
			{
				// Key byte 8 is (1 << 3) | 0, the single-byte form of field 1 as a varint.
				case 8:
					instance.CombatId = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
					continue;
				// Key byte 16 is (2 << 3) | 0; a repeated field 2 keeps the last value read.
				case 16:
					instance.LeftTime = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
					continue;
			}
			// Keys other than the two above, including multi-byte keys, are decoded and their
			// values skipped.
			var key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
			if (key.Field == 0)
				throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
			global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
            		}
					return instance;
		}
	
		public static global::Elvizo.CombatStartNotify DeserializeLengthDelimited(global::System.IO.Stream stream, global::Elvizo.CombatStartNotify instance)
		{
			// Read the body length, then turn it into an absolute end offset by adding the
			// position after the prefix.
			long limit = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
			limit += stream.Position;
					// Fields are read only while before the limit, so bytes of the next message
					// after this one are left unread.
					while (stream.Position < limit)
                    {
                        int keyByte = stream.ReadByte();
                        if (keyByte == -1)
                        {
                            throw new global::System.IO.EndOfStreamException();
                        }
                        
                        
			switch(keyByte)
			{
				case 8:
					instance.CombatId = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
					continue;
				case 16:
					instance.LeftTime = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
					continue;
			}
			var key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
			if (key.Field == 0)
				throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
			global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
                    }
			// Fails if the last value read extended past the declared end.
			if (stream.Position != limit)
                        throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
					return instance;
		}

		public static global::Elvizo.CombatStartNotify DeserializeLength(global::System.IO.Stream stream, int length, global::Elvizo.CombatStartNotify instance)
		{
			// Caller supplies the body length; with 0 the instance is returned untouched.
			long limit = stream.Position + length;
					while (stream.Position < limit)
                    {
                        int keyByte = stream.ReadByte();
                        if (keyByte == -1)
                        {
                            throw new global::System.IO.EndOfStreamException();
                        }
                        
                        
			switch(keyByte)
			{
				case 8:
					instance.CombatId = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
					continue;
				case 16:
					instance.LeftTime = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
					continue;
			}
			var key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
			if (key.Field == 0)
				throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
			global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
                    }
			if (stream.Position != limit)
                        throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
					return instance;
		}

		/// <summary>
		/// Always emits four or more bytes, for example CombatId 3 and LeftTime 30 encode as 8, 3,
		/// 16, 30.
		/// </summary>
		public static void Serialize(global::System.IO.Stream stream, global::Elvizo.CombatStartNotify instance)
		{
			var msField = global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Pop();
			stream.WriteByte(8);
			global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, instance.CombatId);
			stream.WriteByte(16);
			global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, instance.LeftTime);
			global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Push(msField);
		}

		public static byte[] SerializeToBytes(global::Elvizo.CombatStartNotify instance)
		{
			using (var ms = new global::System.IO.MemoryStream())
			{
				Serialize(ms, instance);
				return ms.ToArray();
			}
		}

		/// <summary>
		/// The body is encoded first so its exact byte count can go in the varint prefix that
		/// DeserializeLengthDelimited expects.
		/// </summary>
		public static void SerializeLengthDelimited(global::System.IO.Stream stream, global::Elvizo.CombatStartNotify instance)
		{
			var data = SerializeToBytes(instance);
			global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)data.Length);
			stream.Write(data, 0, data.Length);
		}

	}
	
}

#pragma warning restore CS1591, CS0612, NotNullConditionIsAlwaysTrue, NotNullConditionIsAlwaysTrue, NotNullConditionIsAlwaysTrue
