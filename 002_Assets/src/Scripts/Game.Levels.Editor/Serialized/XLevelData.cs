/*
 * Provides a flat protocol-buffer form of EnvironmentItemData: XEnvironmentItemData stores each
 * vector and quaternion component as its own float and is built from EnvironmentItemData, whose
 * matching constructor converts back. Its static readers decode a stream one key byte at a time
 * into a new or supplied instance. They differ only in where they stop: the end of the stream, a
 * length prefix read from the stream, or a length given by the caller. Serialize writes the same
 * key bytes the readers match, in a fixed order, and the length-delimited writer puts the byte
 * count in front so DeserializeLengthDelimited can find the end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using System.IO;
using Lean;
using SilentOrbit.ProtocolBuffers;

namespace Config
{
	[Serializable]
	public class XEnvironmentItemData
	{
		public XEnvironmentItemData() {
		}
		/// <summary>
		/// Copies the type name and splits position, scale and rotation into separate float
		/// properties.
		/// </summary>
		public XEnvironmentItemData(EnvironmentItemData data)
		{
			this.EnvironmentType = data.environmentType;
			this.PosX = data.position.x;
			this.PosY = data.position.y;
			this.PosZ = data.position.z;
			this.ScaleX = data.localScale.x;
			this.ScaleY = data.localScale.y;
			this.ScaleZ = data.localScale.z;
			this.ScaleMultiplier = data.scaleMultiplier;
			this.RotationX = data.rotation.x;
			this.RotationY = data.rotation.y;
			this.RotationZ = data.rotation.z;
			this.RotationW = data.rotation.w;
		}

		#region Implementation of IProto
		
		public static XEnvironmentItemData Deserialize(Stream stream)
		{
			var instance = new XEnvironmentItemData();
			Deserialize(stream, instance);
			return instance;
		}

		public static XEnvironmentItemData DeserializeLengthDelimited(Stream stream)
		{
			XEnvironmentItemData instance = new XEnvironmentItemData();
			XEnvironmentItemData.DeserializeLengthDelimited(stream, instance);
			return instance;
		}

		public static XEnvironmentItemData DeserializeLength(Stream stream, int length)
		{
			XEnvironmentItemData instance = new XEnvironmentItemData();
			XEnvironmentItemData.DeserializeLength(stream, length, instance);
			return instance;
		}

		/// <summary>
		/// Byte-array overloads wrap the buffer in a MemoryStream that is disposed once decoding
		/// ends.
		/// </summary>
		public static XEnvironmentItemData Deserialize(byte[] buffer)
		{
			var instance = new XEnvironmentItemData();
			using(var ms = new MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}

		public static XEnvironmentItemData Deserialize(byte[] buffer, XEnvironmentItemData instance)
		{
			using(var ms = new MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}

		/// <summary>
		/// Reads until ReadByte reports the end of the stream, so the whole rest of the stream is
		/// taken as one message. Each known key byte is followed by its value, either a string read
		/// through ProtocolParser.ReadString or a 4-byte little-endian float read through
		/// BinaryReader.ReadSingle. A later occurrence of the same key overwrites the earlier
		/// value.
		/// </summary>
		public static XEnvironmentItemData Deserialize(Stream stream, XEnvironmentItemData instance)
		{
			var br = new BinaryReader(stream);
			while (true)
			{
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
					break;

				switch (keyByte)
				{
				case 10:
					instance.EnvironmentType = ProtocolParser.ReadString(stream);
					continue;
				case 21:
					instance.PosX = br.ReadSingle();
					continue;
				case 29:
					instance.PosY = br.ReadSingle();
					continue;
				case 37:
					instance.PosZ = br.ReadSingle();
					continue;
				case 45:
					instance.ScaleX = br.ReadSingle();
					continue;
				case 53:
					instance.ScaleY = br.ReadSingle();
					continue;
				case 61:
					instance.ScaleZ = br.ReadSingle();
					continue;
				case 69:
					instance.ScaleMultiplier = br.ReadSingle();
					continue;
				case 77:
					instance.RotationX = br.ReadSingle();
					continue;
				case 85:
					instance.RotationY = br.ReadSingle();
					continue;
				case 93:
					instance.RotationZ = br.ReadSingle();
					continue;
				case 101:
					instance.RotationW = br.ReadSingle();
					continue;
				// Any other key byte goes to ProtocolParser.ReadKey, which may read more bytes; a
				// field number of 0 throws ProtocolBufferException, and any other field is
				// skipped, so unknown fields do not stop decoding.
				default:
					Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
					uint fieldId = key.Field;
					if (fieldId == 0)
						throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
					
					ProtocolParser.SkipKey(stream, key);
					continue;
				}
			}
			
			return instance;
		}

		/// <summary>
		/// Reads a UInt32 length prefix and stops that many bytes after it; if the prefix says 50
		/// and the stream is then at position 1, decoding must end exactly at position 51.
		/// </summary>
		public static XEnvironmentItemData DeserializeLengthDelimited(Stream stream, XEnvironmentItemData instance)
		{
			var br = new BinaryReader(stream);
			long limit = (long)ProtocolParser.ReadUInt32(stream) + stream.Position;
			while (true)
			{
				// Landing exactly on the limit ends the message; a value that crosses the limit
				// leaves the position past it, which throws.
				if (stream.Position >= limit)
				{
					if (stream.Position == limit)
						break;
					else
						throw new ProtocolBufferException("Read past max limit");
				}
				// Unlike Deserialize, reaching the end of the stream before the limit is an error.
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
					throw new EndOfStreamException();

				switch (keyByte)
				{
				case 10:
					instance.EnvironmentType = ProtocolParser.ReadString(stream);
					continue;
				case 21:
					instance.PosX = br.ReadSingle();
					continue;
				case 29:
					instance.PosY = br.ReadSingle();
					continue;
				case 37:
					instance.PosZ = br.ReadSingle();
					continue;
				case 45:
					instance.ScaleX = br.ReadSingle();
					continue;
				case 53:
					instance.ScaleY = br.ReadSingle();
					continue;
				case 61:
					instance.ScaleZ = br.ReadSingle();
					continue;
				case 69:
					instance.ScaleMultiplier = br.ReadSingle();
					continue;
				case 77:
					instance.RotationX = br.ReadSingle();
					continue;
				case 85:
					instance.RotationY = br.ReadSingle();
					continue;
				case 93:
					instance.RotationZ = br.ReadSingle();
					continue;
				case 101:
					instance.RotationW = br.ReadSingle();
					continue;
				default:
					Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
					uint fieldId = key.Field;
					if (fieldId == 0)
						throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
					
					ProtocolParser.SkipKey(stream, key);
					continue;
				}
			}
			
			return instance;
		}

		/// <summary>
		/// Same bounds checks as the length-delimited reader, but the length comes from the caller
		/// and the limit is counted from the current position.
		/// </summary>
		public static XEnvironmentItemData DeserializeLength(Stream stream, int length, XEnvironmentItemData instance)
		{
			var br = new BinaryReader(stream);
			long limit = stream.Position + length;
			while (true)
			{
				if (stream.Position >= limit)
				{
					if (stream.Position == limit)
						break;
					else
						throw new ProtocolBufferException("Read past max limit");
				}
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
					throw new EndOfStreamException();

				switch (keyByte)
				{
				case 10:
					instance.EnvironmentType = ProtocolParser.ReadString(stream);
					continue;
				case 21:
					instance.PosX = br.ReadSingle();
					continue;
				case 29:
					instance.PosY = br.ReadSingle();
					continue;
				case 37:
					instance.PosZ = br.ReadSingle();
					continue;
				case 45:
					instance.ScaleX = br.ReadSingle();
					continue;
				case 53:
					instance.ScaleY = br.ReadSingle();
					continue;
				case 61:
					instance.ScaleZ = br.ReadSingle();
					continue;
				case 69:
					instance.ScaleMultiplier = br.ReadSingle();
					continue;
				case 77:
					instance.RotationX = br.ReadSingle();
					continue;
				case 85:
					instance.RotationY = br.ReadSingle();
					continue;
				case 93:
					instance.RotationZ = br.ReadSingle();
					continue;
				case 101:
					instance.RotationW = br.ReadSingle();
					continue;
				default:
					Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
					uint fieldId = key.Field;
					if (fieldId == 0)
						throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
					
					ProtocolParser.SkipKey(stream, key);
					continue;
				}
			}
			
			return instance;
		}

		/// <summary>
		/// Requires EnvironmentType; a null value throws ArgumentNullException before any byte is
		/// written. Every float is written even when zero, each preceded by its key byte, and the
		/// string is written as UTF-8 bytes through ProtocolParser.WriteBytes.
		/// </summary>
		public static void Serialize(Stream stream, XEnvironmentItemData instance)
		{
			var bw = new BinaryWriter(stream);
			var msField = ProtocolParser.Stack.Pop();
			
			if (instance.EnvironmentType == null)
				throw new ArgumentNullException("EnvironmentType", "Required by proto specification.");
			stream.WriteByte(10);

			ProtocolParser.WriteBytes(stream, Encoding.UTF8.GetBytes(instance.EnvironmentType));
			stream.WriteByte(21);
			bw.Write(instance.PosX);
			stream.WriteByte(29);
			bw.Write(instance.PosY);
			stream.WriteByte(37);
			bw.Write(instance.PosZ);
			stream.WriteByte(45);
			bw.Write(instance.ScaleX);
			stream.WriteByte(53);
			bw.Write(instance.ScaleY);
			stream.WriteByte(61);
			bw.Write(instance.ScaleZ);
			stream.WriteByte(69);
			bw.Write(instance.ScaleMultiplier);
			stream.WriteByte(77);
			bw.Write(instance.RotationX);
			stream.WriteByte(85);
			bw.Write(instance.RotationY);
			stream.WriteByte(93);
			bw.Write(instance.RotationZ);
			stream.WriteByte(101);
			bw.Write(instance.RotationW);
			ProtocolParser.Stack.Push(msField);
		}

		/// <summary>
		/// Returns the encoded message as a new array with no length prefix.
		/// </summary>
		public static byte[] SerializeToBytes(XEnvironmentItemData instance)
		{
			using(var ms = new MemoryStream())
			{
				XEnvironmentItemData.Serialize(ms, instance);
				return ms.ToArray();
			}
		}

		/// <summary>
		/// Encodes to a buffer first so the byte count is known, then writes the UInt32 count
		/// followed by the bytes, the layout DeserializeLengthDelimited expects.
		/// </summary>
		public static void SerializeLengthDelimited(Stream stream, XEnvironmentItemData instance)
		{
			byte[] data = XEnvironmentItemData.SerializeToBytes(instance);
			ProtocolParser.WriteUInt32(stream, (uint)data.Length);
			stream.Write(data, 0, data.Length);
		}

		#endregion
		
		#region Nested Message, Enum, Delegate

		/// <summary>
		/// Required when writing; the readers leave it null when the message lacks its key.
		/// </summary>
		public string EnvironmentType { get; set; }
		
		/// <summary>
		/// Each float keeps its default 0 when the message lacks its key.
		/// </summary>
		public float PosX { get; set; }
		
		public float PosY { get; set; }
		
		public float PosZ { get; set; }
		
		public float ScaleX { get; set; }
		
		public float ScaleY { get; set; }
		
		public float ScaleZ { get; set; }
		
		public float ScaleMultiplier { get; set; }
		
		public float RotationX { get; set; }
		
		public float RotationY { get; set; }
		
		public float RotationZ { get; set; }
		
		public float RotationW { get; set; }
		#endregion

	}
}
