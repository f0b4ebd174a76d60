/*
 * Converts tile records from the gameplay data into protobuf-encoded bytes and back, using the
 * SilentOrbit ProtocolParser helpers for varints and keys. XTileData copies a TileData's type,
 * position and four nested records into X* counterparts. Serialize writes each value as a tagged
 * field; a nested record is first written into a pooled MemoryStream so that its byte length can
 * go ahead of it. The Deserialize methods read the tagged fields back by switching on the key byte
 * and skip fields they do not know. The LengthDelimited variants limit the read to a varint length
 * prefix, so a nested record stops at its own end.
 */
using System;
using SilentOrbit.ProtocolBuffers;
using System.Collections.Generic;
using System.IO;
using Config;

namespace Config
{
	/// <summary>
	/// Wire layout: fields 1 and 2 (Type, PosIndex) are unsigned varints and fields 3 and 4
	/// (PosHeight, PosLayer) are zigzag varints. Fields 5 to 8 are length-delimited nested messages
	/// for pickup, checkpoint, moving and growing data.
	/// </summary>
	[Serializable]
	public class XTileData
	{
		public XTileData()
		{
		}
		
		/// <summary>
		/// Every nested wrapper object is created here, so a tile built this way has non-null
		/// nested properties and Serialize writes all of fields 5 to 8 for it.
		/// </summary>
		public XTileData(TileData data)
		{
			this.Type = (uint)data.type;
			this.PosIndex = (uint)data.position.index;
			this.PosHeight = data.position.height;
			this.PosLayer = data.position.layer;			
			this.PickupData = new XPickupData(data.pickupData);
			this.CheckpointData = new XCheckpointData(data.checkpointData);
			this.MovingTileData = new XMovingTileData(data.movingTileData);
			this.GrowingTileData = new XGrowingTileData(data.growingTileData);
		}
		
		/// <summary>
		/// Reads until the stream ends, so everything left in the stream is taken as one tile; use
		/// DeserializeLengthDelimited when more data follows the message.
		/// </summary>
		public static XTileData Deserialize(Stream stream)
		{
			XTileData instance = new XTileData();
			XTileData.Deserialize(stream, instance);
			return instance;
		}
		
		/// <summary>
		/// Expects the varint byte count in front of the message, the layout that
		/// SerializeLengthDelimited writes.
		/// </summary>
		public static XTileData DeserializeLengthDelimited(Stream stream)
		{
			XTileData instance = new XTileData();
			XTileData.DeserializeLengthDelimited(stream, instance);
			return instance;
		}
		
		/// <summary>
		/// The caller supplies the byte count instead of reading a prefix; the stream must report
		/// Position.
		/// </summary>
		public static XTileData DeserializeLength(Stream stream, int length)
		{
			XTileData instance = new XTileData();
			XTileData.DeserializeLength(stream, length, instance);
			return instance;
		}

		
		/// <summary>
		/// The whole buffer is treated as one message with no length prefix.
		/// </summary>
		public static XTileData Deserialize(byte[] buffer)
		{
			XTileData instance = new XTileData();
			using (var ms = new MemoryStream(buffer))
				XTileData.Deserialize(ms, instance);
			return instance;
		}
		
