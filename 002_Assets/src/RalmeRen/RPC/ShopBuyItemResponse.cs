/*
 * Carries ShopId and ItemIndex as varint fields 1 and 2, plus a repeated field 3 of nested
 * ItemData messages. Each decoder makes sure the Items list exists before its loop, then appends
 * one ItemData per field-3 entry, reading it with ItemData.DeserializeLengthDelimited so each
 * nested item ends at its own length prefix. Serialize borrows one pooled MemoryStream, encodes
 * each item into it, and copies the bytes to the output behind key 0x1A and a length.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using System.IO;
using SilentOrbit.ProtocolBuffers;

// ------------ rpc s2c.ShopBuyItemResponse ------------ // 
namespace Elvizo
{
	/// <summary>
	/// ShopId and ItemIndex start at 0; Items is null until a decoder runs or the caller sets it.
	/// </summary>
	[System.Serializable]
	public class ShopBuyItemResponse
	{
		/// <summary>
		/// Deserialize the instance from the stream
		/// </summary>
		/// <returns>Deserialized object</returns>
		/// <param name="stream">Input stream (binary serialized)</param>
		public static ShopBuyItemResponse Deserialize(Stream stream)
		{
			ShopBuyItemResponse instance = new ShopBuyItemResponse();
			Deserialize(stream, instance);
			return instance;
		}

		public static ShopBuyItemResponse DeserializeLengthDelimited(Stream stream)
		{
			ShopBuyItemResponse instance = new ShopBuyItemResponse();
			DeserializeLengthDelimited(stream, instance);
			return instance;
		}

		public static ShopBuyItemResponse DeserializeLength(Stream stream, int length)
		{
			ShopBuyItemResponse instance = new ShopBuyItemResponse();
			DeserializeLength(stream, length, instance);
			return instance;
		}

		/// <summary>
		/// Deserialize the instance from the byte array
		/// </summary>
		/// <returns>Deserialized object</returns>
		/// <param name="buffer">Buffer to deserialize from</param>
		public static ShopBuyItemResponse Deserialize(byte[] buffer)
		{
			ShopBuyItemResponse instance = new ShopBuyItemResponse();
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
		public static ShopBuyItemResponse Deserialize(byte[] buffer, ShopBuyItemResponse instance)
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
		public static ShopBuyItemResponse Deserialize(Stream stream, ShopBuyItemResponse instance)
		{
				// An existing list is kept, so decoding into a reused instance appends new items
				// after the old ones instead of replacing them.
				if(instance.Items == null)
					instance.Items = new List<ItemData>();
			while (true)
			{
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
					break;
				switch(keyByte)
				{
				default:
					var key = ProtocolParser.ReadKey((byte)keyByte, stream);
					if (key.Field == 0)
						throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
					ProtocolParser.SkipKey(stream, key);
					break;
							case 8:
				instance.ShopId = ProtocolParser.ReadUInt32(stream);
				
				break;
							case 16:
				instance.ItemIndex = ProtocolParser.ReadUInt32(stream);
				
				break;
							// Key 26 is (3 << 3) | 2, field 3 with the length-delimited wire type.
							// Each occurrence adds one item in stream order, and duplicates are
							// kept as separate entries.
							case 26:
				instance.Items.Add(ItemData.DeserializeLengthDelimited(stream));
				break;
			}
		}
		return instance;

	}

	public static ShopBuyItemResponse DeserializeLengthDelimited(Stream stream, ShopBuyItemResponse instance)
	{
				if(instance.Items == null)
					instance.Items = new List<ItemData>();
			// The list is prepared before the length prefix is read, so even an empty message
			// returns a non-null Items.
			long limit = ProtocolParser.ReadUInt32(stream);
			limit += stream.Position;
		while (true)
		{
			// Nested item reads advance Position too, so an item that runs past the response's
			// limit is caught here on the next pass.
			if (stream.Position >= limit)
				if (stream.Position == limit)
					break;
				else
					throw new ProtocolBufferException("Read past max limit");
			int keyByte = stream.ReadByte();
			// Input ending before limit throws, since the prefix promised more bytes.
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
				instance.ShopId = ProtocolParser.ReadUInt32(stream);
				
				break;
							case 16:
				instance.ItemIndex = ProtocolParser.ReadUInt32(stream);
				
				break;
							case 26:
				instance.Items.Add(ItemData.DeserializeLengthDelimited(stream));
				break;
			}
		}
		



		return instance;
	}
	
	public static ShopBuyItemResponse DeserializeLength(Stream stream, int length, ShopBuyItemResponse instance)
{
				// Same decoding as the prefixed form, with the byte count supplied by the caller.
				if(instance.Items == null)
					instance.Items = new List<ItemData>();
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
				instance.ShopId = ProtocolParser.ReadUInt32(stream);
				
				break;
							case 16:
				instance.ItemIndex = ProtocolParser.ReadUInt32(stream);
				
				break;
							case 26:
				instance.Items.Add(ItemData.DeserializeLengthDelimited(stream));
				break;
			}
		}
		



		return instance;
	}

		public static void Serialize(Stream stream, ShopBuyItemResponse instance)
		{
			// The pooled stream serves as a scratch buffer for every item and goes back to the
			// pool at the end.
			var msField = ProtocolParser.Stack.Pop();
							stream.WriteByte(0x08);
			ProtocolParser.WriteUInt32(stream, instance.ShopId);
			
							stream.WriteByte(0x10);
			ProtocolParser.WriteUInt32(stream, instance.ItemIndex);
			// A null or empty list writes no field-3 bytes, leaving only the two varint fields.
			if(instance.Items != null)
			foreach(var elm in instance.Items)
			{
						stream.WriteByte(0x1a);
				// Clearing the buffer before each item keeps bytes from the previous item out of
				// this item's length and data.
				msField.SetLength(0);
				// ItemData.Serialize takes its own stream from the pool, so msField is not reused
				// underneath this loop.
				ItemData.Serialize(msField, elm);
				uint length = (uint)msField.Length;
				ProtocolParser.WriteUInt32(stream, length);
				// GetBuffer returns the whole internal array, which can be longer than the data,
				// so only length bytes are copied; an item with ItemId 5 and ItemNum 300 adds 1A
				// 05 08 05 10 AC 02.
				stream.Write(msField.GetBuffer(), 0, (int)length);
			}
					// Returns the scratch stream to the ProtocolParser.Stack pool.
					ProtocolParser.Stack.Push(msField);
								return;
		}

		public static byte[] SerializeToBytes(ShopBuyItemResponse instance)
		{
			using(var ms = new MemoryStream())
			{
				Serialize(ms, instance);
				return ms.ToArray();
			}
		}

		public static void SerializeLengthDelimited(Stream stream, ShopBuyItemResponse instance)
		{
			byte[] buffer = SerializeToBytes(instance);
			// The whole response is encoded first, so its varint byte count can go in front of it.
			ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
			stream.Write(buffer, 0, buffer.Length);
		}

		
		    		public uint ShopId { get; set; }
		
		    		public uint ItemIndex { get; set; }
		
		    		/// <summary>
		    		/// May be null when serializing; after any decoder runs it is non-null, though
		    		/// it may be empty.
		    		/// </summary>
		    		public List<ItemData> Items { get; set; }
		
			}
			
	
}
