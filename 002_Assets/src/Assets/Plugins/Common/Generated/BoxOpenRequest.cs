/*
 * Reads and writes a protocol-buffer message that carries one unsigned integer, BoxPosition, as
 * field 1 in varint form. The readers share one key loop and differ only in where they stop: at
 * end of stream, at a varint length prefix, or at a count the caller gives. The writer always
 * emits the field, even when it is 0, so a serialized instance is never empty.
 */
namespace Elvizo
{
  #region Messages

  [global::System.Serializable]
  public class BoxOpenRequest
  {
    public BoxOpenRequest() {}

    #region Reader
    /// <summary>
    /// Reads to end of stream, so a zero-byte stream returns an instance with BoxPosition 0.
    /// </summary>
    public static BoxOpenRequest Deserialize(global::System.IO.Stream stream)
    {
      var instance = new BoxOpenRequest();
      Deserialize(stream, instance);
      return instance;
    }
    
    public static BoxOpenRequest DeserializeLengthDelimited(global::System.IO.Stream stream)
    {
      BoxOpenRequest instance = new BoxOpenRequest();
      DeserializeLengthDelimited(stream, instance);
      return instance;
    }
    
    public static BoxOpenRequest DeserializeLength(global::System.IO.Stream stream, int length)
    {
      BoxOpenRequest instance = new BoxOpenRequest();
      DeserializeLength(stream, length, instance);
      return instance;
    }
    
    public static BoxOpenRequest Deserialize(byte[] buffer)
    {
      var instance = new BoxOpenRequest();
      using (var ms = new global::System.IO.MemoryStream(buffer))
        Deserialize(ms, instance);
      return instance;
    }
    
    /// <summary>
    /// Reuses the caller's instance, so BoxPosition keeps its old value unless the buffer contains
    /// field 1.
    /// </summary>
    public static BoxOpenRequest Deserialize(byte[] buffer, BoxOpenRequest instance)
    {
      using (var ms = new global::System.IO.MemoryStream(buffer))
        Deserialize(ms, instance);
      return instance;
    }
    
    public static BoxOpenRequest Deserialize(global::System.IO.Stream stream, BoxOpenRequest instance)
    {
      while (true)
      {
        int keyByte = stream.ReadByte();
        if (keyByte == -1)
          break;
        switch (keyByte)
        {
            // Key byte 8 is field 1 with wire type 0 (varint). If the field appears more than
            // once, the last value wins.
            case 8:
              instance.BoxPosition = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
              continue;
          
          default:
            // Other keys are completed by ReadKey, which may read further bytes, and their values
            // are skipped by SkipKey, so unknown fields are passed over rather than stopping the
            // read.
            global::SilentOrbit.ProtocolBuffers.Key key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
            uint field = key.Field;
            // A field number of 0 cannot appear in a valid key and means the stream is out of
            // step.
            if (field == 0)
              throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
            global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
            continue;
        }
      }
      return instance;
    }
    

    public static BoxOpenRequest DeserializeLengthDelimited(global::System.IO.Stream stream, BoxOpenRequest instance)
    {
      // Trace: for the bytes 2, 8, 5 the prefix is 2 and is read ending at position 1, so the
      // limit is 3. Key 8 and value 5 end at position 3, the loop stops, and BoxPosition is 5.
      long limit = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
      limit += stream.Position;
      while (true)
      {
        if (stream.Position >= limit)
        {
          // Being beyond the limit rather than on it means the last value ran past the declared
          // length, so the read fails.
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
              instance.BoxPosition = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
              continue;
          
          default:
            global::SilentOrbit.ProtocolBuffers.Key key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
            uint field = key.Field;
            if (field == 0)
              throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
            global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
            continue;
        }
      }
      return instance;
    }
    public static BoxOpenRequest DeserializeLength(global::System.IO.Stream stream, int length, BoxOpenRequest instance)
    {
      // The caller gives the length instead of a prefix; zero means nothing is read.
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
              instance.BoxPosition = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
              continue;
          
          default:
            global::SilentOrbit.ProtocolBuffers.Key key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
            uint field = key.Field;
            if (field == 0)
              throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
            global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
            continue;
        }
      }
      return instance;
    }
    #endregion
    
    
    #region Writer
    public static void Serialize(global::System.IO.Stream stream, BoxOpenRequest instance)
    {
      var ms = global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Pop();

      // BoxPosition is written as key 8 followed by a varint. For example, 5 becomes the bytes 8,
      // 5, and 300 becomes 8, 172, 2.
      stream.WriteByte(8);
      global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, instance.BoxPosition);

      global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Push(ms);
    }

    /// <summary>
    /// ToArray returns only the bytes Serialize wrote.
    /// </summary>
    public static byte[] SerializeToBytes(BoxOpenRequest instance)
    {
      using (var ms = new global::System.IO.MemoryStream())
      {
        Serialize(ms, instance);
        return ms.ToArray();
      }
    }
    /// <summary>
    /// For BoxPosition 5 this writes 2, 8, 5: the length of the two-byte body, then the body.
    /// </summary>
    public static void SerializeLengthDelimited(global::System.IO.Stream stream, BoxOpenRequest instance)
    {
      byte[] buffer = BoxOpenRequest.SerializeToBytes(instance);
      global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
      stream.Write(buffer, 0, buffer.Length);
    }
    #endregion
    
    /// <summary>
    /// Field 1. As a uint it has no unset state, so 0 is sent like any other value.
    /// </summary>
    public uint BoxPosition { get; set; }
  }

  #endregion
}
