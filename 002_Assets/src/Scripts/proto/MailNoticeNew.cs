/*
 * Handles a message that defines no fields: the readers consume and skip every key in the input,
 * and the writers emit nothing for the body. As with the other messages, the byte-array and stream
 * entry points lead into three core readers, which differ only in how they find the end of the
 * message.
 */
using System;
using SilentOrbit.ProtocolBuffers;
using System.Collections.Generic;
using System.IO;

namespace Elvizo
{	
	[global::System.Serializable]
	public class MailNoticeNew
	{
		/// <summary>
		/// There is no state to initialize; every instance is equivalent.
		/// </summary>
		public MailNoticeNew(){}
		
		/// <summary>
		/// Reads to end of stream, discarding every field, and returns a new instance.
		/// </summary>
		public static MailNoticeNew Deserialize(Stream stream)
		{
            MailNoticeNew instance = new MailNoticeNew();
			Deserialize(stream, instance);
			return instance;
		}
		
		public static MailNoticeNew DeserializeLengthDelimited(Stream stream)
		{
			MailNoticeNew instance = new MailNoticeNew();
			DeserializeLengthDelimited(stream, instance);
			return instance;
		}
		
		public static MailNoticeNew DeserializeLength(Stream stream, int length)
		{
			MailNoticeNew instance = new MailNoticeNew();
			DeserializeLength(stream, length, instance);
			return instance;
		}
		
		public static MailNoticeNew Deserialize(byte[] buffer)
		{
			MailNoticeNew instance = new MailNoticeNew();
			using (var ms = new MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}
		
		public static MailNoticeNew Deserialize(byte[] buffer, MailNoticeNew instance)
		{
			using (var ms = new MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}

		/// <summary>
		/// Every key is skipped, so the call only advances the stream; the instance is returned
		/// unchanged.
		/// </summary>
		public static MailNoticeNew Deserialize(Stream stream, MailNoticeNew instance)
		{
			while (true)
			{
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
					break;
				
				// With no known fields the switch has only the default branch, so each key,
				// whatever its number or wire type, goes through ReadKey and SkipKey.
				switch (keyByte)
				{
					default:
						Key key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
						uint fieldId = key.Field;
						// A key for field 0 means the bytes are not a valid message, so reading
						// stops with an exception.
						if (fieldId == 0)
							throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
						global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
						continue;
				}
			}
			
			return instance;
		}
		
		public static MailNoticeNew DeserializeLengthDelimited(Stream stream, MailNoticeNew instance)
		{
			// An empty message has prefix 00, so the limit equals the position after the prefix
			// and the loop does not run.
			long limit = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
			limit += stream.Position;
			while(stream.Position < limit)
			{
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
					throw new global::System.IO.EndOfStreamException();
				
				switch (keyByte)
				{
					default:
						Key key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
						uint fieldId = key.Field;
						if (fieldId == 0)
							throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
						global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
						continue;
				}
			}
			// Passing the limit means a skipped value extended beyond the declared length.
			if(stream.Position != limit)
				throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
			
			return instance;
		}
		
		public static MailNoticeNew DeserializeLength(Stream stream, int length, MailNoticeNew instance)
		{
			// The caller's length is added to the current position to get the end offset, without
			// reading any prefix.
			long limit = stream.Position + length;
			while(stream.Position < limit)
			{
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
					throw new global::System.IO.EndOfStreamException();
				
				switch (keyByte)
				{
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
		
		public static void Serialize(Stream stream, MailNoticeNew instance)
		{
			// Nothing is written; the scratch stream is only popped and pushed back.
			var msField = global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Pop();
			global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Push(msField);
		}
		
		/// <summary>
		/// Always returns an empty array, since Serialize writes no bytes.
		/// </summary>
		public static byte[] SerializeToBytes(MailNoticeNew instance)
		{
			using (var ms = new MemoryStream())
			{
				Serialize(ms, instance);
				return ms.ToArray();
			}
		}

		public static void SerializeLengthDelimited(Stream stream, MailNoticeNew instance)
		{
			// Writes only the length prefix, a single 00 byte.
			var data = SerializeToBytes(instance);
			global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)data.Length);
			stream.Write(data, 0, data.Length);
		}
		
		
	}
	
}
