/*
 * Reads and writes a message of a 64-bit Id followed by three unsigned 32-bit values, in protocol
 * buffer wire format through SilentOrbit's ProtocolParser. The deserializers funnel into three
 * loops that stop at the end of the stream, at a varint length prefix read first, or at a length
 * the caller passes. Serialize writes all four fields in order, and SerializeToBytes and
 * SerializeLengthDelimited wrap it. The positions here are fields 2 to 4 rather than 1 to 3 as in
 * PvpCombatData, so the same bytes land in different properties under the two types.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::SilentOrbit.ProtocolBuffers;
using System;
using System.Collections.Generic;
using System.IO;

namespace Elvizo {
	[global::System.Serializable]
	public class PvpCombatDataReal {
		//Empty Constructor, used by ProtocolParser if available
		public PvpCombatDataReal() {
		}
			
		/// <summary>
		/// Field 1 is read and written with the 64-bit varint routines. The three position
		/// properties are fields 2 to 4 as 32-bit varints.
		/// </summary>
		public ulong Id { get; set; }
		public uint PostionX { get; set; }
		public uint PostionY { get; set; }
		public uint PostionZ { get; set; }

		/// <summary>
		/// Reads until the stream reports its end, so all remaining bytes are taken as one message.
		/// </summary>
		public static PvpCombatDataReal Deserialize(Stream stream) {
			var instance = new PvpCombatDataReal();
			Deserialize(stream, instance);

			return instance;
		}		
		
		public static PvpCombatDataReal DeserializeLengthDelimited(Stream stream) {
			var instance = new PvpCombatDataReal();
			DeserializeLengthDelimited(stream, instance);

			return instance;
		}		
		
		public static PvpCombatDataReal DeserializeLength(Stream stream, int length) {
			var instance = new PvpCombatDataReal();
			DeserializeLength(stream, length, instance);

			return instance;
		}		
		
		public static PvpCombatDataReal Deserialize(byte[] buffer) {
			var instance = new PvpCombatDataReal();
			using (var ms = new MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}
		
		/// <summary>
		/// Fills the given instance, so properties that are not in the buffer keep their earlier
		/// values.
		/// </summary>
		public static PvpCombatDataReal Deserialize(byte[] buffer, PvpCombatDataReal instance) {
			using (var ms = new MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}

		public static PvpCombatDataReal Deserialize(Stream stream, PvpCombatDataReal instance) {
		  	while (true) {
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
					break;
				// Keys are the field number times eight plus wire type 0: 8 is Id, and 16, 24 and
				// 32 are the positions. A later duplicate overwrites an earlier one.
				switch (keyByte) {
				case 8:
					instance.Id = pb::ProtocolParser.ReadUInt64(stream);
					continue;
				case 16:
					instance.PostionX = pb::ProtocolParser.ReadUInt32(stream);
					continue;
				case 24:
					instance.PostionY = pb::ProtocolParser.ReadUInt32(stream);
					continue;
				case 32:
					instance.PostionZ = pb::ProtocolParser.ReadUInt32(stream);
					continue;
				}

				//hm, its not one of these tags
                var key = pb::ProtocolParser.ReadKey((byte)keyByte, stream);

				// Field 0 is never valid in the format, so the stream is treated as corrupt
				// instead of being skipped.
				if (key.Field == 0)
					throw new pb::ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");

				pb::ProtocolParser.SkipKey(stream, key);
			}
			
			return instance;
		}

		public static PvpCombatDataReal DeserializeLengthDelimited(Stream stream, PvpCombatDataReal instance) {
			// The prefix is turned into an absolute stop position. For example, a prefix of 9 that
			// leaves Position at 3 stops the loop at 12.
			long length = pb::ProtocolParser.ReadUInt32(stream);
			length += stream.Position;
		  	while (true) {
				if (stream.Position >= length) {
					// Stopping anywhere but the exact limit means the content and the prefix
					// disagree.
					if (stream.Position == length) //make sure we finished at the correct position
						break;
					throw new pb::ProtocolBufferException("Read past max limit");
				}
				int keyByte = stream.ReadByte();
				// The stream ended inside the declared length, so the message is truncated.
				if (keyByte == -1)
					throw new EndOfStreamException();
				switch (keyByte) {
				case 8:
					instance.Id = pb::ProtocolParser.ReadUInt64(stream);
					continue;
				case 16:
					instance.PostionX = pb::ProtocolParser.ReadUInt32(stream);
					continue;
				case 24:
					instance.PostionY = pb::ProtocolParser.ReadUInt32(stream);
					continue;
				case 32:
					instance.PostionZ = pb::ProtocolParser.ReadUInt32(stream);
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
		
		public static PvpCombatDataReal DeserializeLength(Stream stream, int length, PvpCombatDataReal instance) {
			// This is the same bounded loop, except that the caller provides the byte count
			// instead of the stream.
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
					instance.Id = pb::ProtocolParser.ReadUInt64(stream);
					continue;
				case 16:
					instance.PostionX = pb::ProtocolParser.ReadUInt32(stream);
					continue;
				case 24:
					instance.PostionY = pb::ProtocolParser.ReadUInt32(stream);
					continue;
				case 32:
					instance.PostionZ = pb::ProtocolParser.ReadUInt32(stream);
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
		

		public static void Serialize(Stream stream, PvpCombatDataReal instance) {
			var msTemp = global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Pop();
  			// All fields are written even when zero. An Id of 300 needs two varint bytes and
  			// values under 128 need one, so that Id with three small positions encodes to 4 key
  			// bytes plus 5 value bytes, 9 in all.
  			stream.WriteByte(8);
			pb::ProtocolParser.WriteUInt64(stream, instance.Id);
  			stream.WriteByte(16);
			pb::ProtocolParser.WriteUInt32(stream, instance.PostionX);
  			stream.WriteByte(24);
			pb::ProtocolParser.WriteUInt32(stream, instance.PostionY);
  			stream.WriteByte(32);
			pb::ProtocolParser.WriteUInt32(stream, instance.PostionZ);
global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Push(msTemp);
		}
		
		public static byte[] SerializeToBytes(PvpCombatDataReal instance) {
			using (var ms = new System.IO.MemoryStream()) {
				PvpCombatDataReal.Serialize(ms, instance);
				return ms.ToArray();
			}
		}
		
		public static void SerializeLengthDelimited(Stream stream, PvpCombatDataReal instance) {
			byte[] data = PvpCombatDataReal.SerializeToBytes(instance);
			// The varint body length comes first, so DeserializeLengthDelimited can find where
			// this message ends.
			pb::ProtocolParser.WriteUInt32(stream, (uint)data.Length);
			stream.Write(data, 0, data.Length);
		}

	}
	
}

#endregion
