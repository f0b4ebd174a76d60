/// <summary>
/// AchievementListRequest.
/// </summary>
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Elvizo
{
	
	/// <summary>
	/// A message type with no fields. Every decoder below only checks and skips whatever keys it
	/// meets. The encoder writes no bytes, so an encoded instance is zero bytes long.
	/// </summary>
	[Serializable()]
	public class AchievementListRequest
	{
		/// <summary>
		/// Reads until the stream ends rather than honouring a length prefix, so the stream must
		/// hold this one message and nothing after it.
		/// </summary>
		public static AchievementListRequest Deserialize(System.IO.Stream stream)
		{
			AchievementListRequest instance = new AchievementListRequest();
			Deserialize(stream, instance);
			return instance;
		}
		
		/// <summary>
		/// Expects a varint byte count first, in the form SerializeLengthDelimited writes, and
		/// stops exactly at the end of that count.
		/// </summary>
		public static AchievementListRequest DeserializeLengthDelimited(System.IO.Stream stream)
		{
			AchievementListRequest instance = new AchievementListRequest();
			DeserializeLengthDelimited(stream, instance);
			return instance;
		}
		
		/// <summary>
		/// The caller supplies the byte count here instead of the stream carrying a prefix.
		/// </summary>
		public static AchievementListRequest DeserializeLength(System.IO.Stream stream, int length)
		{
			AchievementListRequest instance = new AchievementListRequest();
			DeserializeLength(stream, length, instance);
			return instance;
		}
		
		/// <summary>
		/// Treats the whole array as a single message, read to its last byte.
		/// </summary>
		public static AchievementListRequest Deserialize(byte[] buffer)
		{
			AchievementListRequest instance = new AchievementListRequest();
			using (var ms = new System.IO.MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}
		
		public static AchievementListRequest Deserialize(byte[] buffer, AchievementListRequest instance)
		{
			using (var ms = new System.IO.MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}
		
		public static AchievementListRequest Deserialize(System.IO.Stream stream, AchievementListRequest instance)
		{
			// The loop ends only when ReadByte returns -1. Running out of input is the normal exit
			// here, unlike the bounded variants below, which throw.
			while (true)
			{
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
					break;
				
				switch (keyByte)
				{
				default:
					// Every key lands here because no fields are declared. ReadKey gets the byte
					// already consumed and decodes field number and wire type from it. SkipKey
					// then moves past the value according to that wire type, so any field present
					// is read and dropped.
					SilentOrbit.ProtocolBuffers.Key key = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
					uint field = key.Field;
					// A valid protobuf key never carries field number 0, so a zero means the
					// reader is out of step with the data.
					if(field == 0)
						throw new SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
					SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
					continue;
				}
			}
			
			return instance;
		}
		
		public static AchievementListRequest DeserializeLengthDelimited(System.IO.Stream stream, AchievementListRequest instance)
		{
			// The limit is the prefix value plus the position after the prefix. For example, a
			// prefix of 3 read leaving Position at 10 gives a stop point of 13.
			long limit = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
			limit += stream.Position;
			while (true)
			{
				if (stream.Position >= limit)
				{
					// Landing exactly on the limit ends the message. Being past it means a skipped
					// value ran beyond the declared length.
					if(stream.Position == limit)
						break;
					else
						throw new SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
				}
				
				int keyByte = stream.ReadByte();
				// Reaching the end of the stream before the limit means the stream holds fewer
				// bytes than the prefix claimed.
				if (keyByte == -1)
					throw new System.IO.EndOfStreamException();
				
				switch (keyByte)
				{
				default:
					SilentOrbit.ProtocolBuffers.Key key = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
					uint field = key.Field;
					if(field == 0)
						throw new SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
					SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
					continue;
				}
			}
			
			return instance;
		}

		public static AchievementListRequest DeserializeLength(System.IO.Stream stream, int length, AchievementListRequest instance)
		{
			// Needs a stream whose Position can be read, as do the other bounded readers.
			long limit = stream.Position + length;
			while (true)
			{
				if (stream.Position >= limit)
				{
					if(stream.Position == limit)
						break;
					else
						throw new SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
				}
				
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
					throw new System.IO.EndOfStreamException();
				
				switch (keyByte)
				{
				default:
					SilentOrbit.ProtocolBuffers.Key key = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
					uint field = key.Field;
					if(field == 0)
						throw new SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
					SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
					continue;
				}
			}
			
			return instance;
		}
		
		public static void Serialize(System.IO.Stream stream, AchievementListRequest instance)
		{
			// Takes a scratch buffer from the shared stack and returns it at once, because there
			// is no nested field to encode into it. The pair leaves the stack as it was.
			var msField = SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Pop();
			SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Push(msField);
		}

		public static byte[] SerializeToBytes(AchievementListRequest instance)
		{
			using (var ms = new System.IO.MemoryStream())
			{
				Serialize(ms, instance);
				// ToArray copies only the written bytes, which is an empty array for this type.
				return ms.ToArray();
			}
		}

		public static void SerializeLengthDelimited(System.IO.Stream stream, AchievementListRequest instance)
		{
			byte[] data = SerializeToBytes(instance);
			// With no fields, data is empty, so the prefix is the single varint byte 0 and nothing
			// follows it.
			SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)data.Length);
			stream.Write(data, 0, data.Length);
		}
		
	} // End of AchievementListRequest
}
