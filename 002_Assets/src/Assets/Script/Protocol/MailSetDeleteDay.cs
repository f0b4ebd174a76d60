/*
 * Reads and writes a message holding one unsigned day count in the protocol buffer wire format,
 * through the SilentOrbit ProtocolParser helpers. Each static factory creates a new instance and
 * passes it to one of three readers: one that runs to the end of the stream, one that takes a
 * varint length prefix, or one bounded by an explicit length. Serialize writes the day count as
 * field 1, and the byte-array and length-prefixed writers wrap it.
 */
using System;

#pragma warning disable 0162,0219
namespace Elvizo
{
	#region Messages
	[System.Serializable]
	public class MailSetDeleteDay
	{
		
		
		public static new MailSetDeleteDay Deserialize(System.IO.Stream stream)
		{
			MailSetDeleteDay instance = new MailSetDeleteDay();
			Deserialize(stream, instance);
			return instance;
		}
		
		public static new MailSetDeleteDay DeserializeLengthDelimited(System.IO.Stream stream)
		{
			MailSetDeleteDay instance = new MailSetDeleteDay();
			DeserializeLengthDelimited(stream, instance);
			return instance;
		}
		
		public static new MailSetDeleteDay DeserializeLength(System.IO.Stream stream, int length)
		{
			MailSetDeleteDay instance = new MailSetDeleteDay();
			DeserializeLength(stream, length, instance);
			return instance;
		}
		
		public static new MailSetDeleteDay Deserialize(byte[] buffer)
		{
			MailSetDeleteDay instance = new MailSetDeleteDay();
			using (var ms = new System.IO.MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}
		
		public static new MailSetDeleteDay Deserialize(byte[] buffer, MailSetDeleteDay instance)
		{
			using (var ms = new System.IO.MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}
		
		/// <summary>
		/// Merges into the given instance, so if the stream has no field 1, Days keeps whatever
		/// value it had.
		/// </summary>
		public static MailSetDeleteDay Deserialize(System.IO.Stream stream, MailSetDeleteDay instance)
		{
			while (true)
			{
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
					break;
				
				switch (keyByte)
				{
					// Key 8 is field 1 with varint wire type. ReadUInt32 decodes the varint that
					// follows, for example 1E as 30.
					case 8:
						instance.Days = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
						continue;
					default:
						// ReadKey decodes the number of any other field and SkipKey skips it,
						// whatever its wire type, so Days is still read when such fields are
						// present.
						global::SilentOrbit.ProtocolBuffers.Key key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
						if (key.Field == 0)
							throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
						global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
						continue;
				}
			}
			
			return instance;
		}
	
		public static MailSetDeleteDay DeserializeLengthDelimited(System.IO.Stream stream, MailSetDeleteDay instance)
		{
			// The prefix is read as an unsigned varint and narrowed to int before the limit is
			// computed.
			long length = (long)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
			return DeserializeLength(stream, (int)length, instance);
		}
		
		public static MailSetDeleteDay DeserializeLength(System.IO.Stream stream, int length, MailSetDeleteDay instance)
		{
			// Position plus length marks where this message ends. A field that reads past that
			// point throws instead of consuming the next message.
			long limit =  stream.Position + length;
			while (true)
			{
				if (stream.Position >= limit)
				{
					if (stream.Position == limit)
						break;
					else
						throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
				}
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
					throw new System.IO.EndOfStreamException();
				
				switch (keyByte)
				{
					case 8:
						instance.Days = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
						continue;
					default:
						global::SilentOrbit.ProtocolBuffers.Key key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
						if (key.Field == 0)
							throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
						global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
						continue;
				}
			}
			
			return instance;
		}
	

		public static void Serialize(System.IO.Stream stream, MailSetDeleteDay instance)
		{
			var msField = global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Pop();

			// Days is always written, including 0. A value of 30 gives 08 1E, and values of 128 or
			// more take two or more varint bytes, so 200 gives 08 C8 01.
			stream.WriteByte(8);
			global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)instance.Days);

			global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Push(msField);
		}
		
		public static new byte[] SerializeToBytes(MailSetDeleteDay instance)
		{
			using (var ms = new System.IO.MemoryStream ())
			{
				Serialize(ms, instance);
				return ms.ToArray();
			}
		}

		public static void SerializeLengthDelimited(System.IO.Stream stream, MailSetDeleteDay instance)
		{
			// SerializeToBytes runs Serialize on a new MemoryStream, so the prefix written next is
			// the exact body size, which is 2 for Days 30.
			byte[] data = SerializeToBytes(instance);
			global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)data.Length);
			stream.Write(data, 0, data.Length);
		}

		public uint Days { get; set; }
	}
	#endregion
	
}

#pragma warning restore 0162,0219
