/*
 * Converts a message holding one language string to and from the protocol buffer wire format,
 * where the string travels as field 1 with the length-delimited wire type. The three stream
 * decoders differ only in where they stop: at end of stream, at a varint length prefix read first,
 * or at a length the caller passes. The byte-array forms wrap the buffer in a MemoryStream and use
 * the end-of-stream decoder. Serialize writes the raw fields, and SerializeLengthDelimited puts a
 * byte count in front so the result can be read back with DeserializeLengthDelimited.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using System.IO;
using System.Text;
using SilentOrbit.ProtocolBuffers;

// ------------ rpc c2s.ClientSetLanguage ------------ // 
namespace Elvizo
{
	/// <summary>
	/// A new instance has Language null until a field-1 entry is decoded or the property is set.
	/// </summary>
	[System.Serializable]
	public class ClientSetLanguage
	{
		/// <summary>
		/// Deserialize the instance from the stream
		/// </summary>
		/// <returns>Deserialized object</returns>
		/// <param name="stream">Input stream (binary serialized)</param>
		public static ClientSetLanguage Deserialize(Stream stream)
		{
			ClientSetLanguage instance = new ClientSetLanguage();
			Deserialize(stream, instance);
			return instance;
		}

		public static ClientSetLanguage DeserializeLengthDelimited(Stream stream)
		{
			ClientSetLanguage instance = new ClientSetLanguage();
			DeserializeLengthDelimited(stream, instance);
			return instance;
		}

		public static ClientSetLanguage DeserializeLength(Stream stream, int length)
		{
			ClientSetLanguage instance = new ClientSetLanguage();
			DeserializeLength(stream, length, instance);
			return instance;
		}

		/// <summary>
		/// Deserialize the instance from the byte array
		/// </summary>
		/// <returns>Deserialized object</returns>
		/// <param name="buffer">Buffer to deserialize from</param>
		public static ClientSetLanguage Deserialize(byte[] buffer)
		{
			ClientSetLanguage instance = new ClientSetLanguage();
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
		public static ClientSetLanguage Deserialize(byte[] buffer, ClientSetLanguage instance)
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
		public static ClientSetLanguage Deserialize(Stream stream, ClientSetLanguage instance)
		{
			// Reads keys until ReadByte returns -1, so all remaining bytes are taken as one
			// message; use a length-bounded form when more data follows.
			while (true)
			{
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
					break;
				switch(keyByte)
				{
				default:
					// Any other first byte, including a key whose field number needs a multi-byte
					// varint, goes through ReadKey, which may read further bytes; the field is
					// then skipped by its wire type, so unknown fields do not stop decoding.
					var key = ProtocolParser.ReadKey((byte)keyByte, stream);
					if (key.Field == 0)
						throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
					ProtocolParser.SkipKey(stream, key);
					break;
							// Key byte 10 is (1 << 3) | 2, field 1 with wire type 2. If the field
							// appears twice, the later string replaces the earlier one.
							case 10:
				instance.Language = ProtocolParser.ReadString(stream);
				
				break;
			}
		}
		return instance;

	}

	public static ClientSetLanguage DeserializeLengthDelimited(Stream stream, ClientSetLanguage instance)
	{
			// The prefix counts the bytes after itself: prefix 0x04 read at position 0 leaves
			// Position at 1, so limit is 5. The stream must support Position.
			long limit = ProtocolParser.ReadUInt32(stream);
			limit += stream.Position;
		while (true)
		{
			// Ending exactly on limit finishes the message; ending past it means a field ran over
			// the declared size, which throws.
			if (stream.Position >= limit)
				if (stream.Position == limit)
					break;
				else
					throw new ProtocolBufferException("Read past max limit");
			int keyByte = stream.ReadByte();
			// Inside a declared length, running out of data is an error rather than a normal end.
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
							case 10:
				instance.Language = ProtocolParser.ReadString(stream);
				
				break;
			}
		}
		



		return instance;
	}
	
	public static ClientSetLanguage DeserializeLength(Stream stream, int length, ClientSetLanguage instance)
{

			// The byte count comes from the caller and is measured from the current position; the
			// loop is otherwise the same as the prefixed form.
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
							case 10:
				instance.Language = ProtocolParser.ReadString(stream);
				
				break;
			}
		}
		



		return instance;
	}

		public static void Serialize(Stream stream, ClientSetLanguage instance)
		{
			var msField = ProtocolParser.Stack.Pop();
			// This check throws before any byte reaches the target stream.
			if (instance.Language == null)
				throw new ArgumentNullException ("Language", "Required by proto specification.");
							stream.WriteByte(0x0a);
			// Written as UTF-8 bytes behind a varint byte count: Language "en" gives 0A 02 65 6E,
			// and an empty string gives 0A 00.
			ProtocolParser.WriteBytes(stream, Encoding.UTF8.GetBytes(instance.Language));
			
									// Returns the MemoryStream taken from the ProtocolParser.Stack
									// pool at the start of the method.
									ProtocolParser.Stack.Push(msField);
								return;
		}

		public static byte[] SerializeToBytes(ClientSetLanguage instance)
		{
			using(var ms = new MemoryStream())
			{
				Serialize(ms, instance);
				return ms.ToArray();
			}
		}

		public static void SerializeLengthDelimited(Stream stream, ClientSetLanguage instance)
		{
			byte[] buffer = SerializeToBytes(instance);
			// The message is encoded first so its length is known; for "en" this writes 04 and
			// then the four message bytes.
			ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
			stream.Write(buffer, 0, buffer.Length);
		}

		
		    		/// <summary>
		    		/// Must be non-null when Serialize is called.
		    		/// </summary>
		    		public string Language { get; set; }
		
			}
			
	
}
