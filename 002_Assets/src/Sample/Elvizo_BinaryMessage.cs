/*
 * Converts three message types to and from the protocol buffers wire format, each with the same
 * set of static readers and writers built on SilentOrbit.ProtocolBuffers.ProtocolParser. Every
 * reader loops over one-byte keys. Each known key byte is matched to a property, and any other key
 * goes to ReadKey and SkipKey, so unknown fields are passed over rather than rejected. The readers
 * differ only in where they stop: at the end of the stream, after a varint length prefix read from
 * the stream, or after a byte count the caller gives. The last two throw if a field runs past that
 * end. The byte-array and length-delimited writers both go through Serialize, which writes fields
 * in field-number order with a key byte before each value.
 */
using System;
namespace Elvizo
{
	/// <summary>
	/// Holds one unsigned value, sent as field 1 as a varint. Key byte 8 is (1 &lt;&lt; 3) | 0, the
	/// protocol buffers key for field 1 with wire type 0.
	/// </summary>
	[Serializable]
	public class PvpCombatReturnLeftTime
	{
		public PvpCombatReturnLeftTime()
		{
		}
		/// <summary>
		/// Reads until the stream reports its end, so the stream must hold this message alone; any
		/// bytes after it would be parsed as more fields of the same message.
		/// </summary>
		public static PvpCombatReturnLeftTime Deserialize(System.IO.Stream stream)
		{
			var instance = new PvpCombatReturnLeftTime();
			Deserialize(stream, instance);
			return instance;
		}

		/// <summary>
		/// Expects a varint byte count in front of the message body, as SerializeLengthDelimited
		/// writes it.
		/// </summary>
		public static PvpCombatReturnLeftTime DeserializeLengthDelimited(System.IO.Stream stream)
		{
			PvpCombatReturnLeftTime instance = new PvpCombatReturnLeftTime();
			DeserializeLengthDelimited(stream, instance);
			return instance;
		}

		/// <summary>
		/// Reads exactly length bytes from the current position; the caller gives the size instead
		/// of a prefix in the stream.
		/// </summary>
		public static PvpCombatReturnLeftTime DeserializeLength(System.IO.Stream stream, int length)
		{
			PvpCombatReturnLeftTime instance = new PvpCombatReturnLeftTime();
			DeserializeLength(stream, length, instance);
			return instance;
		}
		
		/// <summary>
		/// Wraps the whole array in a MemoryStream, so the array must hold exactly one message with
		/// no length prefix.
		/// </summary>
		public static PvpCombatReturnLeftTime Deserialize(byte[] buffer)
		{
			PvpCombatReturnLeftTime instance = new PvpCombatReturnLeftTime();
			using (var ms = new System.IO.MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}

		/// <summary>
		/// Fills an existing instance, so properties whose keys do not appear in the buffer keep
		/// the values they had before the call.
		/// </summary>
		public static PvpCombatReturnLeftTime Deserialize(byte[] buffer, PvpCombatReturnLeftTime instance)
		{
			using (var ms = new System.IO.MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}

		/// <summary>
		/// An empty stream returns the instance unchanged. A key that appears twice overwrites the
		/// earlier value, so the last occurrence wins.
		/// </summary>
		public static PvpCombatReturnLeftTime Deserialize(System.IO.Stream stream, PvpCombatReturnLeftTime instance)
		{
			for(;;)
			{
				int num = stream.ReadByte();
				if (num == -1)
					break;

				// The fast path compares the whole key byte, wire type included. Field 1 sent with
				// another wire type, such as byte 10 for length-delimited, misses this test and is
				// skipped below instead of read.
				if (num == 8)
				{
					instance.LeftTime = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
					continue;
				}
				// ReadKey starts from the byte already consumed and reads any further varint
				// bytes, so keys for field numbers above 15, which take two or more bytes, are
				// decoded here.
				SilentOrbit.ProtocolBuffers.Key key = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)num, stream);
				uint field = key.Field;
				// Field number 0 is never valid in the protocol buffers format, so reaching it
				// means the reader is out of step with the data.
				if (field == 0)
					throw new SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
				// SkipKey moves past the value according to its wire type and leaves the stream at
				// the next key.
				SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
			}

			return instance;
		}

