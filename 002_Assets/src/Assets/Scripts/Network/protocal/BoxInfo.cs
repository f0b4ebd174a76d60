/*
 * Reads and writes a message of five unsigned integers in the protocol buffer wire format, using
 * SilentOrbit's ProtocolParser for varints and keys. The Deserialize overloads share one key
 * switch and differ only in where a message ends: at end of stream, after a varint length prefix,
 * or after a length the caller gives. Serialize writes fields 1 to 5 in order, and the byte-array
 * and length-prefixed writers are built on it.
 */
using System;
using System.IO;
using System.Collections.Generic;
using SilentOrbit.ProtocolBuffers;
namespace Elvizo
{
	[global::System.Serializable]
	public class BoxInfo
	{
		public BoxInfo()
		{
		}
		#region Static Serialize / Deserialize methods
		public static BoxInfo Deserialize(Stream stream)
		{
			BoxInfo instance = new BoxInfo();
			Deserialize(stream, instance);
			return instance;
		}
		public static BoxInfo DeserializeLengthDelimited(Stream stream)
		{
			BoxInfo instance = new BoxInfo();
			BoxInfo.DeserializeLengthDelimited(stream, instance);
			return instance;
		}
		public static BoxInfo DeserializeLength(Stream stream, int length)
		{
			BoxInfo instance = new BoxInfo();
			BoxInfo.DeserializeLength(stream, length, instance);
			return instance;
		}
		public static BoxInfo Deserialize(byte[] buffer)
		{
			BoxInfo instance = new BoxInfo();
			using (var ms = new MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}
		/// <summary>
		/// Fills the caller's instance, so any field missing from the buffer keeps the value the
		/// instance already held.
		/// </summary>
		public static BoxInfo Deserialize(byte[] buffer, BoxInfo instance)
		{
			using (var ms = new MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}
		public static BoxInfo Deserialize(Stream stream, BoxInfo instance)
		{
			// Runs until ReadByte returns -1, so it consumes the rest of the stream. A message
			// embedded in a larger stream has to be read with a length-bounded overload instead.
			while (true)
			{
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
					break;
				switch (keyByte)
				{

					// A key byte is the field number shifted left three bits, ORed with the wire
					// type. So 8 is field 1 as a varint, and 16, 24, 32 and 40 are fields 2 to 5.
					// A field that appears again overwrites its earlier value.
					case 8:
						instance.Position = ProtocolParser.ReadUInt32(stream);
						continue;
					case 16:
						instance.BoxId = ProtocolParser.ReadUInt32(stream);
						continue;
					case 24:
						instance.State = ProtocolParser.ReadUInt32(stream);
						continue;
					case 32:
						instance.LeftTime = ProtocolParser.ReadUInt32(stream);
						continue;
					case 40:
						instance.Value = ProtocolParser.ReadUInt32(stream);
						continue;
					default:
						// Any other key, including a multi-byte key for field number 16 or more,
						// is decoded fully and its value is skipped. Field 0 is never valid and
						// aborts the read.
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
		public static BoxInfo DeserializeLengthDelimited(Stream stream, BoxInfo instance)
		{
			// Example: a prefix byte of 10 read at position 0 leaves Position at 1, so limit
			// becomes 11 and ten bytes of fields are read.
			long limit = ProtocolParser.ReadUInt32(stream);
			limit += stream.Position;
			while (stream.Position < limit)
			{
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
					throw new EndOfStreamException();
				switch (keyByte)
				{

					case 8:
						instance.Position = ProtocolParser.ReadUInt32(stream);
						continue;
					case 16:
						instance.BoxId = ProtocolParser.ReadUInt32(stream);
						continue;
					case 24:
						instance.State = ProtocolParser.ReadUInt32(stream);
						continue;
					case 32:
						instance.LeftTime = ProtocolParser.ReadUInt32(stream);
						continue;
					case 40:
						instance.Value = ProtocolParser.ReadUInt32(stream);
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
			// Position ends up past limit when a field's value ran over the boundary, so bytes
			// from the next message are not taken in silently.
			if (stream.Position != limit)
				throw new ProtocolBufferException("Read past max limit");
			return instance;
		}
		public static BoxInfo DeserializeLength(Stream stream, int length, BoxInfo instance)
		{
			// No prefix is read here. A length of 0 returns the instance untouched, and a negative
			// length fails the check after the loop.
			long limit = stream.Position + length;
			while (stream.Position < limit)
			{
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
					throw new EndOfStreamException();
				switch (keyByte)
				{

					case 8:
						instance.Position = ProtocolParser.ReadUInt32(stream);
						continue;
					case 16:
						instance.BoxId = ProtocolParser.ReadUInt32(stream);
						continue;
					case 24:
						instance.State = ProtocolParser.ReadUInt32(stream);
						continue;
					case 32:
						instance.LeftTime = ProtocolParser.ReadUInt32(stream);
						continue;
					case 40:
						instance.Value = ProtocolParser.ReadUInt32(stream);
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
		public static void Serialize(Stream stream, BoxInfo instance)
		{
			// The scratch stream comes from ProtocolParser's shared pool and is pushed back at the
			// end, so the pool stays balanced.
			var msser0 = ProtocolParser.Stack.Pop();
			// All five fields are written even when they are zero. A value below 128 takes one
			// varint byte, so a box with only small values encodes in 10 bytes.
			stream.WriteByte(8);
			ProtocolParser.WriteUInt32(stream, (uint)instance.Position);
			stream.WriteByte(16);
			ProtocolParser.WriteUInt32(stream, (uint)instance.BoxId);
			stream.WriteByte(24);
			ProtocolParser.WriteUInt32(stream, (uint)instance.State);
			stream.WriteByte(32);
			ProtocolParser.WriteUInt32(stream, (uint)instance.LeftTime);
			stream.WriteByte(40);
			ProtocolParser.WriteUInt32(stream, (uint)instance.Value);
			ProtocolParser.Stack.Push(msser0);
		}
		public static byte[] SerializeToBytes(BoxInfo instance)
		{
			using (var ms = new MemoryStream())
			{
				Serialize(ms, instance);
				return ms.ToArray();
			}
		}
		public static void SerializeLengthDelimited(Stream stream, BoxInfo instance)
		{
			// The message is first written to a temporary array, because its length has to come
			// before it. For the 10-byte example the prefix is the single byte 10.
			var data = BoxInfo.SerializeToBytes(instance);
			ProtocolParser.WriteUInt32(stream, (uint)data.Length);
			stream.Write(data, 0, data.Length);
		}
		#endregion
		public uint Position { get; set; }

		public uint BoxId { get; set; }

		public uint State { get; set; }

		public uint LeftTime { get; set; }

		public uint Value { get; set; }
	}
}
