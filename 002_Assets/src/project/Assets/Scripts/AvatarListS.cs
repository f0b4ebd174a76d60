/*
 * Encodes and decodes a message with one repeated unsigned field, AvatarIds, sent as protocol
 * buffer field 1 with varint values. Each deserializer first makes sure the list exists, then
 * appends one value for every key byte 8 it meets. As a result, repeated keys grow the list, and
 * an instance that is passed in keeps its earlier entries. Other keys are skipped through
 * ProtocolParser, and field 0 is rejected. Serialize writes each id as its own key-value pair, and
 * the byte-array and length-delimited helpers wrap it; AvatarIds [3, 300] serializes to 08 03 08
 * AC 02.
 */
using System;
using System.IO;
using System.Collections.Generic;
using SilentOrbit.ProtocolBuffers;
namespace Elvizo
{
	[global::System.Serializable]
	public class AvatarListS
	{
		public AvatarListS()
		{
		}
		
		public static AvatarListS Deserialize(global::System.IO.Stream stream)
		{
			AvatarListS instance = new AvatarListS();
			Deserialize(stream, instance);
			return instance;
		}

		public static AvatarListS DeserializeLengthDelimited(global::System.IO.Stream stream)
		{
			AvatarListS instance = new AvatarListS();
			DeserializeLengthDelimited(stream, instance);
			return instance;
		}
		
		public static AvatarListS DeserializeLength(global::System.IO.Stream stream, int length)
		{
			AvatarListS instance = new AvatarListS();
			DeserializeLength(stream, length, instance);
			return instance;
		}

        /// <summary>
        /// Wraps the buffer in a MemoryStream and reads to its end; an empty buffer gives an
        /// instance whose list is empty but not null.
        /// </summary>
        public static Elvizo.AvatarListS Deserialize(byte[] buffer)
        {
            Elvizo.AvatarListS instance = new Elvizo.AvatarListS();
            using (var ms = new MemoryStream(buffer))
                Deserialize(ms, instance);
            return instance;
        }

        public static Elvizo.AvatarListS Deserialize(byte[] buffer, AvatarListS instance)
        {
            using (var ms = new MemoryStream(buffer))
                Deserialize(ms, instance);
            return instance;
        }

		public static AvatarListS Deserialize(global::System.IO.Stream stream, AvatarListS instance)
		{
            // Created here so the Add calls below never meet null. An existing list is kept, so
            // decoding into a reused instance appends rather than replaces.
            if (instance.AvatarIds == null)
                instance.AvatarIds = new List<uint>();
			while (true)
			{
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
				{
					break;
				}
				
				switch (keyByte)
				{
					// Key byte 8 is field 1 with wire type 0 (varint), and the value follows
					// directly; for example, bytes AC 02 read as 300.
					case 8:
                        instance.AvatarIds.Add(ProtocolParser.ReadUInt32(stream));
						continue;
					// A packed encoding of field 1 would arrive as key byte 10 (wire type 2) and
					// reach this branch, where it is skipped rather than added to the list.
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
		
		public static AvatarListS DeserializeLengthDelimited(global::System.IO.Stream stream, AvatarListS instance)
		{
            if (instance.AvatarIds == null)
                instance.AvatarIds = new List<uint>();
			// The limit is the prefix value plus the position after the prefix; a prefix of 5 read
			// at offset 0 ends the message at offset 6.
			long limit = ProtocolParser.ReadUInt32(stream);
			limit += stream.Position;
			while (true)
			{
				// Stopping exactly on the limit is success; overshooting means the last value ran
				// past the declared length.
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
						instance.AvatarIds.Add(ProtocolParser.ReadUInt32(stream));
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
		
		public static AvatarListS DeserializeLength(global::System.IO.Stream stream, int length, AvatarListS instance)
		{
            if (instance.AvatarIds == null)
                instance.AvatarIds = new List<uint>();
			// The caller supplies the byte count, so no prefix is read and the limit is counted
			// from the current position.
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
						instance.AvatarIds.Add(ProtocolParser.ReadUInt32(stream));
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
		/// A null list writes nothing, and so does an empty one, so both decode back as an empty
		/// list. The pooled scratch stream is popped and pushed back untouched.
		/// </summary>
		public static void Serialize(global::System.IO.Stream stream, AvatarListS instance)
		{
			MemoryStream stream_AvatarIds_tmp = ProtocolParser.Stack.Pop();
            if (instance.AvatarIds != null)
            {
                foreach (var instance_AvatarIds_item in instance.AvatarIds)
                {
                    stream.WriteByte(8);
                    ProtocolParser.WriteUInt32(stream, instance_AvatarIds_item);
                }
            }
			ProtocolParser.Stack.Push(stream_AvatarIds_tmp);
		}
		
		public static byte[] SerializeToBytes(AvatarListS instance)
		{
			using (var ms = new MemoryStream())
			{
				Serialize(ms, instance);
				return ms.ToArray();
			}
		}
		
		/// <summary>
		/// Serializes to a temporary array first because the varint length prefix must come before
		/// the bytes; [3, 300] gives 05 08 03 08 AC 02.
		/// </summary>
		public static void SerializeLengthDelimited(Stream stream, AvatarListS instance)
		{
			byte[] buffer = SerializeToBytes(instance);
			ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
			stream.Write(buffer, 0, buffer.Length);
		}
		
        /// <summary>
        /// Null until a deserializer or a caller sets it; each element is written as a separate
        /// field 1 entry.
        /// </summary>
        public System.Collections.Generic.List<uint> AvatarIds
		{
			get;
			set;
		}
	}
}
