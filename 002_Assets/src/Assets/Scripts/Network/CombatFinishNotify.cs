/*
 * Converts a combat identifier together with a repeated list of CombatMember records to and from
 * protobuf wire format. The byte-array and instance-less overloads funnel into three stream
 * readers: one reads to end of stream, one is bounded by a varint length prefix and one by a
 * caller-given length. Each nested member is decoded through
 * CombatMember.DeserializeLengthDelimited and appended to Members. Serialize encodes each member
 * into a scratch stream borrowed from ProtocolParser.Stack. This lets it write the member's byte
 * length before the member's bytes, and it returns the scratch stream to the stack once it is
 * done.
 */
using System;
using System.Collections.Generic;
using System.Linq;

#pragma warning disable CS1591, CS0612, NotNullConditionIsAlwaysTrue, NotNullConditionIsAlwaysTrue, NotNullConditionIsAlwaysTrue
namespace Elvizo
{
	/// <summary>
	/// Members may be null on a fresh instance; every deserializer replaces a null list with an
	/// empty one before reading.
	/// </summary>
	[global::System.Serializable]
	public class CombatFinishNotify
	{
		public CombatFinishNotify() {}
		
		private uint _CombatId;
		public uint CombatId
		{
			get { return _CombatId; }
			set { _CombatId = value; }
		}
		/// <summary>
		/// Repeated wire field 2; order in the list follows order in the input.
		/// </summary>
		private global::System.Collections.Generic.List<global::Elvizo.CombatMember> _Members;
		public global::System.Collections.Generic.List<global::Elvizo.CombatMember> Members
		{
			get { return _Members; }
			set { _Members = value; }
		}

		/// <summary>
		/// Returns an instance whose Members list is never null, even for an empty stream.
		/// </summary>
		public static global::Elvizo.CombatFinishNotify Deserialize(global::System.IO.Stream stream)
		{
			var instance = new global::Elvizo.CombatFinishNotify();
			Deserialize(stream, instance);
			return instance;
		}

		public static global::Elvizo.CombatFinishNotify DeserializeLengthDelimited(global::System.IO.Stream stream)
		{
			var instance = new global::Elvizo.CombatFinishNotify();
			DeserializeLengthDelimited(stream, instance);
			return instance;
		}
		public static global::Elvizo.CombatFinishNotify DeserializeLength(global::System.IO.Stream stream, int length)
		{
			var instance = new global::Elvizo.CombatFinishNotify();
			DeserializeLength(stream, length, instance);
			return instance;
		}

