/*
 * Reads and writes a message with two repeated unsigned integer fields in the protocol buffer wire
 * format, using the SilentOrbit ProtocolParser helpers for varints, keys and skipping. Every
 * byte-array and stream entry point leads into one of three core readers. Deserialize reads to the
 * end of the stream, DeserializeLengthDelimited first reads a varint byte count, and
 * DeserializeLength takes the count from the caller. Serialize writes each list element as its own
 * key byte followed by a varint. SerializeToBytes and SerializeLengthDelimited build on Serialize,
 * so a length-delimited write can be read back by DeserializeLengthDelimited.
 */
using System;
using SilentOrbit.ProtocolBuffers;
using System.Collections.Generic;
using System.IO;

namespace Elvizo
{	
	[global::System.Serializable]
	public class AchievementListResponse
	{
		/// <summary>
		/// Leaves both lists null; the Deserialize overloads create them before adding, and
		/// Serialize treats a null list as empty.
		/// </summary>
		public AchievementListResponse(){}
		
		/// <summary>
		/// Reads until ReadByte reports end of stream, so the stream must hold only this message;
		/// any bytes after it would be parsed as further fields.
		/// </summary>
		public static AchievementListResponse Deserialize(Stream stream)
		{
            AchievementListResponse instance = new AchievementListResponse();
			Deserialize(stream, instance);
			return instance;
		}
		
		/// <summary>
		/// Expects a varint byte count before the fields, which is what SerializeLengthDelimited
		/// writes.
		/// </summary>
		public static AchievementListResponse DeserializeLengthDelimited(Stream stream)
		{
			AchievementListResponse instance = new AchievementListResponse();
			DeserializeLengthDelimited(stream, instance);
			return instance;
		}
		
		/// <summary>
		/// The caller supplies the byte count, so no length prefix is read from the stream.
		/// </summary>
		public static AchievementListResponse DeserializeLength(Stream stream, int length)
		{
			AchievementListResponse instance = new AchievementListResponse();
			DeserializeLength(stream, length, instance);
			return instance;
		}
		
		public static AchievementListResponse Deserialize(byte[] buffer)
		{
			AchievementListResponse instance = new AchievementListResponse();
			using (var ms = new MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}
		
		/// <summary>
		/// Fills the given instance rather than a new one; lists that already hold items get the
		/// decoded values appended, not replaced.
		/// </summary>
		public static AchievementListResponse Deserialize(byte[] buffer, AchievementListResponse instance)
		{
			using (var ms = new MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}

		
		
		/// <summary>
		/// The two lists are filled independently; nothing here keeps their lengths equal or pairs
		/// entries by index.
		/// </summary>
		public List<uint> Achievements { get; set; }
		public List<uint> Points { get; set; }
		
		public static AchievementListResponse Deserialize(Stream stream, AchievementListResponse instance)
		{
			// Lists must exist before the Add calls below; an existing list is kept, which is what
			// makes repeated reads append.
			if(instance.Achievements == null)
				instance.Achievements = new List<uint>();
			if(instance.Points == null)
				instance.Points = new List<uint>();
			while (true)
			{
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
					break;
				
				switch (keyByte)
				{
					// Key byte 8 is field 1 with varint wire type (1 << 3 | 0); each element
					// carries its own key, so elements of the two fields may arrive interleaved.
					case 8:
						instance.Achievements.Add(global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream));
						continue;
					// Key byte 16 is field 2 with varint wire type (2 << 3 | 0).
					case 16:
						instance.Points.Add(global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream));
						continue;
					// Any other key, including keys longer than one byte or other wire types for
					// fields 1 and 2, is decoded from the byte already read and its value skipped,
					// so unknown fields do not stop parsing.
					default:
						Key key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
						uint fieldId = key.Field;
						// Field number 0 is not valid in the wire format, so such a key means the
						// stream is misaligned or corrupt.
						if (fieldId == 0)
							throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
						global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
						continue;
				}
			}
			
			return instance;
		}
		
		public static AchievementListResponse DeserializeLengthDelimited(Stream stream, AchievementListResponse instance)
		{
			if(instance.Achievements == null)
				instance.Achievements = new List<uint>();
			if(instance.Points == null)
				instance.Points = new List<uint>();
			// The limit is the stream position just after the prefix plus the prefix value: a
			// one-byte prefix 4 read at position 10 leaves the position at 11, so the limit is 15.
			long limit = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
			limit += stream.Position;
			// Values are read without checking the limit, so a value that crosses it is only
			// caught by the position check after the loop.
			while(stream.Position < limit)
			{
				int keyByte = stream.ReadByte();
				// Unlike Deserialize, running out of bytes before the limit is an error here.
				if (keyByte == -1)
					throw new global::System.IO.EndOfStreamException();
				
				switch (keyByte)
				{
					case 8:
						instance.Achievements.Add(global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream));
						continue;
					case 16:
						instance.Points.Add(global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream));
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
			// The position can pass the limit when the last value or skipped field extends beyond
			// the declared length.
			if(stream.Position != limit)
				throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
			
			return instance;
		}
		
		public static AchievementListResponse DeserializeLength(Stream stream, int length, AchievementListResponse instance)
		{
			if(instance.Achievements == null)
				instance.Achievements = new List<uint>();
			if(instance.Points == null)
				instance.Points = new List<uint>();
			// Reading Stream.Position requires a stream that supports it.
			long limit = stream.Position + length;
			while(stream.Position < limit)
			{
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
					throw new global::System.IO.EndOfStreamException();
				
				switch (keyByte)
				{
					case 8:
						instance.Achievements.Add(global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream));
						continue;
					case 16:
						instance.Points.Add(global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream));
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
		
		public static void Serialize(Stream stream, AchievementListResponse instance)
		{
			// Borrows a scratch stream from the parser's shared stack and pushes it back at the
			// end; this message has no nested fields, so the stream goes unused.
			var msField = global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Pop();
			if (instance.Achievements != null)
			{
				// Achievements [5, 7] is written as 08 05 08 07; all Achievements come before all
				// Points in the output.
				foreach (var i  in instance.Achievements)
				{
					stream.WriteByte(8);
					global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, i);
				}
			}
			if (instance.Points != null)
			{
				foreach (var i  in instance.Points)
				{
					stream.WriteByte(16);
					global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, i);
				}
			}
			global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Push(msField);
		}
		
		public static byte[] SerializeToBytes(AchievementListResponse instance)
		{
			using (var ms = new MemoryStream())
			{
				Serialize(ms, instance);
				// ToArray returns only the bytes written, not the stream's whole internal buffer.
				return ms.ToArray();
			}
		}

		public static void SerializeLengthDelimited(Stream stream, AchievementListResponse instance)
		{
			var data = SerializeToBytes(instance);
			// The byte count goes first as a varint, matching what DeserializeLengthDelimited
			// reads.
			global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)data.Length);
			stream.Write(data, 0, data.Length);
		}
		
		
	}
	
}
