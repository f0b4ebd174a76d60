/*
 * Wraps one nested CharacterInfo message, stored in Character and encoded as protocol buffer field
 * 1 with wire type 2 (length-delimited). On input, key byte 10 hands the stream to
 * CharacterInfo.DeserializeLengthDelimited, which reads the nested length prefix and stops at its
 * end; other keys are skipped and field 0 is rejected. On output, Serialize requires Character to
 * be set and first serializes it into a pooled MemoryStream to learn its length. It then writes
 * the key, the length and the nested bytes. The outer loops stop at end of stream, at a length
 * prefix read from the stream, or at a length the caller gives.
 */
using System;
using System.IO;
using System.Collections.Generic;
using SilentOrbit.ProtocolBuffers;
namespace Elvizo
{
	[global::System.Serializable]
	public class CharacterEquipCS
	{
		public CharacterEquipCS()
		{
		}
		
		public static CharacterEquipCS Deserialize(global::System.IO.Stream stream)
		{
			CharacterEquipCS instance = new CharacterEquipCS();
			Deserialize(stream, instance);
			return instance;
		}

		public static CharacterEquipCS DeserializeLengthDelimited(global::System.IO.Stream stream)
		{
			CharacterEquipCS instance = new CharacterEquipCS();
			DeserializeLengthDelimited(stream, instance);
			return instance;
		}
		
		public static CharacterEquipCS DeserializeLength(global::System.IO.Stream stream, int length)
		{
			CharacterEquipCS instance = new CharacterEquipCS();
			DeserializeLength(stream, length, instance);
			return instance;
		}

        /// <summary>
        /// Reads to the end of the buffer; if the buffer holds no field 1, Character stays null.
        /// </summary>
        public static Elvizo.CharacterEquipCS Deserialize(byte[] buffer)
        {
            Elvizo.CharacterEquipCS instance = new Elvizo.CharacterEquipCS();
            using (var ms = new MemoryStream(buffer))
                Deserialize(ms, instance);
            return instance;
        }

        public static Elvizo.CharacterEquipCS Deserialize(byte[] buffer, CharacterEquipCS instance)
        {
            using (var ms = new MemoryStream(buffer))
                Deserialize(ms, instance);
            return instance;
        }

		/// <summary>
		/// Because this loop stops at end of stream, any bytes after this message would be read as
		/// further keys.
		/// </summary>
		public static CharacterEquipCS Deserialize(global::System.IO.Stream stream, CharacterEquipCS instance)
		{
			while (true)
			{
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
				{
					break;
				}
				
				switch (keyByte)
				{
					// Key byte 10 is field 1 with wire type 2. A first occurrence creates a new
					// CharacterInfo, and a later one merges into the existing object instead of
					// replacing it.
					case 10:
						if (instance.Character == null)
							instance.Character = CharacterInfo.DeserializeLengthDelimited(stream);
						else
							CharacterInfo.DeserializeLengthDelimited(stream, instance.Character);
						continue;
					default:
						Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
						switch (key.Field)
						{
							default:
								ProtocolParser.SkipKey(stream, key);
								continue;
							case 0:
								throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
						}
				}
			}
			
			
			return instance;
		}
		
		public static CharacterEquipCS DeserializeLengthDelimited(global::System.IO.Stream stream, CharacterEquipCS instance)
		{
			// This is the outer length prefix; adding the position after it gives the offset where
			// this message must end. The nested CharacterInfo length is checked separately inside
			// it.
			long limit = ProtocolParser.ReadUInt32(stream);
			limit += stream.Position;
			while (true)
			{
				// Ending exactly on the limit is success; being past it means the nested message
				// or a skipped value crossed the outer boundary.
				if (stream.Position >= limit)
				{
					if (stream.Position == limit)
					{
						break;
					}
					else
					{
						throw new ProtocolBufferException("Read past max limit");
					}
				}
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
				{
					throw new global::System.IO.EndOfStreamException();
				}
				
				switch (keyByte)
				{
					case 10:
						if (instance.Character == null)
							instance.Character = CharacterInfo.DeserializeLengthDelimited(stream);
						else
							CharacterInfo.DeserializeLengthDelimited(stream, instance.Character);
						continue;
					default:
						Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
						switch (key.Field)
						{
							default:
								ProtocolParser.SkipKey(stream, key);
								continue;
							case 0:
								throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
						}
				}
			}
			
			
			return instance;
		}
		
		public static CharacterEquipCS DeserializeLength(global::System.IO.Stream stream, int length, CharacterEquipCS instance)
		{
			// The length comes from the caller and is counted from the current position; no prefix
			// is read.
			long limit = stream.Position + length;
			while (true)
			{
				if (stream.Position >= limit)
				{
					if (stream.Position == limit)
					{
						break;
					}
					else
					{
						throw new ProtocolBufferException("Read past max limit");
					}
				}
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
				{
					throw new global::System.IO.EndOfStreamException();
				}
				
				switch (keyByte)
				{
					case 10:
						if (instance.Character == null)
							instance.Character = CharacterInfo.DeserializeLengthDelimited(stream);
						else
							CharacterInfo.DeserializeLengthDelimited(stream, instance.Character);
						continue;
					default:
						Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
						switch (key.Field)
						{
							default:
								ProtocolParser.SkipKey(stream, key);
								continue;
							case 0:
								throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
						}
				}
			}
			
			
			return instance;
		}
		
		public static void Serialize(global::System.IO.Stream stream, CharacterEquipCS instance)
		{
			// Borrowed from the shared ProtocolParser pool and pushed back at the end, so later
			// serializers can reuse it.
			MemoryStream stream_Character_tmp = ProtocolParser.Stack.Pop();
			if(instance.Character == null)
				throw new ArgumentNullException("Character", "Required by proto specification.");
			stream.WriteByte(10);
			// Clears whatever an earlier user left in the pooled stream before the nested message
			// is written into it.
			stream_Character_tmp.SetLength(0);
			CharacterInfo.Serialize(stream_Character_tmp, instance.Character);
			// The nested size must be known before its bytes are written, because the length
			// varint comes first; a 3-byte CharacterInfo gives 0A 03 followed by those 3 bytes.
			uint Character_tmp_pos = (uint)stream_Character_tmp.Length;
			ProtocolParser.WriteUInt32(stream, Character_tmp_pos);
			// GetBuffer exposes the whole backing array, which can be longer than the content, so
			// only Length bytes are copied.
			stream.Write(stream_Character_tmp.GetBuffer(), 0, (int)Character_tmp_pos);
			ProtocolParser.Stack.Push(stream_Character_tmp);
		}
		
		public static byte[] SerializeToBytes(CharacterEquipCS instance)
		{
			using (var ms = new MemoryStream())
			{
				Serialize(ms, instance);
				return ms.ToArray();
			}
		}
		
		/// <summary>
		/// Adds an outer prefix, so a 3-byte CharacterInfo becomes 05 0A 03 followed by the 3
		/// bytes.
		/// </summary>
		public static void SerializeLengthDelimited(Stream stream, CharacterEquipCS instance)
		{
			byte[] buffer = SerializeToBytes(instance);
			ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
			stream.Write(buffer, 0, buffer.Length);
		}
		
		/// <summary>
		/// Must be non-null before Serialize is called; the deserializers set it only when field 1
		/// is present.
		/// </summary>
		public CharacterInfo Character
		{
			get;
			set;
		}
	}
}
