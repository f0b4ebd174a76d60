#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::SilentOrbit.ProtocolBuffers;
using System;
using System.Collections.Generic;
using System.IO;

namespace Elvizo {
	[global::System.Serializable]
	public class PvpCombatReload {
		//Empty Constructor, used by ProtocolParser if available
		public PvpCombatReload() {
		}
			
		public ulong Id { get; set; }

		public static PvpCombatReload Deserialize(Stream stream) {
			var instance = new PvpCombatReload();
			Deserialize(stream, instance);

			return instance;
		}		
		
		public static PvpCombatReload DeserializeLengthDelimited(Stream stream) {
			var instance = new PvpCombatReload();
			DeserializeLengthDelimited(stream, instance);

			return instance;
		}		
		
		public static PvpCombatReload DeserializeLength(Stream stream, int length) {
			var instance = new PvpCombatReload();
			DeserializeLength(stream, length, instance);

			return instance;
		}		
		
		public static PvpCombatReload Deserialize(byte[] buffer) {
			var instance = new PvpCombatReload();
			using (var ms = new MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}
		
		public static PvpCombatReload Deserialize(byte[] buffer, PvpCombatReload instance) {
			using (var ms = new MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}

		public static PvpCombatReload Deserialize(Stream stream, PvpCombatReload instance) {
		  	while (true) {
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
					break;
				switch (keyByte) {
				case 8:
					instance.Id = pb::ProtocolParser.ReadUInt64(stream);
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

		public static PvpCombatReload DeserializeLengthDelimited(Stream stream, PvpCombatReload instance) {
			long length = pb::ProtocolParser.ReadUInt32(stream);
			length += stream.Position;
		  	while (true) {
				if (stream.Position >= length) {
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
				}

				//hm, its not one of these tags
                var key = pb::ProtocolParser.ReadKey((byte)keyByte, stream);

				if (key.Field == 0)
					throw new pb::ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");

				pb::ProtocolParser.SkipKey(stream, key);
			}
			
			return instance;
		}	
		
		public static PvpCombatReload DeserializeLength(Stream stream, int length, PvpCombatReload instance) {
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
				}

				//hm, its not one of these tags
                var key = pb::ProtocolParser.ReadKey((byte)keyByte, stream);

				if (key.Field == 0)
					throw new pb::ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");

				pb::ProtocolParser.SkipKey(stream, key);
			}
			
			return instance;
		}	
		

		public static void Serialize(Stream stream, PvpCombatReload instance) {
			var msTemp = global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Pop();
  			stream.WriteByte(8);
			pb::ProtocolParser.WriteUInt64(stream, instance.Id);
global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Push(msTemp);
		}
		
		public static byte[] SerializeToBytes(PvpCombatReload instance) {
			using (var ms = new System.IO.MemoryStream()) {
				PvpCombatReload.Serialize(ms, instance);
				return ms.ToArray();
			}
		}
		
		public static void SerializeLengthDelimited(Stream stream, PvpCombatReload instance) {
			byte[] data = PvpCombatReload.SerializeToBytes(instance);
			pb::ProtocolParser.WriteUInt32(stream, (uint)data.Length);
			stream.Write(data, 0, data.Length);
		}

	}
	
}

#endregion