		/// <summary>
		/// Merges into an existing instance: fields present in the buffer overwrite its values, and
		/// fields that are absent keep their current values.
		/// </summary>
		public static XTileData Deserialize(byte[] buffer, XTileData instance)
		{
			using (var ms = new MemoryStream(buffer))
				XTileData.Deserialize(ms, instance);
			return instance;
		}

		
		/// <summary>
		/// Each key byte is (field number &lt;&lt; 3) | wire type, so 8 is field 1 as a varint and
		/// 42 is field 5 length-delimited (5*8+2). A one-byte match works only for field numbers
		/// below 16. Higher numbers have multi-byte keys that fall through to ReadKey and are
		/// skipped.
		/// </summary>
		public static XTileData Deserialize(Stream stream, XTileData instance)
		{
			while (true)
			{
				int key = stream.ReadByte();
				// Running out of bytes between fields is the normal way this unbounded reader
				// stops, not an error.
				if (key == -1)
				{
					break;
				}
				switch (key)
				{
				case 8:
					instance.Type = ProtocolParser.ReadUInt32(stream);
					continue;
				case 16:
					instance.PosIndex = ProtocolParser.ReadUInt32(stream);
					continue;
				case 24:
					instance.PosHeight = ProtocolParser.ReadZInt32(stream);
					continue;
				case 32:
					instance.PosLayer = ProtocolParser.ReadZInt32(stream);
					continue;				
				case 42:
					// An existing nested record is merged into rather than replaced, which matches
					// protobuf's rule that a repeated embedded message is merged.
					if(instance.PickupData == null)
						instance.PickupData = XPickupData.DeserializeLengthDelimited(stream);
					else
						XPickupData.DeserializeLengthDelimited(stream, instance.PickupData);
					continue;
				case 50:
					if(instance.CheckpointData == null)
						instance.CheckpointData = XCheckpointData.DeserializeLengthDelimited(stream);
					else
						XCheckpointData.DeserializeLengthDelimited(stream, instance.CheckpointData);
					continue;
				case 58:
					if(instance.MovingTileData == null)
						instance.MovingTileData = XMovingTileData.DeserializeLengthDelimited(stream);
					else
						XMovingTileData.DeserializeLengthDelimited(stream, instance.MovingTileData);
					continue;
				case 66:
					if(instance.GrowingTileData == null)
						instance.GrowingTileData = XGrowingTileData.DeserializeLengthDelimited(stream);
					else
						XGrowingTileData.DeserializeLengthDelimited(stream, instance.GrowingTileData);
					continue;
				}
				
				// Unknown key: ReadKey finishes decoding it from the byte already consumed, and
				// SkipKey discards its value according to the wire type. Fields this class does
				// not know are therefore passed over instead of stopping the read.
				var keyv = ProtocolParser.ReadKey((byte)key, stream);
				uint field = keyv.Field;
				// Field number 0 is never valid in protobuf, so it points to a corrupt or
				// misaligned stream.
				if (field == 0)
					throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
				
				ProtocolParser.SkipKey(stream, keyv);
			}
			
			return instance;
		}
		
		public static XTileData DeserializeLengthDelimited(Stream stream, XTileData instance)
		{
			// Reads the varint prefix and hands it on as the byte count for the bounded reader.
			long length = (long)ProtocolParser.ReadUInt32(stream);
			return XTileData.DeserializeLength(stream, (int)length, instance);
		}
		
		public static XTileData DeserializeLength(Stream stream, int length, XTileData instance)
		{
			// The limit is an absolute stream position. For example, a read that starts at
			// position 10 with length 6 must stop at exactly 16.
			long limit = stream.Position + length;
			while (true)
			{
				// Landing exactly on the limit ends the message. Overshooting means a value ran
				// past the declared length, and the message is rejected.
				if(stream.Position >= limit)
				{
					if(stream.Position == limit)
						break;
					else
						throw new ProtocolBufferException("Read past max limit");
				}
				int key = stream.ReadByte();
				if (key == -1)
				{
					// Unlike the unbounded reader, the end of the stream inside a length-bounded
					// message is an error, because the prefix promised more bytes.
					throw new EndOfStreamException();
				}
				switch (key)
				{
				case 8:
					instance.Type = ProtocolParser.ReadUInt32(stream);
					continue;
				case 16:
					instance.PosIndex = ProtocolParser.ReadUInt32(stream);
					continue;
				case 24:
					instance.PosHeight = ProtocolParser.ReadZInt32(stream);
					continue;
				case 32:
					instance.PosLayer = ProtocolParser.ReadZInt32(stream);
					continue;
				case 42:
					if(instance.PickupData == null)
						instance.PickupData = XPickupData.DeserializeLengthDelimited(stream);
					else
						XPickupData.DeserializeLengthDelimited(stream, instance.PickupData);
					continue;
				case 50:
					if(instance.CheckpointData == null)
						instance.CheckpointData = XCheckpointData.DeserializeLengthDelimited(stream);
					else
						XCheckpointData.DeserializeLengthDelimited(stream, instance.CheckpointData);
					continue;
				case 58:
					if(instance.MovingTileData == null)
						instance.MovingTileData = XMovingTileData.DeserializeLengthDelimited(stream);
					else
						XMovingTileData.DeserializeLengthDelimited(stream, instance.MovingTileData);
					continue;
				case 66:
					if(instance.GrowingTileData == null)
						instance.GrowingTileData = XGrowingTileData.DeserializeLengthDelimited(stream);
					else
						XGrowingTileData.DeserializeLengthDelimited(stream, instance.GrowingTileData);
					continue;
				}
				
				var keyv = ProtocolParser.ReadKey((byte)key, stream);
				uint field = keyv.Field;
				if (field == 0)
					throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
				
				ProtocolParser.SkipKey(stream, keyv);
			}

			return instance;
		}

