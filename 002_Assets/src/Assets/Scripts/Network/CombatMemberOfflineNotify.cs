/*
 * Converts a message that carries a single 64-bit identifier to and from the protobuf wire format.
 * The byte-array and instance-less overloads feed three stream readers. One reader reads until end
 * of stream, one is bounded by a leading varint length, and one is bounded by a length the caller
 * supplies. Field 1 is matched by its one-byte key and everything else is skipped by wire type.
 * Serialize writes the identifier as a varint, and the byte-array and length-prefixed writers
 * build on that output.
 */
using System;
using System.Collections.Generic;
using System.Linq;

#pragma warning disable CS1591, CS0612, NotNullConditionIsAlwaysTrue, NotNullConditionIsAlwaysTrue, NotNullConditionIsAlwaysTrue
namespace Elvizo
{
	/// <summary>
	/// Only one field, Id, so an input with no field 1 leaves Id at its previous value, 0 for a new
	/// instance.
	/// </summary>
	[global::System.Serializable]
	public class CombatMemberOfflineNotify
	{
		public CombatMemberOfflineNotify() {}
		
		/// <summary>
		/// Wire field 1, a 64-bit varint, so values above uint.MaxValue are kept in full.
		/// </summary>
		private ulong _Id;
		public ulong Id
		{
			get { return _Id; }
			set { _Id = value; }
		}

		public static global::Elvizo.CombatMemberOfflineNotify Deserialize(global::System.IO.Stream stream)
		{
			var instance = new global::Elvizo.CombatMemberOfflineNotify();
			Deserialize(stream, instance);
			return instance;
		}

		public static global::Elvizo.CombatMemberOfflineNotify DeserializeLengthDelimited(global::System.IO.Stream stream)
		{
			var instance = new global::Elvizo.CombatMemberOfflineNotify();
			DeserializeLengthDelimited(stream, instance);
			return instance;
		}
		/// <summary>
		/// For a message whose size is already known from an enclosing frame and which has no
		/// prefix of its own.
		/// </summary>
		public static global::Elvizo.CombatMemberOfflineNotify DeserializeLength(global::System.IO.Stream stream, int length)
		{
			var instance = new global::Elvizo.CombatMemberOfflineNotify();
			DeserializeLength(stream, length, instance);
			return instance;
		}

		public static global::Elvizo.CombatMemberOfflineNotify Deserialize(byte[] buffer)
		{
			var instance = new global::Elvizo.CombatMemberOfflineNotify();
			using (var ms = new global::System.IO.MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}

		/// <summary>
		/// Reads into the given instance; an empty buffer leaves it untouched because the loop ends
		/// at the first read.
		/// </summary>
		public static global::Elvizo.CombatMemberOfflineNotify Deserialize(byte[] buffer, global::Elvizo.CombatMemberOfflineNotify instance)
		{
			using (var ms = new global::System.IO.MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}

		/// <summary>
		/// Reading stops only at end of stream, so any bytes after the message in the same stream
		/// would be parsed as further fields.
		/// </summary>
		public static global::Elvizo.CombatMemberOfflineNotify Deserialize(global::System.IO.Stream stream, global::Elvizo.CombatMemberOfflineNotify instance)
		{
					while (true)
            		{
                        int keyByte = stream.ReadByte();
                        if (keyByte == -1)
                        {
                            break;
                        }
                        
                        // Key byte 8 is field 1 with wire type 0; ReadUInt64 then consumes a
                        // varint of up to ten bytes for the full 64-bit range.
                        if (keyByte == 8)
                        {
                            instance.Id = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                            continue;
                        }
                        
			// A key that is not the one-byte form of field 1 is decoded fully and skipped, so
			// unknown fields do not stop parsing.
			var key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
			// Field number 0 is reserved in protobuf and signals a corrupt or misaligned stream,
			// so parsing aborts instead of skipping.
			if (key.Field == 0)
				throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
			global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
            		}
					return instance;
		}
	
		public static global::Elvizo.CombatMemberOfflineNotify DeserializeLengthDelimited(global::System.IO.Stream stream, global::Elvizo.CombatMemberOfflineNotify instance)
		{
			// Example: a prefix byte of 2 read at position 0 leaves Position at 1, so limit is 3,
			// enough for key byte 8 plus a one-byte Id.
			long limit = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
			limit += stream.Position;
					while (stream.Position < limit)
                    {
                        int keyByte = stream.ReadByte();
                        if (keyByte == -1)
                        {
                            // End of stream before the limit means the input was cut short, unlike
                            // the unbounded reader where it ends parsing normally.
                            throw new global::System.IO.EndOfStreamException();
                        }
                        
                        if (keyByte == 8)
                        {
                            instance.Id = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                            continue;
                        }
                        
			var key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
			if (key.Field == 0)
				throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
			global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
                    }
			// Position can pass the limit when the last value crosses the boundary; that case is
			// reported here rather than accepted.
			if (stream.Position != limit)
                        throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
					return instance;
		}

		public static global::Elvizo.CombatMemberOfflineNotify DeserializeLength(global::System.IO.Stream stream, int length, global::Elvizo.CombatMemberOfflineNotify instance)
		{
			// A negative length gives a limit below the current position, which skips the loop and
			// then fails the equality check below.
			long limit = stream.Position + length;
					while (stream.Position < limit)
                    {
                        int keyByte = stream.ReadByte();
                        if (keyByte == -1)
                        {
                            throw new global::System.IO.EndOfStreamException();
                        }
                        
                        if (keyByte == 8)
                        {
                            instance.Id = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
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
		/// Id is written even when zero, so a new instance encodes as the two bytes 8, 0.
		/// </summary>
		public static void Serialize(global::System.IO.Stream stream, global::Elvizo.CombatMemberOfflineNotify instance)
		{
			var msField = global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Pop();
			stream.WriteByte(8);
			global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, instance.Id);
			global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Push(msField);
		}

		public static byte[] SerializeToBytes(global::Elvizo.CombatMemberOfflineNotify instance)
		{
			using (var ms = new global::System.IO.MemoryStream())
			{
				Serialize(ms, instance);
				return ms.ToArray();
			}
		}

		/// <summary>
		/// The body is encoded in full before its length is known, then written after the varint
		/// length for DeserializeLengthDelimited to read back.
		/// </summary>
		public static void SerializeLengthDelimited(global::System.IO.Stream stream, global::Elvizo.CombatMemberOfflineNotify instance)
		{
			var data = SerializeToBytes(instance);
			global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)data.Length);
			stream.Write(data, 0, data.Length);
		}

	}
	
}

#pragma warning restore CS1591, CS0612, NotNullConditionIsAlwaysTrue, NotNullConditionIsAlwaysTrue, NotNullConditionIsAlwaysTrue
