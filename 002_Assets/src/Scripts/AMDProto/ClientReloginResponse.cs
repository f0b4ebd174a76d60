/*
 * Maps a protocol-buffer message with eight fields to and from streams and byte arrays: three
 * unsigned integers, a repeated CombatMember list, a repeated integer list, a flag and two more
 * unsigned integers. The three Deserialize methods that take an instance hold the parsing loop.
 * They differ only in where they stop: at end of stream, after a varint length prefix, or after a
 * length given by the caller. Every other reader creates or wraps its input and calls one of them.
 * Serialize writes all fields in field-number order, borrowing a scratch MemoryStream from
 * ProtocolParser.Stack to size each nested member before writing its length prefix.
 */
namespace Elvizo {
  [global::System.Serializable]
  public class ClientReloginResponse {

    #region system method

    public ClientReloginResponse() {
    }

    #region  static methods

    /// <summary>
    /// Reads fields until the stream ends, so the stream must hold exactly this one message and
    /// nothing after it.
    /// </summary>
    public static ClientReloginResponse Deserialize(global::System.IO.Stream stream) {
      var instance = new ClientReloginResponse();
      Deserialize(stream, instance);
      return instance;
    }

    public static ClientReloginResponse DeserializeLengthDelimited(global::System.IO.Stream stream) {
      var instance = new ClientReloginResponse();
      DeserializeLengthDelimited(stream, instance);
      return instance;
    }


    public static ClientReloginResponse DeserializeLength(global::System.IO.Stream stream, int length) {
      var instance = new ClientReloginResponse();
      DeserializeLength(stream, length, instance);
      return instance;
    }


    /// <summary>
    /// Wraps the array in a MemoryStream and treats the whole array as one message.
    /// </summary>
    public static ClientReloginResponse Deserialize(byte[] buffer) {
      var instance = new ClientReloginResponse();
      using (var ms = new global::System.IO.MemoryStream(buffer))
        Deserialize(ms, instance);
      return instance;
    }


    /// <summary>
    /// Fills the given instance rather than a new one, so list fields append to whatever it already
    /// holds.
    /// </summary>
    public static ClientReloginResponse Deserialize(byte[] buffer, ClientReloginResponse instance) {
      using (var ms = new global::System.IO.MemoryStream(buffer))
        Deserialize(ms, instance);
      return instance;
    }

    /// <summary>
    /// Creates the two lists if they are null so repeated fields can be appended. With a reused
    /// instance, scalar fields present in the input are overwritten, absent ones keep their old
    /// values, and list entries accumulate.
    /// </summary>
    public static ClientReloginResponse Deserialize(global::System.IO.Stream stream, ClientReloginResponse instance) {
      if (instance.Members == null)
        instance.Members = new global::System.Collections.Generic.List<CombatMember>();
      if (instance.MapIds == null)
        instance.MapIds = new global::System.Collections.Generic.List<int>();
      while (true) {
        // Running out of bytes here, between fields, is the normal end of an unbounded message.
        int keyByte = stream.ReadByte();
        if (keyByte == -1)
          break;

        // Each case is a one-byte key, (field number << 3) | wire type. Keys 8, 16, 24, 40, 48, 56
        // and 64 are fields 1, 2, 3, 5, 6, 7 and 8 as varints, and 34 is field 4 as a
        // length-delimited nested message. A matched case consumes its value and loops.
        switch (keyByte) {
          case 8:
            instance.Type = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
            continue;
          case 16:
            instance.SubType = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
            continue;
          case 24:
            instance.CombatId = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
            continue;
          case 34:
            instance.Members.Add(CombatMember.DeserializeLengthDelimited(stream));
            continue;
          case 40:
            // Map ids travel as 64-bit varints, and the cast back to int keeps the low 32 bits. So
            // -1, written as 0xFFFFFFFFFFFFFFFF, reads back as -1.
            instance.MapIds.Add((int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream));
            continue;
          case 48:
            instance.Ready = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadBool(stream);
            continue;
          case 56:
            instance.LeftTime = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
            continue;
          case 64:
            instance.GameCount = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
            continue;
        }

        // Any other key is parsed in full and its value skipped, so unknown fields are tolerated.
        // This includes multi-byte keys for larger field numbers and known fields with an
        // unexpected wire type.
        var key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
        uint field = key.Field;
        // Field number 0 is not valid protobuf, so it means the reader has lost its place in the
        // stream.
        if (field == 0)
          throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");

        global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
      }

      return instance;
    }

    public static ClientReloginResponse DeserializeLengthDelimited(
      global::System.IO.Stream stream,
      ClientReloginResponse instance) {
      if (instance.Members == null)
        instance.Members = new global::System.Collections.Generic.List<CombatMember>();
      if (instance.MapIds == null)
        instance.MapIds = new global::System.Collections.Generic.List<int>();
      // The message is preceded by its byte length as a varint, which becomes an absolute end
      // position; the stream must support Position.
      long length = (long)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
      long limit = stream.Position + length;
      while (true) {
        // Landing exactly on the limit ends the message. Having passed it means a field value ran
        // over the declared length, which is an error.
        if (stream.Position >= limit) {
          if (stream.Position == limit)
            break;
          else
            throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
        }

        int keyByte = stream.ReadByte();
        // Unlike the unbounded reader, end of stream before the limit is an error, because the
        // prefix promised more bytes.
        if (keyByte == -1)
          throw new global::System.IO.EndOfStreamException();

        switch (keyByte) {
          case 8:
            instance.Type = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
            continue;
          case 16:
            instance.SubType = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
            continue;
          case 24:
            instance.CombatId = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
            continue;
          case 34:
            instance.Members.Add(CombatMember.DeserializeLengthDelimited(stream));
            continue;
          case 40:
            instance.MapIds.Add((int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream));
            continue;
          case 48:
            instance.Ready = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadBool(stream);
            continue;
          case 56:
            instance.LeftTime = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
            continue;
          case 64:
            instance.GameCount = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
            continue;
        }

        var key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
        uint field = key.Field;
        if (field == 0)
          throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");

        global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
      }

      return instance;
    }