		public static PvpCombatReturnLeftTime DeserializeLengthDelimited(System.IO.Stream stream, PvpCombatReturnLeftTime instance)
		{
			// The prefix counts only body bytes, so the end offset is the prefix plus the position
			// after the prefix was read: a prefix of 3 read at offset 0 gives 1 + 3 = 4. The
			// stream must be able to report Position.
			long timesLength = (long)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
			timesLength += stream.Position;
			while (stream.Position < timesLength)
			{
				int num = stream.ReadByte();
				// Unlike the unbounded reader, running out of data before the end offset is an
				// error, not a normal stop.
				if (num == -1)
					throw new System.IO.EndOfStreamException();

				if (num == 8)
				{
					instance.LeftTime = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
					continue;
				}
				SilentOrbit.ProtocolBuffers.Key key = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)num, stream);
				uint field = key.Field;
				if (field == 0)
					throw new SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
				SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
			}	
			// A value whose bytes cross the end offset leaves Position beyond it; the loop stops,
			// and this check turns the overrun into an exception. A zero-length body skips the
			// loop and passes.
			if (stream.Position != timesLength)
				throw new SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
			return instance;
		}

		public static PvpCombatReturnLeftTime DeserializeLength(System.IO.Stream stream, int length, PvpCombatReturnLeftTime instance)
		{
			// Same bounds as the length-delimited reader, but the end comes from the argument:
			// length 5 at position 10 stops at 15.
			long timesLength = stream.Position + length;
			while (stream.Position < timesLength)
			{
				int num = stream.ReadByte();
				if (num == -1)
					throw new System.IO.EndOfStreamException();

				if (num == 8)
				{
					instance.LeftTime = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
					continue;
				}
				SilentOrbit.ProtocolBuffers.Key key = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)num, stream);
				uint field = key.Field;
				if (field == 0)
					throw new SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
				SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
			}	
			if (stream.Position != timesLength)
				throw new SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
			return instance;
		}
		
		/// <summary>
		/// LeftTime is written even when it is 0, so the output is never empty. A value of 300
		/// becomes 08 AC 02: the key byte, then the two-byte varint for 300.
		/// </summary>
		public static void Serialize(System.IO.Stream stream, PvpCombatReturnLeftTime instance)
		{
			var ms = SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Pop();
			stream.WriteByte((byte)8);
			SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)instance.LeftTime);
			SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Push(ms);
		}

		/// <summary>
		/// Returns only the message body, with no length prefix.
		/// </summary>
		public static byte[] SerializeToBytes(PvpCombatReturnLeftTime instance)
		{
			using (var ms = new System.IO.MemoryStream())
			{
				Serialize(ms, instance);
				return ms.ToArray();
			}
		}

		/// <summary>
		/// Serializes to a temporary array first because the body length must be known before the
		/// prefix is written. For LeftTime 300 the output is 03 08 AC 02.
		/// </summary>
		public static void SerializeLengthDelimited(System.IO.Stream stream, PvpCombatReturnLeftTime instance)
		{
			byte[] buffer = PvpCombatReturnLeftTime.SerializeToBytes(instance);
			SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
			stream.Write(buffer, 0, buffer.Length);
		}
		#region PvpCombatReturnLeftTime Members

		/// <summary>
		/// Encoded as an unsigned varint: one byte for values below 128, up to five bytes for the
		/// largest uint.
		/// </summary>
		public uint LeftTime
		{
			get;
			set;
		}


		#endregion
	}

	/// <summary>
	/// Holds two signed integers, fields 1 and 2, both varints with key bytes 8 and 16.
	/// </summary>
	[Serializable]
	public class ErrorCodeRes
	{
		public ErrorCodeRes()
		{
		}
		public static ErrorCodeRes Deserialize(System.IO.Stream stream)
		{
			var instance = new ErrorCodeRes();
			Deserialize(stream, instance);
			return instance;
		}

		public static ErrorCodeRes DeserializeLengthDelimited(System.IO.Stream stream)
		{
			ErrorCodeRes instance = new ErrorCodeRes();
			DeserializeLengthDelimited(stream, instance);
			return instance;
		}

		public static ErrorCodeRes DeserializeLength(System.IO.Stream stream, int length)
		{
			ErrorCodeRes instance = new ErrorCodeRes();
			DeserializeLength(stream, length, instance);
			return instance;
		}
		
		public static ErrorCodeRes Deserialize(byte[] buffer)
		{
			ErrorCodeRes instance = new ErrorCodeRes();
			using (var ms = new System.IO.MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}

		public static ErrorCodeRes Deserialize(byte[] buffer, ErrorCodeRes instance)
		{
			using (var ms = new System.IO.MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}

		public static ErrorCodeRes Deserialize(System.IO.Stream stream, ErrorCodeRes instance)
		{
			for(;;)
			{
				int num = stream.ReadByte();
				if (num == -1)
					break;

				// The switch handles the two single-byte keys. A matched case continues the outer
				// loop, and any byte left unmatched falls through to the generic key handling
				// below.
				switch(num)
				{
					case 8:
					{
						// The varint is read as 64 bits and cast to int, which keeps the low 32
						// bits. A negative value that Serialize wrote as ten bytes, such as -1 as
						// 0xFFFFFFFFFFFFFFFF, comes back as -1 here.
						instance.MsgID = (int)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
						continue;
					}
					case 16:
					{
						// Ec goes through the same read-and-truncate step as MsgID.
						instance.Ec = (int)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
						continue;
					}

				}
				// Reached for any key byte other than 8 or 16, including the first byte of a
				// multi-byte key.
				SilentOrbit.ProtocolBuffers.Key key = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)num, stream);
				uint field = key.Field;
				if (field == 0)
					throw new SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
				SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
			}

			return instance;
		}

		public static ErrorCodeRes DeserializeLengthDelimited(System.IO.Stream stream, ErrorCodeRes instance)
		{
			long timesLength = (long)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
			timesLength += stream.Position;
			while (stream.Position < timesLength)
			{
				int num = stream.ReadByte();
				if (num == -1)
					throw new System.IO.EndOfStreamException();

				switch(num)
				{
					case 8:
					{
						instance.MsgID = (int)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
						continue;
					}
					case 16:
					{
						instance.Ec = (int)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
						continue;
					}

				}
				SilentOrbit.ProtocolBuffers.Key key = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)num, stream);
				uint field = key.Field;
				if (field == 0)
					throw new SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
				SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
			}	
			if (stream.Position != timesLength)
				throw new SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
			return instance;
		}

		/// <summary>
		/// Length counts bytes from the current position, not from the start of the stream.
		/// </summary>
		public static ErrorCodeRes DeserializeLength(System.IO.Stream stream, int length, ErrorCodeRes instance)
		{
			long timesLength = stream.Position + length;
			while (stream.Position < timesLength)
			{
				int num = stream.ReadByte();
				if (num == -1)
					throw new System.IO.EndOfStreamException();

				switch(num)
				{
					case 8:
					{
						instance.MsgID = (int)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
						continue;
					}
					case 16:
					{
						instance.Ec = (int)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
						continue;
					}

				}
				SilentOrbit.ProtocolBuffers.Key key = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)num, stream);
				uint field = key.Field;
				if (field == 0)
					throw new SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
				SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
			}	
			if (stream.Position != timesLength)
				throw new SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
			return instance;
		}
		
		/// <summary>
		/// Both fields are always written. Casting a negative int to ulong sign-extends it, so -1
		/// takes a ten-byte varint and two such fields make 22 bytes. MsgID 0 and Ec 0 give the
		/// four bytes 08 00 10 00.
		/// </summary>
		public static void Serialize(System.IO.Stream stream, ErrorCodeRes instance)
		{
			var ms = SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Pop();
			stream.WriteByte((byte)8);
			SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.MsgID);
			stream.WriteByte((byte)16);
			SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.Ec);
			SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Push(ms);
		}

		public static byte[] SerializeToBytes(ErrorCodeRes instance)
		{
			using (var ms = new System.IO.MemoryStream())
			{
				Serialize(ms, instance);
				return ms.ToArray();
			}
		}

		/// <summary>
		/// Writes the prefix, then the body: MsgID 1 and Ec 2 give 04 08 01 10 02.
		/// </summary>
		public static void SerializeLengthDelimited(System.IO.Stream stream, ErrorCodeRes instance)
		{
			byte[] buffer = ErrorCodeRes.SerializeToBytes(instance);
			SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
			stream.Write(buffer, 0, buffer.Length);
		}
		#region ErrorCodeRes Members

		/// <summary>
		/// Any int value survives the round trip through the unsigned 64-bit encoding that
		/// Serialize uses.
		/// </summary>
		public int MsgID
		{
			get;
			set;
		}

		public int Ec
		{
			get;
			set;
		}


		#endregion
	}

	/// <summary>
	/// Holds six fields. Five are strings sent length-delimited, with key bytes 10, 18, 26, 42 and
	/// 50 for fields 1, 2, 3, 5 and 6. One is an unsigned varint, with key byte 32 for field 4.
	/// </summary>
	[Serializable]
	public class ClientLoginRequest
	{
		public ClientLoginRequest()
		{
		}
		public static ClientLoginRequest Deserialize(System.IO.Stream stream)
		{
			var instance = new ClientLoginRequest();
			Deserialize(stream, instance);
			return instance;
		}

		public static ClientLoginRequest DeserializeLengthDelimited(System.IO.Stream stream)
		{
			ClientLoginRequest instance = new ClientLoginRequest();
			DeserializeLengthDelimited(stream, instance);
			return instance;
		}

		public static ClientLoginRequest DeserializeLength(System.IO.Stream stream, int length)
		{
			ClientLoginRequest instance = new ClientLoginRequest();
			DeserializeLength(stream, length, instance);
			return instance;
		}
		
		public static ClientLoginRequest Deserialize(byte[] buffer)
		{
			ClientLoginRequest instance = new ClientLoginRequest();
			using (var ms = new System.IO.MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}

		public static ClientLoginRequest Deserialize(byte[] buffer, ClientLoginRequest instance)
		{
			using (var ms = new System.IO.MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}

		/// <summary>
		/// Does not check required fields. A message without Token, Account or Version deserializes
		/// without error and leaves those properties null, which Serialize then rejects.
		/// </summary>
		public static ClientLoginRequest Deserialize(System.IO.Stream stream, ClientLoginRequest instance)
		{
			for(;;)
			{
				int num = stream.ReadByte();
				if (num == -1)
					break;

				switch(num)
				{
					case 10:
					{
						// ReadString reads a varint byte count and decodes that many following
						// bytes as UTF-8.
						instance.Token = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
						continue;
					}
					case 18:
					{
						instance.Account = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
						continue;
					}
					case 26:
					{
						instance.Version = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
						continue;
					}
					// Flag is the only varint field in this type.
					case 32:
					{
						instance.Flag = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
						continue;
					}
					case 42:
					{
						instance.Language = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
						continue;
					}
					case 50:
					{
						instance.ThirdAccount = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
						continue;
					}

				}
				SilentOrbit.ProtocolBuffers.Key key = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)num, stream);
				uint field = key.Field;
				if (field == 0)
					throw new SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
				SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
			}

			return instance;
		}

		/// <summary>
		/// A string whose declared length runs past the prefix's end is still read, moving Position
		/// beyond the end; the check after the loop then throws.
		/// </summary>
		public static ClientLoginRequest DeserializeLengthDelimited(System.IO.Stream stream, ClientLoginRequest instance)
		{
			long timesLength = (long)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
			timesLength += stream.Position;
			while (stream.Position < timesLength)
			{
				int num = stream.ReadByte();
				if (num == -1)
					throw new System.IO.EndOfStreamException();

				switch(num)
				{
					case 10:
					{
						instance.Token = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
						continue;
					}
					case 18:
					{
						instance.Account = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
						continue;
					}
					case 26:
					{
						instance.Version = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
						continue;
					}
					case 32:
					{
						instance.Flag = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
						continue;
					}
					case 42:
					{
						instance.Language = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
						continue;
					}
					case 50:
					{
						instance.ThirdAccount = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
						continue;
					}

				}
				SilentOrbit.ProtocolBuffers.Key key = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)num, stream);
				uint field = key.Field;
				if (field == 0)
					throw new SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
				SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
			}	
			if (stream.Position != timesLength)
				throw new SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
			return instance;
		}

		/// <summary>
		/// With length 0 no field is read and the instance comes back unchanged.
		/// </summary>
		public static ClientLoginRequest DeserializeLength(System.IO.Stream stream, int length, ClientLoginRequest instance)
		{
			long timesLength = stream.Position + length;
			while (stream.Position < timesLength)
			{
				int num = stream.ReadByte();
				if (num == -1)
					throw new System.IO.EndOfStreamException();

				switch(num)
				{
					case 10:
					{
						instance.Token = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
						continue;
					}
					case 18:
					{
						instance.Account = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
						continue;
					}
					case 26:
					{
						instance.Version = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
						continue;
					}
					case 32:
					{
						instance.Flag = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
						continue;
					}
					case 42:
					{
						instance.Language = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
						continue;
					}
					case 50:
					{
						instance.ThirdAccount = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
						continue;
					}

				}
				SilentOrbit.ProtocolBuffers.Key key = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)num, stream);
				uint field = key.Field;
				if (field == 0)
					throw new SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
				SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
			}	
			if (stream.Position != timesLength)
				throw new SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
			return instance;
		}
		
		/// <summary>
		/// Token, Account and Version must not be null. Each check runs only when its field is
		/// reached, so if Account is null the Token bytes are already in the stream when the
		/// exception is thrown.
		/// </summary>
		public static void Serialize(System.IO.Stream stream, ClientLoginRequest instance)
		{
			var ms = SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Pop();
			if(instance.Token == null)
				throw new ArgumentNullException("Token", "Required by proto specification.");
			stream.WriteByte((byte)10);
			// The length written is the UTF-8 byte count, not the character count, so a non-ASCII
			// character adds more than one. WriteBytes writes that count as a varint, then the
			// bytes: Token "ab" becomes 0A 02 61 62.
			SilentOrbit.ProtocolBuffers.ProtocolParser.WriteBytes(stream, System.Text.Encoding.UTF8.GetBytes(instance.Token));
			if(instance.Account == null)
				throw new ArgumentNullException("Account", "Required by proto specification.");
			stream.WriteByte((byte)18);
			SilentOrbit.ProtocolBuffers.ProtocolParser.WriteBytes(stream, System.Text.Encoding.UTF8.GetBytes(instance.Account));
			if(instance.Version == null)
				throw new ArgumentNullException("Version", "Required by proto specification.");
			stream.WriteByte((byte)26);
			SilentOrbit.ProtocolBuffers.ProtocolParser.WriteBytes(stream, System.Text.Encoding.UTF8.GetBytes(instance.Version));
			// Flag cannot be null and is always written, 0 included.
			stream.WriteByte((byte)32);
			SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)instance.Flag);
			// Language and ThirdAccount are optional: null writes nothing, and a reader that never
			// sees key 42 or 50 leaves the property as it was, which is null on a new instance.
			if(instance.Language != null)
			{
				stream.WriteByte((byte)42);
				SilentOrbit.ProtocolBuffers.ProtocolParser.WriteBytes(stream, System.Text.Encoding.UTF8.GetBytes(instance.Language));
			}
			if(instance.ThirdAccount != null)
			{
				stream.WriteByte((byte)50);
				SilentOrbit.ProtocolBuffers.ProtocolParser.WriteBytes(stream, System.Text.Encoding.UTF8.GetBytes(instance.ThirdAccount));
			}
			SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Push(ms);
		}

		public static byte[] SerializeToBytes(ClientLoginRequest instance)
		{
			using (var ms = new System.IO.MemoryStream())
			{
				Serialize(ms, instance);
				return ms.ToArray();
			}
		}

		/// <summary>
		/// The body is built in full before the prefix, so a missing required field throws before
		/// any byte reaches the target stream.
		/// </summary>
		public static void SerializeLengthDelimited(System.IO.Stream stream, ClientLoginRequest instance)
		{
			byte[] buffer = ClientLoginRequest.SerializeToBytes(instance);
			SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
			stream.Write(buffer, 0, buffer.Length);
		}
		#region ClientLoginRequest Members

		/// <summary>
		/// Required when serializing; null makes Serialize throw ArgumentNullException, as it does
		/// for Account and Version.
		/// </summary>
		public string Token
		{
			get;
			set;
		}

		public string Account
		{
			get;
			set;
		}

		public string Version
		{
			get;
			set;
		}

		public uint Flag
		{
			get;
			set;
		}

		/// <summary>
		/// Optional; null leaves the field out of the output, as it does for ThirdAccount.
		/// </summary>
		public string Language
		{
			get;
			set;
		}

		public string ThirdAccount
		{
			get;
			set;
		}


		#endregion
	}
}
