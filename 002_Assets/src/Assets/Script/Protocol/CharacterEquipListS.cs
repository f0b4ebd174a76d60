/*
 * Carries a list of CharacterInfo messages and a list of unsigned equip ids in the protocol buffer
 * wire format, using the SilentOrbit ProtocolParser helpers. Each character is sent as an embedded
 * length-prefixed message under field 1 and is read back through
 * CharacterInfo.DeserializeLengthDelimited. Each equip id is a separate varint under field 2. The
 * readers create empty lists where they are null and append to existing ones, so reusing an
 * instance accumulates entries. Serialize writes all characters before all equip ids, encoding
 * each character into a pooled scratch stream first so that its length can be written ahead of it.
 */
using System;
using System.Collections.Generic;

#pragma warning disable 0162,0219
namespace Elvizo
{
	#region Messages
	[System.Serializable]
	public class CharacterEquipListS
	{
		
		
		public static new CharacterEquipListS Deserialize(System.IO.Stream stream)
		{
			CharacterEquipListS instance = new CharacterEquipListS();
			Deserialize(stream, instance);
			return instance;
		}
		
		public static new CharacterEquipListS DeserializeLengthDelimited(System.IO.Stream stream)
		{
			CharacterEquipListS instance = new CharacterEquipListS();
			DeserializeLengthDelimited(stream, instance);
			return instance;
		}
		
		public static new CharacterEquipListS DeserializeLength(System.IO.Stream stream, int length)
		{
			CharacterEquipListS instance = new CharacterEquipListS();
			DeserializeLength(stream, length, instance);
			return instance;
		}
		
		public static new CharacterEquipListS Deserialize(byte[] buffer)
		{
			CharacterEquipListS instance = new CharacterEquipListS();
			using (var ms = new System.IO.MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}
		
		public static new CharacterEquipListS Deserialize(byte[] buffer, CharacterEquipListS instance)
		{
			using (var ms = new System.IO.MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}
		
		public static CharacterEquipListS Deserialize(System.IO.Stream stream, CharacterEquipListS instance)
		{
			// Both lists are created before reading, so a message with no entries still leaves
			// them as empty lists rather than null. Lists that already exist are kept and appended
			// to.
			if(instance.Characters == null)
				instance.Characters = new List<CharacterInfo>();
			if(instance.Equips == null)
				instance.Equips = new List<uint>();
			while (true)
			{
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
					break;
				
				switch (keyByte)
				{
					// Key 10 is field 1 with wire type 2 (1 << 3 | 2): a varint length followed by
					// a CharacterInfo body of that many bytes.
					case 10:
						instance.Characters.Add(Elvizo.CharacterInfo.DeserializeLengthDelimited(stream));
						continue;
					// Key 16 is field 2 with varint wire type (2 << 3 | 0). Ids arrive one per key
					// rather than packed, and duplicates are kept in order.
					case 16:
						instance.Equips.Add(global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream));
						continue;
					default:
						global::SilentOrbit.ProtocolBuffers.Key key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
						if (key.Field == 0)
							throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
						global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
						continue;
				}
			}
			
			return instance;
		}
	
		public static CharacterEquipListS DeserializeLengthDelimited(System.IO.Stream stream, CharacterEquipListS instance)
		{
			if(instance.Characters == null)
				instance.Characters = new List<CharacterInfo>();
			if(instance.Equips == null)
				instance.Equips = new List<uint>();
			long length = (long)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
			return DeserializeLength(stream, (int)length, instance);
		}
		
		public static CharacterEquipListS DeserializeLength(System.IO.Stream stream, int length, CharacterEquipListS instance)
		{
			if(instance.Characters == null)
				instance.Characters = new List<CharacterInfo>();
			if(instance.Equips == null)
				instance.Equips = new List<uint>();
			// Each character read inside the limit consumes its own prefix and body, so the
			// position check still sees the outer boundary. A nested message that ends past the
			// limit triggers Read past max limit.
			long limit =  stream.Position + length;
			while (true)
			{
				if (stream.Position >= limit)
				{
					if (stream.Position == limit)
						break;
					else
						throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
				}
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
					throw new System.IO.EndOfStreamException();
				
				switch (keyByte)
				{
					case 10:
						instance.Characters.Add(Elvizo.CharacterInfo.DeserializeLengthDelimited(stream));
						continue;
					case 16:
						instance.Equips.Add(global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream));
						continue;
					default:
						global::SilentOrbit.ProtocolBuffers.Key key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
						if (key.Field == 0)
							throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
						global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
						continue;
				}
			}
			
			return instance;
		}
	

		public static void Serialize(System.IO.Stream stream, CharacterEquipListS instance)
		{
			// Takes a reusable MemoryStream from the ProtocolParser pool, and the last line pushes
			// it back so later calls can use it again.
			var msField = global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Pop();

			// A null list writes nothing for that field, and a reader turns the missing field into
			// an empty list.
			if (instance.Characters != null)
			{
				foreach (var element in instance.Characters)
				{					
					stream.WriteByte(10);
					// Reset before each element so that bytes from the previous character do not
					// carry into this one.
					msField.SetLength(0);
					Elvizo.CharacterInfo.Serialize(msField, element);
					// GetBuffer returns the whole internal array, which can be larger than the
					// data, so only Length bytes are written after the length prefix.
					var bytes_element = msField.GetBuffer();
					var length_element = (uint)msField.Length;
					global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, length_element);
					stream.Write(bytes_element, 0, (int)length_element);
				}
			}

			if (instance.Equips != null)
			{
				foreach (var element in instance.Equips)
				{					
					// Equips [5, 7] produce the bytes 10 05 10 07.
					stream.WriteByte(16);
					global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)element);
				}
			}

			global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Push(msField);
		}
		
		public static new byte[] SerializeToBytes(CharacterEquipListS instance)
		{
			using (var ms = new System.IO.MemoryStream ())
			{
				Serialize(ms, instance);
				return ms.ToArray();
			}
		}

		public static void SerializeLengthDelimited(System.IO.Stream stream, CharacterEquipListS instance)
		{
			byte[] data = SerializeToBytes(instance);
			global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)data.Length);
			stream.Write(data, 0, data.Length);
		}

		public List<CharacterInfo> Characters { get; set; }
		public List<uint> Equips { get; set; }
	}
	#endregion
	
}

#pragma warning restore 0162,0219