		public static void Serialize(Stream stream, XTileData instance)
		{
			// Borrows a scratch MemoryStream from the shared ProtocolParser stack and reuses it
			// for each nested record; it is pushed back at the end so the pool stays balanced.
			var ms = ProtocolParser.Stack.Pop();
			
			// Scalar fields are written every time, even when their value is zero.
			stream.WriteByte((byte)8);
			ProtocolParser.WriteUInt32(stream, (uint)instance.Type);			
			
			stream.WriteByte((byte)16);
			ProtocolParser.WriteUInt32(stream, (uint)instance.PosIndex);
			
			stream.WriteByte((byte)24);
			// Zigzag encoding keeps small negative values short: -1 becomes 1 and 1 becomes 2,
			// each taking one byte.
			ProtocolParser.WriteZInt32(stream, (int)instance.PosHeight);
			
			stream.WriteByte((byte)32);
			ProtocolParser.WriteZInt32(stream, (int)instance.PosLayer);
						
			// Nested records are optional on the wire. A null one is not written, and reading into
			// a fresh instance leaves that property null.
			if(instance.PickupData != null)
			{
				stream.WriteByte(42);
				// Clears the previous nested record's bytes before the scratch stream is reused.
				ms.SetLength(0);
				XPickupData.Serialize(ms, instance.PickupData);
				// The length comes from ms.Length because GetBuffer returns the whole internal
				// array, which can be longer than the bytes actually written.
				uint msLen = (uint)ms.Length;
				ProtocolParser.WriteUInt32(stream, msLen);
				stream.Write(ms.GetBuffer(), 0, (int)msLen);
			}
			
			if(instance.CheckpointData != null)
			{
				stream.WriteByte(50);
				ms.SetLength(0);
				XCheckpointData.Serialize(ms, instance.CheckpointData);
				uint msLen = (uint)ms.Length;
				ProtocolParser.WriteUInt32(stream, msLen);
				stream.Write(ms.GetBuffer(), 0, (int)msLen);
			}
			
			if(instance.MovingTileData != null)
			{
				stream.WriteByte(58);
				ms.SetLength(0);
				XMovingTileData.Serialize(ms, instance.MovingTileData);
				uint msLen = (uint)ms.Length;
				ProtocolParser.WriteUInt32(stream, msLen);
				stream.Write(ms.GetBuffer(), 0, (int)msLen);
			}
			
			if(instance.GrowingTileData != null)
			{
				stream.WriteByte(66);
				ms.SetLength(0);
				XGrowingTileData.Serialize(ms, instance.GrowingTileData);
				uint msLen = (uint)ms.Length;
				ProtocolParser.WriteUInt32(stream, msLen);
				stream.Write(ms.GetBuffer(), 0, (int)msLen);
			}
			
			ProtocolParser.Stack.Push(ms);
		}

		
		/// <summary>
		/// Returns a new array holding exactly the message bytes, with no length prefix.
		/// </summary>
		public static byte[] SerializeToBytes(XTileData instance)
		{
			using (var ms = new MemoryStream())
			{
				XTileData.Serialize(ms, instance);
				return ms.ToArray();
			}
		}
		
