/*
 * Reads and writes a shop purchase reply in the protocol buffer wire format: two unsigned
 * integers, a repeated nested ItemData message and a boolean flag. The Deserialize overloads share
 * one key-byte switch and differ only in where the message ends: at end of stream, after a varint
 * prefix, or after a length the caller gives. Serialize writes fields 1 to 4 in order and nests
 * each item through a pooled scratch stream.
 */
using System;
using System.IO;
using System.Collections.Generic;
using SilentOrbit.ProtocolBuffers;
namespace Elvizo
{
	[global::System.Serializable]
	public class ShopBuyTmpItemResponse
	{
		public ShopBuyTmpItemResponse ()
		{
		}
		
		#region Static Serialize / Deserialize methods
		
		public static ShopBuyTmpItemResponse Deserialize(Stream stream)
		{
			ShopBuyTmpItemResponse instance = new ShopBuyTmpItemResponse();
			Deserialize(stream, instance);
			return instance;
		}
		
		public static ShopBuyTmpItemResponse DeserializeLengthDelimited(Stream stream)
		{
			ShopBuyTmpItemResponse instance = new ShopBuyTmpItemResponse();
			ShopBuyTmpItemResponse.DeserializeLengthDelimited(stream, instance);
			return instance;
		}
		
		public static ShopBuyTmpItemResponse DeserializeLength(Stream stream, int length)
		{
			ShopBuyTmpItemResponse instance = new ShopBuyTmpItemResponse();
			ShopBuyTmpItemResponse.DeserializeLength(stream, length, instance);
			return instance;
		}
		
		public static ShopBuyTmpItemResponse Deserialize(byte[] buffer)
		{
			ShopBuyTmpItemResponse instance = new ShopBuyTmpItemResponse();
			using (var ms = new MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}
		
		public static ShopBuyTmpItemResponse Deserialize(byte[] buffer, ShopBuyTmpItemResponse instance)
		{
			using (var ms = new MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}
		
		public static ShopBuyTmpItemResponse Deserialize(Stream stream, ShopBuyTmpItemResponse instance)
		{
			// Items is created only when it is null, so deserializing into a reused instance
			// appends to its existing items. Scalar fields that appear again overwrite their
			// earlier values.
			if (instance.Items == null)
				instance.Items = new List<ItemData>();
			while (true)
			{
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
					break;
				switch (keyByte)
				{

					// Key bytes 8 and 16 are fields 1 and 2 as varints. 26 is field 3,
					// length-delimited, and 32 is field 4, a varint read as a bool.
					case 8:
						instance.ShopId = ProtocolParser.ReadUInt32(stream);
						continue;
					case 16:
						instance.ItemIndex = ProtocolParser.ReadUInt32(stream);
						continue;
					case 26:
						// ItemData.DeserializeLengthDelimited reads the item's own length prefix,
						// so only that item's bytes are consumed.
						instance.Items.Add(ItemData.DeserializeLengthDelimited(stream));
						continue;
					case 32:
						instance.IsFree = ProtocolParser.ReadBool(stream);
						continue;
					default:
						// Unknown keys and multi-byte keys are decoded and their values skipped.
						// The inner switch has only a default branch, so every such field is
						// handled the same way, and field 0 aborts the read.
						Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
						uint field = key.Field;
						switch (field)
						{
							default:
							if (field == 0u)
								throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
							ProtocolParser.SkipKey(stream, key);
							continue;
						}
				}
				
			}
			return instance;
		}
		
		public static ShopBuyTmpItemResponse DeserializeLengthDelimited(Stream stream, ShopBuyTmpItemResponse instance)
		{
			if (instance.Items == null)
				instance.Items = new List<ItemData>();
			// limit marks the end of the body: the prefix value plus Position after the prefix.
			// The bounded loops throw at end of stream, while the unbounded form treats it as the
			// normal end.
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
						instance.ShopId = ProtocolParser.ReadUInt32(stream);
						continue;
					case 16:
						instance.ItemIndex = ProtocolParser.ReadUInt32(stream);
						continue;
					case 26:
						instance.Items.Add(ItemData.DeserializeLengthDelimited(stream));
						continue;
					case 32:
						instance.IsFree = ProtocolParser.ReadBool(stream);
						continue;
					default:
						Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
						uint field = key.Field;
						switch (field)
						{
							default:
							if (field == 0u)
								throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
							ProtocolParser.SkipKey(stream, key);
							continue;
						}
				}
				
			}
			// Reached when a field's value ran past limit.
			if (stream.Position != limit)
				throw new ProtocolBufferException("Read past max limit");
			return instance;
		}
		
