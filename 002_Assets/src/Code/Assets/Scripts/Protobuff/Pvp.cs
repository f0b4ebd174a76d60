/*
 * Defines two protocol-buffer message classes, CombatMatchRoomData and CombatMember, that turn
 * objects into the protobuf wire format and back using the SilentOrbit ProtocolParser helpers.
 * Each class can read a whole stream until it ends, a slice with a varint length prefix, a slice
 * whose length the caller supplies, or a byte array. All of these feed per-class loops that
 * dispatch on the key byte and skip fields they do not know. Writing emits every scalar field in
 * field-number order, and the Deserialize overloads that take an instance merge into it rather
 * than clearing it. CombatMatchRoomData nests an EquipInfo message, which its Serialize measures
 * in a pooled MemoryStream borrowed from ProtocolParser.Stack and handed back at the end.
 */
#pragma warning disable 1591, 0612, 0618
#region Designer generated code

using pb = global::System;
using pbc = global::System.Collections.Generic;
using sc = global::System.ComponentModel;
using st = global::System.IO;
using global::SilentOrbit.ProtocolBuffers;
namespace Elvizo
{
	/// <summary>
	/// Message with fourteen fields numbered 1 to 14. Every scalar is always written, Name must be
	/// non-null to serialize, and Characters is an optional nested EquipInfo that is written only
	/// when set.
	/// </summary>
	[global::System.Serializable]
	public class CombatMatchRoomData
	{
		/// <summary>
		/// Create
		/// </summary>
		public CombatMatchRoomData()
		{
		}

		/// <summary>
		/// Builds a fresh instance and reads until the stream reports end-of-stream, so the stream
		/// must hold this one message and nothing after it.
		/// </summary>
		public static CombatMatchRoomData Deserialize(st::Stream stream)
		{
			var instance = new CombatMatchRoomData();
			Deserialize(stream, instance);
			return instance;
		}

		/// <summary>
		/// Expects a varint byte count in front of the message and stops exactly at that boundary,
		/// so several messages can share one stream. The stream must support Position.
		/// </summary>
		public static CombatMatchRoomData DeserializeLengthDelimited(st::Stream stream)
		{
			var instance = new CombatMatchRoomData();
			CombatMatchRoomData.DeserializeLengthDelimited(stream, instance);
			return instance;
		}

		/// <summary>
		/// Reads exactly length bytes from the current position, for callers that already know the
		/// size and have no prefix in the stream.
		/// </summary>
		public static CombatMatchRoomData DeserializeLength(st::Stream stream, int length)
		{
			var instance = new CombatMatchRoomData();
			CombatMatchRoomData.DeserializeLength(stream, length, instance);
			return instance;
		}

