/*
 * Reads and writes a message of six unsigned 32-bit fields in protocol buffer wire format, using
 * SilentOrbit's ProtocolParser. Each deserializer either creates the instance or wraps a byte
 * array in a MemoryStream. It then hands off to one of three loops that differ only in where they
 * stop: the end of the stream, a varint length prefix read first, or a length given by the caller.
 * Serialize writes all six fields in field order, and SerializeToBytes and
 * SerializeLengthDelimited build on it. The Revive and Sync messages in this namespace nest this
 * type through DeserializeLengthDelimited and Serialize.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::SilentOrbit.ProtocolBuffers;
using System;
using System.Collections.Generic;
using System.IO;

namespace Elvizo {
	[global::System.Serializable]
	public class PvpCombatData {
		//Empty Constructor, used by ProtocolParser if available
		public PvpCombatData() {
		}
			
		/// <summary>
		/// These are fields 1 to 6 in declaration order, each an unsigned varint. A field missing
		/// from the input keeps whatever the instance already held, so a fresh instance reads it as
		/// 0.
		/// </summary>
		public uint PostionX { get; set; }
		public uint PostionY { get; set; }
		public uint PostionZ { get; set; }
		public uint PostionOrder { get; set; }
		public uint Score { get; set; }
		public uint Range { get; set; }

		/// <summary>
		/// Takes everything up to the end of the stream as one message, so it cannot be used when
		/// more data follows in the same stream.
		/// </summary>
		public static PvpCombatData Deserialize(Stream stream) {
			var instance = new PvpCombatData();
			Deserialize(stream, instance);

			return instance;
		}		
		
		public static PvpCombatData DeserializeLengthDelimited(Stream stream) {
			var instance = new PvpCombatData();
			DeserializeLengthDelimited(stream, instance);

			return instance;
		}		
		
		public static PvpCombatData DeserializeLength(Stream stream, int length) {
			var instance = new PvpCombatData();
			DeserializeLength(stream, length, instance);

			return instance;
		}		
		
		public static PvpCombatData Deserialize(byte[] buffer) {
			var instance = new PvpCombatData();
			using (var ms = new MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}
		
		/// <summary>
		/// Merges into an existing instance: fields present in the buffer overwrite, and absent
		/// ones stay as they were.
		/// </summary>
		public static PvpCombatData Deserialize(byte[] buffer, PvpCombatData instance) {
			using (var ms = new MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}

		public static PvpCombatData Deserialize(Stream stream, PvpCombatData instance) {
		  	while (true) {
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
					break;
				// Each case is a one-byte key, the field number shifted left by three with wire
				// type 0 (varint): 8 is field 1 and 48 is field 6. A field that appears twice
				// keeps the later value.
				switch (keyByte) {
				case 8:
					instance.PostionX = pb::ProtocolParser.ReadUInt32(stream);
					continue;
				case 16:
					instance.PostionY = pb::ProtocolParser.ReadUInt32(stream);
					continue;
				case 24:
					instance.PostionZ = pb::ProtocolParser.ReadUInt32(stream);
					continue;
				case 32:
					instance.PostionOrder = pb::ProtocolParser.ReadUInt32(stream);
					continue;
				case 40:
					instance.Score = pb::ProtocolParser.ReadUInt32(stream);
					continue;
				case 48:
					instance.Range = pb::ProtocolParser.ReadUInt32(stream);
					continue;
				}

				//hm, its not one of these tags
                var key = pb::ProtocolParser.ReadKey((byte)keyByte, stream);

				if (key.Field == 0)
					throw new pb::ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");

				pb::ProtocolParser.SkipKey(stream, key);
			}
			
			return instance;
		}

		public static PvpCombatData DeserializeLengthDelimited(Stream stream, PvpCombatData instance) {
			// The varint prefix becomes an absolute end offset. For example, a prefix of 12 that
			// leaves Position at 40 gives a limit of 52, so the stream must support Position.
			long length = pb::ProtocolParser.ReadUInt32(stream);
			length += stream.Position;
		  	while (true) {
				// Landing exactly on the limit is the only normal exit. Ending past it means a
				// field's bytes ran over the length the prefix declared.
				if (stream.Position >= length) {
					if (stream.Position == length) //make sure we finished at the correct position
						break;
					throw new pb::ProtocolBufferException("Read past max limit");
				}
				int keyByte = stream.ReadByte();
				// Running out of bytes before the limit means the message was cut short.
				if (keyByte == -1)
					throw new EndOfStreamException();
				switch (keyByte) {
				case 8:
					instance.PostionX = pb::ProtocolParser.ReadUInt32(stream);
					continue;
				case 16:
					instance.PostionY = pb::ProtocolParser.ReadUInt32(stream);
					continue;
				case 24:
					instance.PostionZ = pb::ProtocolParser.ReadUInt32(stream);
					continue;
				case 32:
					instance.PostionOrder = pb::ProtocolParser.ReadUInt32(stream);
					continue;
				case 40:
					instance.Score = pb::ProtocolParser.ReadUInt32(stream);
					continue;
				case 48:
					instance.Range = pb::ProtocolParser.ReadUInt32(stream);
					continue;
				}

				//hm, its not one of these tags
                var key = pb::ProtocolParser.ReadKey((byte)keyByte, stream);

				if (key.Field == 0)
					throw new pb::ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");

				pb::ProtocolParser.SkipKey(stream, key);
			}
			
			return instance;
		}	
		
		/// <summary>
		/// Works like the prefixed loop, but the caller supplies the byte count and nothing is read
		/// for it.
		/// </summary>
		public static PvpCombatData DeserializeLength(Stream stream, int length, PvpCombatData instance) {
			long limit = stream.Position + length;
		  	while (true) {
				if (stream.Position >= limit) {
					if (stream.Position == limit) //make sure we finished at the correct position
						break;
					throw new pb::ProtocolBufferException("Read past max limit");
				}
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
					throw new EndOfStreamException();
				switch (keyByte) {
				case 8:
					instance.PostionX = pb::ProtocolParser.ReadUInt32(stream);
					continue;
				case 16:
					instance.PostionY = pb::ProtocolParser.ReadUInt32(stream);
					continue;
				case 24:
					instance.PostionZ = pb::ProtocolParser.ReadUInt32(stream);
					continue;
				case 32:
					instance.PostionOrder = pb::ProtocolParser.ReadUInt32(stream);
					continue;
				case 40:
					instance.Score = pb::ProtocolParser.ReadUInt32(stream);
					continue;
				case 48:
					instance.Range = pb::ProtocolParser.ReadUInt32(stream);
					continue;
				}

				//hm, its not one of these tags
                var key = pb::ProtocolParser.ReadKey((byte)keyByte, stream);

				if (key.Field == 0)
					throw new pb::ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");

				pb::ProtocolParser.SkipKey(stream, key);
			}
			
			return instance;
		}	
		

		public static void Serialize(Stream stream, PvpCombatData instance) {
			var msTemp = global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Pop();
  			// Every field is written, zeros included. With all six values below 128, each takes
  			// one key byte and one value byte, so the message is 12 bytes.
  			stream.WriteByte(8);
			pb::ProtocolParser.WriteUInt32(stream, instance.PostionX);
  			stream.WriteByte(16);
			pb::ProtocolParser.WriteUInt32(stream, instance.PostionY);
  			stream.WriteByte(24);
			pb::ProtocolParser.WriteUInt32(stream, instance.PostionZ);
  			stream.WriteByte(32);
			pb::ProtocolParser.WriteUInt32(stream, instance.PostionOrder);
  			stream.WriteByte(40);
			pb::ProtocolParser.WriteUInt32(stream, instance.Score);
  			stream.WriteByte(48);
			pb::ProtocolParser.WriteUInt32(stream, instance.Range);
global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Push(msTemp);
		}
		
		public static byte[] SerializeToBytes(PvpCombatData instance) {
			using (var ms = new System.IO.MemoryStream()) {
				PvpCombatData.Serialize(ms, instance);
				// ToArray copies only the bytes written, not the stream's spare capacity.
				return ms.ToArray();
			}
		}
		
		public static void SerializeLengthDelimited(Stream stream, PvpCombatData instance) {
			byte[] data = PvpCombatData.SerializeToBytes(instance);
			// The body length goes first as a varint, which is the layout
			// DeserializeLengthDelimited expects.
			pb::ProtocolParser.WriteUInt32(stream, (uint)data.Length);
			stream.Write(data, 0, data.Length);
		}

	}
	
}

#endregion