		public static global::Elvizo.CombatFinishNotify Deserialize(byte[] buffer)
		{
			var instance = new global::Elvizo.CombatFinishNotify();
			using (var ms = new global::System.IO.MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}

		/// <summary>
		/// When an existing instance is passed, its Members list is kept and decoded members are
		/// appended, so reusing an instance across messages accumulates entries.
		/// </summary>
		public static global::Elvizo.CombatFinishNotify Deserialize(byte[] buffer, global::Elvizo.CombatFinishNotify instance)
		{
			using (var ms = new global::System.IO.MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}

		/// <summary>
		/// Creating the list up front lets the loop call Add without a null check and means that an
		/// input with no members still yields an empty list rather than null.
		/// </summary>
		public static global::Elvizo.CombatFinishNotify Deserialize(global::System.IO.Stream stream, global::Elvizo.CombatFinishNotify instance)
		{
			if(instance.Members == null)
				instance.Members = new global::System.Collections.Generic.List<global::Elvizo.CombatMember>();
					while (true)
            		{
                        int keyByte = stream.ReadByte();
                        if (keyByte == -1)
                        {
                            break;
                        }
                        
                        
			switch(keyByte)
			{
				// Key byte 8 is field 1 as a varint; a repeated CombatId keeps only the last value
				// read.
				case 8:
					instance.CombatId = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
					continue;
				// Key byte 18 is (2 << 3) | wire type 2, a length-delimited block; the nested
				// reader consumes its own length prefix and body, leaving the stream at the next
				// key.
				case 18:
					instance.Members.Add(global::Elvizo.CombatMember.DeserializeLengthDelimited(stream));
					continue;
			}
			// Unrecognised keys, including a field 2 sent with a wrong wire type, fall through to
			// here and are skipped by wire type.
			var key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
			if (key.Field == 0)
				throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
			global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
            		}
					return instance;
		}
	
		public static global::Elvizo.CombatFinishNotify DeserializeLengthDelimited(global::System.IO.Stream stream, global::Elvizo.CombatFinishNotify instance)
		{
			if(instance.Members == null)
				instance.Members = new global::System.Collections.Generic.List<global::Elvizo.CombatMember>();
			// Limit is the end offset of this message, taken after the prefix has been read.
			long limit = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
			limit += stream.Position;
					while (stream.Position < limit)
                    {
                        int keyByte = stream.ReadByte();
                        if (keyByte == -1)
                        {
                            throw new global::System.IO.EndOfStreamException();
                        }
                        
                        
			switch(keyByte)
			{
				case 8:
					instance.CombatId = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
					continue;
				case 18:
					// The nested reader enforces its own inner limit, so a member block that
					// claims more bytes than remain in this message is rejected there or by the
					// outer check below.
					instance.Members.Add(global::Elvizo.CombatMember.DeserializeLengthDelimited(stream));
					continue;
			}
			var key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
			if (key.Field == 0)
				throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
			global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
                    }
			if (stream.Position != limit)
                        throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
					return instance;
		}

		public static global::Elvizo.CombatFinishNotify DeserializeLength(global::System.IO.Stream stream, int length, global::Elvizo.CombatFinishNotify instance)
		{
			if(instance.Members == null)
				instance.Members = new global::System.Collections.Generic.List<global::Elvizo.CombatMember>();
			// Explicit-length variant: no prefix is read, and a length of 0 returns the instance
			// with only the list initialised.
			long limit = stream.Position + length;
					while (stream.Position < limit)
                    {
                        int keyByte = stream.ReadByte();
                        if (keyByte == -1)
                        {
                            throw new global::System.IO.EndOfStreamException();
                        }
                        
                        
			switch(keyByte)
			{
				case 8:
					instance.CombatId = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
					continue;
				case 18:
					instance.Members.Add(global::Elvizo.CombatMember.DeserializeLengthDelimited(stream));
					continue;
			}
			var key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
			if (key.Field == 0)
				throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
			global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
                    }
			if (stream.Position != limit)
                        throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
					return instance;
		}

		/// <summary>
		/// CombatId is always written, while Members is written only when the list is non-null, so
		/// a null list and an empty list both encode to just the CombatId.
		/// </summary>
		public static void Serialize(global::System.IO.Stream stream, global::Elvizo.CombatFinishNotify instance)
		{
			// Borrowed scratch stream, used for each member in turn and pushed back at the end so
			// later calls can reuse it.
			var msField = global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Pop();
			stream.WriteByte(8);
			global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, instance.CombatId);
			if(instance.Members != null)
			{
				foreach(var ixMembers in instance.Members)
				{
					stream.WriteByte(18);
					// Clearing the scratch stream for each member keeps earlier members' bytes out
					// of the length and copy that follow.
					msField.SetLength(0);
					global::Elvizo.CombatMember.Serialize(msField, ixMembers);
					// The length is measured after encoding because it is not known in advance;
					// for example a 3-byte member body gives the output 18, 3 followed by those 3
					// bytes.
					uint msLength = (uint)msField.Length;
					global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, msLength);
					// GetBuffer exposes the backing array, which may be larger than the data, so
					// only msLength bytes are copied.
					stream.Write(msField.GetBuffer(), 0, (int)msLength);
				}
			}
			global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Push(msField);
		}

		public static byte[] SerializeToBytes(global::Elvizo.CombatFinishNotify instance)
		{
			using (var ms = new global::System.IO.MemoryStream())
			{
				Serialize(ms, instance);
				return ms.ToArray();
			}
		}

		/// <summary>
		/// Wraps the whole message, members included, in one outer length prefix for embedding in a
		/// larger stream.
		/// </summary>
		public static void SerializeLengthDelimited(global::System.IO.Stream stream, global::Elvizo.CombatFinishNotify instance)
		{
			var data = SerializeToBytes(instance);
			global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)data.Length);
			stream.Write(data, 0, data.Length);
		}

	}
	
}

#pragma warning restore CS1591, CS0612, NotNullConditionIsAlwaysTrue, NotNullConditionIsAlwaysTrue, NotNullConditionIsAlwaysTrue
