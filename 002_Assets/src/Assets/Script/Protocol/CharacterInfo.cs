/*
 * Encodes one character entry, made of an unsigned id and a list of unsigned equip ids, in the
 * protocol buffer wire format using the SilentOrbit ProtocolParser helpers. It is the element type
 * of the Characters list in CharacterEquipListS. The id is field 1, and each equip id is a
 * separate varint under field 2. The readers set the id, append equip ids to a list they create if
 * it is null, and skip unknown fields. Serialize always writes the id first, then the equip ids in
 * list order.
 */
using System;
using System.Collections.Generic;

#pragma warning disable 0162,0219
namespace Elvizo
{
	#region Messages
	[System.Serializable]
	public class CharacterInfo
	{
		
		
		public static new CharacterInfo Deserialize(System.IO.Stream stream)
		{
			CharacterInfo instance = new CharacterInfo();
			Deserialize(stream, instance);
			return instance;
		}
		
		public static new CharacterInfo DeserializeLengthDelimited(System.IO.Stream stream)
		{
			CharacterInfo instance = new CharacterInfo();
			DeserializeLengthDelimited(stream, instance);
			return instance;
		}
		
		public static new CharacterInfo DeserializeLength(System.IO.Stream stream, int length)
		{
			CharacterInfo instance = new CharacterInfo();
			DeserializeLength(stream, length, instance);
			return instance;
		}
		
		public static new CharacterInfo Deserialize(byte[] buffer)
		{
			CharacterInfo instance = new CharacterInfo();
			using (var ms = new System.IO.MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}
		
		public static new CharacterInfo Deserialize(byte[] buffer, CharacterInfo instance)
		{
			using (var ms = new System.IO.MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}
		
		public static CharacterInfo Deserialize(System.IO.Stream stream, CharacterInfo instance)
		{
			// Equip ids are appended rather than replaced, so deserializing into a reused instance
			// adds to the old list. The null check only supplies a list when there is none.
			if(instance.EquipIds == null)
				instance.EquipIds = new List<uint>();
			while (true)
			{
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
					break;
				
				switch (keyByte)
				{
					case 8:
						// If field 1 repeats, each key overwrites the last, leaving the last id
						// read.
						instance.CharacterId = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
						continue;
					case 16:
						instance.EquipIds.Add(global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream));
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
	
		public static CharacterInfo DeserializeLengthDelimited(System.IO.Stream stream, CharacterInfo instance)
		{
			if(instance.EquipIds == null)
				instance.EquipIds = new List<uint>();
			long length = (long)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
			return DeserializeLength(stream, (int)length, instance);
		}
		
		public static CharacterInfo DeserializeLength(System.IO.Stream stream, int length, CharacterInfo instance)
		{
			if(instance.EquipIds == null)
				instance.EquipIds = new List<uint>();
			// This is the path taken when CharacterInfo is nested. The outer reader calls
			// DeserializeLengthDelimited, which reads the prefix and passes the byte count here,
			// so reading stops at the end of this entry and the outer message continues after it.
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
					case 8:
						instance.CharacterId = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
						continue;
					case 16:
						instance.EquipIds.Add(global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream));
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
	

		public static void Serialize(System.IO.Stream stream, CharacterInfo instance)
		{
			var msField = global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Pop();

			// Id 1 with EquipIds [3] encodes as 08 01 10 03. Nested in CharacterEquipListS, this
			// becomes 0A 04 08 01 10 03.
			stream.WriteByte(8);
			global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)instance.CharacterId);

			// A null list writes no field 2 entries, giving the same bytes as an empty list.
			if (instance.EquipIds != null)
			{
				foreach (var element in instance.EquipIds)
				{					
					stream.WriteByte(16);
					global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)element);
				}
			}

			global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Push(msField);
		}
		
		public static new byte[] SerializeToBytes(CharacterInfo instance)
		{
			using (var ms = new System.IO.MemoryStream ())
			{
				Serialize(ms, instance);
				return ms.ToArray();
			}
		}

		public static void SerializeLengthDelimited(System.IO.Stream stream, CharacterInfo instance)
		{
			// Builds the body in its own MemoryStream to learn its size before writing the varint
			// length prefix.
			byte[] data = SerializeToBytes(instance);
			global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)data.Length);
			stream.Write(data, 0, data.Length);
		}

		public uint CharacterId { get; set; }
		public List<uint> EquipIds { get; set; }
	}
	#endregion
	
}

#pragma warning restore 0162,0219
