/*
 * Reads and writes a message of two unsigned integers and a boolean in the protocol buffer wire
 * format, using the SilentOrbit ProtocolParser helpers. The byte-array and stream entry points
 * each create or take an instance and pass it to one of three core readers. Deserialize reads to
 * end of stream, DeserializeLengthDelimited reads a varint length first, and DeserializeLength
 * uses a caller-given length. Serialize always writes all three fields, and the byte-array and
 * length-prefixed writers wrap it.
 */
using System;
using SilentOrbit.ProtocolBuffers;
using System.Collections.Generic;
using System.IO;

namespace Elvizo
{	
	[global::System.Serializable]
	public class AchievementReward
	{
		/// <summary>
		/// Leaves Type and Value at 0 and Ret at false until a reader sets them.
		/// </summary>
		public AchievementReward(){}
		
		/// <summary>
		/// Consumes everything up to end of stream as this one message.
		/// </summary>
		public static AchievementReward Deserialize(Stream stream)
		{
            AchievementReward instance = new AchievementReward();
			Deserialize(stream, instance);
			return instance;
		}
		
		public static AchievementReward DeserializeLengthDelimited(Stream stream)
		{
			AchievementReward instance = new AchievementReward();
			DeserializeLengthDelimited(stream, instance);
			return instance;
		}
		
		public static AchievementReward DeserializeLength(Stream stream, int length)
		{
			AchievementReward instance = new AchievementReward();
			DeserializeLength(stream, length, instance);
			return instance;
		}
		
		public static AchievementReward Deserialize(byte[] buffer)
		{
			AchievementReward instance = new AchievementReward();
			using (var ms = new MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}
		
		/// <summary>
		/// Fields absent from the buffer keep whatever values the passed instance already had.
		/// </summary>
		public static AchievementReward Deserialize(byte[] buffer, AchievementReward instance)
		{
			using (var ms = new MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}

        /// <summary>
        /// Each property holds a single value, so when a field appears several times in the input
        /// the last one read wins.
        /// </summary>
        public uint Type { get; set; }
        public uint Value { get; set; }
        public bool Ret { get; set; }

        /// <summary>
        /// Reads key bytes until end of stream; each known key overwrites its property.
        /// </summary>
        public static AchievementReward Deserialize(Stream stream, AchievementReward instance)
		{
			while (true)
			{
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
					break;
				
				switch (keyByte)
				{
					// Key bytes 8, 16 and 24 are fields 1, 2 and 3 with varint wire type, the
					// field number shifted left by three.
					case 8:
						instance.Type = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
						continue;
					case 16:
						instance.Value = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
						continue;
					case 24:
						// ReadBool decodes a varint, so any nonzero encoding maps to true only as
						// that helper defines it.
						instance.Ret = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadBool(stream);
						continue;
					// Other keys, including multi-byte ones, are finished by ReadKey and their
					// values skipped by wire type.
					default:
						Key key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
						uint fieldId = key.Field;
						if (fieldId == 0)
							throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
						global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
						continue;
				}
			}
			
			return instance;
		}
		
		public static AchievementReward DeserializeLengthDelimited(Stream stream, AchievementReward instance)
		{
			// Adds the varint length to the position after the prefix, giving the absolute offset
			// where this message ends.
			long limit = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
			limit += stream.Position;
			while(stream.Position < limit)
			{
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
					throw new global::System.IO.EndOfStreamException();
				
				switch (keyByte)
				{
					case 8:
						instance.Type = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
						continue;
					case 16:
						instance.Value = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
						continue;
					case 24:
						instance.Ret = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadBool(stream);
						continue;
					default:
						Key key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
						uint fieldId = key.Field;
						if (fieldId == 0)
							throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
						global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
						continue;
				}
			}
			// Passing the limit means a value ran across the declared message boundary.
			if(stream.Position != limit)
				throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
			
			return instance;
		}
		
		public static AchievementReward DeserializeLength(Stream stream, int length, AchievementReward instance)
		{
			// Same loop as the length-delimited reader, but the caller supplies the length and no
			// prefix is read.
			long limit = stream.Position + length;
			while(stream.Position < limit)
			{
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
					throw new global::System.IO.EndOfStreamException();
				
				switch (keyByte)
				{
					case 8:
						instance.Type = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
						continue;
					case 16:
						instance.Value = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
						continue;
					case 24:
						instance.Ret = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadBool(stream);
						continue;
					default:
						Key key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
						uint fieldId = key.Field;
						if (fieldId == 0)
							throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
						global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
						continue;
				}
			}
			if(stream.Position != limit)
				throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
			
			return instance;
		}
		
		public static void Serialize(Stream stream, AchievementReward instance)
		{
			// The borrowed scratch stream is not written to; it is popped and pushed back so the
			// shared stack stays balanced.
			var msField = global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Pop();
			// All three fields are written even at their defaults: Type 3, Value 100, Ret true
			// gives 08 03 10 64 18 01, and all-default values give 08 00 10 00 18 00.
			stream.WriteByte(8);
			global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, instance.Type);
			stream.WriteByte(16);
			global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, instance.Value);
			stream.WriteByte(24);
			global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteBool(stream, instance.Ret);
			global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Push(msField);
		}
		
		/// <summary>
		/// ToArray copies only the written bytes, so the array length equals the encoded size.
		/// </summary>
		public static byte[] SerializeToBytes(AchievementReward instance)
		{
			using (var ms = new MemoryStream())
			{
				Serialize(ms, instance);
				return ms.ToArray();
			}
		}

		public static void SerializeLengthDelimited(Stream stream, AchievementReward instance)
		{
			// The message is serialized once into a temporary array so its length is known before
			// the prefix is written.
			var data = SerializeToBytes(instance);
			global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)data.Length);
			stream.Write(data, 0, data.Length);
		}
		
		
	}
	
}
