/*
 * Converts a two-number record (Score and Range) to and from the protobuf wire format, using the
 * SilentOrbit ProtocolBuffers parser. The byte-array and one-argument overloads create or wrap
 * their input and pass it to one of three stream readers. One reader runs to end of stream, one
 * reads a varint length prefix first, and one takes the length as an argument. Each reader fills
 * the instance field by field and skips keys it does not know. Serialize writes both fields,
 * SerializeToBytes collects that output into an array, and SerializeLengthDelimited puts a length
 * prefix in front of it.
 */
using System;
using System.Collections.Generic;
using System.Linq;

#pragma warning disable CS1591, CS0612, NotNullConditionIsAlwaysTrue, NotNullConditionIsAlwaysTrue, NotNullConditionIsAlwaysTrue
namespace Elvizo
{
	/// <summary>
	/// Plain data holder; both values default to 0 and are set only by the deserializers or by
	/// callers, with no validation of range.
	/// </summary>
	[global::System.Serializable]
	public class CombatData
	{
		public CombatData() {}
		
		/// <summary>
		/// Wire field 1, varint encoded; if the field is missing from the input it keeps whatever
		/// value the instance already had.
		/// </summary>
		private uint _Score;
		public uint Score
		{
			get { return _Score; }
			set { _Score = value; }
		}
		/// <summary>
		/// Wire field 2, varint encoded under key byte 16; a later occurrence in the same input
		/// overwrites an earlier one.
		/// </summary>
		private uint _Range;
		public uint Range
		{
			get { return _Range; }
			set { _Range = value; }
		}

		public static global::Elvizo.CombatData Deserialize(global::System.IO.Stream stream)
		{
			var instance = new global::Elvizo.CombatData();
			Deserialize(stream, instance);
			return instance;
		}

		public static global::Elvizo.CombatData DeserializeLengthDelimited(global::System.IO.Stream stream)
		{
			var instance = new global::Elvizo.CombatData();
			DeserializeLengthDelimited(stream, instance);
			return instance;
		}
		/// <summary>
		/// Reads exactly length bytes from the current position, for callers that already know the
		/// message size and have no prefix in the stream.
		/// </summary>
		public static global::Elvizo.CombatData DeserializeLength(global::System.IO.Stream stream, int length)
		{
			var instance = new global::Elvizo.CombatData();
			DeserializeLength(stream, length, instance);
			return instance;
		}

		public static global::Elvizo.CombatData Deserialize(byte[] buffer)
		{
			var instance = new global::Elvizo.CombatData();
			using (var ms = new global::System.IO.MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}

		/// <summary>
		/// Fills a caller-supplied instance, so fields absent from the buffer keep their previous
		/// values instead of being reset to 0.
		/// </summary>
		public static global::Elvizo.CombatData Deserialize(byte[] buffer, global::Elvizo.CombatData instance)
		{
			using (var ms = new global::System.IO.MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}

		/// <summary>
		/// Consumes the stream up to its end, so the stream must hold this message and nothing
		/// after it; reaching end of stream is the normal exit, not an error.
		/// </summary>
		public static global::Elvizo.CombatData Deserialize(global::System.IO.Stream stream, global::Elvizo.CombatData instance)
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
				// Key byte 8 is (field 1 << 3) | wire type 0 (varint); matching the single byte
				// directly skips full key decoding for the known fields.
				case 8:
					instance.Score = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
					continue;
				case 16:
					instance.Range = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
					continue;
			}
			// Any other byte is treated as the first byte of a possibly multi-byte key, decoded in
			// full and then skipped by its wire type, so unknown fields from newer senders are
			// ignored.
			var key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
			// A field number of 0 is never valid in protobuf; for example key byte 2 decodes to
			// field 0 with wire type 2 and stops parsing here.
			if (key.Field == 0)
				throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
			global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
            		}
					return instance;
		}
	
		public static global::Elvizo.CombatData DeserializeLengthDelimited(global::System.IO.Stream stream, global::Elvizo.CombatData instance)
		{
			// The prefix is the byte count of the body, read as a varint; limit is computed after
			// the read, so it is relative to the first body byte.
			long limit = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
			// Example: the stream is at 10 and the prefix is one byte of value 4, so after the
			// read Position is 11 and limit becomes 15.
			limit += stream.Position;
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
					instance.Score = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
					continue;
				case 16:
					instance.Range = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
					continue;
			}
			var key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
			if (key.Field == 0)
				throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
			global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
                    }
			// A field whose value runs past the limit leaves Position beyond it, and this check
			// turns that into an error instead of silently accepting it.
			if (stream.Position != limit)
                        throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
					return instance;
		}

		public static global::Elvizo.CombatData DeserializeLength(global::System.IO.Stream stream, int length, global::Elvizo.CombatData instance)
		{
			// With length 0 the loop is skipped and the instance is returned unchanged; with a
			// negative length the loop is also skipped, but Position then differs from limit and
			// the method throws.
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
					instance.Score = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
					continue;
				case 16:
					instance.Range = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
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
		/// Both fields are written even when zero, so Score 0 and Range 5 produce the bytes 8, 0,
		/// 16, 5.
		/// </summary>
		public static void Serialize(global::System.IO.Stream stream, global::Elvizo.CombatData instance)
		{
			var msField = global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Pop();
			stream.WriteByte(8);
			global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, instance.Score);
			stream.WriteByte(16);
			global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, instance.Range);
			global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Push(msField);
		}

		public static byte[] SerializeToBytes(global::Elvizo.CombatData instance)
		{
			using (var ms = new global::System.IO.MemoryStream())
			{
				Serialize(ms, instance);
				return ms.ToArray();
			}
		}

		/// <summary>
		/// Buffers the whole message first, because the length prefix must be written before the
		/// body; this is the counterpart of DeserializeLengthDelimited.
		/// </summary>
		public static void SerializeLengthDelimited(global::System.IO.Stream stream, global::Elvizo.CombatData instance)
		{
			var data = SerializeToBytes(instance);
			global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)data.Length);
			stream.Write(data, 0, data.Length);
		}

	}
	
}

#pragma warning restore CS1591, CS0612, NotNullConditionIsAlwaysTrue, NotNullConditionIsAlwaysTrue, NotNullConditionIsAlwaysTrue