		/// <summary>
		/// Serializes fully first so the byte count is known before the prefix is written. For
		/// example, a 10-byte message is written as the prefix 0x0A followed by those 10 bytes.
		/// </summary>
		public static void SerializeLengthDelimited(Stream stream, XTileData instance)
		{
			byte[] buffer = XTileData.SerializeToBytes(instance);
			uint length = (uint)buffer.Length;
			ProtocolParser.WriteUInt32(stream, length);
			stream.Write(buffer, 0, buffer.Length);
		}

		public uint Type {get;set;}
		
		public uint PosIndex {get;set;}
		
		/// <summary>
		/// Signed value, zigzag encoded as field 3; PosLayer below is handled the same way as field
		/// 4.
		/// </summary>
		public int PosHeight {get;set;}
		
		public int PosLayer {get;set;}
		
		public XPickupData PickupData {get;set;}
		
		public XCheckpointData CheckpointData {get;set;}
		
		public XMovingTileData MovingTileData {get;set;}
		
		public XGrowingTileData GrowingTileData {get;set;}
	}
	
	
	/// <summary>
	/// Pickup record with field 1 Type (varint) and field 2 IsPickup (varint bool).
	/// </summary>
	[Serializable]
	public class XPickupData
	{
		public XPickupData()
		{
		}
		
		/// <summary>
		/// IsPickup takes the source's picked-up flag.
		/// </summary>
		public XPickupData(PickupData data)
		{
			Type = (uint)data.type;
			IsPickup = data.isPickedUp;
		}
		
		public static XPickupData Deserialize(Stream stream)
		{
			XPickupData instance = new XPickupData();
			XPickupData.Deserialize(stream, instance);
			return instance;
		}
		
		public static XPickupData DeserializeLengthDelimited(Stream stream)
		{
			XPickupData instance = new XPickupData();
			XPickupData.DeserializeLengthDelimited(stream, instance);
			return instance;
		}
		
		public static XPickupData DeserializeLength(Stream stream, int length)
		{
			XPickupData instance = new XPickupData();
			XPickupData.DeserializeLength(stream, length, instance);
			return instance;
		}

		
		public static XPickupData Deserialize(byte[] buffer)
		{
			XPickupData instance = new XPickupData();
			using (var ms = new MemoryStream(buffer))
				XPickupData.Deserialize(ms, instance);
			return instance;
		}
		
		public static XPickupData Deserialize(byte[] buffer, XPickupData instance)
		{
			using (var ms = new MemoryStream(buffer))
				XPickupData.Deserialize(ms, instance);
			return instance;
		}

		
		/// <summary>
		/// Key 8 is field 1 and key 16 is field 2, both varints; the second holds the bool.
		/// </summary>
		public static XPickupData Deserialize(Stream stream, XPickupData instance)
		{
			while (true)
			{
				int key = stream.ReadByte();
				if (key == -1)
				{
					break;
				}
				switch (key)
				{
				case 8:
					instance.Type = ProtocolParser.ReadUInt32(stream);
					continue;
				case 16:
					instance.IsPickup = ProtocolParser.ReadBool(stream);
					continue;
				}
				
				var keyv = ProtocolParser.ReadKey((byte)key, stream);
				uint field = keyv.Field;
				if (field == 0)
					throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
				
				ProtocolParser.SkipKey(stream, keyv);
			}
			
			return instance;
		}
		
		public static XPickupData DeserializeLengthDelimited(Stream stream, XPickupData instance)
		{
			long length = (long)ProtocolParser.ReadUInt32(stream);
			return XPickupData.DeserializeLength(stream, (int)length, instance);
		}
		
