/*
 * Encodes and decodes a pair of unsigned integers, ItemId as field 1 and ItemNum as field 2, both
 * as protocol buffer varints. The stream decoders share one switch on the key byte and differ only
 * in how far they read: to end of stream, to a varint length prefix, or to a length given by the
 * caller. ShopBuyItemResponse reads each element of its item list through
 * DeserializeLengthDelimited and writes each one through Serialize into a pooled buffer.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using System.IO;
using SilentOrbit.ProtocolBuffers;

// ------------ ItemData ------------ // 
namespace Elvizo
{
	/// <summary>
	/// Both properties start at 0 and keep that value when their key never appears in the input.
	/// </summary>
	[System.Serializable]
	public class ItemData
	{
		/// <summary>
		/// Deserialize the instance from the stream
		/// </summary>
		/// <returns>Deserialized object</returns>
		/// <param name="stream">Input stream (binary serialized)</param>
		public static ItemData Deserialize(Stream stream)
		{
			ItemData instance = new ItemData();
			Deserialize(stream, instance);
			return instance;
		}

		public static ItemData DeserializeLengthDelimited(Stream stream)
		{
			ItemData instance = new ItemData();
			DeserializeLengthDelimited(stream, instance);
			return instance;
		}

		public static ItemData DeserializeLength(Stream stream, int length)
		{
			ItemData instance = new ItemData();
			DeserializeLength(stream, length, instance);
			return instance;
		}

		/// <summary>
		/// Deserialize the instance from the byte array
		/// </summary>
		/// <returns>Deserialized object</returns>
		/// <param name="buffer">Buffer to deserialize from</param>
		public static ItemData Deserialize(byte[] buffer)
		{
			ItemData instance = new ItemData();
			using(var ms = new MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}

		/// <summary>
		/// Deserializes the instance with the byte from the instance.
		/// </summary>
		/// <param name='buffer'>
		/// The buffer to deserialize from
		/// </param>
		/// <param name='instance'>
		/// Instance to deserialize (note: not a new instance)
		/// </param>
		public static ItemData Deserialize(byte[] buffer, ItemData instance)
		{
			using(var ms = new MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}

		/// <summary>
		/// Deserialize the specified stream and instance.
		/// </summary>
		/// <param name='stream'>
		/// Input stream
		/// </param>
		/// <param name='instance'>
		/// Pre-existing instance
		/// </param>
		public static ItemData Deserialize(Stream stream, ItemData instance)
		{
			// Consumes every byte up to end of stream, so it fits only a buffer or stream that
			// holds exactly one message.
			while (true)
			{
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
					break;
				switch(keyByte)
				{
				default:
					// Keys this switch does not list are read in full and skipped by wire type; a
					// field number of 0 is rejected as corrupt input.
					var key = ProtocolParser.ReadKey((byte)keyByte, stream);
					if (key.Field == 0)
						throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
					ProtocolParser.SkipKey(stream, key);
					break;
							// Key 8 is field 1 with wire type 0 (varint), and key 16 below is
							// field 2 with wire type 0. A repeated key overwrites the earlier
							// value.
							case 8:
				instance.ItemId = ProtocolParser.ReadUInt32(stream);
				
				break;
							case 16:
				instance.ItemNum = ProtocolParser.ReadUInt32(stream);
				
				break;
			}
		}
		return instance;

	}

	public static ItemData DeserializeLengthDelimited(Stream stream, ItemData instance)
	{
			// Reads the item's own length prefix first, so decoding stops at the item's end and
			// leaves the rest of an enclosing message for the caller; a prefix of 5 read at
			// position 0 gives limit 6.
			long limit = ProtocolParser.ReadUInt32(stream);
			limit += stream.Position;
		while (true)
		{
			// Landing exactly on limit ends the item; passing it means a field overran the
			// declared length.
			if (stream.Position >= limit)
				if (stream.Position == limit)
					break;
				else
					throw new ProtocolBufferException("Read past max limit");
			int keyByte = stream.ReadByte();
			// Data ending before limit is reported as an error instead of being treated as a
			// finished message.
			if (keyByte == -1)
					throw new EndOfStreamException();
			switch(keyByte)
			{
			default:
				var key = ProtocolParser.ReadKey((byte)keyByte, stream);
				if (key.Field == 0)
					throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
				ProtocolParser.SkipKey(stream, key);
				break;
							case 8:
				instance.ItemId = ProtocolParser.ReadUInt32(stream);
				
				break;
							case 16:
				instance.ItemNum = ProtocolParser.ReadUInt32(stream);
				
				break;
			}
		}
		



		return instance;
	}
	
	public static ItemData DeserializeLength(Stream stream, int length, ItemData instance)
{

			// Same loop as above with the byte count supplied by the caller.
			long limit = stream.Position + length;
		while (true)
		{
			if (stream.Position >= limit)
				if (stream.Position == limit)
					break;
				else
					throw new ProtocolBufferException("Read past max limit");
			int keyByte = stream.ReadByte();
			if (keyByte == -1)
					throw new EndOfStreamException();
			switch(keyByte)
			{
			default:
				var key = ProtocolParser.ReadKey((byte)keyByte, stream);
				if (key.Field == 0)
					throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
				ProtocolParser.SkipKey(stream, key);
				break;
							case 8:
				instance.ItemId = ProtocolParser.ReadUInt32(stream);
				
				break;
							case 16:
				instance.ItemNum = ProtocolParser.ReadUInt32(stream);
				
				break;
			}
		}
		



		return instance;
	}

		public static void Serialize(Stream stream, ItemData instance)
		{
			var msField = ProtocolParser.Stack.Pop();
							// Both fields are always written, even when zero, so ItemId 0 and
							// ItemNum 0 still encode as 08 00 10 00.
							stream.WriteByte(0x08);
			ProtocolParser.WriteUInt32(stream, instance.ItemId);
			
							stream.WriteByte(0x10);
			// ItemId 5 with ItemNum 300 encodes as 08 05 10 AC 02: 300 splits into low seven bits
			// 0x2C, sent with the continuation bit as 0xAC, followed by 0x02.
			ProtocolParser.WriteUInt32(stream, instance.ItemNum);
			
									// Returns the pooled MemoryStream taken at the start; this
									// method writes straight to the target stream and leaves it
									// unused.
									ProtocolParser.Stack.Push(msField);
								return;
		}

		/// <summary>
		/// ToArray copies only the written bytes, 5 for the example above.
		/// </summary>
		public static byte[] SerializeToBytes(ItemData instance)
		{
			using(var ms = new MemoryStream())
			{
				Serialize(ms, instance);
				return ms.ToArray();
			}
		}

		public static void SerializeLengthDelimited(Stream stream, ItemData instance)
		{
			byte[] buffer = SerializeToBytes(instance);
			// The byte count is written as a varint before the message, giving 05 08 05 10 AC 02
			// for that example.
			ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
			stream.Write(buffer, 0, buffer.Length);
		}

		
		    		public uint ItemId { get; set; }
		
		    		public uint ItemNum { get; set; }
		
			}
			
	
}