		public static ShopBuyTmpItemResponse DeserializeLength(Stream stream, int length, ShopBuyTmpItemResponse instance)
		{
			if (instance.Items == null)
				instance.Items = new List<ItemData>();
			// A zero length leaves the scalar fields untouched and Items as an empty list.
			long limit = stream.Position + length;
			while (stream.Position < limit)
			{
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
					throw new EndOfStreamException();
				switch (keyByte)
				{

					case 8:
						instance.ShopId = ProtocolParser.ReadUInt32(stream);
						continue;
					case 16:
						instance.ItemIndex = ProtocolParser.ReadUInt32(stream);
						continue;
					case 26:
						instance.Items.Add(ItemData.DeserializeLengthDelimited(stream));
						continue;
					case 32:
						instance.IsFree = ProtocolParser.ReadBool(stream);
						continue;
					default:
						Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
						uint field = key.Field;
						switch (field)
						{
							default:
							if (field == 0u)
								throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
							ProtocolParser.SkipKey(stream, key);
							continue;
						}
				}
				
			}
			if (stream.Position != limit)
				throw new ProtocolBufferException("Read past max limit");
			return instance;
		}
		
		public static void Serialize(Stream stream, ShopBuyTmpItemResponse instance)
		{
			var mser0 = ProtocolParser.Stack.Pop();
			// ShopId, ItemIndex and IsFree are written on every call, even when zero or false.
			// Items are written only when the list is non-null, and there may be none.
			stream.WriteByte(8);
			ProtocolParser.WriteUInt32(stream, (uint)instance.ShopId);
			stream.WriteByte(16);
			ProtocolParser.WriteUInt32(stream, (uint)instance.ItemIndex);
			if (instance.Items != null)
			{
				foreach (var i0 in instance.Items)
				{
					stream.WriteByte(26);
					// Clearing the scratch stream before each item lets its Length serve as that
					// item's byte count for the prefix.
					mser0.SetLength(0);
					ItemData.Serialize(mser0, i0);
					uint n0 = (uint)mser0.Length;
					ProtocolParser.WriteUInt32(stream, n0);
					// Only n0 bytes are copied, because GetBuffer exposes the whole backing array.
					stream.Write(mser0.GetBuffer(), 0, (int)n0);
				}
			}
			stream.WriteByte(32);
			ProtocolParser.WriteBool(stream, (bool)instance.IsFree);
			ProtocolParser.Stack.Push(mser0);
		}
		
		public static byte[] SerializeToBytes(ShopBuyTmpItemResponse instance)
		{
			using (var ms = new MemoryStream())
			{
				Serialize(ms, instance);
				return ms.ToArray();
			}
		}
	
		public static void SerializeLengthDelimited(Stream stream, ShopBuyTmpItemResponse instance)
		{
			// The body is built in a separate array first, so its length can be written before it.
			var data = ShopBuyTmpItemResponse.SerializeToBytes(instance);
			ProtocolParser.WriteUInt32(stream, (uint)data.Length);
			stream.Write(data, 0, data.Length);
		}
		#endregion
		
		public uint ShopId { get; set; }

		public uint ItemIndex { get; set; }

		public List<ItemData> Items { get; set; }

		public bool IsFree { get; set; }
	}
}