		/// <summary>
		/// Reached through DeserializeLengthDelimited when a pickup is nested in a tile under key
		/// 42, so reading stops at the pickup's own end.
		/// </summary>
		public static XPickupData DeserializeLength(Stream stream, int length, XPickupData instance)
		{
			long limit = stream.Position + length;
			while (true)
			{
				if(stream.Position >= limit)
				{
					if(stream.Position == limit)
						break;
					else
						throw new ProtocolBufferException("Read past max limit");
				}
				int key = stream.ReadByte();
				if (key == -1)
				{
					throw new EndOfStreamException();
				}
				switch (key)
				{
				case 8:
					instance.Type = ProtocolParser.ReadUInt32(stream);
					continue;
				case 16:
					instance.IsPickup = ProtocolParser.ReadBool(stream);
					continue;
				}
				
				var keyv = ProtocolParser.ReadKey((byte)key, stream);
				uint field = keyv.Field;
				if (field == 0)
					throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
				
				ProtocolParser.SkipKey(stream, keyv);
			}

			return instance;
		}

		public static void Serialize(Stream stream, XPickupData instance)
		{
			var ms = ProtocolParser.Stack.Pop();
			
			stream.WriteByte((byte)8);
			ProtocolParser.WriteUInt32(stream, (uint)instance.Type);
			
			stream.WriteByte((byte)16);
			// Worked example: Type 3 with IsPickup true produces 08 03 10 01, four bytes in all.
			ProtocolParser.WriteBool(stream, (bool)instance.IsPickup);
			
			ProtocolParser.Stack.Push(ms);
		}

		
		public static byte[] SerializeToBytes(XPickupData instance)
		{
			using (var ms = new MemoryStream())
			{
				XPickupData.Serialize(ms, instance);
				return ms.ToArray();
			}
		}
		
		/// <summary>
		/// Produces the same length-then-bytes layout that XTileData writes after key 42.
		/// </summary>
		public static void SerializeLengthDelimited(Stream stream, XPickupData instance)
		{
			byte[] buffer = XPickupData.SerializeToBytes(instance);
			uint length = (uint)buffer.Length;
			ProtocolParser.WriteUInt32(stream, length);
			stream.Write(buffer, 0, buffer.Length);
		}

		public uint Type {get;set;}
		
		public bool IsPickup {get;set;}
	}
	
	
	/// <summary>
	/// Checkpoint record with a single unsigned varint field 1, CheckpointValue.
	/// </summary>
	[Serializable]
	public class XCheckpointData
	{
		public XCheckpointData()
		{
		}
		
		public XCheckpointData(CheckpointData data)
		{
			CheckpointValue = (uint)data.checkpointValue;
		}
		
		public static XCheckpointData Deserialize(Stream stream)
		{
			XCheckpointData instance = new XCheckpointData();
			XCheckpointData.Deserialize(stream, instance);
			return instance;
		}
		
		public static XCheckpointData DeserializeLengthDelimited(Stream stream)
		{
			XCheckpointData instance = new XCheckpointData();
			XCheckpointData.DeserializeLengthDelimited(stream, instance);
			return instance;
		}
		
		public static XCheckpointData DeserializeLength(Stream stream, int length)
		{
			XCheckpointData instance = new XCheckpointData();
			XCheckpointData.DeserializeLength(stream, length, instance);
			return instance;
		}

		
		public static XCheckpointData Deserialize(byte[] buffer)
		{
			XCheckpointData instance = new XCheckpointData();
			using (var ms = new MemoryStream(buffer))
				XCheckpointData.Deserialize(ms, instance);
			return instance;
		}
		
