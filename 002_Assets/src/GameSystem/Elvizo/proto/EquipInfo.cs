/*
 * Encodes and decodes a protocol-buffer message with a CharacterId as field 1 and a list of
 * EquipIds as repeated field 2, where each id is carried as its own key and value. Every
 * deserializer first makes sure the list exists and then appends to it, so reading into an
 * instance that already holds ids adds to them rather than replacing them. The stream readers stop
 * at the end of the stream, at a varint length prefix, or at a length the caller gives. Serialize
 * writes the id, then one entry per list element.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SilentOrbit.ProtocolBuffers;

namespace Elvizo
{
	[System.Serializable]
	public class EquipInfo 
	{
		public EquipInfo()
		{
		}
		
		public uint CharacterId { get; set; }
		public List<uint> EquipIds { get; set; }
		public static EquipInfo Deserialize(Stream stream)
		{
			EquipInfo instance = new EquipInfo();
			Deserialize(stream, instance);
			return instance;
		}
		
		public static EquipInfo DeserializeLengthDelimited(Stream stream)
		{
			EquipInfo instance = new EquipInfo();
			DeserializeLengthDelimited(stream, instance);
			return instance;
		}
		
		public static EquipInfo DeserializeLength(Stream stream, int length)
		{
			EquipInfo instance = new EquipInfo();
			DeserializeLength(stream, length, instance);
			return instance;
		}
		
		public static EquipInfo Deserialize(byte[] buffer)
		{
			EquipInfo instance = new EquipInfo();
			using (var ms = new MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}
		public static EquipInfo Deserialize(byte[] buffer, EquipInfo instance)
		{
			using (var ms = new MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}
		
		public static EquipInfo Deserialize(Stream stream, EquipInfo instance)
		{
			// Creating the list up front lets the field-2 case call Add without a null check; an
			// existing list is kept and not cleared.
			if (instance.EquipIds == null)
				instance.EquipIds = new List<uint>();
			while (true)
			{
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
					break;
				
				switch (keyByte)
				{
					case 8:
						instance.CharacterId = ProtocolParser.ReadUInt32(stream);
						continue;
					case 16:
						// Key 16 is field 2 as a varint; each occurrence appends one id, so the
						// list keeps stream order and duplicates.
						instance.EquipIds.Add(ProtocolParser.ReadUInt32(stream));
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
		
		public static EquipInfo DeserializeLengthDelimited(Stream stream, EquipInfo instance)
		{
			if (instance.EquipIds == null)
				instance.EquipIds = new List<uint>();
			// The limit is the prefix value plus the Position after it; the list already exists at
			// this point even if the read then throws.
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
						instance.CharacterId = ProtocolParser.ReadUInt32(stream);
						continue;
					case 16:
						instance.EquipIds.Add(ProtocolParser.ReadUInt32(stream));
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
			// A field that ran across the limit leaves Position past it and is rejected.
			if (stream.Position != limit)
				throw new ProtocolBufferException("Read past max limit");
			
			
			return instance;
		}
		
		public static EquipInfo DeserializeLength(Stream stream, int length, EquipInfo instance)
		{
			if (instance.EquipIds == null)
				instance.EquipIds = new List<uint>();
			// The boundary comes from the caller's length; no prefix is read from the stream.
			long limit = stream.Position + length;
			while (stream.Position < limit)
			{
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
					throw new System.IO.EndOfStreamException();
				
				switch (keyByte)
				{
					case 8:
						instance.CharacterId = ProtocolParser.ReadUInt32(stream);
						continue;
					case 16:
						instance.EquipIds.Add(ProtocolParser.ReadUInt32(stream));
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
		
		public static void Serialize(Stream stream, EquipInfo instance)
		{
			var msField = ProtocolParser.Stack.Pop();
			
			// CharacterId is always written, even as 0.
			stream.WriteByte(8);
			ProtocolParser.WriteUInt32(stream, instance.CharacterId);
			// A null list and an empty list both write nothing for field 2, and both read back as
			// an empty list.
			if (instance.EquipIds != null)
				{
					foreach (uint element in instance.EquipIds)
					{
					// Each element gets its own key byte, e.g. CharacterId 7 with ids [3, 4] gives
					// 08 07 10 03 10 04.
					stream.WriteByte(16);
					ProtocolParser.WriteUInt32(stream, element);
					}
				}
			
			ProtocolParser.Stack.Push(msField);
		}
		
		public static byte[] SerializeToBytes(EquipInfo instance)
		{
			using (var ms = new MemoryStream())
			{
				Serialize(ms, instance);
				return ms.ToArray();
			}
		}
		
		public static void SerializeLengthDelimited(Stream stream, EquipInfo instance)
		{
			// The body is built completely first because its length prefix has to come before it.
			byte[] data = SerializeToBytes(instance);
			ProtocolParser.WriteUInt32(stream, (uint)data.Length);
			stream.Write(data, 0, data.Length);
		}
	}
	
}
