/// <summary>
/// MissionListResponse.
/// </summary>
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Elvizo
{
	
	/// <summary>
	/// Four fields: 1 LastRefreshTime and 2 LeftTime as varints, 3 DailyReward as a nested
	/// ItemData, and 4 Missions as a repeated MissionInfo. Nested values are read through their own
	/// length-prefixed decoders and written through a scratch buffer.
	/// </summary>
	[Serializable()]
	public class MissionListResponse
	{
		public static MissionListResponse Deserialize(System.IO.Stream stream)
		{
			MissionListResponse instance = new MissionListResponse();
			Deserialize(stream, instance);
			return instance;
		}
		
		public static MissionListResponse DeserializeLengthDelimited(System.IO.Stream stream)
		{
			MissionListResponse instance = new MissionListResponse();
			DeserializeLengthDelimited(stream, instance);
			return instance;
		}
		
		public static MissionListResponse DeserializeLength(System.IO.Stream stream, int length)
		{
			MissionListResponse instance = new MissionListResponse();
			DeserializeLength(stream, length, instance);
			return instance;
		}
		
		public static MissionListResponse Deserialize(byte[] buffer)
		{
			MissionListResponse instance = new MissionListResponse();
			using (var ms = new System.IO.MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}
		
		public static MissionListResponse Deserialize(byte[] buffer, MissionListResponse instance)
		{
			using (var ms = new System.IO.MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}
		
		public static MissionListResponse Deserialize(System.IO.Stream stream, MissionListResponse instance)
		{
			// The list is created up front so that case 34 can always Add to it. An existing list
			// is kept, so decoding into a reused instance appends after its old entries.
			if(instance.Missions == null)
				instance.Missions = new List<MissionInfo>();
			while (true)
			{
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
					break;
				
				switch (keyByte)
				{
				case 8:
					instance.LastRefreshTime = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
					continue;
				case 16:
					instance.LeftTime = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
					continue;
				// 26 is field 3 shifted left three bits, ORed with wire type 2 (length-delimited).
				// The first occurrence creates the ItemData. A later occurrence, or a DailyReward
				// already set, is decoded into the existing object, so its fields not present in
				// the new data keep their values.
				case 26:
					if(instance.DailyReward == null)
						instance.DailyReward = ItemData.DeserializeLengthDelimited(stream);
					else
						ItemData.DeserializeLengthDelimited(stream, instance.DailyReward);
					continue;
				// 34 is field 4, length-delimited. Each occurrence is one MissionInfo, appended in
				// stream order. Its own length prefix stops it at the end of that entry.
				case 34:
					instance.Missions.Add(MissionInfo.DeserializeLengthDelimited(stream));
					continue;
				default:
					// Fields other than 1 to 4, or those fields with an unexpected wire type, are
					// skipped by wire type.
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
		
		public static MissionListResponse DeserializeLengthDelimited(System.IO.Stream stream, MissionListResponse instance)
		{
			if(instance.Missions == null)
				instance.Missions = new List<MissionInfo>();
			// The limit is the prefix value plus the position after the prefix. Nested reads for
			// fields 3 and 4 each stop at their own limits, so Position should land exactly on
			// this one.
			long limit = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
			limit += stream.Position;
			while (true)
			{
				if (stream.Position >= limit)
				{
					// Stopping exactly on the limit is the normal end. Overshooting means a nested
					// or skipped value ran past the declared length.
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
				case 8:
					instance.LastRefreshTime = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
					continue;
				case 16:
					instance.LeftTime = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
					continue;
				case 26:
					if(instance.DailyReward == null)
						instance.DailyReward = ItemData.DeserializeLengthDelimited(stream);
					else
						ItemData.DeserializeLengthDelimited(stream, instance.DailyReward);
					continue;
				case 34:
					instance.Missions.Add(MissionInfo.DeserializeLengthDelimited(stream));
					continue;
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

		public static MissionListResponse DeserializeLength(System.IO.Stream stream, int length, MissionListResponse instance)
		{
			if(instance.Missions == null)
				instance.Missions = new List<MissionInfo>();
			// The byte count comes from the caller here, while the same nested rules apply.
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
				case 8:
					instance.LastRefreshTime = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
					continue;
				case 16:
					instance.LeftTime = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
					continue;
				case 26:
					if(instance.DailyReward == null)
						instance.DailyReward = ItemData.DeserializeLengthDelimited(stream);
					else
						ItemData.DeserializeLengthDelimited(stream, instance.DailyReward);
					continue;
				case 34:
					instance.Missions.Add(MissionInfo.DeserializeLengthDelimited(stream));
					continue;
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
		
		public static void Serialize(System.IO.Stream stream, MissionListResponse instance)
		{
			// A nested message's length must be written before its bytes. Each nested value is
			// therefore encoded into this scratch buffer first, then copied out after its length.
			var msField = SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Pop();
			
			// Key byte 8; LastRefreshTime is always written, even when it is 0.
			stream.WriteByte((0x8) | ((int)SilentOrbit.ProtocolBuffers.Wire.Varint));
			SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, instance.LastRefreshTime);
			
			// Key byte 16; LeftTime is always written, even when it is 0.
			stream.WriteByte((0x10) | ((int)SilentOrbit.ProtocolBuffers.Wire.Varint));
			SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, instance.LeftTime);
			
			// DailyReward is required. When it is null, the exception is thrown after fields 1 and
			// 2 have already gone to the stream.
			if (instance.DailyReward == null)
				throw new ArgumentNullException("DailyReward", "Required by proto specification.");
			// 0x1a is 26, the field-3 length-delimited key that the decoder's case 26 expects.
			stream.WriteByte(0x1a);
			// Clears whatever an earlier use left in the buffer, so only this field's bytes are
			// measured and copied.
			msField.SetLength(0);
			ItemData.Serialize(msField, instance.DailyReward);
			// The nested length is taken from the scratch buffer after encoding, then written as a
			// varint prefix.
			uint keyDailyReward = (uint)msField.Length;
			SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, keyDailyReward);
			// GetBuffer returns the whole internal array, which can be longer than the data
			// written. Only keyDailyReward bytes are copied.
			stream.Write(msField.GetBuffer(), 0, (int)keyDailyReward);
			
			// A null or empty Missions list writes no field 4 at all. Decoding that output yields
			// an empty list, not null.
			if (instance.Missions != null)
			{
				foreach (var element in instance.Missions)
				{
					// 0x22 is 34, written once per element; the decoder's case 34 turns each one
					// back into a list entry.
					stream.WriteByte(0x22);
					msField.SetLength(0);
					// MissionInfo.Serialize pops a different buffer from the stack for its own
					// use, so this msField only receives the element's bytes. An element with
					// MissionId 5 and State 1 encodes to four bytes, giving 22 04 08 05 10 01.
					MissionInfo.Serialize(msField, element);
					uint key = (uint)msField.Length;
					SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, key);
					stream.Write(msField.GetBuffer(), 0, (int)key);
				}
			}
			
			// Returns the scratch buffer to the stack so that later Serialize calls can reuse it.
			SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Push(msField);
		}

		public static byte[] SerializeToBytes(MissionListResponse instance)
		{
			using (var ms = new System.IO.MemoryStream())
			{
				Serialize(ms, instance);
				return ms.ToArray();
			}
		}

		public static void SerializeLengthDelimited(System.IO.Stream stream, MissionListResponse instance)
		{
			// The full message is encoded once to learn its size, then the varint length and those
			// bytes are written.
			byte[] data = SerializeToBytes(instance);
			SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)data.Length);
			stream.Write(data, 0, data.Length);
		}
		

		#region Implementation of properties
		
		public uint LastRefreshTime
		{
			get;
			set;
		}
		
		public uint LeftTime
		{
			get;
			set;
		}
		
		/// <summary>
		/// Required when encoding. After decoding it stays null if field 3 never appeared.
		/// </summary>
		public ItemData DailyReward
		{
			get;
			set;
		}
		
		/// <summary>
		/// Field 4, repeated. Any of the decoders replaces null with an empty list.
		/// </summary>
		public List<MissionInfo> Missions
		{
			get;
			set;
		}
		#endregion
		
	} // End of MissionListResponse
}
