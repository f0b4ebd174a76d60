/*
 * Holds one unsigned EquipId sent as protocol buffer field 1, varint-encoded. Each Deserialize
 * variant loops over keys, stores the value that follows key byte 8, skips unknown fields through
 * ProtocolParser and fails on field 0. The variants differ only in their end condition: end of
 * stream, a varint length prefix, or a length passed in. Serialize writes key 8 and the id
 * unconditionally, and the byte-array and length-delimited helpers wrap it; EquipId 150 serializes
 * to 08 96 01.
 */
using System;
using System.IO;
using System.Collections.Generic;
using SilentOrbit.ProtocolBuffers;
namespace Elvizo
{
	[global::System.Serializable]
	public class EquipAddCS
	{
		public EquipAddCS()
		{
		}
		
		public static EquipAddCS Deserialize(global::System.IO.Stream stream)
		{
			EquipAddCS instance = new EquipAddCS();
			Deserialize(stream, instance);
			return instance;
		}

		public static EquipAddCS DeserializeLengthDelimited(global::System.IO.Stream stream)
		{
			EquipAddCS instance = new EquipAddCS();
			DeserializeLengthDelimited(stream, instance);
			return instance;
		}
		
		public static EquipAddCS DeserializeLength(global::System.IO.Stream stream, int length)
		{
			EquipAddCS instance = new EquipAddCS();
			DeserializeLength(stream, length, instance);
			return instance;
		}

        /// <summary>
        /// Parses the buffer to its end into a new instance; a buffer without field 1 leaves
        /// EquipId at 0.
        /// </summary>
        public static Elvizo.EquipAddCS Deserialize(byte[] buffer)
        {
            Elvizo.EquipAddCS instance = new Elvizo.EquipAddCS();
            using (var ms = new MemoryStream(buffer))
                Deserialize(ms, instance);
            return instance;
        }

        /// <summary>
        /// Merges into an existing instance, so EquipId keeps its value unless the buffer sets it.
        /// </summary>
        public static Elvizo.EquipAddCS Deserialize(byte[] buffer, EquipAddCS instance)
        {
            using (var ms = new MemoryStream(buffer))
                Deserialize(ms, instance);
            return instance;
        }

		/// <summary>
		/// A -1 from ReadByte is the only clean exit, so the stream must end where the message
		/// ends.
		/// </summary>
		public static EquipAddCS Deserialize(global::System.IO.Stream stream, EquipAddCS instance)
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
					// Key byte 8 is field 1 with wire type 0, so bytes 96 01 decode to 150. A
					// repeated key overwrites the earlier value.
					case 8:
						instance.EquipId = ProtocolParser.ReadUInt32(stream);
						continue;
					default:
						// Unknown fields are read past using the wire type from their key, so
						// input carrying fields this class does not declare still decodes.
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
		
		public static EquipAddCS DeserializeLengthDelimited(global::System.IO.Stream stream, EquipAddCS instance)
		{
			// The prefix plus the position after it gives the end offset; with a prefix of 3 read
			// at offset 0, the loop stops at offset 4.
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
					// Input that ends before the declared length is a truncated message and is
					// reported as an error here.
					throw new global::System.IO.EndOfStreamException();
				}
				
				switch (keyByte)
				{
					case 8:
						instance.EquipId = ProtocolParser.ReadUInt32(stream);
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
		
		public static EquipAddCS DeserializeLength(global::System.IO.Stream stream, int length, EquipAddCS instance)
		{
			// The length comes from the caller and is counted from the current position.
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
						instance.EquipId = ProtocolParser.ReadUInt32(stream);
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
		
		public static void Serialize(global::System.IO.Stream stream, EquipAddCS instance)
		{
			// The pooled scratch stream is popped and pushed straight back, because a varint field
			// is written directly to stream.
			MemoryStream stream_EquipId_tmp = ProtocolParser.Stack.Pop();
			stream.WriteByte(8);
			ProtocolParser.WriteUInt32(stream, instance.EquipId);
			ProtocolParser.Stack.Push(stream_EquipId_tmp);
		}
		
		public static byte[] SerializeToBytes(EquipAddCS instance)
		{
			using (var ms = new MemoryStream())
			{
				Serialize(ms, instance);
				return ms.ToArray();
			}
		}
		
		/// <summary>
		/// For EquipId 150 this writes 03 08 96 01.
		/// </summary>
		public static void SerializeLengthDelimited(Stream stream, EquipAddCS instance)
		{
			byte[] buffer = SerializeToBytes(instance);
			ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
			stream.Write(buffer, 0, buffer.Length);
		}
		
		/// <summary>
		/// Written even when 0, as 08 00.
		/// </summary>
		public uint EquipId
		{
			get;
			set;
		}
	}
}
