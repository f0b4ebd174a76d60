/// <summary>
/// Entity.
/// </summary>
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Elvizo
{
	
	/// <summary>
	/// A two-field message: field 1 MissionId and field 2 State, both unsigned varints.
	/// MissionListResponse reads one of these for each field-4 entry, through
	/// DeserializeLengthDelimited.
	/// </summary>
	[Serializable()]
	public class MissionInfo
	{
		public static MissionInfo Deserialize(System.IO.Stream stream)
		{
			MissionInfo instance = new MissionInfo();
			Deserialize(stream, instance);
			return instance;
		}
		
		public static MissionInfo DeserializeLengthDelimited(System.IO.Stream stream)
		{
			MissionInfo instance = new MissionInfo();
			DeserializeLengthDelimited(stream, instance);
			return instance;
		}
		
		public static MissionInfo DeserializeLength(System.IO.Stream stream, int length)
		{
			MissionInfo instance = new MissionInfo();
			DeserializeLength(stream, length, instance);
			return instance;
		}
		
		public static MissionInfo Deserialize(byte[] buffer)
		{
			MissionInfo instance = new MissionInfo();
			using (var ms = new System.IO.MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}
		
		/// <summary>
		/// Decodes into an existing instance; fields absent from the buffer keep their earlier
		/// values.
		/// </summary>
		public static MissionInfo Deserialize(byte[] buffer, MissionInfo instance)
		{
			using (var ms = new System.IO.MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}
		
		public static MissionInfo Deserialize(System.IO.Stream stream, MissionInfo instance)
		{
			// Unbounded form: it consumes the stream until ReadByte reports -1, so it cannot be
			// used for an entry embedded in a larger message.
			while (true)
			{
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
					break;
				
				switch (keyByte)
				{
				// Byte 8 is field 1 with wire type varint. A one-byte comparison is enough,
				// because field numbers up to 15 fit in a single key byte.
				case 8:
					instance.MissionId = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
					continue;
				// Byte 16 is field 2 with wire type varint. State is read as a plain unsigned
				// value, with no range check.
				case 16:
					instance.State = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
					continue;
				default:
					// Anything else is decoded as a full key and skipped, which lets extra fields
					// in the data pass through harmlessly.
					SilentOrbit.ProtocolBuffers.Key key = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
					uint field = key.Field;
					// Field number 0 is not allowed in a key, so it signals misaligned input.
					if(field == 0)
						throw new SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
					SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
					continue;
				}
			}
			
			return instance;
		}
		
		/// <summary>
		/// This is the path used for nested entries. The length prefix bounds the read so that
		/// decoding stops at the end of this entry and does not eat the fields that follow it in
		/// the outer message.
		/// </summary>
		public static MissionInfo DeserializeLengthDelimited(System.IO.Stream stream, MissionInfo instance)
		{
			long limit = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
			limit += stream.Position;
			while (true)
			{
				if (stream.Position >= limit)
				{
					// Exactly at the limit ends the entry; past it means a skipped value overran
					// the entry's length.
					if(stream.Position == limit)
						break;
					else
						throw new SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
				}
				
				int keyByte = stream.ReadByte();
				// End of stream inside the declared length means truncated data.
				if (keyByte == -1)
					throw new System.IO.EndOfStreamException();
				
				switch (keyByte)
				{
				case 8:
					instance.MissionId = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
					continue;
				case 16:
					instance.State = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
					continue;
				default:
					SilentOrbit.ProtocolBuffers.Key key = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
					uint field = key.Field;
					if(field == 0)
						throw new SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
					SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
					continue;
				}
			}
			
			return instance;
		}

		public static MissionInfo DeserializeLength(System.IO.Stream stream, int length, MissionInfo instance)
		{
			// Same bounding as the length-prefixed form, with the byte count passed in by the
			// caller.
			long limit = stream.Position + length;
			while (true)
			{
				if (stream.Position >= limit)
				{
					if(stream.Position == limit)
						break;
					else
						throw new SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
				}
				
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
					throw new System.IO.EndOfStreamException();
				
				switch (keyByte)
				{
				case 8:
					instance.MissionId = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
					continue;
				case 16:
					instance.State = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
					continue;
				default:
					SilentOrbit.ProtocolBuffers.Key key = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
					uint field = key.Field;
					if(field == 0)
						throw new SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
					SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
					continue;
				}
			}
			
			return instance;
		}
		
		public static void Serialize(System.IO.Stream stream, MissionInfo instance)
		{
			// The scratch buffer is popped and pushed back without use, since both fields are
			// scalars. Keeping the pair preserves the stack depth.
			var msField = SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Pop();
			
			// Key byte 8 (field 1, varint). MissionId 300 is written as the varint AC 02: the low
			// seven bits with the continuation bit set, then 300 shifted right by 7, which is 2.
			stream.WriteByte((0x8) | ((int)SilentOrbit.ProtocolBuffers.Wire.Varint));
			SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, instance.MissionId);
			
			// Key byte 16 (field 2, varint). With State 1, the full message from the example is 08
			// AC 02 10 01, five bytes.
			stream.WriteByte((0x10) | ((int)SilentOrbit.ProtocolBuffers.Wire.Varint));
			SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, instance.State);
			
			SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Push(msField);
		}

		public static byte[] SerializeToBytes(MissionInfo instance)
		{
			using (var ms = new System.IO.MemoryStream())
			{
				Serialize(ms, instance);
				// ToArray copies only the written length.
				return ms.ToArray();
			}
		}

		public static void SerializeLengthDelimited(System.IO.Stream stream, MissionInfo instance)
		{
			byte[] data = SerializeToBytes(instance);
			// Encoding happens first, so the prefix can carry the exact byte count, here 05, ahead
			// of the data.
			SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)data.Length);
			stream.Write(data, 0, data.Length);
		}
		

		#region Implementation of properties
		
		public uint MissionId
		{
			get;
			set;
		}
		
		/// <summary>
		/// Field 2 on the wire. It stays 0 when the field is absent from decoded data.
		/// </summary>
		public uint State
		{
			get;
			set;
		}
		#endregion
		
	} // End of MissionInfo
}