		/// <summary>
		/// Wraps the buffer in a MemoryStream, so the whole array is treated as one message with no
		/// length prefix.
		/// </summary>
		public static CombatMatchRoomData Deserialize(byte[] buffer)
		{
			var instance = new CombatMatchRoomData();
			using (var ms = new st::MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}

		/// <summary>
		/// Merges into the given instance: fields missing from the buffer keep whatever values the
		/// instance already had.
		/// </summary>
		public static CombatMatchRoomData Deserialize(byte[] buffer, CombatMatchRoomData instance)
		{
			using (var ms = new st::MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}

		/// <summary>
		/// Core unbounded reader. It reads one key at a time and stops only when ReadByte returns
		/// -1, so a clean end of stream is the normal way to finish.
		/// </summary>
		public static CombatMatchRoomData Deserialize(st::Stream stream, CombatMatchRoomData instance)
		{
			while (true)
			{
				// A key byte is (field number << 3) | wire type. For fields 1 to 15 the whole key
				// fits in one byte, so it can be matched directly without decoding a varint.
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
					break;
				// Worked keys: 8 = field 1 with wire type 0 (varint), 26 = (3 << 3) | 2, the
				// length-delimited Name string, and 112 = field 14 varint. A known field number
				// that arrives with an unexpected wire type does not match any case here and falls
				// through to be skipped.
				switch (keyByte)
				{
					case 8:
						instance.Id = (ulong)ProtocolParser.ReadUInt64(stream);
						continue;
					case 16:
						instance.RoleId = (uint)ProtocolParser.ReadUInt32(stream);
						continue;
					case 26:
						instance.Name = (string)ProtocolParser.ReadString(stream);
						continue;
					case 32:
						instance.Type = (uint)ProtocolParser.ReadUInt32(stream);
						continue;
					case 40:
						instance.SubType = (uint)ProtocolParser.ReadUInt32(stream);
						continue;
					case 48:
						instance.RoomId = (uint)ProtocolParser.ReadUInt32(stream);
						continue;
					case 56:
						instance.Avatar = (uint)ProtocolParser.ReadUInt32(stream);
						continue;
					case 64:
						instance.Flag = (uint)ProtocolParser.ReadUInt32(stream);
						continue;
					case 72:
						instance.Rank = (uint)ProtocolParser.ReadUInt32(stream);
						continue;
					case 80:
						instance.Score = (uint)ProtocolParser.ReadUInt32(stream);
						continue;
					case 88:
						instance.CurScore = (uint)ProtocolParser.ReadUInt32(stream);
						continue;
					case 96:
						instance.CurRange = (uint)ProtocolParser.ReadUInt32(stream);
						continue;
					// 106 = (13 << 3) | 2. The nested EquipInfo carries its own length prefix. If
					// Characters already exists, the new data is merged into that object instead
					// of replacing it.
					case 106:
						if (instance.Characters == null)
							instance.Characters = EquipInfo.DeserializeLengthDelimited(stream);
						else
							EquipInfo.DeserializeLengthDelimited(stream, instance.Characters);
						continue;
					case 112:
						instance.Ready = ProtocolParser.ReadBool(stream);
						continue;
				}
				
				// Reached for keys that did not match a single-byte case, such as higher field
				// numbers whose keys span more bytes, or unexpected wire types. ReadKey finishes
				// decoding the key, starting from the byte already consumed.
				var field = ProtocolParser.ReadKey((byte)keyByte, stream);
				// Field number 0 is never valid in protobuf, so this usually means the reader is
				// out of step with the data.
				if (field.Field == 0)
					throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
				// SkipKey consumes the value according to its wire type, so the next iteration
				// starts on a key byte. This lets data from newer message versions be read without
				// failing.
				ProtocolParser.SkipKey(stream, field);
			}
			return instance;		
		}

		public static CombatMatchRoomData DeserializeLengthDelimited(st::Stream stream, CombatMatchRoomData instance)
		{
			// The prefix is read first, and the limit is taken from the position after it. For
			// example, a prefix byte 5 read at position 10 leaves the position at 11, so the limit
			// is 16.
			long limit = ProtocolParser.ReadUInt32(stream);
			limit += stream.Position;
			while (true)
			{
				// Ending exactly on the limit is success. Being past it means the last value ran
				// beyond the declared size, which is reported as a protocol error.
				if (stream.Position >= limit)
				{
					if (stream.Position == limit)
						break;
					else
						throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
				}
				int keyByte = stream.ReadByte();
				// Unlike the unbounded reader, reaching end-of-stream before the declared limit is
				// an error here, because the prefix promised more bytes.
				if (keyByte == -1)
					throw new global::System.IO.EndOfStreamException();
				switch (keyByte)
				{
					case 8:
						instance.Id = (ulong)ProtocolParser.ReadUInt64(stream);
						continue;
					case 16:
						instance.RoleId = (uint)ProtocolParser.ReadUInt32(stream);
						continue;
					case 26:
						instance.Name = (string)ProtocolParser.ReadString(stream);
						continue;
					case 32:
						instance.Type = (uint)ProtocolParser.ReadUInt32(stream);
						continue;
					case 40:
						instance.SubType = (uint)ProtocolParser.ReadUInt32(stream);
						continue;
					case 48:
						instance.RoomId = (uint)ProtocolParser.ReadUInt32(stream);
						continue;
					case 56:
						instance.Avatar = (uint)ProtocolParser.ReadUInt32(stream);
						continue;
					case 64:
						instance.Flag = (uint)ProtocolParser.ReadUInt32(stream);
						continue;
					case 72:
						instance.Rank = (uint)ProtocolParser.ReadUInt32(stream);
						continue;
					case 80:
						instance.Score = (uint)ProtocolParser.ReadUInt32(stream);
						continue;
					case 88:
						instance.CurScore = (uint)ProtocolParser.ReadUInt32(stream);
						continue;
					case 96:
						instance.CurRange = (uint)ProtocolParser.ReadUInt32(stream);
						continue;
					// The nested read uses its own length prefix, so it stops at its own boundary,
					// which lies inside this message's limit.
					case 106:
						if (instance.Characters == null)
							instance.Characters = EquipInfo.DeserializeLengthDelimited(stream);
						else
							EquipInfo.DeserializeLengthDelimited(stream, instance.Characters);
						continue;
					case 112:
						instance.Ready = ProtocolParser.ReadBool(stream);
						continue;
				}
				
				var field = ProtocolParser.ReadKey((byte)keyByte, stream);
				if (field.Field == 0)
					throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
				ProtocolParser.SkipKey(stream, field);
			}
			return instance;		
		}

		public static CombatMatchRoomData DeserializeLength(st::Stream stream, int length, CombatMatchRoomData instance)
		{
			// Same bounded loop as the prefixed reader, but the limit comes from the caller's
			// length instead of a prefix in the stream. Zero ends at once with defaults left
			// untouched.
			long limit = stream.Position + length;
			while (true)
			{
				if (stream.Position >= limit)
				{
					if (stream.Position == limit)
						break;
					else
						throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
				}
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
					throw new global::System.IO.EndOfStreamException();
				switch (keyByte)
				{
					case 8:
						instance.Id = (ulong)ProtocolParser.ReadUInt64(stream);
						continue;
					case 16:
						instance.RoleId = (uint)ProtocolParser.ReadUInt32(stream);
						continue;
					case 26:
						instance.Name = (string)ProtocolParser.ReadString(stream);
						continue;
					case 32:
						instance.Type = (uint)ProtocolParser.ReadUInt32(stream);
						continue;
					case 40:
						instance.SubType = (uint)ProtocolParser.ReadUInt32(stream);
						continue;
					case 48:
						instance.RoomId = (uint)ProtocolParser.ReadUInt32(stream);
						continue;
					case 56:
						instance.Avatar = (uint)ProtocolParser.ReadUInt32(stream);
						continue;
					case 64:
						instance.Flag = (uint)ProtocolParser.ReadUInt32(stream);
						continue;
					case 72:
						instance.Rank = (uint)ProtocolParser.ReadUInt32(stream);
						continue;
					case 80:
						instance.Score = (uint)ProtocolParser.ReadUInt32(stream);
						continue;
					case 88:
						instance.CurScore = (uint)ProtocolParser.ReadUInt32(stream);
						continue;
					case 96:
						instance.CurRange = (uint)ProtocolParser.ReadUInt32(stream);
						continue;
					case 106:
						if (instance.Characters == null)
							instance.Characters = EquipInfo.DeserializeLengthDelimited(stream);
						else
							EquipInfo.DeserializeLengthDelimited(stream, instance.Characters);
						continue;
					case 112:
						instance.Ready = ProtocolParser.ReadBool(stream);
						continue;
				}
				
				var field = ProtocolParser.ReadKey((byte)keyByte, stream);
				if (field.Field == 0)
					throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
				ProtocolParser.SkipKey(stream, field);
			}
			return instance;		
		}
		
		/// <summary>
		/// Writes fields in ascending field-number order. A MemoryStream is borrowed from the
		/// shared ProtocolParser.Stack pool as scratch space for the nested message.
		/// </summary>
		public static void Serialize(st::Stream stream, CombatMatchRoomData instance)
		{		st::MemoryStream ms31 = global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Pop();
			// Every scalar is written even when it is zero or false, so the output always contains
			// fields 1 to 12 and 14 with their values.
			stream.WriteByte(8);
			ProtocolParser.WriteUInt64(stream, (ulong)instance.Id);
			stream.WriteByte(16);
			ProtocolParser.WriteUInt32(stream, (uint)instance.RoleId);
			// If this throws, the Id and RoleId fields have already been written to stream, so the
			// caller's stream holds a partial message.
			if(instance.Name == null)
				throw new global::System.ArgumentNullException("Name", "Required by proto specification.");
			stream.WriteByte(26);
			// WriteBytes writes a varint byte count and then the bytes, so the count is the UTF-8
			// byte length, not the character count. For example, a two-character name of non-ASCII
			// letters may take four or more bytes.
			ProtocolParser.WriteBytes(stream, global::System.Text.Encoding.UTF8.GetBytes(instance.Name));
			stream.WriteByte(32);
			ProtocolParser.WriteUInt32(stream, (uint)instance.Type);
			stream.WriteByte(40);
			ProtocolParser.WriteUInt32(stream, (uint)instance.SubType);
			stream.WriteByte(48);
			ProtocolParser.WriteUInt32(stream, (uint)instance.RoomId);
			stream.WriteByte(56);
			ProtocolParser.WriteUInt32(stream, (uint)instance.Avatar);
			stream.WriteByte(64);
			ProtocolParser.WriteUInt32(stream, (uint)instance.Flag);
			stream.WriteByte(72);
			ProtocolParser.WriteUInt32(stream, (uint)instance.Rank);
			stream.WriteByte(80);
			ProtocolParser.WriteUInt32(stream, (uint)instance.Score);
			stream.WriteByte(88);
			ProtocolParser.WriteUInt32(stream, (uint)instance.CurScore);
			stream.WriteByte(96);
			ProtocolParser.WriteUInt32(stream, (uint)instance.CurRange);
			// When Characters is null, field 13 is left out entirely, and reading the output back
			// leaves Characters null.
			if (instance.Characters != null)
			{
				stream.WriteByte(106);
				// The pooled stream may still hold a previous user's bytes, so it is truncated
				// before the nested message is written into it.
				ms31.SetLength(0);
				EquipInfo.Serialize(ms31, instance.Characters);
				// A length-delimited field needs its size before its body, so the nested message
				// is fully written into the scratch stream first and then measured.
				uint length = (uint)ms31.Length;
				ProtocolParser.WriteUInt32(stream, length);
				// GetBuffer returns the underlying array, which can be longer than the written
				// data, so only the first length bytes are copied.
				stream.Write(ms31.GetBuffer(), 0, (int)length);
			}
			stream.WriteByte(112);
			ProtocolParser.WriteBool(stream, instance.Ready);
			// Hands the scratch stream back to the pool so later Serialize calls can reuse it.
			global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Push(ms31);
		}
		
		/// <summary>
		/// Uses a fresh MemoryStream, and ToArray returns exactly the bytes that were written, with
		/// no length prefix.
		/// </summary>
		public static byte[] SerializeToBytes(CombatMatchRoomData instance)
		{
			using (var ms = new st::MemoryStream())
			{
				Serialize(ms, instance);
				return ms.ToArray();
			}
		}
		
		/// <summary>
		/// Serializes into a byte array first so the varint size can be written before the body,
		/// matching what DeserializeLengthDelimited expects.
		/// </summary>
		public static void SerializeLengthDelimited(st::Stream stream, CombatMatchRoomData instance)
		{
			var data = SerializeToBytes(instance);
			ProtocolParser.WriteUInt32(stream, (uint)data.Length);
			stream.Write(data, 0, data.Length);
		}

		/// <summary>
		/// Backing fields start at their type defaults. Those values are what get serialized if a
		/// property is never set, and what remain after reading a message that lacks the field.
		/// </summary>
		private ulong _Id = default(ulong);
		public ulong Id
		{
			get { return _Id; }
			set { _Id = value; }
		}
		private uint _RoleId = default(uint);
		public uint RoleId
		{
			get { return _RoleId; }
			set { _RoleId = value; }
		}
		private string _Name = default(string);
		public string Name
		{
			get { return _Name; }
			set { _Name = value; }
		}
		private uint _Type = default(uint);
		public uint Type
		{
			get { return _Type; }
			set { _Type = value; }
		}
		private uint _SubType = default(uint);
		public uint SubType
		{
			get { return _SubType; }
			set { _SubType = value; }
		}
		private uint _RoomId = default(uint);
		public uint RoomId
		{
			get { return _RoomId; }
			set { _RoomId = value; }
		}
		private uint _Avatar = default(uint);
		public uint Avatar
		{
			get { return _Avatar; }
			set { _Avatar = value; }
		}
		private uint _Flag = default(uint);
		public uint Flag
		{
			get { return _Flag; }
			set { _Flag = value; }
		}
		private uint _Rank = default(uint);
		public uint Rank
		{
			get { return _Rank; }
			set { _Rank = value; }
		}
		private uint _Score = default(uint);
		public uint Score
		{
			get { return _Score; }
			set { _Score = value; }
		}
		private uint _CurScore = default(uint);
		public uint CurScore
		{
			get { return _CurScore; }
			set { _CurScore = value; }
		}
		private uint _CurRange = default(uint);
		public uint CurRange
		{
			get { return _CurRange; }
			set { _CurRange = value; }
		}
		/// <summary>
		/// Null means "no nested message": Serialize then writes no field 13, and the readers
		/// create a new EquipInfo on first sight of the field.
		/// </summary>
		private EquipInfo _Characters = null;
		public EquipInfo Characters
		{
			get { return _Characters; }
			set { _Characters = value; }
		}
		private bool _Ready = default(bool);
		public bool Ready
		{
			get { return _Ready; }
			set { _Ready = value; }
		}
	}
	
	/// <summary>
	/// Message with seventeen fields numbered 1 to 17. Fields 16 and 17 need two-byte keys, so they
	/// are read through the decoded-key path. Name must be non-null to serialize, and there is no
	/// nested message.
	/// </summary>
	[global::System.Serializable]
	public class CombatMember
	{
		/// <summary>
		/// Create
		/// </summary>
		public CombatMember()
		{
		}

		public static CombatMember Deserialize(st::Stream stream)
		{
			var instance = new CombatMember();
			Deserialize(stream, instance);
			return instance;
		}

		public static CombatMember DeserializeLengthDelimited(st::Stream stream)
		{
			var instance = new CombatMember();
			CombatMember.DeserializeLengthDelimited(stream, instance);
			return instance;
		}

		public static CombatMember DeserializeLength(st::Stream stream, int length)
		{
			var instance = new CombatMember();
			CombatMember.DeserializeLength(stream, length, instance);
			return instance;
		}

		public static CombatMember Deserialize(byte[] buffer)
		{
			var instance = new CombatMember();
			using (var ms = new st::MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}

		public static CombatMember Deserialize(byte[] buffer, CombatMember instance)
		{
			using (var ms = new st::MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}

		/// <summary>
		/// Same unbounded loop as in CombatMatchRoomData, stopping at end-of-stream, but with a
		/// second switch on the decoded field number for the two-byte keys.
		/// </summary>
		public static CombatMember Deserialize(st::Stream stream, CombatMember instance)
		{
			while (true)
			{
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
					break;
				// Field numbers differ from CombatMatchRoomData even for matching property names.
				// For example, RoleId is field 3 here (key 24) but field 2 there (key 16), and
				// Name is field 2 here (key 18 = (2 << 3) | 2).
				switch (keyByte)
				{
					case 8:
						instance.Id = (ulong)ProtocolParser.ReadUInt64(stream);
						continue;
					case 18:
						instance.Name = (string)ProtocolParser.ReadString(stream);
						continue;
					case 24:
						instance.RoleId = (uint)ProtocolParser.ReadUInt32(stream);
						continue;
					case 32:
						instance.Position = (uint)ProtocolParser.ReadUInt32(stream);
						continue;
					case 40:
						instance.Robot = ProtocolParser.ReadBool(stream);
						continue;
					case 48:
						instance.Avatar = (uint)ProtocolParser.ReadUInt32(stream);
						continue;
					case 56:
						instance.Flag = (uint)ProtocolParser.ReadUInt32(stream);
						continue;
					case 64:
						instance.Rank = (uint)ProtocolParser.ReadUInt32(stream);
						continue;
					case 72:
						instance.Score = (uint)ProtocolParser.ReadUInt32(stream);
						continue;
					case 80:
						instance.CurScore = (uint)ProtocolParser.ReadUInt32(stream);
						continue;
					case 88:
						instance.CurRange = (uint)ProtocolParser.ReadUInt32(stream);
						continue;
					case 96:
						instance.BoxId = (uint)ProtocolParser.ReadUInt32(stream);
						continue;
					case 104:
						instance.EquipHead = (uint)ProtocolParser.ReadUInt32(stream);
						continue;
					case 112:
						instance.EquipHand = (uint)ProtocolParser.ReadUInt32(stream);
						continue;
					// 120 = (15 << 3) | 0. Field 15 is the highest field number whose key fits in
					// a single byte.
					case 120:
						instance.PostionX = (uint)ProtocolParser.ReadUInt32(stream);
						continue;
				}
				
				// ReadKey finishes the varint key. For field 16 with a varint value, the bytes on
				// the wire are 128 then 1, so the byte already read is 128 and the decoded field
				// number is 16.
				var field = ProtocolParser.ReadKey((byte)keyByte, stream);
				switch (field.Field)
				{
					// Only varint-encoded values are accepted for PostionY, and the same holds for
					// PostionZ below.
					case 16:
						if (field.WireType != Wire.Varint)
							break;
						instance.PostionY = (uint)ProtocolParser.ReadUInt32(stream);
						continue;
					case 17:
						if (field.WireType != Wire.Varint)
							break;
						instance.PostionZ = (uint)ProtocolParser.ReadUInt32(stream);
						continue;
					// Any other field number is skipped after the field-0 check, and the while
					// loop then moves on to the next key.
					default:
						if (field.Field == 0)
							throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
						ProtocolParser.SkipKey(stream, field);
						break;
				}
			}
			return instance;		
		}

		public static CombatMember DeserializeLengthDelimited(st::Stream stream, CombatMember instance)
		{
			// The limit is worked out as in CombatMatchRoomData: the prefix value plus the
			// position just after the prefix.
			long limit = ProtocolParser.ReadUInt32(stream);
			limit += stream.Position;
			while (true)
			{
				if (stream.Position >= limit)
				{
					if (stream.Position == limit)
						break;
					else
						throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
				}
				// Running out of data before the limit is an error in the bounded readers, while
				// it is the normal stop in the unbounded one.
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
					throw new global::System.IO.EndOfStreamException();
				switch (keyByte)
				{
					case 8:
						instance.Id = (ulong)ProtocolParser.ReadUInt64(stream);
						continue;
					case 18:
						instance.Name = (string)ProtocolParser.ReadString(stream);
						continue;
					case 24:
						instance.RoleId = (uint)ProtocolParser.ReadUInt32(stream);
						continue;
					case 32:
						instance.Position = (uint)ProtocolParser.ReadUInt32(stream);
						continue;
					case 40:
						instance.Robot = ProtocolParser.ReadBool(stream);
						continue;
					case 48:
						instance.Avatar = (uint)ProtocolParser.ReadUInt32(stream);
						continue;
					case 56:
						instance.Flag = (uint)ProtocolParser.ReadUInt32(stream);
						continue;
					case 64:
						instance.Rank = (uint)ProtocolParser.ReadUInt32(stream);
						continue;
					case 72:
						instance.Score = (uint)ProtocolParser.ReadUInt32(stream);
						continue;
					case 80:
						instance.CurScore = (uint)ProtocolParser.ReadUInt32(stream);
						continue;
					case 88:
						instance.CurRange = (uint)ProtocolParser.ReadUInt32(stream);
						continue;
					case 96:
						instance.BoxId = (uint)ProtocolParser.ReadUInt32(stream);
						continue;
					case 104:
						instance.EquipHead = (uint)ProtocolParser.ReadUInt32(stream);
						continue;
					case 112:
						instance.EquipHand = (uint)ProtocolParser.ReadUInt32(stream);
						continue;
					case 120:
						instance.PostionX = (uint)ProtocolParser.ReadUInt32(stream);
						continue;
				}
				
				// Same two-byte key handling as the unbounded reader, so fields 16 and 17 are
				// recognised inside length-delimited data too.
				var field = ProtocolParser.ReadKey((byte)keyByte, stream);
				switch (field.Field)
				{
					case 16:
						if (field.WireType != Wire.Varint)
							break;
						instance.PostionY = (uint)ProtocolParser.ReadUInt32(stream);
						continue;
					case 17:
						if (field.WireType != Wire.Varint)
							break;
						instance.PostionZ = (uint)ProtocolParser.ReadUInt32(stream);
						continue;
					default:
						if (field.Field == 0)
							throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
						ProtocolParser.SkipKey(stream, field);
						break;
				}
			}
			return instance;		
		}

		public static CombatMember DeserializeLength(st::Stream stream, int length, CombatMember instance)
		{
			// The caller's length sets the end, and no prefix is read from the stream.
			long limit = stream.Position + length;
			while (true)
			{
				if (stream.Position >= limit)
				{
					if (stream.Position == limit)
						break;
					else
						throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
				}
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
					throw new global::System.IO.EndOfStreamException();
				switch (keyByte)
				{
					case 8:
						instance.Id = (ulong)ProtocolParser.ReadUInt64(stream);
						continue;
					case 18:
						instance.Name = (string)ProtocolParser.ReadString(stream);
						continue;
					case 24:
						instance.RoleId = (uint)ProtocolParser.ReadUInt32(stream);
						continue;
					case 32:
						instance.Position = (uint)ProtocolParser.ReadUInt32(stream);
						continue;
					case 40:
						instance.Robot = ProtocolParser.ReadBool(stream);
						continue;
					case 48:
						instance.Avatar = (uint)ProtocolParser.ReadUInt32(stream);
						continue;
					case 56:
						instance.Flag = (uint)ProtocolParser.ReadUInt32(stream);
						continue;
					case 64:
						instance.Rank = (uint)ProtocolParser.ReadUInt32(stream);
						continue;
					case 72:
						instance.Score = (uint)ProtocolParser.ReadUInt32(stream);
						continue;
					case 80:
						instance.CurScore = (uint)ProtocolParser.ReadUInt32(stream);
						continue;
					case 88:
						instance.CurRange = (uint)ProtocolParser.ReadUInt32(stream);
						continue;
					case 96:
						instance.BoxId = (uint)ProtocolParser.ReadUInt32(stream);
						continue;
					case 104:
						instance.EquipHead = (uint)ProtocolParser.ReadUInt32(stream);
						continue;
					case 112:
						instance.EquipHand = (uint)ProtocolParser.ReadUInt32(stream);
						continue;
					case 120:
						instance.PostionX = (uint)ProtocolParser.ReadUInt32(stream);
						continue;
				}
				
				var field = ProtocolParser.ReadKey((byte)keyByte, stream);
				switch (field.Field)
				{
					case 16:
						if (field.WireType != Wire.Varint)
							break;
						instance.PostionY = (uint)ProtocolParser.ReadUInt32(stream);
						continue;
					case 17:
						if (field.WireType != Wire.Varint)
							break;
						instance.PostionZ = (uint)ProtocolParser.ReadUInt32(stream);
						continue;
					default:
						if (field.Field == 0)
							throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
						ProtocolParser.SkipKey(stream, field);
						break;
				}
			}
			return instance;		
		}
		
		/// <summary>
		/// Writes all seventeen fields in order every time, including zeros and false, using the
		/// shared ProtocolParser.Stack pool for its scratch stream.
		/// </summary>
		public static void Serialize(st::Stream stream, CombatMember instance)
		{		st::MemoryStream ms300 = global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Pop();
			stream.WriteByte(8);
			ProtocolParser.WriteUInt64(stream, (ulong)instance.Id);
			// When Name is null this throws after Id has already been written to stream.
			if(instance.Name == null)
				throw new global::System.ArgumentNullException("Name", "Required by proto specification.");
			stream.WriteByte(18);
			ProtocolParser.WriteBytes(stream, global::System.Text.Encoding.UTF8.GetBytes(instance.Name));
			stream.WriteByte(24);
			ProtocolParser.WriteUInt32(stream, (uint)instance.RoleId);
			stream.WriteByte(32);
			ProtocolParser.WriteUInt32(stream, (uint)instance.Position);
			stream.WriteByte(40);
			// WriteBool writes a varint, 1 for true and 0 for false.
			ProtocolParser.WriteBool(stream, instance.Robot);
			stream.WriteByte(48);
			ProtocolParser.WriteUInt32(stream, (uint)instance.Avatar);
			stream.WriteByte(56);
			ProtocolParser.WriteUInt32(stream, (uint)instance.Flag);
			stream.WriteByte(64);
			ProtocolParser.WriteUInt32(stream, (uint)instance.Rank);
			stream.WriteByte(72);
			ProtocolParser.WriteUInt32(stream, (uint)instance.Score);
			stream.WriteByte(80);
			ProtocolParser.WriteUInt32(stream, (uint)instance.CurScore);
			stream.WriteByte(88);
			ProtocolParser.WriteUInt32(stream, (uint)instance.CurRange);
			stream.WriteByte(96);
			ProtocolParser.WriteUInt32(stream, (uint)instance.BoxId);
			stream.WriteByte(104);
			ProtocolParser.WriteUInt32(stream, (uint)instance.EquipHead);
			stream.WriteByte(112);
			ProtocolParser.WriteUInt32(stream, (uint)instance.EquipHand);
			stream.WriteByte(120);
			ProtocolParser.WriteUInt32(stream, (uint)instance.PostionX);
			// Field 16 with wire type 0 gives key 128. As a varint, 128 needs two bytes: 128
			// (0x80, low seven bits zero with the continuation bit set) and then 1.
			stream.WriteByte(128);
			stream.WriteByte(1);
			ProtocolParser.WriteUInt32(stream, (uint)instance.PostionY);
			// Field 17 gives key (17 << 3) | 0 = 136, written as the varint bytes 136 (0x88) and
			// 1.
			stream.WriteByte(136);
			stream.WriteByte(1);
			ProtocolParser.WriteUInt32(stream, (uint)instance.PostionZ);
			// Returns the borrowed stream to the pool.
			global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Push(ms300);
		}
		
		/// <summary>
		/// Returns exactly the written bytes, without a length prefix.
		/// </summary>
		public static byte[] SerializeToBytes(CombatMember instance)
		{
			using (var ms = new st::MemoryStream())
			{
				Serialize(ms, instance);
				return ms.ToArray();
			}
		}
		
		/// <summary>
		/// Writes a varint byte count and then the body, which is the layout
		/// DeserializeLengthDelimited reads.
		/// </summary>
		public static void SerializeLengthDelimited(st::Stream stream, CombatMember instance)
		{
			var data = SerializeToBytes(instance);
			ProtocolParser.WriteUInt32(stream, (uint)data.Length);
			stream.Write(data, 0, data.Length);
		}

		private ulong _Id = default(ulong);
		public ulong Id
		{
			get { return _Id; }
			set { _Id = value; }
		}
		private string _Name = default(string);
		public string Name
		{
			get { return _Name; }
			set { _Name = value; }
		}
		private uint _RoleId = default(uint);
		public uint RoleId
		{
			get { return _RoleId; }
			set { _RoleId = value; }
		}
		/// <summary>
		/// Position is field 4 and a separate value from PostionX, PostionY and PostionZ, which are
		/// fields 15, 16 and 17.
		/// </summary>
		private uint _Position = default(uint);
		public uint Position
		{
			get { return _Position; }
			set { _Position = value; }
		}
		/// <summary>
		/// Serialized as varint field 5 and always written, so false is sent explicitly.
		/// </summary>
		private bool _Robot = default(bool);
		public bool Robot
		{
			get { return _Robot; }
			set { _Robot = value; }
		}
		private uint _Avatar = default(uint);
		public uint Avatar
		{
			get { return _Avatar; }
			set { _Avatar = value; }
		}
		private uint _Flag = default(uint);
		public uint Flag
		{
			get { return _Flag; }
			set { _Flag = value; }
		}
		private uint _Rank = default(uint);
		public uint Rank
		{
			get { return _Rank; }
			set { _Rank = value; }
		}
		private uint _Score = default(uint);
		public uint Score
		{
			get { return _Score; }
			set { _Score = value; }
		}
		private uint _CurScore = default(uint);
		public uint CurScore
		{
			get { return _CurScore; }
			set { _CurScore = value; }
		}
		private uint _CurRange = default(uint);
		public uint CurRange
		{
			get { return _CurRange; }
			set { _CurRange = value; }
		}
		private uint _BoxId = default(uint);
		public uint BoxId
		{
			get { return _BoxId; }
			set { _BoxId = value; }
		}
		private uint _EquipHead = default(uint);
		public uint EquipHead
		{
			get { return _EquipHead; }
			set { _EquipHead = value; }
		}
		private uint _EquipHand = default(uint);
		public uint EquipHand
		{
			get { return _EquipHand; }
			set { _EquipHand = value; }
		}
		/// <summary>
		/// PostionX is field 15, the last field with a one-byte key. PostionY and PostionZ below
		/// use the two-byte keys handled in the decoded-key switch.
		/// </summary>
		private uint _PostionX = default(uint);
		public uint PostionX
		{
			get { return _PostionX; }
			set { _PostionX = value; }
		}
		private uint _PostionY = default(uint);
		public uint PostionY
		{
			get { return _PostionY; }
			set { _PostionY = value; }
		}
		private uint _PostionZ = default(uint);
		public uint PostionZ
		{
			get { return _PostionZ; }
			set { _PostionZ = value; }
		}
	}
	
}

#endregion
