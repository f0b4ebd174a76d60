/*
 * Reads and writes a message holding one unsigned integer id in the protocol buffer wire format,
 * using the SilentOrbit ProtocolParser helpers. Byte-array and stream entry points lead into three
 * core readers, which read to end of stream, read a varint length prefix first, or take a length
 * from the caller. Serialize always writes the id, so even 0 produces two bytes, and
 * SerializeLengthDelimited prefixes that output with its length.
 */
using System;
using SilentOrbit.ProtocolBuffers;
using System.Collections.Generic;
using System.IO;

namespace Elvizo
{	
	[global::System.Serializable]
	public class MailRewardRequest
	{
		/// <summary>
		/// MailId starts at 0 until a reader sets it.
		/// </summary>
		public MailRewardRequest(){}
		
		/// <summary>
		/// Treats all bytes up to end of stream as this one message.
		/// </summary>
		public static MailRewardRequest Deserialize(Stream stream)
		{
            MailRewardRequest instance = new MailRewardRequest();
			Deserialize(stream, instance);
			return instance;
		}
		
		public static MailRewardRequest DeserializeLengthDelimited(Stream stream)
		{
			MailRewardRequest instance = new MailRewardRequest();
			DeserializeLengthDelimited(stream, instance);
			return instance;
		}
		
		public static MailRewardRequest DeserializeLength(Stream stream, int length)
		{
			MailRewardRequest instance = new MailRewardRequest();
			DeserializeLength(stream, length, instance);
			return instance;
		}
		
		public static MailRewardRequest Deserialize(byte[] buffer)
		{
			MailRewardRequest instance = new MailRewardRequest();
			using (var ms = new MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}
		
		/// <summary>
		/// Fills the given instance; if the buffer has no key 8, its existing MailId is kept.
		/// </summary>
		public static MailRewardRequest Deserialize(byte[] buffer, MailRewardRequest instance)
		{
			using (var ms = new MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}

        /// <summary>
        /// Stored as a varint on the wire, so small ids take fewer bytes: values below 128 take one
        /// byte, 300 takes two.
        /// </summary>
        public uint MailId { get; set; }

        /// <summary>
        /// If key 8 appears more than once, the last value read is kept.
        /// </summary>
        public static MailRewardRequest Deserialize(Stream stream, MailRewardRequest instance)
		{
			while (true)
			{
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
					break;
				
				switch (keyByte)
				{
					// Key byte 8 is field 1 with varint wire type.
					case 8:
						instance.MailId = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
						continue;
					// Unknown fields are skipped by wire type, so extra fields in the input do not
					// affect MailId.
					default:
						Key key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
						uint fieldId = key.Field;
						if (fieldId == 0)
							throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
						global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
						continue;
				}
			}
			
			return instance;
		}
		
		public static MailRewardRequest DeserializeLengthDelimited(Stream stream, MailRewardRequest instance)
		{
			// For the four bytes 03 08 AC 02, the prefix 3 is read and the limit lands just after
			// AC 02.
			long limit = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
			limit += stream.Position;
			while(stream.Position < limit)
			{
				int keyByte = stream.ReadByte();
				// Running out of bytes before the limit is reported as a truncated stream.
				if (keyByte == -1)
					throw new global::System.IO.EndOfStreamException();
				
				switch (keyByte)
				{
					case 8:
						instance.MailId = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
						continue;
					default:
						Key key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
						uint fieldId = key.Field;
						if (fieldId == 0)
							throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
						global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
						continue;
				}
			}
			// A varint that runs over the declared length leaves the position past the limit and
			// is rejected here.
			if(stream.Position != limit)
				throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
			
			return instance;
		}
		
		public static MailRewardRequest DeserializeLength(Stream stream, int length, MailRewardRequest instance)
		{
			// The caller-given length replaces the prefix; otherwise this matches the
			// length-delimited reader.
			long limit = stream.Position + length;
			while(stream.Position < limit)
			{
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
					throw new global::System.IO.EndOfStreamException();
				
				switch (keyByte)
				{
					case 8:
						instance.MailId = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
						continue;
					default:
						Key key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
						uint fieldId = key.Field;
						if (fieldId == 0)
							throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
						global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
						continue;
				}
			}
			if(stream.Position != limit)
				throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
			
			return instance;
		}
		
		public static void Serialize(Stream stream, MailRewardRequest instance)
		{
			// No nested messages, so the scratch stream from the shared stack is returned
			// untouched.
			var msField = global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Pop();
			// MailId 300 is written as 08 AC 02: 300 is 0b1_0010_1100, so the low seven bits with
			// the continuation bit give AC and the rest gives 02.
			stream.WriteByte(8);
			global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, instance.MailId);
			global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Push(msField);
		}
		
		public static byte[] SerializeToBytes(MailRewardRequest instance)
		{
			using (var ms = new MemoryStream())
			{
				Serialize(ms, instance);
				return ms.ToArray();
			}
		}

		/// <summary>
		/// MailId 300 therefore becomes 03 08 AC 02, a length byte followed by the three message
		/// bytes.
		/// </summary>
		public static void SerializeLengthDelimited(Stream stream, MailRewardRequest instance)
		{
			var data = SerializeToBytes(instance);
			global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)data.Length);
			stream.Write(data, 0, data.Length);
		}
		
		
	}
	
}
