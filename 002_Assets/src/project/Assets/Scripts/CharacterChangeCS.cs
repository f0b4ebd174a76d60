/*
 * Carries a single unsigned CharacterId as protocol buffer field 1, encoded as a varint.
 * Deserializing reads key byte 8 followed by the value, skips unknown fields and rejects field 0.
 * The three loops differ only in whether they stop at end of stream, at a length prefix read from
 * the stream, or at a length the caller gives. Serialize always emits the field, so an id of 0
 * still produces the two bytes 08 00, and SerializeToBytes and SerializeLengthDelimited build on
 * it.
 */
using System;
using System.IO;
using System.Collections.Generic;
using SilentOrbit.ProtocolBuffers;
namespace Elvizo
{
	[global::System.Serializable]
	public class CharacterChangeCS
	{
		public CharacterChangeCS()
		{
		}
		
		public static CharacterChangeCS Deserialize(global::System.IO.Stream stream)
		{
			CharacterChangeCS instance = new CharacterChangeCS();
			Deserialize(stream, instance);
			return instance;
		}

		public static CharacterChangeCS DeserializeLengthDelimited(global::System.IO.Stream stream)
		{
			CharacterChangeCS instance = new CharacterChangeCS();
			DeserializeLengthDelimited(stream, instance);
			return instance;
		}
		
		public static CharacterChangeCS DeserializeLength(global::System.IO.Stream stream, int length)
		{
			CharacterChangeCS instance = new CharacterChangeCS();
			DeserializeLength(stream, length, instance);
			return instance;
		}

        /// <summary>
        /// Reads the buffer to its end into a fresh instance; an empty buffer leaves CharacterId at
        /// 0.
        /// </summary>
        public static Elvizo.CharacterChangeCS Deserialize(byte[] buffer)
        {
            Elvizo.CharacterChangeCS instance = new Elvizo.CharacterChangeCS();
            using (var ms = new MemoryStream(buffer))
                Deserialize(ms, instance);
            return instance;
        }

        /// <summary>
        /// Merges into the given instance, so fields missing from the buffer keep their current
        /// values.
        /// </summary>
        public static Elvizo.CharacterChangeCS Deserialize(byte[] buffer, CharacterChangeCS instance)
        {
            using (var ms = new MemoryStream(buffer))
                Deserialize(ms, instance);
            return instance;
        }

		/// <summary>
		/// End of stream is the normal stop here, so the stream must contain exactly this message;
		/// any trailing bytes would be parsed as further keys.
		/// </summary>
		public static CharacterChangeCS Deserialize(global::System.IO.Stream stream, CharacterChangeCS instance)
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
					// If field 1 appears more than once, each read overwrites the previous value
					// and the last one wins.
					case 8:
						instance.CharacterId = ProtocolParser.ReadUInt32(stream);
						continue;
					default:
						// ReadKey combines the first byte with any continuation bytes to get the
						// field number and wire type; SkipKey then consumes an unknown field's
						// value according to that wire type.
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
		
		public static CharacterChangeCS DeserializeLengthDelimited(global::System.IO.Stream stream, CharacterChangeCS instance)
		{
			// A varint byte count comes before the message; adding the position after it gives the
			// absolute end, so a prefix of 2 at offset 0 gives a limit of 3.
			long limit = ProtocolParser.ReadUInt32(stream);
			limit += stream.Position;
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
					// Running out of input before the limit means the stream was cut short, unlike
					// plain Deserialize, where end of stream is the expected stop.
					throw new global::System.IO.EndOfStreamException();
				}
				
				switch (keyByte)
				{
					case 8:
						instance.CharacterId = ProtocolParser.ReadUInt32(stream);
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
		
		public static CharacterChangeCS DeserializeLength(global::System.IO.Stream stream, int length, CharacterChangeCS instance)
		{
			// No prefix is read; length counts bytes from the current position.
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
					case 8:
						instance.CharacterId = ProtocolParser.ReadUInt32(stream);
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
		
		/// <summary>
		/// The pooled scratch stream is taken and given back unused, because a varint needs no
		/// buffering; CharacterId 5 writes 08 05.
		/// </summary>
		public static void Serialize(global::System.IO.Stream stream, CharacterChangeCS instance)
		{
			MemoryStream stream_CharacterId_tmp = ProtocolParser.Stack.Pop();
			stream.WriteByte(8);
			ProtocolParser.WriteUInt32(stream, instance.CharacterId);
			ProtocolParser.Stack.Push(stream_CharacterId_tmp);
		}
		
		public static byte[] SerializeToBytes(CharacterChangeCS instance)
		{
			using (var ms = new MemoryStream())
			{
				Serialize(ms, instance);
				return ms.ToArray();
			}
		}
		
		/// <summary>
		/// With CharacterId 5 this writes 02 08 05: first the body length, then the body.
		/// </summary>
		public static void SerializeLengthDelimited(Stream stream, CharacterChangeCS instance)
		{
			byte[] buffer = SerializeToBytes(instance);
			ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
			stream.Write(buffer, 0, buffer.Length);
		}
		
		/// <summary>
		/// Defaults to 0 and is written to the output even then.
		/// </summary>
		public uint CharacterId
		{
			get;
			set;
		}
	}
}
