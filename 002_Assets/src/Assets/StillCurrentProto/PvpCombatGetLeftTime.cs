#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::SilentOrbit.ProtocolBuffers;
using System;
using System.Collections.Generic;
using System.IO;

namespace Elvizo {
	[global::System.Serializable]
	public class PvpCombatGetLeftTime {
		//Empty Constructor, used by ProtocolParser if available
		public PvpCombatGetLeftTime() {
		}
			
		public ulong Id { get; set; }

		public static PvpCombatGetLeftTime Deserialize(Stream stream) {
			var instance = new PvpCombatGetLeftTime();
			Deserialize(stream, instance);

			return instance;
		}		
		
		public static PvpCombatGetLeftTime DeserializeLengthDelimited(Stream stream) {
			var instance = new PvpCombatGetLeftTime();
			DeserializeLengthDelimited(stream, instance);

			return instance;
		}		
		
		public static PvpCombatGetLeftTime DeserializeLength(Stream stream, int length) {
			var instance = new PvpCombatGetLeftTime();
			DeserializeLength(stream, length, instance);

			return instance;
		}		
		
		public static PvpCombatGetLeftTime Deserialize(byte[] buffer) {
			var instance = new PvpCombatGetLeftTime();
			using (var ms = new MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}
		
		public static PvpCombatGetLeftTime Deserialize(byte[] buffer, PvpCombatGetLeftTime instance) {
			using (var ms = new MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}

		public static PvpCombatGetLeftTime Deserialize(Stream stream, PvpCombatGetLeftTime instance) {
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

		public static PvpCombatGetLeftTime DeserializeLengthDelimited(Stream stream, PvpCombatGetLeftTime instance) {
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
		
		public static PvpCombatGetLeftTime DeserializeLength(Stream stream, int length, PvpCombatGetLeftTime instance) {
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
		

		public static void Serialize(Stream stream, PvpCombatGetLeftTime instance) {
			var msTemp = global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Pop();
  			stream.WriteByte(8);
			pb::ProtocolParser.WriteUInt64(stream, instance.Id);
global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Push(msTemp);
		}
		
		public static byte[] SerializeToBytes(PvpCombatGetLeftTime instance) {
			using (var ms = new System.IO.MemoryStream()) {
				PvpCombatGetLeftTime.Serialize(ms, instance);
				return ms.ToArray();
			}
		}
		
		public static void SerializeLengthDelimited(Stream stream, PvpCombatGetLeftTime instance) {
			byte[] data = PvpCombatGetLeftTime.SerializeToBytes(instance);
			pb::ProtocolParser.WriteUInt32(stream, (uint)data.Length);
			stream.Write(data, 0, data.Length);
		}

	}
	
}

#endregion
