/*
 * Encodes and decodes a protocol-buffer message of two unsigned varints, Range as field 1 and Coin
 * as field 2. The three Deserialize variants share one switch over key bytes and differ in where
 * reading stops: the end of the stream, a varint length prefix read first, or a length the caller
 * gives. The byte-array overloads wrap the buffer in a MemoryStream and read it to its end.
 * Serialize writes both fields unconditionally, and SerializeLengthDelimited puts the byte count
 * of that output in front of it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SilentOrbit.ProtocolBuffers;

namespace Elvizo
{
	[System.Serializable]
	public class CombatMilepostNotify 
	{
		public CombatMilepostNotify()
		{
		}
		
		public uint Range { get; set; }
		public uint Coin { get; set; }
		public static CombatMilepostNotify Deserialize(Stream stream)
		{
			CombatMilepostNotify instance = new CombatMilepostNotify();
			Deserialize(stream, instance);
			return instance;
		}
		
		public static CombatMilepostNotify DeserializeLengthDelimited(Stream stream)
		{
			CombatMilepostNotify instance = new CombatMilepostNotify();
			DeserializeLengthDelimited(stream, instance);
			return instance;
		}
		
		public static CombatMilepostNotify DeserializeLength(Stream stream, int length)
		{
			CombatMilepostNotify instance = new CombatMilepostNotify();
			DeserializeLength(stream, length, instance);
			return instance;
		}
		
		public static CombatMilepostNotify Deserialize(byte[] buffer)
		{
			CombatMilepostNotify instance = new CombatMilepostNotify();
			using (var ms = new MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}
		public static CombatMilepostNotify Deserialize(byte[] buffer, CombatMilepostNotify instance)
		{
			using (var ms = new MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}
		
		public static CombatMilepostNotify Deserialize(Stream stream, CombatMilepostNotify instance)
		{
			// The only exit is end of stream, so any data after this message in the same stream
			// would be read as more of its fields.
			while (true)
			{
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
					break;
				
				switch (keyByte)
				{
					// Key 8 is field 1 as a varint and key 16 below is field 2 as a varint; a
					// repeated key overwrites the earlier value.
					case 8:
						instance.Range = ProtocolParser.ReadUInt32(stream);
						continue;
					case 16:
						instance.Coin = ProtocolParser.ReadUInt32(stream);
						continue;
					default:
						// Unknown keys are parsed, possibly over several bytes, and their values
						// are skipped; field number 0 is invalid in protobuf and aborts the read.
						Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
						uint field = key.Field;
						if (field == 0)
							throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
						
						ProtocolParser.SkipKey(stream, key);
						continue;
				}
			}
			
			
			return instance;
		}
		
		public static CombatMilepostNotify DeserializeLengthDelimited(Stream stream, CombatMilepostNotify instance)
		{
			long limit = ProtocolParser.ReadUInt32(stream);
			limit += stream.Position;
			// Reaching the end of the stream before the limit throws, so a truncated message never
			// comes back partly filled.
			while (stream.Position < limit)
			{
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
					throw new System.IO.EndOfStreamException();
				
				switch (keyByte)
				{
					case 8:
						instance.Range = ProtocolParser.ReadUInt32(stream);
						continue;
					case 16:
						instance.Coin = ProtocolParser.ReadUInt32(stream);
						continue;
					default:
						Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
						uint field = key.Field;
						if (field == 0)
							throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
						
						ProtocolParser.SkipKey(stream, key);
						continue;
				}
			}
			// A value that crossed the limit leaves Position past it and is rejected here.
			if (stream.Position != limit)
				throw new ProtocolBufferException("Read past max limit");
			
			
			return instance;
		}
		
		public static CombatMilepostNotify DeserializeLength(Stream stream, int length, CombatMilepostNotify instance)
		{
			// Same loop as above, but the boundary is Position plus the caller's length instead of
			// a prefix read from the stream.
			long limit = stream.Position + length;
			while (stream.Position < limit)
			{
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
					throw new System.IO.EndOfStreamException();
				
				switch (keyByte)
				{
					case 8:
						instance.Range = ProtocolParser.ReadUInt32(stream);
						continue;
					case 16:
						instance.Coin = ProtocolParser.ReadUInt32(stream);
						continue;
					default:
						Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
						uint field = key.Field;
						if (field == 0)
							throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
						
						ProtocolParser.SkipKey(stream, key);
						continue;
				}
			}
			if (stream.Position != limit)
				throw new ProtocolBufferException("Read past max limit");
			
			
			return instance;
		}
		
		public static void Serialize(Stream stream, CombatMilepostNotify instance)
		{
			var msField = ProtocolParser.Stack.Pop();
			
			// Both fields are written even when 0, e.g. Range 5 and Coin 300 give 08 05 10 AC 02,
			// where 300 needs two varint bytes.
			stream.WriteByte(8);
			ProtocolParser.WriteUInt32(stream, instance.Range);
			stream.WriteByte(16);
			ProtocolParser.WriteUInt32(stream, instance.Coin);
			
			ProtocolParser.Stack.Push(msField);
		}
		
		public static byte[] SerializeToBytes(CombatMilepostNotify instance)
		{
			using (var ms = new MemoryStream())
			{
				Serialize(ms, instance);
				return ms.ToArray();
			}
		}
		
		public static void SerializeLengthDelimited(Stream stream, CombatMilepostNotify instance)
		{
			// For that example the body is 5 bytes, so the output is 05 followed by those 5 bytes.
			byte[] data = SerializeToBytes(instance);
			ProtocolParser.WriteUInt32(stream, (uint)data.Length);
			stream.Write(data, 0, data.Length);
		}
	}
	
}
