/*
 * Encodes and decodes a protocol-buffer request with a RoleId, a Name string, and two numeric
 * fields Type and SubType, numbered 1 to 4. Deserialize reads until the stream ends,
 * DeserializeLengthDelimited reads a varint length prefix first, and DeserializeLength takes the
 * length from the caller. All three run the same switch over key bytes and skip unknown fields.
 * Serialize requires Name and writes all four fields in field order, while SerializeToBytes and
 * SerializeLengthDelimited build on it.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using SilentOrbit.ProtocolBuffers;

namespace Elvizo
{
	[System.Serializable]
	public class PvpCombatMatchReq 
	{
		public PvpCombatMatchReq()
		{
		}
		
		public uint RoleId { get; set; }
		public string Name { get; set; }
		public uint Type { get; set; }
		public uint SubType { get; set; }
		public static PvpCombatMatchReq Deserialize(Stream stream)
		{
			PvpCombatMatchReq instance = new PvpCombatMatchReq();
			Deserialize(stream, instance);
			return instance;
		}
		
		public static PvpCombatMatchReq DeserializeLengthDelimited(Stream stream)
		{
			PvpCombatMatchReq instance = new PvpCombatMatchReq();
			DeserializeLengthDelimited(stream, instance);
			return instance;
		}
		
		public static PvpCombatMatchReq DeserializeLength(Stream stream, int length)
		{
			PvpCombatMatchReq instance = new PvpCombatMatchReq();
			DeserializeLength(stream, length, instance);
			return instance;
		}
		
		public static PvpCombatMatchReq Deserialize(byte[] buffer)
		{
			PvpCombatMatchReq instance = new PvpCombatMatchReq();
			using (var ms = new MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}
		public static PvpCombatMatchReq Deserialize(byte[] buffer, PvpCombatMatchReq instance)
		{
			using (var ms = new MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}
		
		public static PvpCombatMatchReq Deserialize(Stream stream, PvpCombatMatchReq instance)
		{
			// The only exit is end of stream, so the stream must hold this message alone.
			while (true)
			{
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
					break;
				
				switch (keyByte)
				{
					// Key 8 is field 1 as a varint; a repeated key overwrites the earlier value.
					case 8:
						instance.RoleId = ProtocolParser.ReadUInt32(stream);
						continue;
					// Key 18 is field 2, length-delimited; the string carries its own length
					// prefix, and a repeat replaces the earlier Name.
					case 18:
						instance.Name = ProtocolParser.ReadString(stream);
						continue;
					// Keys 24 and 32 are fields 3 and 4 as varints.
					case 24:
						instance.Type = ProtocolParser.ReadUInt32(stream);
						continue;
					case 32:
						instance.SubType = ProtocolParser.ReadUInt32(stream);
						continue;
					default:
						// Other keys, possibly several bytes long, are read and their values
						// skipped; field number 0 is invalid in protobuf and aborts the read.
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
		
		public static PvpCombatMatchReq DeserializeLengthDelimited(Stream stream, PvpCombatMatchReq instance)
		{
			// The limit is the prefix value plus the Position after it, e.g. prefix 10 ending at
			// position 1 gives 11; reaching the end of the stream first throws.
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
						instance.RoleId = ProtocolParser.ReadUInt32(stream);
						continue;
					case 18:
						instance.Name = ProtocolParser.ReadString(stream);
						continue;
					case 24:
						instance.Type = ProtocolParser.ReadUInt32(stream);
						continue;
					case 32:
						instance.SubType = ProtocolParser.ReadUInt32(stream);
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
			// A field that crossed the limit leaves Position past it and is rejected.
			if (stream.Position != limit)
				throw new ProtocolBufferException("Read past max limit");
			
			
			return instance;
		}
		
		public static PvpCombatMatchReq DeserializeLength(Stream stream, int length, PvpCombatMatchReq instance)
		{
			// The caller's length sets the boundary; no prefix is read.
			long limit = stream.Position + length;
			while (stream.Position < limit)
			{
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
					throw new System.IO.EndOfStreamException();
				
				switch (keyByte)
				{
					case 8:
						instance.RoleId = ProtocolParser.ReadUInt32(stream);
						continue;
					case 18:
						instance.Name = ProtocolParser.ReadString(stream);
						continue;
					case 24:
						instance.Type = ProtocolParser.ReadUInt32(stream);
						continue;
					case 32:
						instance.SubType = ProtocolParser.ReadUInt32(stream);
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
		
		public static void Serialize(Stream stream, PvpCombatMatchReq instance)
		{
			var msField = ProtocolParser.Stack.Pop();
			
			// RoleId, Type and SubType are written even when 0.
			stream.WriteByte(8);
			ProtocolParser.WriteUInt32(stream, instance.RoleId);
			
			// Name is required; this check runs after RoleId is already in the stream, and an
			// empty string passes and is written as a zero-length field.
			if (instance.Name == null)
				throw new ArgumentNullException("Name", "Required by proto specification.");
			
			stream.WriteByte(18);
			// The name goes out as UTF-8 bytes in a length-delimited field, e.g. RoleId 1, Name
			// "Ab", Type 2 and SubType 0 give 08 01 12 02 41 62 18 02 20 00.
			ProtocolParser.WriteBytes(stream, System.Text.Encoding.UTF8.GetBytes(instance.Name));
			stream.WriteByte(24);
			ProtocolParser.WriteUInt32(stream, instance.Type);
			stream.WriteByte(32);
			ProtocolParser.WriteUInt32(stream, instance.SubType);
			
			ProtocolParser.Stack.Push(msField);
		}
		
		public static byte[] SerializeToBytes(PvpCombatMatchReq instance)
		{
			using (var ms = new MemoryStream())
			{
				Serialize(ms, instance);
				return ms.ToArray();
			}
		}
		
		public static void SerializeLengthDelimited(Stream stream, PvpCombatMatchReq instance)
		{
			// The whole body is produced first so that its byte count can be written ahead of it.
			byte[] data = SerializeToBytes(instance);
			ProtocolParser.WriteUInt32(stream, (uint)data.Length);
			stream.Write(data, 0, data.Length);
		}
	}
	
}