    public static ClientReloginResponse DeserializeLength(
      global::System.IO.Stream stream,
      int length,
      ClientReloginResponse instance) {
      if (instance.Members == null)
        instance.Members = new global::System.Collections.Generic.List<CombatMember>();
      if (instance.MapIds == null)
        instance.MapIds = new global::System.Collections.Generic.List<int>();
      // Same bounded loop as DeserializeLengthDelimited, but the length comes from the caller
      // instead of a prefix. For example, Position 10 and length 5 stop reading at 15.
      long limit = stream.Position + (long)length;
      while (true) {
        if (stream.Position >= limit) {
          if (stream.Position == limit)
            break;
          else
            throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
        }

        int keyByte = stream.ReadByte();
        if (keyByte == -1)
          throw new global::System.IO.EndOfStreamException();

        switch (keyByte) {
          case 8:
            instance.Type = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
            continue;
          case 16:
            instance.SubType = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
            continue;
          case 24:
            instance.CombatId = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
            continue;
          case 34:
            instance.Members.Add(CombatMember.DeserializeLengthDelimited(stream));
            continue;
          case 40:
            instance.MapIds.Add((int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream));
            continue;
          case 48:
            instance.Ready = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadBool(stream);
            continue;
          case 56:
            instance.LeftTime = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
            continue;
          case 64:
            instance.GameCount = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
            continue;
        }

        var key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
        uint field = key.Field;
        if (field == 0)
          throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");

        global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
      }

      return instance;
    }

    public static void Serialize(global::System.IO.Stream stream, ClientReloginResponse instance) {
      // The pooled MemoryStream serves as a scratch buffer for each nested CombatMember and is
      // pushed back at the end for later calls.
      var msField = global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Pop();
      // Scalar fields are always written, even when zero or false, each as its one-byte key
      // followed by a varint.
      stream.WriteByte((byte)8);
      global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, instance.Type);
      stream.WriteByte((byte)16);
      global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, instance.SubType);
      stream.WriteByte((byte)24);
      global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, instance.CombatId);
      // A null list writes nothing, and each element gets its own key, so an empty list and a null
      // list serialize the same.
      if (instance.Members != null) {
        foreach (var i in instance.Members) {
          stream.WriteByte((byte)34);
          // Clearing the scratch stream before each member keeps one member's bytes from mixing
          // with the next.
          msField.SetLength(0L);
          CombatMember.Serialize(msField, i);
          uint length = (uint)msField.Length;
          global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, length);
          // GetBuffer exposes the whole underlying array, which can be longer than the data, so
          // only the first length bytes are copied.
          stream.Write(msField.GetBuffer(), 0, (int)length);
        }
      }
      if (instance.MapIds != null) {
        foreach (int enumerator in instance.MapIds) {
          // Each id is written unpacked with key 40. A negative int sign-extends to ulong and
          // takes ten varint bytes.
          stream.WriteByte((byte)40);
          global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)enumerator);
        }
      }
      stream.WriteByte((byte)48);
      global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteBool(stream, instance.Ready);
      stream.WriteByte((byte)56);
      global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, instance.LeftTime);
      stream.WriteByte((byte)64);
      global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, instance.GameCount);
      global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Push(msField);
    }

    public static byte[] SerializeToBytes(ClientReloginResponse instance) {
      using (var ms = new global::System.IO.MemoryStream()) {
        Serialize(ms, instance);
        return ms.ToArray();
      }
    }

    /// <summary>
    /// Serializes to a temporary array first because the varint length prefix must be known before
    /// the body is written. DeserializeLengthDelimited reads this format back.
    /// </summary>
    public static void SerializeLengthDelimited(global::System.IO.Stream stream, ClientReloginResponse instance) {
      byte[] bytes = ClientReloginResponse.SerializeToBytes(instance);
      global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)bytes.Length);
      stream.Write(bytes, 0, bytes.Length);
    }
    #endregion

    #endregion system method

    #region properties

    /// <summary>
    /// Field 1, written even when 0.
    /// </summary>
    public uint Type { get; set; }

    public uint SubType { get; set; }

    public uint CombatId { get; set; }

    /// <summary>
    /// Field 4. It is null on a new instance until a Deserialize call creates it, and Serialize
    /// skips it while null.
    /// </summary>
    public global::System.Collections.Generic.List<CombatMember> Members { get; set; }

    /// <summary>
    /// Field 5, one key per entry on the wire.
    /// </summary>
    public global::System.Collections.Generic.List<int> MapIds { get; set; }

    public bool Ready { get; set; }

    public uint LeftTime { get; set; }

    public uint GameCount { get; set; }

    #endregion properties

  }
}
