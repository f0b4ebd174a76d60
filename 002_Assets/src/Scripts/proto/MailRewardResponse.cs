/*
 * Reads and writes a message made of an unsigned integer id and a list of nested ItemData
 * messages, in the protocol buffer wire format, using the SilentOrbit ProtocolParser helpers. The
 * three core readers differ only in how they find the message end, and each delegates every nested
 * item to ItemData.DeserializeLengthDelimited. Serialize encodes each item into a shared scratch
 * stream borrowed from ProtocolParser.Stack so that it can write the item's length before its
 * bytes.
 */
using System;
using SilentOrbit.ProtocolBuffers;
using System.Collections.Generic;
using System.IO;

namespace Elvizo
{	
	[global::System.Serializable]
	public class MailRewardResponse
	{
		/// <summary>
		/// Items stays null until a reader creates it; Serialize treats null as an empty list.
		/// </summary>
		public MailRewardResponse(){}
		
		/// <summary>
		/// Reads to end of stream, so nothing but this message may follow in the stream.
		/// </summary>
		public static MailRewardResponse Deserialize(Stream stream)
		{
            MailRewardResponse instance = new MailRewardResponse();
			Deserialize(stream, instance);
			return instance;
		}
		
		public static MailRewardResponse DeserializeLengthDelimited(Stream stream)
		{
			MailRewardResponse instance = new MailRewardResponse();
			DeserializeLengthDelimited(stream, instance);
			return instance;
		}
		
		public static MailRewardResponse DeserializeLength(Stream stream, int length)
		{
			MailRewardResponse instance = new MailRewardResponse();
			DeserializeLength(stream, length, instance);
			return instance;
		}
		
		public static MailRewardResponse Deserialize(byte[] buffer)
		{
			MailRewardResponse instance = new MailRewardResponse();
			using (var ms = new MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}
		
		/// <summary>
		/// Items decoded into an existing instance are appended to its current list.
		/// </summary>
		public static MailRewardResponse Deserialize(byte[] buffer, MailRewardResponse instance)
		{
			using (var ms = new MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}

        public uint MailId { get; set; }
        /// <summary>
        /// Items keep the order in which they appear in the stream, and Serialize writes them back
        /// in list order.
        /// </summary>
        public List<ItemData> Items { get; set; }

        public static MailRewardResponse Deserialize(Stream stream, MailRewardResponse instance)
		{
			// The list must exist before Add; an existing list is kept, not cleared.
			if(instance.Items == null)
				instance.Items = new List<ItemData>();
			while (true)
			{
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
					break;
				
				switch (keyByte)
				{
					case 8:
						instance.MailId = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
						continue;
					// Key byte 18 is field 2 with length-delimited wire type (2 << 3 | 2); the
					// nested reader consumes the length prefix and the item bytes.
					case 18:
						instance.Items.Add(ItemData.DeserializeLengthDelimited(stream));
						continue;
					// Other keys are finished by ReadKey and skipped, so fields this class does
					// not know leave MailId and Items unchanged.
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
		
		public static MailRewardResponse DeserializeLengthDelimited(Stream stream, MailRewardResponse instance)
		{
			if(instance.Items == null)
				instance.Items = new List<ItemData>();
			// The outer limit bounds only this loop; each nested item enforces its own
			// prefix-defined limit inside ItemData.DeserializeLengthDelimited.
			long limit = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
			limit += stream.Position;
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
					case 18:
						instance.Items.Add(ItemData.DeserializeLengthDelimited(stream));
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
			// A nested item or skipped value that ends beyond the outer limit is caught here.
			if(stream.Position != limit)
				throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
			
			return instance;
		}
		
		public static MailRewardResponse DeserializeLength(Stream stream, int length, MailRewardResponse instance)
		{
			if(instance.Items == null)
				instance.Items = new List<ItemData>();
			// Position plus the caller's length gives the end offset; no prefix is read.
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
					case 18:
						instance.Items.Add(ItemData.DeserializeLengthDelimited(stream));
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
		
		public static void Serialize(Stream stream, MailRewardResponse instance)
		{
			// One scratch stream is reused for every item and must be pushed back afterwards so
			// the shared stack keeps its entries.
			var msField = global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Pop();
			// MailId is always written, even when it is 0.
			stream.WriteByte(8);
			global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, instance.MailId);
			if (instance.Items != null)
			{
				foreach (var i  in instance.Items)
				{
					stream.WriteByte(18);
					// Clearing the scratch stream drops the previous item's bytes, so each item's
					// length counts only its own encoding.
					msField.SetLength(0);
					ItemData.Serialize(msField, i);
					// The length is taken after encoding the item because the prefix has to give
					// the exact byte count; an item encoding to 5 bytes is written as 12 05 and
					// then those 5 bytes.
					uint __size = (uint)msField.Length;
					global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, __size);
					// GetBuffer returns the underlying array, which can be longer than the data,
					// so only __size bytes are copied.
					stream.Write(msField.GetBuffer(), 0, (int)__size);
				}
			}
			global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Push(msField);
		}
		
		public static byte[] SerializeToBytes(MailRewardResponse instance)
		{
			using (var ms = new MemoryStream())
			{
				Serialize(ms, instance);
				return ms.ToArray();
			}
		}

		public static void SerializeLengthDelimited(Stream stream, MailRewardResponse instance)
		{
			// The whole message, including nested items, is encoded first so that its total length
			// can be written as the prefix.
			var data = SerializeToBytes(instance);
			global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)data.Length);
			stream.Write(data, 0, data.Length);
		}
		
		
	}
	
}
