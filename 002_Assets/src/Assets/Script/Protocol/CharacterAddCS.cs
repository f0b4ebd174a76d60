/*
 * Converts a message holding one unsigned character id to and from the protocol buffer wire
 * format, using the SilentOrbit ProtocolParser helpers. Each factory overload creates a new
 * instance and passes it to one of three readers. One reader runs until the stream ends, one reads
 * a varint length prefix first, and one stops at an exact byte limit. Serialize writes the single
 * field, and the byte-array and length-prefixed writers are built on it.
 */
using System;

#pragma warning disable 0162,0219
namespace Elvizo
{
	#region Messages
	[System.Serializable]
	public class CharacterAddCS
	{
		
		
		/// <summary>
		/// Reads to the end of the stream, so the stream must hold exactly one message; when more
		/// data follows the message, use the length-based readers.
		/// </summary>
		public static new CharacterAddCS Deserialize(System.IO.Stream stream)
		{
			CharacterAddCS instance = new CharacterAddCS();
			Deserialize(stream, instance);
			return instance;
		}
		
		public static new CharacterAddCS DeserializeLengthDelimited(System.IO.Stream stream)
		{
			CharacterAddCS instance = new CharacterAddCS();
			DeserializeLengthDelimited(stream, instance);
			return instance;
		}
		
		public static new CharacterAddCS DeserializeLength(System.IO.Stream stream, int length)
		{
			CharacterAddCS instance = new CharacterAddCS();
			DeserializeLength(stream, length, instance);
			return instance;
		}
		
		public static new CharacterAddCS Deserialize(byte[] buffer)
		{
			CharacterAddCS instance = new CharacterAddCS();
			using (var ms = new System.IO.MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}
		
		public static new CharacterAddCS Deserialize(byte[] buffer, CharacterAddCS instance)
		{
			using (var ms = new System.IO.MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}
		
		public static CharacterAddCS Deserialize(System.IO.Stream stream, CharacterAddCS instance)
		{
			while (true)
			{
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
					break;
				
				switch (keyByte)
				{
					// Key byte 8 is field 1 with varint wire type (1 << 3 | 0). If the key
					// repeats, each occurrence overwrites the earlier value, so the last one wins.
					case 8:
						instance.CharacterId = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
						continue;
					default:
						// ReadKey decodes the field number and wire type from any other key, and
						// SkipKey skips that field's payload, so unknown fields do not stop the
						// read.
						global::SilentOrbit.ProtocolBuffers.Key key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
						if (key.Field == 0)
							throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
						global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
						continue;
				}
			}
			
			return instance;
		}
	
		public static CharacterAddCS DeserializeLengthDelimited(System.IO.Stream stream, CharacterAddCS instance)
		{
			long length = (long)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
			return DeserializeLength(stream, (int)length, instance);
		}
		
		public static CharacterAddCS DeserializeLength(System.IO.Stream stream, int length, CharacterAddCS instance)
		{
			// Needs a stream that reports Position. The loop ends only when reading lands exactly
			// on the limit, and a length of 0 returns the instance unchanged.
			long limit =  stream.Position + length;
			while (true)
			{
				if (stream.Position >= limit)
				{
					if (stream.Position == limit)
						break;
					else
						throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
				}
				int keyByte = stream.ReadByte();
				// Inside the limit, running out of input is an error rather than a normal end.
				if (keyByte == -1)
					throw new System.IO.EndOfStreamException();
				
				switch (keyByte)
				{
					case 8:
						instance.CharacterId = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
						continue;
					default:
						global::SilentOrbit.ProtocolBuffers.Key key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
						if (key.Field == 0)
							throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
						global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
						continue;
				}
			}
			
			return instance;
		}
	

		public static void Serialize(System.IO.Stream stream, CharacterAddCS instance)
		{
			var msField = global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Pop();

			// CharacterId is always written, even when 0. For 300 the output is 08 AC 02: the low
			// seven bits 0x2C with the continuation bit set, then 0x02.
			stream.WriteByte(8);
			global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)instance.CharacterId);

			global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Push(msField);
		}
		
		public static new byte[] SerializeToBytes(CharacterAddCS instance)
		{
			using (var ms = new System.IO.MemoryStream ())
			{
				Serialize(ms, instance);
				return ms.ToArray();
			}
		}

		public static void SerializeLengthDelimited(System.IO.Stream stream, CharacterAddCS instance)
		{
			byte[] data = SerializeToBytes(instance);
			// The prefix is the varint byte count of the body, so the 300 example writes 03 08 AC
			// 02, which DeserializeLengthDelimited reads back.
			global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)data.Length);
			stream.Write(data, 0, data.Length);
		}

		public uint CharacterId { get; set; }
	}
	#endregion
	
}

#pragma warning restore 0162,0219
