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

		public static void Serialize(Stream stream, PvpCombatGetLeftTime instance) {
			var msTemp = global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Pop();
  			stream.WriteByte(8);
			pb::ProtocolParser.WriteUInt64(stream, instance.Id);
global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Push(msTemp);
		}

	}
	
}

#endregion
