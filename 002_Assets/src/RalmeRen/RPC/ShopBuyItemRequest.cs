/*
 * Carries three unsigned integers, ShopId, ItemIndex and OverTime, as protocol buffer varint
 * fields 1, 2 and 3. Decoding loops over key bytes, stores each known field and skips unknown
 * ones, stopping at end of stream, at a varint length prefix, or at a length the caller passes.
 * Encoding writes the three fields in order with single-byte keys and can add a length prefix for
 * framing inside a larger stream.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using System.IO;
using SilentOrbit.ProtocolBuffers;

// ------------ rpc c2s.ShopBuyItemRequest ------------ // 
namespace Elvizo
{
	/// <summary>
	/// Fields absent from the input stay at 0, or at whatever value an instance passed in already
	/// holds.
	/// </summary>
	[System.Serializable]
	public class ShopBuyItemRequest
	{
		/// <summary>
		/// Deserialize the instance from the stream
		/// </summary>
		/// <returns>Deserialized object</returns>
		/// <param name="stream">Input stream (binary serialized)</param>
		public static ShopBuyItemRequest Deserialize(Stream stream)
		{
			ShopBuyItemRequest instance = new ShopBuyItemRequest();
			Deserialize(stream, instance);
			return instance;
		}

		public static ShopBuyItemRequest DeserializeLengthDelimited(Stream stream)
		{
			ShopBuyItemRequest instance = new ShopBuyItemRequest();
			DeserializeLengthDelimited(stream, instance);
			return instance;
		}

		public static ShopBuyItemRequest DeserializeLength(Stream stream, int length)
		{
			ShopBuyItemRequest instance = new ShopBuyItemRequest();
			DeserializeLength(stream, length, instance);
			return instance;
		}

		/// <summary>
		/// Deserialize the instance from the byte array
		/// </summary>
		/// <returns>Deserialized object</returns>
		/// <param name="buffer">Buffer to deserialize from</param>
		public static ShopBuyItemRequest Deserialize(byte[] buffer)
		{
			ShopBuyItemRequest instance = new ShopBuyItemRequest();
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
		public static ShopBuyItemRequest Deserialize(byte[] buffer, ShopBuyItemRequest instance)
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
		public static ShopBuyItemRequest Deserialize(Stream stream, ShopBuyItemRequest instance)
		{
			// Without a length bound this loop reads until ReadByte returns -1, so trailing bytes
			// of another message would be decoded as fields of this one.
			while (true)
			{
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
					break;
				switch(keyByte)
				{
				default:
					// ReadKey completes keys longer than one byte; SkipKey then passes over the
					// value so newer fields do not break decoding.
					var key = ProtocolParser.ReadKey((byte)keyByte, stream);
					if (key.Field == 0)
						throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
					ProtocolParser.SkipKey(stream, key);
					break;
							// Keys 8, 16 and 24 are fields 1, 2 and 3, each with wire type 0; a
							// field sent twice keeps the last value read.
							case 8:
				instance.ShopId = ProtocolParser.ReadUInt32(stream);
				
				break;
							case 16:
				instance.ItemIndex = ProtocolParser.ReadUInt32(stream);
				
				break;
							case 24:
				instance.OverTime = ProtocolParser.ReadUInt32(stream);
				
				break;
			}
		}
		return instance;

	}

	public static ShopBuyItemRequest DeserializeLengthDelimited(Stream stream, ShopBuyItemRequest instance)
	{
			// The limit is an absolute position: a prefix of 6 read at position 10 leaves Position
			// at 11, giving limit 17.
			long limit = ProtocolParser.ReadUInt32(stream);
			limit += stream.Position;
		while (true)
		{
			// Equality ends the message; going past limit means the last field crossed the
			// declared boundary, which throws.
			if (stream.Position >= limit)
				if (stream.Position == limit)
					break;
				else
					throw new ProtocolBufferException("Read past max limit");
			int keyByte = stream.ReadByte();
			// Running out of input before limit throws, because the prefix promised more bytes.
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
							case 24:
				instance.OverTime = ProtocolParser.ReadUInt32(stream);
				
				break;
			}
		}
		



		return instance;
	}
	
	public static ShopBuyItemRequest DeserializeLength(Stream stream, int length, ShopBuyItemRequest instance)
{

			// Caller-given length, counted from the current position; the field handling matches
			// the other decoders.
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
							case 24:
				instance.OverTime = ProtocolParser.ReadUInt32(stream);
				
				break;
			}
		}
		



		return instance;
	}

		public static void Serialize(Stream stream, ShopBuyItemRequest instance)
		{
			var msField = ProtocolParser.Stack.Pop();
							// All three fields are always written, zero included: ShopId 2,
							// ItemIndex 0 and OverTime 60 give 08 02 10 00 18 3C.
							stream.WriteByte(0x08);
			ProtocolParser.WriteUInt32(stream, instance.ShopId);
			
							stream.WriteByte(0x10);
			ProtocolParser.WriteUInt32(stream, instance.ItemIndex);
			
							// 0x18 is 24, that is (3 << 3) | 0, matching the key the decoders
							// expect for OverTime.
							stream.WriteByte(0x18);
			ProtocolParser.WriteUInt32(stream, instance.OverTime);
			
									// Returns the MemoryStream popped from the pool at the start
									// of the method.
									ProtocolParser.Stack.Push(msField);
								return;
		}

		/// <summary>
		/// Encodes into a fresh MemoryStream; ToArray returns just the written bytes.
		/// </summary>
		public static byte[] SerializeToBytes(ShopBuyItemRequest instance)
		{
			using(var ms = new MemoryStream())
			{
				Serialize(ms, instance);
				return ms.ToArray();
			}
		}

		public static void SerializeLengthDelimited(Stream stream, ShopBuyItemRequest instance)
		{
			byte[] buffer = SerializeToBytes(instance);
			// Prefixes the varint byte count, 6 for the example above, so
			// DeserializeLengthDelimited can stop at the right place.
			ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
			stream.Write(buffer, 0, buffer.Length);
		}

		
		    		public uint ShopId { get; set; }
		
		    		public uint ItemIndex { get; set; }
		
		    		/// <summary>
		    		/// Stored and sent as a plain unsigned integer; this code gives it no unit.
		    		/// </summary>
		    		public uint OverTime { get; set; }
		
			}
			
	
}
