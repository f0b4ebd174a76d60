/*
 * Protocol Buffers message for a level environment: a theme id, a list of environment item records
 * and two lists of spline names. A constructor copies these from a LevelEnvironmentData.
 * Deserialize reads until the stream ends, DeserializeLengthDelimited first reads a varint byte
 * count, and DeserializeLength takes the count as an argument. All three dispatch on the key byte
 * and append to the lists, so reading into an existing instance adds to whatever it already holds.
 * Serialize writes the fields in ascending key order and writes nested items with a length prefix,
 * using a MemoryStream borrowed from ProtocolParser.Stack.
 */
using SilentOrbit.ProtocolBuffers;
using System.Collections.Generic;

namespace Config {
	
	[System.Serializable]
	public class XLevelEnvironmentData
	{
		public XLevelEnvironmentData()
		{
		}

		public XLevelEnvironmentData(LevelEnvironmentData data)
		{
			// The theme id is stored as an unsigned value for varint encoding.
			this.ThemeId = (uint)data.themeId;
			this.EnvironmentItemDataList = new List<XEnvironmentItemData>();

			foreach (var item in data.environmentItemDataList)
			{
				XEnvironmentItemData xItem = new XEnvironmentItemData(item);
				EnvironmentItemDataList.Add(xItem);
			}

			// Copied element by element, so these lists are separate from the source's lists.
			MainSplineClones = new List<string>();
			foreach (var item in data.mainSplineClones)
			{
				MainSplineClones.Add(item);
			}

			AssistantSplines = new List<string>();
			foreach (var item in data.assistantSplines)
			{
				AssistantSplines.Add(item);
			}

		}
		
		public uint ThemeId { get; set; }
		
		public List<XEnvironmentItemData> EnvironmentItemDataList { get; set; }
		public List<string> MainSplineClones { get; set; }
		public List<string> AssistantSplines { get; set; }

		public static XLevelEnvironmentData Deserialize(System.IO.Stream stream)
		{
			XLevelEnvironmentData instance = new XLevelEnvironmentData();
			Deserialize(stream, instance);
			return instance;
		}

		public static XLevelEnvironmentData DeserializeLengthDelimited(System.IO.Stream stream)
		{
			XLevelEnvironmentData instance = new XLevelEnvironmentData();
			DeserializeLengthDelimited(stream, instance);
			return instance;
		}

		public static XLevelEnvironmentData DeserializeLength(System.IO.Stream stream, int length)
		{
			XLevelEnvironmentData instance = new XLevelEnvironmentData();
			DeserializeLength(stream, length, instance);
			return instance;
		}
		
