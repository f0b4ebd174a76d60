/*
 * Carries a request message with no fields, in the protocol buffer wire format, with the same
 * reader and writer shapes as the other message classes. Reading only checks keys and skips every
 * field it meets, and writing produces no bytes at all.
 */
using System;
using System.IO;
using System.Collections.Generic;
using SilentOrbit.ProtocolBuffers;
namespace Elvizo
{
	[global::System.Serializable]
	public class BoxListRequest
	{
		public BoxListRequest()
		{
		}
		#region Static Serialize / Deserialize methods
		public static BoxListRequest Deserialize(Stream stream)
		{
			BoxListRequest instance = new BoxListRequest();
			Deserialize(stream, instance);
			return instance;
		}
		public static BoxListRequest DeserializeLengthDelimited(Stream stream)
		{
			BoxListRequest instance = new BoxListRequest();
			BoxListRequest.DeserializeLengthDelimited(stream, instance);
			return instance;
		}
		public static BoxListRequest DeserializeLength(Stream stream, int length)
		{
			BoxListRequest instance = new BoxListRequest();
			BoxListRequest.DeserializeLength(stream, length, instance);
			return instance;
		}
		public static BoxListRequest Deserialize(byte[] buffer)
		{
			BoxListRequest instance = new BoxListRequest();
			using (var ms = new MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}
		public static BoxListRequest Deserialize(byte[] buffer, BoxListRequest instance)
		{
			using (var ms = new MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}
		/// <summary>
		/// Every key is unknown to this message, so each one is decoded and its value skipped. An
		/// empty buffer returns the instance at once, and a key with field number 0 throws.
		/// </summary>
		public static BoxListRequest Deserialize(Stream stream, BoxListRequest instance)
		{
			while (true)
			{
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
					break;
				Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
				uint field = key.Field;
				if (field == 0u)
					throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
				ProtocolParser.SkipKey(stream, key);
			}
			return instance;
		}
		public static BoxListRequest DeserializeLengthDelimited(Stream stream, BoxListRequest instance)
		{
			// The varint prefix gives the body length. A message written by
			// SerializeLengthDelimited has a prefix of 0, so the loop never runs.
			long limit = ProtocolParser.ReadUInt32(stream);
			limit += stream.Position;
			while (stream.Position < limit)
			{
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
					throw new EndOfStreamException();
				Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
				uint field = key.Field;
				if (field == 0u)
					throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
				ProtocolParser.SkipKey(stream, key);
			}
			// Position is past limit only if a skipped field ran over the end of the body.
			if (stream.Position != limit)
				throw new ProtocolBufferException("Read past max limit");
			return instance;
		}
		public static BoxListRequest DeserializeLength(Stream stream, int length, BoxListRequest instance)
		{
			// The bound comes from the caller rather than from the stream; a length of zero reads
			// nothing.
			long limit = stream.Position + length;
			while (stream.Position < limit)
			{
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
					throw new EndOfStreamException();
				Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
				uint field = key.Field;
				if (field == 0u)
					throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
				ProtocolParser.SkipKey(stream, key);
			}
			if (stream.Position != limit)
				throw new ProtocolBufferException("Read past max limit");
			return instance;
		}
		public static void Serialize(Stream stream, BoxListRequest instance)
		{
			// Takes the pooled scratch stream and returns it without writing anything, so
			// SerializeToBytes gives an empty array.
			var msser0 = ProtocolParser.Stack.Pop();
			ProtocolParser.Stack.Push(msser0);
		}
		public static byte[] SerializeToBytes(BoxListRequest instance)
		{
			using (var ms = new MemoryStream())
			{
				Serialize(ms, instance);
				return ms.ToArray();
			}
		}
		public static void SerializeLengthDelimited(Stream stream, BoxListRequest instance)
		{
			// With an empty body this writes exactly one byte, the length 0.
			var data = BoxListRequest.SerializeToBytes(instance);
			ProtocolParser.WriteUInt32(stream, (uint)data.Length);
			stream.Write(data, 0, data.Length);
		}
		#endregion
	}
}
