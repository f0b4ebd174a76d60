/*
 * Encodes and decodes PvpRankListS, a message whose only field is a repeated list of RankInfo
 * entries, each stored as its own length-delimited field 1. Reading hands every entry to
 * RankInfo.DeserializeLengthDelimited, which consumes that entry's length prefix and body. Writing
 * serializes each entry into a scratch MemoryStream popped from ProtocolParser.Stack to learn its
 * size before emitting the prefix and bytes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SilentOrbit.ProtocolBuffers;


namespace Elvizo
{
	/// <summary>
	/// A null or empty RankList writes no bytes; after any read RankList is non-null, possibly
	/// empty.
	/// </summary>
	[global::System.Serializable]
	public class PvpRankListS
	{
		public PvpRankListS()
		{
		}
		public static PvpRankListS Deserialize(Stream stream)
		{
			PvpRankListS instance = new PvpRankListS();
			Deserialize(stream, instance);
			return instance;
		}

		public static PvpRankListS DeserializeLengthDelimited(Stream stream)
		{
			PvpRankListS instance = new PvpRankListS();
			DeserializeLengthDelimited(stream, instance);
			return instance;
		}

		public static PvpRankListS DeserializeLength(Stream stream, int length)
		{
			PvpRankListS instance = new PvpRankListS();
			DeserializeLength(stream, length, instance);
			return instance;
		}

		public static PvpRankListS Deserialize(byte[] buffer)
		{
			PvpRankListS instance = new PvpRankListS();
			using (var ms = new MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}

		public static PvpRankListS Deserialize(byte[] buffer, PvpRankListS instance)
		{
			using (var ms = new MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}

		public static PvpRankListS Deserialize(Stream stream, PvpRankListS instance)
		{
			// Creates the list only when missing, so reading into a reused instance appends to the
			// entries it already holds rather than replacing them.
			if (instance.RankList == null)
				instance.RankList = new global::System.Collections.Generic.List<Elvizo.RankInfo>();
			while (true)
			{
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
					break;
				
				switch (keyByte)
				{
					// Key byte 10 is field 1, wire type 2; each occurrence adds one entry in
					// stream order, e.g. three such keys give three entries.
					case 10:
						instance.RankList.Add(global::Elvizo.RankInfo.DeserializeLengthDelimited(stream));
						continue;
				}
				
				Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
				if (key.Field == 0)
					throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
				ProtocolParser.SkipKey(stream, key);
			}
			return instance;
		}

		public static PvpRankListS DeserializeLengthDelimited(Stream stream, PvpRankListS instance)
		{
			if (instance.RankList == null)
				instance.RankList = new global::System.Collections.Generic.List<Elvizo.RankInfo>();
			// The outer length bounds the whole list; each nested entry reads its own prefix
			// inside it, and an entry that runs past the outer end is caught by the Position check
			// on the next pass.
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
					case 10:
						instance.RankList.Add(global::Elvizo.RankInfo.DeserializeLengthDelimited(stream));
						continue;
				}
				
				Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
				if (key.Field == 0)
					throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
				ProtocolParser.SkipKey(stream, key);
			}
			return instance;
		}

		public static PvpRankListS DeserializeLength(Stream stream, int length, PvpRankListS instance)
		{
			if (instance.RankList == null)
				instance.RankList = new global::System.Collections.Generic.List<Elvizo.RankInfo>();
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
					case 10:
						instance.RankList.Add(global::Elvizo.RankInfo.DeserializeLengthDelimited(stream));
						continue;
				}
				
				Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
				if (key.Field == 0)
					throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
				ProtocolParser.SkipKey(stream, key);
			}
			return instance;
		}

		public static void Serialize(Stream stream, PvpRankListS instance)
		{
			// RankInfo.Serialize pops its own buffer from the same stack, so writing an entry into
			// msField does not disturb msField.
			var msField = ProtocolParser.Stack.Pop();

			if (instance.RankList != null)
			{
				foreach (var i in instance.RankList)
				{
					stream.WriteByte(10);
					// Clearing the length reuses one buffer for every entry, so s1 is the current
					// entry's size alone.
					msField.SetLength(0);
					global::Elvizo.RankInfo.Serialize(msField, i);
					uint s1 = (uint)msField.Length;
					ProtocolParser.WriteUInt32(stream, s1);
					// GetBuffer returns the whole underlying array, which may be longer than the
					// data, so only the first s1 bytes are written.
					stream.Write(msField.GetBuffer(), 0, (int)s1);
				}
			}

			ProtocolParser.Stack.Push(msField);
		}

		public static byte[] SerializeToBytes(PvpRankListS instance)
		{
			using (var ms = new MemoryStream())
			{
				Serialize(ms, instance);
				return ms.ToArray();
			}
		}

		public static void SerializeLengthDelimited(Stream stream, PvpRankListS instance)
		{
			byte[] protobuf = SerializeToBytes(instance);
			ProtocolParser.WriteUInt32(stream, (uint)protobuf.Length);
			stream.Write(protobuf, 0, protobuf.Length);
		}

		public System.Collections.Generic.List<Elvizo.RankInfo> RankList { get; set; }

	}

}