		public static XCheckpointData Deserialize(byte[] buffer, XCheckpointData instance)
		{
			using (var ms = new MemoryStream(buffer))
				XCheckpointData.Deserialize(ms, instance);
			return instance;
		}

		
		/// <summary>
		/// Only key 8 is recognized; every other field is decoded and skipped.
		/// </summary>
		public static XCheckpointData Deserialize(Stream stream, XCheckpointData instance)
		{
			while (true)
			{
				int key = stream.ReadByte();
				if (key == -1)
				{
					break;
				}
				switch (key)
				{
				case 8:
					instance.CheckpointValue = ProtocolParser.ReadUInt32(stream);
					continue;
				}
				
				var keyv = ProtocolParser.ReadKey((byte)key, stream);
				uint field = keyv.Field;
				if (field == 0)
					throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
				
				ProtocolParser.SkipKey(stream, keyv);
			}
			
			return instance;
		}
		
		public static XCheckpointData DeserializeLengthDelimited(Stream stream, XCheckpointData instance)
		{
			long length = (long)ProtocolParser.ReadUInt32(stream);
			return XCheckpointData.DeserializeLength(stream, (int)length, instance);
		}
		
		/// <summary>
		/// Bounded like the tile reader, so a checkpoint nested under key 50 cannot read into the
		/// tile's later fields.
		/// </summary>
		public static XCheckpointData DeserializeLength(Stream stream, int length, XCheckpointData instance)
		{
			long limit = stream.Position + length;
			while (true)
			{
				if(stream.Position >= limit)
				{
					if(stream.Position == limit)
						break;
					else
						throw new ProtocolBufferException("Read past max limit");
				}
				int key = stream.ReadByte();
				if (key == -1)
				{
					throw new EndOfStreamException();
				}
				switch (key)
				{
				case 8:
					instance.CheckpointValue = ProtocolParser.ReadUInt32(stream);
					continue;
				}
				
				var keyv = ProtocolParser.ReadKey((byte)key, stream);
				uint field = keyv.Field;
				if (field == 0)
					throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
				
				ProtocolParser.SkipKey(stream, keyv);
			}

			return instance;
		}

		public static void Serialize(Stream stream, XCheckpointData instance)
		{
			var ms = ProtocolParser.Stack.Pop();
			
			stream.WriteByte((byte)8);
			// Example: a CheckpointValue of 300 is written as 08 AC 02, because any value above
			// 127 spills into a second varint byte.
			ProtocolParser.WriteUInt32(stream, (uint)instance.CheckpointValue);
			
			ProtocolParser.Stack.Push(ms);
		}

		
		public static byte[] SerializeToBytes(XCheckpointData instance)
		{
			using (var ms = new MemoryStream())
			{
				XCheckpointData.Serialize(ms, instance);
				return ms.ToArray();
			}
		}
		
		/// <summary>
		/// Length prefix followed by the bytes from SerializeToBytes, the same layout that
		/// XTileData writes after key 50.
		/// </summary>
		public static void SerializeLengthDelimited(Stream stream, XCheckpointData instance)
		{
			byte[] buffer = XCheckpointData.SerializeToBytes(instance);
			uint length = (uint)buffer.Length;
			ProtocolParser.WriteUInt32(stream, length);
			stream.Write(buffer, 0, buffer.Length);
		}

		public uint CheckpointValue {get;set;}
	}
	
	
	/// <summary>
	/// Moving-tile record with OriginalState as field 1 and State as field 2, both unsigned
	/// varints.
	/// </summary>
	[Serializable]
	public class XMovingTileData
	{
		public XMovingTileData()
		{
		}
		
		public XMovingTileData(MovingTileData data)
		{
			OriginalState = (uint)data.originalState;
			State = (uint)data.state;
		}
		
		public static XMovingTileData Deserialize(Stream stream)
		{
			XMovingTileData instance = new XMovingTileData();
			XMovingTileData.Deserialize(stream, instance);
			return instance;
		}
		
		public static XMovingTileData DeserializeLengthDelimited(Stream stream)
		{
			XMovingTileData instance = new XMovingTileData();
			XMovingTileData.DeserializeLengthDelimited(stream, instance);
			return instance;
		}
		
