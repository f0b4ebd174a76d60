/*
 * Encodes and decodes two protocol-buffer messages with SilentOrbit's ProtocolParser: ChargeOrderC
 * carries only an order id string, and ChargeOrderS carries the same id plus an integer code. Each
 * class offers three read modes built on one field switch: read to end of stream, read a varint
 * length prefix and stop after that many bytes, or stop after a length the caller gives. The
 * byte-array overloads wrap the array in a MemoryStream and read it to its end. All writers go
 * through Serialize, which pops a buffer from ProtocolParser.Stack at the start and pushes it back
 * at the end.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using SilentOrbit.ProtocolBuffers;


namespace Elvizo
{
	/// <summary>
	/// Message with one string, field 1; Serialize rejects a null OrderId, while a read leaves it
	/// null if the field never arrives.
	/// </summary>
	[global::System.Serializable]
	public class ChargeOrderC
	{
		public ChargeOrderC()
		{
		}
		/// <summary>
		/// Reads fields until the stream reports end, so the stream must hold this one message and
		/// nothing after it; an empty stream yields an instance whose OrderId is still null.
		/// </summary>
		public static ChargeOrderC Deserialize(Stream stream)
		{
			ChargeOrderC instance = new ChargeOrderC();
			Deserialize(stream, instance);
			return instance;
		}

		/// <summary>
		/// Reads a varint length first and then exactly that many bytes, leaving the stream
		/// positioned just after the message.
		/// </summary>
		public static ChargeOrderC DeserializeLengthDelimited(Stream stream)
		{
			ChargeOrderC instance = new ChargeOrderC();
			DeserializeLengthDelimited(stream, instance);
			return instance;
		}

		public static ChargeOrderC DeserializeLength(Stream stream, int length)
		{
			ChargeOrderC instance = new ChargeOrderC();
			DeserializeLength(stream, length, instance);
			return instance;
		}

		public static ChargeOrderC Deserialize(byte[] buffer)
		{
			ChargeOrderC instance = new ChargeOrderC();
			using (var ms = new MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}

		/// <summary>
		/// Fills a caller-supplied instance, so fields absent from the buffer keep whatever values
		/// the instance already had.
		/// </summary>
		public static ChargeOrderC Deserialize(byte[] buffer, ChargeOrderC instance)
		{
			using (var ms = new MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}

		public static ChargeOrderC Deserialize(Stream stream, ChargeOrderC instance)
		{
			// Each pass reads one key byte; -1 means end of stream and is the normal exit here,
			// unlike the bounded readers, which treat it as truncation.
			while (true)
			{
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
					break;
				
				switch (keyByte)
				{
					// 10 is field 1 with wire type 2 (length-delimited), from (1 << 3) | 2; a
					// repeated field 1 overwrites the earlier value.
					case 10:
						instance.OrderId = ProtocolParser.ReadString(stream);
						continue;
				}
				
				// Any other byte starts the key of an unknown field; ReadKey may read more varint
				// bytes for large field numbers, and SkipKey moves past the value by its wire
				// type. Field 0 never occurs in valid data, so it means the reader is out of step
				// with the bytes.
				Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
				if (key.Field == 0)
					throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
				ProtocolParser.SkipKey(stream, key);
			}
			return instance;
		}

		public static ChargeOrderC DeserializeLengthDelimited(Stream stream, ChargeOrderC instance)
		{
			// The prefix counts only the message bytes after it; adding Position makes it an
			// absolute end, e.g. prefix 5 read at position 0 leaves Position 1 and end 6.
			long length = ProtocolParser.ReadUInt32(stream);
			length += stream.Position;
			while (true)
			{
				int keyByte;
				// Stopping exactly at the end is success; overshooting means the last value ran
				// past the declared length.
				if (stream.Position >= length)
				{
					if (stream.Position == length)
						break;
					else
						throw new ProtocolBufferException("Read past max limit");
				}
				keyByte = stream.ReadByte();
				// Inside the declared length, running out of bytes means the stream was cut short.
				if (keyByte == -1)
					throw new System.IO.EndOfStreamException();
				
				switch (keyByte)
				{
					case 10:
						instance.OrderId = ProtocolParser.ReadString(stream);
						continue;
				}
				
				Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
				if (key.Field == 0)
					throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
				ProtocolParser.SkipKey(stream, key);
			}
			return instance;
		}

		public static ChargeOrderC DeserializeLength(Stream stream, int length, ChargeOrderC instance)
		{
			// Same bounds check as the length-prefixed reader, but the caller supplies the length
			// instead of a prefix.
			long limit = stream.Position + length;
			while (true)
			{
				int keyByte;
				if (stream.Position >= limit)
				{
					if (stream.Position == limit)
						break;
					else
						throw new ProtocolBufferException("Read past max limit");
				}
				keyByte = stream.ReadByte();
				if (keyByte == -1)
					throw new System.IO.EndOfStreamException();
				
				switch (keyByte)
				{
					case 10:
						instance.OrderId = ProtocolParser.ReadString(stream);
						continue;
				}
				
				Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
				if (key.Field == 0)
					throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
				ProtocolParser.SkipKey(stream, key);
			}
			return instance;
		}

		/// <summary>
		/// Always writes field 1, even for an empty string, so the output is never empty. Example:
		/// OrderId "ab" writes 0x0A, the length 0x02, then 0x61 0x62.
		/// </summary>
		public static void Serialize(Stream stream, ChargeOrderC instance)
		{
			var msField = ProtocolParser.Stack.Pop();

			if (instance.OrderId == null)
				throw new ArgumentNullException("OrderId", "Required by proto specification.");
			stream.WriteByte(10);
			ProtocolParser.WriteBytes(stream, global::System.Text.Encoding.UTF8.GetBytes(instance.OrderId));

			ProtocolParser.Stack.Push(msField);
		}

		public static byte[] SerializeToBytes(ChargeOrderC instance)
		{
			using (var ms = new MemoryStream())
			{
				Serialize(ms, instance);
				return ms.ToArray();
			}
		}

		/// <summary>
		/// Serializes into a separate array first because the varint length must be known before
		/// the body is written.
		/// </summary>
		public static void SerializeLengthDelimited(Stream stream, ChargeOrderC instance)
		{
			byte[] protobuf = SerializeToBytes(instance);
			ProtocolParser.WriteUInt32(stream, (uint)protobuf.Length);
			stream.Write(protobuf, 0, protobuf.Length);
		}

		public string OrderId { get; set; }

	}

	/// <summary>
	/// Same layout as ChargeOrderC with an integer Code added as varint field 2.
	/// </summary>
	[global::System.Serializable]
	public class ChargeOrderS
	{
		public ChargeOrderS()
		{
		}
		public static ChargeOrderS Deserialize(Stream stream)
		{
			ChargeOrderS instance = new ChargeOrderS();
			Deserialize(stream, instance);
			return instance;
		}

		public static ChargeOrderS DeserializeLengthDelimited(Stream stream)
		{
			ChargeOrderS instance = new ChargeOrderS();
			DeserializeLengthDelimited(stream, instance);
			return instance;
		}

		public static ChargeOrderS DeserializeLength(Stream stream, int length)
		{
			ChargeOrderS instance = new ChargeOrderS();
			DeserializeLength(stream, length, instance);
			return instance;
		}

		public static ChargeOrderS Deserialize(byte[] buffer)
		{
			ChargeOrderS instance = new ChargeOrderS();
			using (var ms = new MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}

		public static ChargeOrderS Deserialize(byte[] buffer, ChargeOrderS instance)
		{
			using (var ms = new MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}

		public static ChargeOrderS Deserialize(Stream stream, ChargeOrderS instance)
		{
			while (true)
			{
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
					break;
				
				switch (keyByte)
				{
					case 10:
						instance.OrderId = ProtocolParser.ReadString(stream);
						continue;
					// 16 is field 2 with wire type 0 (varint). Casting the 64-bit value to int
					// keeps its low 32 bits, which is what restores a negative Code written by
					// Serialize.
					case 16:
						instance.Code = (int)ProtocolParser.ReadUInt64(stream);
						continue;
				}
				
				Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
				if (key.Field == 0)
					throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
				ProtocolParser.SkipKey(stream, key);
			}
			return instance;
		}

		public static ChargeOrderS DeserializeLengthDelimited(Stream stream, ChargeOrderS instance)
		{
			long length = ProtocolParser.ReadUInt32(stream);
			length += stream.Position;
			while (true)
			{
				int keyByte;
				if (stream.Position >= length)
				{
					if (stream.Position == length)
						break;
					else
						throw new ProtocolBufferException("Read past max limit");
				}
				keyByte = stream.ReadByte();
				if (keyByte == -1)
					throw new System.IO.EndOfStreamException();
				
				switch (keyByte)
				{
					case 10:
						instance.OrderId = ProtocolParser.ReadString(stream);
						continue;
					case 16:
						instance.Code = (int)ProtocolParser.ReadUInt64(stream);
						continue;
				}
				
				Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
				if (key.Field == 0)
					throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
				ProtocolParser.SkipKey(stream, key);
			}
			return instance;
		}

		public static ChargeOrderS DeserializeLength(Stream stream, int length, ChargeOrderS instance)
		{
			long limit = stream.Position + length;
			while (true)
			{
				int keyByte;
				if (stream.Position >= limit)
				{
					if (stream.Position == limit)
						break;
					else
						throw new ProtocolBufferException("Read past max limit");
				}
				keyByte = stream.ReadByte();
				if (keyByte == -1)
					throw new System.IO.EndOfStreamException();
				
				switch (keyByte)
				{
					case 10:
						instance.OrderId = ProtocolParser.ReadString(stream);
						continue;
					case 16:
						instance.Code = (int)ProtocolParser.ReadUInt64(stream);
						continue;
				}
				
				Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
				if (key.Field == 0)
					throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
				ProtocolParser.SkipKey(stream, key);
			}
			return instance;
		}

		public static void Serialize(Stream stream, ChargeOrderS instance)
		{
			var msField = ProtocolParser.Stack.Pop();

			// The check comes before either field is written, so a rejected instance leaves the
			// stream untouched.
			if (instance.OrderId == null)
				throw new ArgumentNullException("OrderId", "Required by proto specification.");
			stream.WriteByte(10);
			ProtocolParser.WriteBytes(stream, global::System.Text.Encoding.UTF8.GetBytes(instance.OrderId));
			// Code is widened to ulong with sign extension, so a negative code takes a ten-byte
			// varint: -1 becomes 0xFFFFFFFFFFFFFFFF and reads back as -1 through the int cast.
			// Code 5 writes 0x10 0x05.
			stream.WriteByte(16);
			ProtocolParser.WriteUInt64(stream, (ulong)instance.Code);

			ProtocolParser.Stack.Push(msField);
		}

		public static byte[] SerializeToBytes(ChargeOrderS instance)
		{
			using (var ms = new MemoryStream())
			{
				Serialize(ms, instance);
				return ms.ToArray();
			}
		}

		public static void SerializeLengthDelimited(Stream stream, ChargeOrderS instance)
		{
			byte[] protobuf = SerializeToBytes(instance);
			ProtocolParser.WriteUInt32(stream, (uint)protobuf.Length);
			stream.Write(protobuf, 0, protobuf.Length);
		}

		public string OrderId { get; set; }

		public int Code { get; set; }

	}

}
