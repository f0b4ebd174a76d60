/*
 * Handles a message that has no fields of its own, using the protocol buffer wire format through
 * the SilentOrbit ProtocolParser helpers. The readers skip every field they meet and return the
 * instance unchanged, and Serialize writes no bytes, so the message carries nothing but its
 * presence. The factory overloads, the limit-bound reader and the length-prefixed writer follow
 * the same pattern as the other message classes in this namespace.
 */
using System;

#pragma warning disable 0162,0219
namespace Elvizo
{
	#region Messages
	[System.Serializable]
	public class CharacterEquipListC
	{
		
		
		public static new CharacterEquipListC Deserialize(System.IO.Stream stream)
		{
			CharacterEquipListC instance = new CharacterEquipListC();
			Deserialize(stream, instance);
			return instance;
		}
		
		public static new CharacterEquipListC DeserializeLengthDelimited(System.IO.Stream stream)
		{
			CharacterEquipListC instance = new CharacterEquipListC();
			DeserializeLengthDelimited(stream, instance);
			return instance;
		}
		
		public static new CharacterEquipListC DeserializeLength(System.IO.Stream stream, int length)
		{
			CharacterEquipListC instance = new CharacterEquipListC();
			DeserializeLength(stream, length, instance);
			return instance;
		}
		
		public static new CharacterEquipListC Deserialize(byte[] buffer)
		{
			CharacterEquipListC instance = new CharacterEquipListC();
			using (var ms = new System.IO.MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}
		
		public static new CharacterEquipListC Deserialize(byte[] buffer, CharacterEquipListC instance)
		{
			using (var ms = new System.IO.MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}
		
		/// <summary>
		/// Reads to the end of the stream. Every key byte goes to the default branch because no
		/// field number is known here, so any field present is skipped rather than rejected.
		/// </summary>
		public static CharacterEquipListC Deserialize(System.IO.Stream stream, CharacterEquipListC instance)
		{
			while (true)
			{
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
					break;
				
				switch (keyByte)
				{
					default:
						global::SilentOrbit.ProtocolBuffers.Key key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
						// Field number 0 is never valid in the format, so meeting it means the
						// reader has lost its place in the stream.
						if (key.Field == 0)
							throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
						global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
						continue;
				}
			}
			
			return instance;
		}
	
		public static CharacterEquipListC DeserializeLengthDelimited(System.IO.Stream stream, CharacterEquipListC instance)
		{
			long length = (long)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
			return DeserializeLength(stream, (int)length, instance);
		}
		
		public static CharacterEquipListC DeserializeLength(System.IO.Stream stream, int length, CharacterEquipListC instance)
		{
			// With a length of 0 the loop exits at once. With a positive length, every byte up to
			// the limit must belong to skipped fields, and a field that runs past the limit raises
			// Read past max limit.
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
	

		public static void Serialize(System.IO.Stream stream, CharacterEquipListC instance)
		{
			// Borrows a pooled buffer from ProtocolParser.Stack and returns it without writing
			// anything, so SerializeToBytes yields an empty array.
			var msField = global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Pop();

			global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Push(msField);
		}
		
		public static new byte[] SerializeToBytes(CharacterEquipListC instance)
		{
			using (var ms = new System.IO.MemoryStream ())
			{
				Serialize(ms, instance);
				return ms.ToArray();
			}
		}

		public static void SerializeLengthDelimited(System.IO.Stream stream, CharacterEquipListC instance)
		{
			byte[] data = SerializeToBytes(instance);
			// The body is empty, so this writes the single byte 00, the varint for length 0.
			global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)data.Length);
			stream.Write(data, 0, data.Length);
		}

	}
	#endregion
	
}

#pragma warning restore 0162,0219
