/*
 * Maps a four-field protocol-buffer message to and from streams and byte arrays: an unsigned id, a
 * string and two unsigned integers. The three Deserialize methods that take an instance hold the
 * parsing loop. They stop at end of stream, after the byte count given by a varint length prefix,
 * or after a length given by the caller. The other readers create or wrap input and call them.
 * Serialize writes all four fields in field-number order and rejects a null Name.
 */
namespace Elvizo {
  [global::System.Serializable]
  public class CombatMatchReq {

    #region system method

    public CombatMatchReq() {
    }

    #region  static methods

    public static CombatMatchReq Deserialize(global::System.IO.Stream stream) {
      var instance = new CombatMatchReq();
      Deserialize(stream, instance);
      return instance;
    }

    public static CombatMatchReq DeserializeLengthDelimited(global::System.IO.Stream stream) {
      var instance = new CombatMatchReq();
      DeserializeLengthDelimited(stream, instance);
      return instance;
    }


    public static CombatMatchReq DeserializeLength(global::System.IO.Stream stream, int length) {
      var instance = new CombatMatchReq();
      DeserializeLength(stream, length, instance);
      return instance;
    }


    /// <summary>
    /// The whole array is parsed as one message, and reading stops when the MemoryStream runs out.
    /// </summary>
    public static CombatMatchReq Deserialize(byte[] buffer) {
      var instance = new CombatMatchReq();
      using (var ms = new global::System.IO.MemoryStream(buffer))
        Deserialize(ms, instance);
      return instance;
    }


    /// <summary>
    /// Fills the given instance: fields present in the input overwrite its values, and absent ones
    /// are left as they were.
    /// </summary>
    public static CombatMatchReq Deserialize(byte[] buffer, CombatMatchReq instance) {
      using (var ms = new global::System.IO.MemoryStream(buffer))
        Deserialize(ms, instance);
      return instance;
    }

    public static CombatMatchReq Deserialize(global::System.IO.Stream stream, CombatMatchReq instance) {
      while (true) {
        int keyByte = stream.ReadByte();
        if (keyByte == -1)
          break;

        // One-byte keys are (field number << 3) | wire type. Keys 8, 24 and 32 are varint fields
        // 1, 3 and 4, and 18 is field 2 as a length-delimited string.
        switch (keyByte) {
          case 8:
            instance.RoleId = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
            continue;
          case 18:
            instance.Name = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
            continue;
          case 24:
            instance.Type = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
            continue;
          case 32:
            instance.SubType = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
            continue;
        }

        // Other keys, multi-byte ones included, are parsed in full and their values skipped, so
        // fields not listed above are ignored rather than failing.
        var key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
        uint field = key.Field;
        // A field number of 0 cannot occur in valid protobuf and means the reader has lost its
        // place in the stream.
        if (field == 0)
          throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");

        global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
      }

      return instance;
    }

    public static CombatMatchReq DeserializeLengthDelimited(
      global::System.IO.Stream stream,
      CombatMatchReq instance) {
      // Reads the varint byte count and turns it into an absolute end position; for example,
      // Position 4 and length 20 give a limit of 24. The stream must support Position.
      long length = (long)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
      long limit = stream.Position + length;
      while (true) {
        // Stopping exactly at the limit ends the message, while overshooting means the last value
        // crossed the declared boundary.
        if (stream.Position >= limit) {
          if (stream.Position == limit)
            break;
          else
            throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
        }

        int keyByte = stream.ReadByte();
        // Inside a bounded message, running out of bytes before the limit is an error, not a
        // normal end.
        if (keyByte == -1)
          throw new global::System.IO.EndOfStreamException();

        switch (keyByte) {
          case 8:
            instance.RoleId = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
            continue;
          case 18:
            instance.Name = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
            continue;
          case 24:
            instance.Type = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
            continue;
          case 32:
            instance.SubType = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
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

    public static CombatMatchReq DeserializeLength(global::System.IO.Stream stream, int length, CombatMatchReq instance) {
      // Works like DeserializeLengthDelimited but takes the length from the caller, so no prefix
      // is read.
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
            instance.RoleId = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
            continue;
          case 18:
            instance.Name = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
            continue;
          case 24:
            instance.Type = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
            continue;
          case 32:
            instance.SubType = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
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

    public static void Serialize(global::System.IO.Stream stream, CombatMatchReq instance) {
      var msField = global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Pop();
      stream.WriteByte((byte)8);
      global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, instance.RoleId);
      // Name has no default, so this check applies to instances built with the constructor. By
      // this point the RoleId key and value are already in the stream.
      if (instance.Name == null)
        throw new global::System.ArgumentNullException("Name", "Required by proto specification.");
      stream.WriteByte((byte)18);
      // The string goes out as UTF-8 bytes with a varint prefix that counts bytes rather than
      // characters.
      global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteBytes(
        stream,
        global::System.Text.Encoding.UTF8.GetBytes(instance.Name));
      stream.WriteByte((byte)24);
      global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, instance.Type);
      // Type and SubType are always written, zero included, so a round trip restores them even
      // when unset.
      stream.WriteByte((byte)32);
      global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, instance.SubType);
      global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Push(msField);
    }

    public static byte[] SerializeToBytes(CombatMatchReq instance) {
      using (var ms = new global::System.IO.MemoryStream()) {
        Serialize(ms, instance);
        return ms.ToArray();
      }
    }

    public static void SerializeLengthDelimited(global::System.IO.Stream stream, CombatMatchReq instance) {
      // The body is built in memory first so its byte length can be written as a varint ahead of
      // it.
      byte[] bytes = CombatMatchReq.SerializeToBytes(instance);
      global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)bytes.Length);
      stream.Write(bytes, 0, bytes.Length);
    }


    #endregion

    #endregion system method

    #region properties

    public uint RoleId { get; set; }

    /// <summary>
    /// Field 2; it must be non-null before Serialize.
    /// </summary>
    public string Name { get; set; }

    public uint Type { get; set; }

    public uint SubType { get; set; }

    #endregion properties

  }
}