		public static XMovingTileData DeserializeLength(Stream stream, int length)
		{
			XMovingTileData instance = new XMovingTileData();
			XMovingTileData.DeserializeLength(stream, length, instance);
			return instance;
		}

		
		public static XMovingTileData Deserialize(byte[] buffer)
		{
			XMovingTileData instance = new XMovingTileData();
			using (var ms = new MemoryStream(buffer))
				XMovingTileData.Deserialize(ms, instance);
			return instance;
		}
		
		public static XMovingTileData Deserialize(byte[] buffer, XMovingTileData instance)
		{
			using (var ms = new MemoryStream(buffer))
				XMovingTileData.Deserialize(ms, instance);
			return instance;
		}

		
		/// <summary>
		/// The fields are accepted in any order, and a repeated field overwrites the earlier value.
		/// </summary>
		public static XMovingTileData Deserialize(Stream stream, XMovingTileData instance)
		{
			while (true)
			{
				int key = stream.ReadByte();
				if (key == -1)
				{
					break;
				}
				switch (key)
				{
				case 8:
					instance.OriginalState = ProtocolParser.ReadUInt32(stream);
					continue;
				case 16:
					instance.State = ProtocolParser.ReadUInt32(stream);
					continue;
				}
				
				var keyv = ProtocolParser.ReadKey((byte)key, stream);
				uint field = keyv.Field;
				if (field == 0)
					throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
				
				ProtocolParser.SkipKey(stream, keyv);
			}
			
			return instance;
		}
		
		public static XMovingTileData DeserializeLengthDelimited(Stream stream, XMovingTileData instance)
		{
			long length = (long)ProtocolParser.ReadUInt32(stream);
			return XMovingTileData.DeserializeLength(stream, (int)length, instance);
		}
		
		/// <summary>
		/// When this reads a tile's key-58 field, the limit keeps the loop out of the tile's
		/// following fields.
		/// </summary>
		public static XMovingTileData DeserializeLength(Stream stream, int length, XMovingTileData instance)
		{
			long limit = stream.Position + length;
			while (true)
			{
				if(stream.Position >= limit)
				{
					if(stream.Position == limit)
						break;
					else
						throw new ProtocolBufferException("Read past max limit");
				}
				int key = stream.ReadByte();
				if (key == -1)
				{
					throw new EndOfStreamException();
				}
				switch (key)
				{
				case 8:
					instance.OriginalState = ProtocolParser.ReadUInt32(stream);
					continue;
				case 16:
					instance.State = ProtocolParser.ReadUInt32(stream);
					continue;
				}
				
				var keyv = ProtocolParser.ReadKey((byte)key, stream);
				uint field = keyv.Field;
				if (field == 0)
					throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
				
				ProtocolParser.SkipKey(stream, keyv);
			}

			return instance;
		}

		public static void Serialize(Stream stream, XMovingTileData instance)
		{
			var ms = ProtocolParser.Stack.Pop();
			
			stream.WriteByte((byte)8);
			// OriginalState is written before State, but the readers do not depend on that order.
			ProtocolParser.WriteUInt32(stream, (uint)instance.OriginalState);
			
			stream.WriteByte((byte)16);
			ProtocolParser.WriteUInt32(stream, (uint)instance.State);
			
			ProtocolParser.Stack.Push(ms);
		}

		
		public static byte[] SerializeToBytes(XMovingTileData instance)
		{
			using (var ms = new MemoryStream())
			{
				XMovingTileData.Serialize(ms, instance);
				return ms.ToArray();
			}
		}
		
		/// <summary>
		/// Length prefix followed by the message bytes, the layout that XTileData writes after key
		/// 58.
		/// </summary>
		public static void SerializeLengthDelimited(Stream stream, XMovingTileData instance)
		{
			byte[] buffer = XMovingTileData.SerializeToBytes(instance);
			uint length = (uint)buffer.Length;
			ProtocolParser.WriteUInt32(stream, length);
			stream.Write(buffer, 0, buffer.Length);
		}

		public uint OriginalState {get;set;}
		
		public uint State {get;set;}
	}
}
