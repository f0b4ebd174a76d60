/*
 * Reads and writes a protocol-buffer message with a 64-bit Id as field 1 and a nested CombatData
 * message as field 2. The three stream readers differ only in where they stop: at the end of the
 * stream, at a varint length prefix they read first, or at a length the caller gives. The other
 * Deserialize overloads create an instance or wrap a byte array and forward to them. Serialize
 * writes the body using a scratch MemoryStream borrowed from ProtocolParser.Stack and pushed back
 * afterwards, and the two byte-array writers build on it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SilentOrbit.ProtocolBuffers;

namespace Elvizo
{
	[System.Serializable]
	public class CombatMemberGameOver 
	{
		public CombatMemberGameOver()
		{
		}
		
		public ulong Id { get; set; }
		public CombatData Data { get; set; }
		public static CombatMemberGameOver Deserialize(Stream stream)
		{
			CombatMemberGameOver instance = new CombatMemberGameOver();
			Deserialize(stream, instance);
			return instance;
		}
		
		public static CombatMemberGameOver DeserializeLengthDelimited(Stream stream)
		{
			CombatMemberGameOver instance = new CombatMemberGameOver();
			DeserializeLengthDelimited(stream, instance);
			return instance;
		}
		
		public static CombatMemberGameOver DeserializeLength(Stream stream, int length)
		{
			CombatMemberGameOver instance = new CombatMemberGameOver();
			DeserializeLength(stream, length, instance);
			return instance;
		}
		
		public static CombatMemberGameOver Deserialize(byte[] buffer)
		{
			CombatMemberGameOver instance = new CombatMemberGameOver();
			using (var ms = new MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}
		public static CombatMemberGameOver Deserialize(byte[] buffer, CombatMemberGameOver instance)
		{
			using (var ms = new MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}
		
		public static CombatMemberGameOver Deserialize(Stream stream, CombatMemberGameOver instance)
		{
			while (true)
			{
				// Reading stops only when ReadByte returns -1, so the stream must hold just this
				// message; any bytes after it would be parsed as more fields.
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
					break;
				
				switch (keyByte)
				{
					// Key 8 is field 1 with varint wire type (1<<3|0); a repeated key overwrites
					// Id, so the last value wins.
					case 8:
						instance.Id = ProtocolParser.ReadUInt64(stream);
						continue;
					// Key 18 is field 2, length-delimited (2<<3|2); a second occurrence merges
					// into the existing Data instead of replacing it.
					case 18:
						if (instance.Data == null)
							instance.Data = CombatData.DeserializeLengthDelimited(stream);
						else
							CombatData.DeserializeLengthDelimited(stream, instance.Data);
						continue;
					default:
						// Other keys are read in full, which can take more than one byte, and
						// their values are skipped by wire type, so unknown fields are ignored;
						// field number 0 is invalid in protobuf and aborts the read.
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
		
		public static CombatMemberGameOver DeserializeLengthDelimited(Stream stream, CombatMemberGameOver instance)
		{
			// The limit is the prefix value plus the Position after the prefix, e.g. prefix 12
			// ending at position 3 gives limit 15.
			long limit = ProtocolParser.ReadUInt32(stream);
			limit += stream.Position;
			while (stream.Position < limit)
			{
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
					throw new System.IO.EndOfStreamException();
				
				switch (keyByte)
				{
					case 8:
						instance.Id = ProtocolParser.ReadUInt64(stream);
						continue;
					case 18:
						if (instance.Data == null)
							instance.Data = CombatData.DeserializeLengthDelimited(stream);
						else
							CombatData.DeserializeLengthDelimited(stream, instance.Data);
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
			// A field that crossed the limit leaves Position past it and is rejected here.
			if (stream.Position != limit)
				throw new ProtocolBufferException("Read past max limit");
			
			
			return instance;
		}
		
		public static CombatMemberGameOver DeserializeLength(Stream stream, int length, CombatMemberGameOver instance)
		{
			// No prefix is read; for example, position 40 with length 6 stops at 46.
			long limit = stream.Position + length;
			while (stream.Position < limit)
			{
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
					throw new System.IO.EndOfStreamException();
				
				switch (keyByte)
				{
					case 8:
						instance.Id = ProtocolParser.ReadUInt64(stream);
						continue;
					case 18:
						if (instance.Data == null)
							instance.Data = CombatData.DeserializeLengthDelimited(stream);
						else
							CombatData.DeserializeLengthDelimited(stream, instance.Data);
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
		
		public static void Serialize(Stream stream, CombatMemberGameOver instance)
		{
			var msField = ProtocolParser.Stack.Pop();
			
			stream.WriteByte(8);
			ProtocolParser.WriteUInt64(stream, instance.Id);
			
			// Data is required, and this check runs after the Id bytes are already in the stream.
			if (instance.Data == null)
				throw new ArgumentNullException("Data", "Required by proto specification.");
			
			stream.WriteByte(18);
			// The nested message goes into the scratch stream first so its length is known before
			// the prefix; SetLength(0) drops bytes left by the previous user.
			msField.SetLength(0);
			CombatData.Serialize(msField, instance.Data);
			uint msLength = (uint)msField.Length;
			ProtocolParser.WriteUInt32(stream, msLength);
			// GetBuffer returns the whole internal array, which can be longer than the data, so
			// only msLength bytes are copied.
			stream.Write(msField.GetBuffer(), 0, (int)msLength);
			
			ProtocolParser.Stack.Push(msField);
		}
		
		public static byte[] SerializeToBytes(CombatMemberGameOver instance)
		{
			using (var ms = new MemoryStream())
			{
				Serialize(ms, instance);
				return ms.ToArray();
			}
		}
		
		public static void SerializeLengthDelimited(Stream stream, CombatMemberGameOver instance)
		{
			// The body is built completely first because its length must be written before it.
			byte[] data = SerializeToBytes(instance);
			ProtocolParser.WriteUInt32(stream, (uint)data.Length);
			stream.Write(data, 0, data.Length);
		}
	}
	
}