		public static XLevelEnvironmentData Deserialize(byte[] buffer)
		{
			XLevelEnvironmentData instance = new XLevelEnvironmentData();
			// The temporary stream is disposed once reading ends.
			using (var ms = new System.IO.MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}

		public static XLevelEnvironmentData Deserialize(byte[] buffer, XLevelEnvironmentData instance)
		{
			using (var ms = new System.IO.MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}

		public static XLevelEnvironmentData Deserialize(System.IO.Stream stream, XLevelEnvironmentData instance)
		{
			// Missing lists are created so the Adds below work; any existing entries are kept.
			if (instance.EnvironmentItemDataList is null)
				instance.EnvironmentItemDataList = new List<XEnvironmentItemData>();
			if (instance.MainSplineClones is null)
				instance.MainSplineClones = new List<string>();
			if (instance.AssistantSplines is null)
				instance.AssistantSplines = new List<string>();
			while (true)
			{
				// In this overload, end of stream is the normal end of the message.
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
					break;

				switch (keyByte)
				{
					// Key byte 8 is field 1 with the varint wire type (1*8+0).
					case 8:
						instance.ThemeId = ProtocolParser.ReadUInt32(stream);
						continue;
					// Key byte 18 is field 2 with the length-delimited wire type (2*8+2). Each
					// occurrence is one nested item.
					case 18:
                        instance.EnvironmentItemDataList.Add(XEnvironmentItemData.DeserializeLengthDelimited(stream));
						continue;
					// Keys 26 and 34 are fields 3 and 4 as strings. Each repeat adds one list
					// entry.
					case 26:
						instance.MainSplineClones.Add(ProtocolParser.ReadString(stream));
						continue;
					case 34:
						instance.AssistantSplines.Add(ProtocolParser.ReadString(stream));
						continue;
					default:
						// ReadKey builds the full key from the first byte and the stream. Field 0
						// is rejected, and any other unknown field is skipped so the remaining
						// fields can still be read.
						Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
						
						switch (key.Field)
						{
							case 0:
								throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
						}
						
						ProtocolParser.SkipKey(stream, key);
						break;
				}
			}

			return instance;
		}

		public static XLevelEnvironmentData DeserializeLengthDelimited(System.IO.Stream stream, XLevelEnvironmentData instance)
		{
			if (instance.EnvironmentItemDataList is null)
				instance.EnvironmentItemDataList = new List<XEnvironmentItemData>();
			if (instance.MainSplineClones is null)
				instance.MainSplineClones = new List<string>();
			if (instance.AssistantSplines is null)
				instance.AssistantSplines = new List<string>();
			// The limit is the stream position after the length prefix plus that length. For
			// example, length 25 read ending at position 10 gives limit 35.
			long limit = ProtocolParser.ReadUInt32(stream);
			limit += stream.Position;
			while (true)
			{
				if (stream.Position >= limit)
				{
					// Reading must stop exactly at the limit; overrunning it throws.
					if (stream.Position == limit)
						break;

					throw new ProtocolBufferException("Read past max limit");
				}
				
				int keyByte = stream.ReadByte();
				// Here end of stream before the limit is an error, unlike in Deserialize.
				if (keyByte == -1)
					throw new System.IO.EndOfStreamException();
				switch (keyByte)
				{
					case 8:
						instance.ThemeId = ProtocolParser.ReadUInt32(stream);
						continue;
					case 18:
						instance.EnvironmentItemDataList.Add(XEnvironmentItemData.DeserializeLengthDelimited(stream));
						continue;
					case 26:
						instance.MainSplineClones.Add(ProtocolParser.ReadString(stream));
						continue;
					case 34:
						instance.AssistantSplines.Add(ProtocolParser.ReadString(stream));
						continue;
					default:
						Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
						
						switch (key.Field)
						{
							case 0:
								throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
						}
						
						ProtocolParser.SkipKey(stream, key);
						break;
				}
			}

			return instance;
		}

		public static XLevelEnvironmentData DeserializeLength(System.IO.Stream stream, int length, XLevelEnvironmentData instance)
		{
			if (instance.EnvironmentItemDataList is null)
				instance.EnvironmentItemDataList = new List<XEnvironmentItemData>();
			if (instance.MainSplineClones is null)
				instance.MainSplineClones = new List<string>();
			if (instance.AssistantSplines is null)
				instance.AssistantSplines = new List<string>();
			// The same bounded loop as the length-delimited reader, with the byte count passed in
			// instead of read.
			long limit = stream.Position + length;
			while (true)
			{
				if (stream.Position >= limit)
				{
					if (stream.Position == limit)
						break;

					throw new ProtocolBufferException("Read past max limit");
				}
				
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
					throw new System.IO.EndOfStreamException();
				switch (keyByte)
				{
					case 8:
						instance.ThemeId = ProtocolParser.ReadUInt32(stream);
						continue;
					case 18:
						instance.EnvironmentItemDataList.Add(XEnvironmentItemData.DeserializeLengthDelimited(stream));
						continue;
					case 26:
						instance.MainSplineClones.Add(ProtocolParser.ReadString(stream));
						continue;
					case 34:
						instance.AssistantSplines.Add(ProtocolParser.ReadString(stream));
						continue;
					default:
						Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
						
						switch (key.Field)
						{
							case 0:
								throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
						}
						
						ProtocolParser.SkipKey(stream, key);
						break;
				}
			}

			return instance;
		}

		public static void Serialize(System.IO.Stream stream, XLevelEnvironmentData instance)
		{
			// The borrowed MemoryStream is pushed back at the end so later calls can reuse it.
			var msInstance = ProtocolParser.Stack.Pop();
			
			// ThemeId is always written, even when it is 0.
			stream.WriteByte(8);
			ProtocolParser.WriteUInt32(stream, instance.ThemeId);

			if (instance.EnvironmentItemDataList != null)
			{
				foreach (var element in instance.EnvironmentItemDataList)
				{
					stream.WriteByte((byte)18);
					// Resetting the length lets one buffer serve every element.
					msInstance.SetLength(0);
					
					XEnvironmentItemData.Serialize(msInstance, element);
                    
                    // The item is serialized first because its size must be written before its
                    // bytes. For example, a 12-byte item is written as 18, 12, then its 12 bytes.
                    var buff = msInstance.ToArray();
					uint msSize = (uint)buff.Length;
					ProtocolParser.WriteUInt32(stream, msSize);
                    stream.Write(buff, 0, buff.Length);
				}
			}
			if (instance.MainSplineClones != null)
			{
				foreach (var element in instance.MainSplineClones)
				{
					stream.WriteByte(26);
					ProtocolParser.WriteString(stream, element);
				}
			}
			if (instance.AssistantSplines != null)
			{
				foreach (var element in instance.AssistantSplines)
				{
					stream.WriteByte(34);
					ProtocolParser.WriteString(stream, element);
				}
			}
			ProtocolParser.Stack.Push(msInstance);
		}

		public static byte[] SerializeToBytes(XLevelEnvironmentData instance)
		{
			using (var ms = new System.IO.MemoryStream())
			{
				Serialize(ms, instance);
				return ms.ToArray();
			}
		}

		public static void SerializeLengthDelimited(System.IO.Stream stream, XLevelEnvironmentData instance)
		{
			byte[] data = SerializeToBytes(instance);
			// A length prefix followed by the bytes, the layout DeserializeLengthDelimited
			// expects.
			ProtocolParser.WriteUInt32(stream, (uint)data.Length);
			stream.Write(data, 0, data.Length);
		}
	}
}
