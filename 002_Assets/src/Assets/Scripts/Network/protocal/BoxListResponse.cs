/*
 * Carries a list of BoxInfo entries as repeated field 1 in the protocol buffer wire format. Each
 * entry is nested as a length-prefixed message. On reading, each key byte 10 is handed to
 * BoxInfo.DeserializeLengthDelimited. On writing, each entry is serialized into a pooled scratch
 * stream to learn its size, then copied out after its key and length.
 */
using System;
using System.IO;
using System.Collections.Generic;
using SilentOrbit.ProtocolBuffers;
namespace Elvizo
{
	[global::System.Serializable]
	public class BoxListResponse
	{
		public BoxListResponse()
		{
		}
		#region Static Serialize / Deserialize methods
		public static BoxListResponse Deserialize(Stream stream)
		{
			BoxListResponse instance = new BoxListResponse();
			Deserialize(stream, instance);
			return instance;
		}
		public static BoxListResponse DeserializeLengthDelimited(Stream stream)
		{
			BoxListResponse instance = new BoxListResponse();
			BoxListResponse.DeserializeLengthDelimited(stream, instance);
			return instance;
		}
		public static BoxListResponse DeserializeLength(Stream stream, int length)
		{
			BoxListResponse instance = new BoxListResponse();
			BoxListResponse.DeserializeLength(stream, length, instance);
			return instance;
		}
		public static BoxListResponse Deserialize(byte[] buffer)
		{
			BoxListResponse instance = new BoxListResponse();
			using (var ms = new MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}
		public static BoxListResponse Deserialize(byte[] buffer, BoxListResponse instance)
		{
			using (var ms = new MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}
		public static BoxListResponse Deserialize(Stream stream, BoxListResponse instance)
		{
			// The list is created only when it is null. Reading into a reused instance therefore
			// appends after the entries it already has, and a message with no boxes still leaves
			// an empty list rather than null.
			if (instance.Boxs == null)
				instance.Boxs = new List<BoxInfo>();
			while (true)
			{
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
					break;
				switch (keyByte)
				{

					// Key 10 is field 1 with wire type 2, length-delimited. The nested reader
					// takes the entry's own length prefix and stops at its end, so the loop picks
					// up at the next key.
					case 10:
						instance.Boxs.Add(BoxInfo.DeserializeLengthDelimited(stream));
						continue;
					default:
						Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
						uint field = key.Field;
						if (field == 0u)
							throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
						ProtocolParser.SkipKey(stream, key);
						continue;
					}

			}
			return instance;
		}
		public static BoxListResponse DeserializeLengthDelimited(Stream stream, BoxListResponse instance)
		{
			if (instance.Boxs == null)
				instance.Boxs = new List<BoxInfo>();
			// Example: two boxes with small values take 12 bytes each (key, length byte, 10-byte
			// body). A prefix of 24 read at position 0 therefore sets limit to 25.
			long limit = ProtocolParser.ReadUInt32(stream);
			limit += stream.Position;
			while (stream.Position < limit)
			{
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
					throw new EndOfStreamException();
				switch (keyByte)
				{

					case 10:
						instance.Boxs.Add(BoxInfo.DeserializeLengthDelimited(stream));
						continue;
					default:
						Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
						uint field = key.Field;
						if (field == 0u)
							throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
						ProtocolParser.SkipKey(stream, key);
						continue;
					}

			}
			if (stream.Position != limit)
				throw new ProtocolBufferException("Read past max limit");
			return instance;
		}
		public static BoxListResponse DeserializeLength(Stream stream, int length, BoxListResponse instance)
		{
			if (instance.Boxs == null)
				instance.Boxs = new List<BoxInfo>();
			// The length comes from the caller, and no prefix is read.
			long limit = stream.Position + length;
			while (stream.Position < limit)
			{
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
					throw new EndOfStreamException();
				switch (keyByte)
				{

					case 10:
						instance.Boxs.Add(BoxInfo.DeserializeLengthDelimited(stream));
						continue;
					default:
						Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
						uint field = key.Field;
						if (field == 0u)
							throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
						ProtocolParser.SkipKey(stream, key);
						continue;
					}

			}
			if (stream.Position != limit)
				throw new ProtocolBufferException("Read past max limit");
			return instance;
		}
		public static void Serialize(Stream stream, BoxListResponse instance)
		{
			var msser0 = ProtocolParser.Stack.Pop();
			// A null list writes nothing, and that reads back as an empty list.
			if (instance.Boxs != null)
			{
				foreach (var i0 in instance.Boxs)
				{
					stream.WriteByte(10);
					// The scratch stream is cleared before each entry, so its Length is exactly
					// that entry's size.
					msser0.SetLength(0);
					BoxInfo.Serialize(msser0, i0);
					uint ns0 = (uint)msser0.Length;
					ProtocolParser.WriteUInt32(stream, ns0);
					// GetBuffer returns the whole backing array, which can be longer than the
					// data, so only the first ns0 bytes are copied.
					stream.Write(msser0.GetBuffer(), 0, (int)ns0);
				}
			}
			ProtocolParser.Stack.Push(msser0);
		}
		public static byte[] SerializeToBytes(BoxListResponse instance)
		{
			using (var ms = new MemoryStream())
			{
				Serialize(ms, instance);
				return ms.ToArray();
			}
		}
		public static void SerializeLengthDelimited(Stream stream, BoxListResponse instance)
		{
			var data = BoxListResponse.SerializeToBytes(instance);
			ProtocolParser.WriteUInt32(stream, (uint)data.Length);
			stream.Write(data, 0, data.Length);
		}
		#endregion
		public List<BoxInfo> Boxs { get; set; }
	}
}
