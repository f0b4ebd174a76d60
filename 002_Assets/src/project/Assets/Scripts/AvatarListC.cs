/*
 * Reads and writes a protocol buffer message that declares no fields, so every deserializer walks
 * the keys in its input and skips each one, and Serialize writes no bytes. The static entry points
 * without an instance create a fresh object and pass it to the matching overload that takes an
 * instance, which holds the parsing loop. The three loops differ only in where they stop: at end
 * of stream, at a varint length prefix read from the stream, or at a length the caller passes.
 * SerializeLengthDelimited builds on SerializeToBytes, so its output is the single length byte 00.
 */
using System;
using System.IO;
using System.Collections.Generic;
using SilentOrbit.ProtocolBuffers;
namespace Elvizo
{
	[global::System.Serializable]
	public class AvatarListC
	{
		public AvatarListC()
		{
		}
		
		public static AvatarListC Deserialize(global::System.IO.Stream stream)
		{
			AvatarListC instance = new AvatarListC();
			Deserialize(stream, instance);
			return instance;
		}

		public static AvatarListC DeserializeLengthDelimited(global::System.IO.Stream stream)
		{
			AvatarListC instance = new AvatarListC();
			DeserializeLengthDelimited(stream, instance);
			return instance;
		}
		
		public static AvatarListC DeserializeLength(global::System.IO.Stream stream, int length)
		{
			AvatarListC instance = new AvatarListC();
			DeserializeLength(stream, length, instance);
			return instance;
		}

        /// <summary>
        /// Parses the whole buffer as one message; since no field is known, a well-formed buffer
        /// yields an instance no different from a new one.
        /// </summary>
        public static Elvizo.AvatarListC Deserialize(byte[] buffer)
        {
            Elvizo.AvatarListC instance = new Elvizo.AvatarListC();
            using (var ms = new MemoryStream(buffer))
                Deserialize(ms, instance);
            return instance;
        }

        public static Elvizo.AvatarListC Deserialize(byte[] buffer, AvatarListC instance)
        {
            using (var ms = new MemoryStream(buffer))
                Deserialize(ms, instance);
            return instance;
        }

		/// <summary>
		/// Stops cleanly only when ReadByte returns -1, so the stream must hold this message alone.
		/// A key for field 0 is rejected because protobuf field numbers start at 1.
		/// </summary>
		public static AvatarListC Deserialize(global::System.IO.Stream stream, AvatarListC instance)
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
					default:
						// ReadKey takes the first byte that was already read and reads any further
						// varint bytes of the key; SkipKey then uses the key's wire type to step
						// over the value.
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
		
		public static AvatarListC DeserializeLengthDelimited(global::System.IO.Stream stream, AvatarListC instance)
		{
			// The prefix is a varint byte count; adding the current position turns it into an
			// absolute end offset, so the stream must support Position.
			long limit = ProtocolParser.ReadUInt32(stream);
			limit += stream.Position;
			while (true)
			{
				// Landing exactly on the limit ends the message; being past it means a skipped
				// value crossed the declared boundary, which is treated as an error.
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
		
		public static AvatarListC DeserializeLength(global::System.IO.Stream stream, int length, AvatarListC instance)
		{
			// Same bounded loop as the length-delimited form, but the byte count comes from the
			// caller and nothing is read before the first key.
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
		/// Takes a scratch stream from the shared pool and returns it straight away, so the pool is
		/// left as it was; nothing is written to stream.
		/// </summary>
		public static void Serialize(global::System.IO.Stream stream, AvatarListC instance)
		{
			MemoryStream stream_tmp = ProtocolParser.Stack.Pop();
			ProtocolParser.Stack.Push(stream_tmp);
		}
		
		public static byte[] SerializeToBytes(AvatarListC instance)
		{
			using (var ms = new MemoryStream())
			{
				Serialize(ms, instance);
				return ms.ToArray();
			}
		}
		
		public static void SerializeLengthDelimited(Stream stream, AvatarListC instance)
		{
			byte[] buffer = SerializeToBytes(instance);
			ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
			stream.Write(buffer, 0, buffer.Length);
		}
	}
}
