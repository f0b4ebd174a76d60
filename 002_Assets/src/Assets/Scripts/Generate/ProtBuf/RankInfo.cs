/*
 * Encodes and decodes RankInfo, one ranking entry made of six unsigned integer fields and a name
 * string, numbered 1 to 7. The three readers share one switch over single-byte keys. Serialize
 * writes every field in field-number order whatever its value, so a default instance still yields
 * a full message. PvpRankListS nests these entries through the length-delimited reader and
 * Serialize.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using SilentOrbit.ProtocolBuffers;


namespace Elvizo
{
	/// <summary>
	/// Numeric fields stay 0 and ActorName stays null when a read does not supply them.
	/// </summary>
	[global::System.Serializable]
	public class RankInfo
	{
		public RankInfo()
		{
		}
		public static RankInfo Deserialize(Stream stream)
		{
			RankInfo instance = new RankInfo();
			Deserialize(stream, instance);
			return instance;
		}

		public static RankInfo DeserializeLengthDelimited(Stream stream)
		{
			RankInfo instance = new RankInfo();
			DeserializeLengthDelimited(stream, instance);
			return instance;
		}

		public static RankInfo DeserializeLength(Stream stream, int length)
		{
			RankInfo instance = new RankInfo();
			DeserializeLength(stream, length, instance);
			return instance;
		}

		public static RankInfo Deserialize(byte[] buffer)
		{
			RankInfo instance = new RankInfo();
			using (var ms = new MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}

		public static RankInfo Deserialize(byte[] buffer, RankInfo instance)
		{
			using (var ms = new MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}

		public static RankInfo Deserialize(Stream stream, RankInfo instance)
		{
			while (true)
			{
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
					break;
				
				// Each case byte is (field << 3) | wire type: 8, 16, 24, 32, 48 and 56 are varint
				// fields 1, 2, 3, 4, 6 and 7, and 42 is field 5 with wire type 2, a
				// length-prefixed UTF-8 string. Fields may arrive in any order, and a repeated one
				// overwrites the earlier value.
				switch (keyByte)
				{
					case 8:
						instance.Rank = ProtocolParser.ReadUInt32(stream);
						continue;
					case 16:
						// Id is the only 64-bit field; the other numbers are read as 32-bit
						// varints.
						instance.Id = ProtocolParser.ReadUInt64(stream);
						continue;
					case 24:
						instance.Avatar = ProtocolParser.ReadUInt32(stream);
						continue;
					case 32:
						instance.Flag = ProtocolParser.ReadUInt32(stream);
						continue;
					case 42:
						instance.ActorName = ProtocolParser.ReadString(stream);
						continue;
					case 48:
						instance.RankId = ProtocolParser.ReadUInt32(stream);
						continue;
					case 56:
						instance.RankScore = ProtocolParser.ReadUInt32(stream);
						continue;
				}
				
				Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
				if (key.Field == 0)
					throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
				ProtocolParser.SkipKey(stream, key);
			}
			return instance;
		}

		public static RankInfo DeserializeLengthDelimited(Stream stream, RankInfo instance)
		{
			// PvpRankListS calls this once per list entry; the prefix makes the read stop at the
			// entry's end even though more entries follow in the same stream.
			long length = ProtocolParser.ReadUInt32(stream);
			length += stream.Position;
			while (true)
			{
				int keyByte;
				if (stream.Position >= length)
				{
					if (stream.Position == length)
						break;
					else
						throw new ProtocolBufferException("Read past max limit");
				}
				keyByte = stream.ReadByte();
				if (keyByte == -1)
					throw new System.IO.EndOfStreamException();
				
				switch (keyByte)
				{
					case 8:
						instance.Rank = ProtocolParser.ReadUInt32(stream);
						continue;
					case 16:
						instance.Id = ProtocolParser.ReadUInt64(stream);
						continue;
					case 24:
						instance.Avatar = ProtocolParser.ReadUInt32(stream);
						continue;
					case 32:
						instance.Flag = ProtocolParser.ReadUInt32(stream);
						continue;
					case 42:
						instance.ActorName = ProtocolParser.ReadString(stream);
						continue;
					case 48:
						instance.RankId = ProtocolParser.ReadUInt32(stream);
						continue;
					case 56:
						instance.RankScore = ProtocolParser.ReadUInt32(stream);
						continue;
				}
				
				Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
				if (key.Field == 0)
					throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
				ProtocolParser.SkipKey(stream, key);
			}
			return instance;
		}

		public static RankInfo DeserializeLength(Stream stream, int length, RankInfo instance)
		{
			// The limit is absolute: a call at Position 10 with length 12 stops at 22 and throws
			// if a value carries past it.
			long limit = stream.Position + length;
			while (true)
			{
				int keyByte;
				if (stream.Position >= limit)
				{
					if (stream.Position == limit)
						break;
					else
						throw new ProtocolBufferException("Read past max limit");
				}
				keyByte = stream.ReadByte();
				if (keyByte == -1)
					throw new System.IO.EndOfStreamException();
				
				switch (keyByte)
				{
					case 8:
						instance.Rank = ProtocolParser.ReadUInt32(stream);
						continue;
					case 16:
						instance.Id = ProtocolParser.ReadUInt64(stream);
						continue;
					case 24:
						instance.Avatar = ProtocolParser.ReadUInt32(stream);
						continue;
					case 32:
						instance.Flag = ProtocolParser.ReadUInt32(stream);
						continue;
					case 42:
						instance.ActorName = ProtocolParser.ReadString(stream);
						continue;
					case 48:
						instance.RankId = ProtocolParser.ReadUInt32(stream);
						continue;
					case 56:
						instance.RankScore = ProtocolParser.ReadUInt32(stream);
						continue;
				}
				
				Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
				if (key.Field == 0)
					throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
				ProtocolParser.SkipKey(stream, key);
			}
			return instance;
		}

		public static void Serialize(Stream stream, RankInfo instance)
		{
			var msField = ProtocolParser.Stack.Pop();

			// Every field is written even when 0, so a message takes at least 14 bytes: seven
			// one-byte keys, six one-byte varints for zeros and a one-byte length for an empty
			// name.
			stream.WriteByte(8);
			ProtocolParser.WriteUInt32(stream, instance.Rank);
			stream.WriteByte(16);
			ProtocolParser.WriteUInt64(stream, instance.Id);
			stream.WriteByte(24);
			ProtocolParser.WriteUInt32(stream, instance.Avatar);
			stream.WriteByte(32);
			ProtocolParser.WriteUInt32(stream, instance.Flag);
			// The check sits after fields 1 to 4 are written, so a null ActorName throws with
			// those bytes already in the stream; an empty string passes.
			if (instance.ActorName == null)
				throw new ArgumentNullException("ActorName", "Required by proto specification.");
			stream.WriteByte(42);
			ProtocolParser.WriteBytes(stream, global::System.Text.Encoding.UTF8.GetBytes(instance.ActorName));
			stream.WriteByte(48);
			ProtocolParser.WriteUInt32(stream, instance.RankId);
			stream.WriteByte(56);
			ProtocolParser.WriteUInt32(stream, instance.RankScore);

			ProtocolParser.Stack.Push(msField);
		}

		public static byte[] SerializeToBytes(RankInfo instance)
		{
			using (var ms = new MemoryStream())
			{
				Serialize(ms, instance);
				return ms.ToArray();
			}
		}

		/// <summary>
		/// The prefix written here is the one DeserializeLengthDelimited reads back to find the
		/// message's end.
		/// </summary>
		public static void SerializeLengthDelimited(Stream stream, RankInfo instance)
		{
			byte[] protobuf = SerializeToBytes(instance);
			ProtocolParser.WriteUInt32(stream, (uint)protobuf.Length);
			stream.Write(protobuf, 0, protobuf.Length);
		}

		public uint Rank { get; set; }

		public ulong Id { get; set; }

		public uint Avatar { get; set; }

		public uint Flag { get; set; }

		/// <summary>
		/// Written as UTF-8 bytes and read back with ReadString, so its wire length counts bytes,
		/// not characters.
		/// </summary>
		public string ActorName { get; set; }

		public uint RankId { get; set; }

		public uint RankScore { get; set; }

	}

}
