/*
 * Reads and writes a message holding a 64-bit Id and a nested PvpCombatData in protocol buffer
 * wire format, using SilentOrbit's ProtocolParser. The deserializers share one key switch in three
 * loops, bounded by the end of the stream, a varint length prefix, or a length the caller gives.
 * The nested field is passed to PvpCombatData.DeserializeLengthDelimited, which reads its own
 * prefix and stops at its own limit. Serialize writes Id, encodes Data into a MemoryStream
 * borrowed from ProtocolParser.Stack, copies it out behind a length prefix, and returns the stream
 * to the stack.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::SilentOrbit.ProtocolBuffers;
using System;
using System.Collections.Generic;
using System.IO;

namespace Elvizo {
	[global::System.Serializable]
	public class PvpCombatDataRevive {
		//Empty Constructor, used by ProtocolParser if available
		public PvpCombatDataRevive() {
		}
			
		public ulong Id { get; set; }
		/// <summary>
		/// This is field 2. Serialize throws when it is null, while reading input that lacks field
		/// 2 leaves it null.
		/// </summary>
		public PvpCombatData Data { get; set; }

		/// <summary>
		/// Reads to the end of the stream, so nothing may follow this message in it.
		/// </summary>
		public static PvpCombatDataRevive Deserialize(Stream stream) {
			var instance = new PvpCombatDataRevive();
			Deserialize(stream, instance);

			return instance;
		}		
		
		public static PvpCombatDataRevive DeserializeLengthDelimited(Stream stream) {
			var instance = new PvpCombatDataRevive();
			DeserializeLengthDelimited(stream, instance);

			return instance;
		}		
		
		public static PvpCombatDataRevive DeserializeLength(Stream stream, int length) {
			var instance = new PvpCombatDataRevive();
			DeserializeLength(stream, length, instance);

			return instance;
		}		
		
		public static PvpCombatDataRevive Deserialize(byte[] buffer) {
			var instance = new PvpCombatDataRevive();
			using (var ms = new MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}
		
		public static PvpCombatDataRevive Deserialize(byte[] buffer, PvpCombatDataRevive instance) {
			using (var ms = new MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}

		public static PvpCombatDataRevive Deserialize(Stream stream, PvpCombatDataRevive instance) {
		  	while (true) {
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
					break;
				switch (keyByte) {
				case 8:
					instance.Id = pb::ProtocolParser.ReadUInt64(stream);
					continue;
				// 18 is field 2 with wire type 2 (length-delimited). An existing Data is merged
				// into rather than replaced, so its fields missing from a repeated occurrence keep
				// their earlier values.
				case 18:
					if (instance.Data == null)
						instance.Data = PvpCombatData.DeserializeLengthDelimited(stream);
					else
						PvpCombatData.DeserializeLengthDelimited(stream, instance.Data);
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

		public static PvpCombatDataRevive DeserializeLengthDelimited(Stream stream, PvpCombatDataRevive instance) {
			// The prefix becomes an absolute end. For example, a prefix of 16 read at Position 2
			// sets it to 18, and the nested Data's own limit must fall inside it.
			long length = pb::ProtocolParser.ReadUInt32(stream);
			length += stream.Position;
		  	while (true) {
				if (stream.Position >= length) {
					// Only an exact landing on the limit ends the loop normally.
					if (stream.Position == length) //make sure we finished at the correct position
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
				case 18:
					if (instance.Data == null)
						instance.Data = PvpCombatData.DeserializeLengthDelimited(stream);
					else
						PvpCombatData.DeserializeLengthDelimited(stream, instance.Data);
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
		
		public static PvpCombatDataRevive DeserializeLength(Stream stream, int length, PvpCombatDataRevive instance) {
			// The limit comes from the caller's length rather than from a prefix in the stream.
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
				case 18:
					if (instance.Data == null)
						instance.Data = PvpCombatData.DeserializeLengthDelimited(stream);
					else
						PvpCombatData.DeserializeLengthDelimited(stream, instance.Data);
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
		

		public static void Serialize(Stream stream, PvpCombatDataRevive instance) {
			var msTemp = global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Pop();
  			stream.WriteByte(8);
			pb::ProtocolParser.WriteUInt64(stream, instance.Id);
			if(instance.Data == null)
				throw new ArgumentNullException("Data", "Required by proto specification.");
  			stream.WriteByte(18);
			// The pooled stream may still hold bytes from an earlier use, so it is emptied before
			// Data is encoded into it.
			msTemp.SetLength(0);
			PvpCombatData.Serialize(msTemp, instance.Data);
			// The nested size must come before its bytes, so Data is encoded first. A 12-byte Data
			// therefore adds key 18, the prefix 12, and then the 12 bytes.
			pb::ProtocolParser.WriteUInt32(stream, (uint)msTemp.Length);
			// GetBuffer exposes the whole backing array, which can be longer than the bytes
			// written, so only Length bytes are copied.
			stream.Write(msTemp.GetBuffer(), 0, (int)msTemp.Length);
// Gives the borrowed stream back to the shared stack for the next Serialize call.
global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Push(msTemp);
		}
		
		public static byte[] SerializeToBytes(PvpCombatDataRevive instance) {
			using (var ms = new System.IO.MemoryStream()) {
				PvpCombatDataRevive.Serialize(ms, instance);
				return ms.ToArray();
			}
		}
		
		public static void SerializeLengthDelimited(Stream stream, PvpCombatDataRevive instance) {
			byte[] data = PvpCombatDataRevive.SerializeToBytes(instance);
			// The length-delimited form adds a varint byte count in front of the bytes
			// SerializeToBytes produced.
			pb::ProtocolParser.WriteUInt32(stream, (uint)data.Length);
			stream.Write(data, 0, data.Length);
		}

	}
	
}

#endregion
