/*
 * Reads and writes a protocol-buffer message with one optional UTF-8 string, Data, as field 1. The
 * three readers share one key loop and differ only in where they stop: at end of stream, at a
 * varint length prefix, or at a byte count the caller gives. The writer leaves the field out
 * entirely when Data is null, so a message with no data serializes to zero bytes.
 */
namespace Elvizo
{
  #region Messages

  [global::System.Serializable]
  public class ClientDataGet
  {
    public ClientDataGet() {}

    #region Reader
    /// <summary>
    /// Reads to end of stream, so an empty stream gives an instance whose Data is null.
    /// </summary>
    public static ClientDataGet Deserialize(global::System.IO.Stream stream)
    {
      var instance = new ClientDataGet();
      Deserialize(stream, instance);
      return instance;
    }
    
    public static ClientDataGet DeserializeLengthDelimited(global::System.IO.Stream stream)
    {
      ClientDataGet instance = new ClientDataGet();
      DeserializeLengthDelimited(stream, instance);
      return instance;
    }
    
    public static ClientDataGet DeserializeLength(global::System.IO.Stream stream, int length)
    {
      ClientDataGet instance = new ClientDataGet();
      DeserializeLength(stream, length, instance);
      return instance;
    }
    
    public static ClientDataGet Deserialize(byte[] buffer)
    {
      var instance = new ClientDataGet();
      using (var ms = new global::System.IO.MemoryStream(buffer))
        Deserialize(ms, instance);
      return instance;
    }
    
    /// <summary>
    /// Reuses the caller's instance, so Data keeps its old value unless the buffer contains field
    /// 1.
    /// </summary>
    public static ClientDataGet Deserialize(byte[] buffer, ClientDataGet instance)
    {
      using (var ms = new global::System.IO.MemoryStream(buffer))
        Deserialize(ms, instance);
      return instance;
    }
    
    public static ClientDataGet Deserialize(global::System.IO.Stream stream, ClientDataGet instance)
    {
      while (true)
      {
        int keyByte = stream.ReadByte();
        if (keyByte == -1)
          break;
        switch (keyByte)
        {
            // Key 10 is field 1 with wire type 2, and ReadString takes the length-delimited value
            // as a string. If field 1 repeats, the last string wins.
            case 10:
              instance.Data = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
              continue;
          
          default:
            // Other keys are completed by ReadKey and their values skipped, so fields outside this
            // class are ignored.
            global::SilentOrbit.ProtocolBuffers.Key key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
            uint field = key.Field;
            // Field 0 never appears in a valid key, so the stream is treated as corrupt.
            if (field == 0)
              throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
            global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
            continue;
        }
      }
      return instance;
    }
    

    public static ClientDataGet DeserializeLengthDelimited(global::System.IO.Stream stream, ClientDataGet instance)
    {
      // Prefix length plus current position gives the absolute end. A string whose own length runs
      // past that end trips the limit check.
      long limit = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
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
        int keyByte = stream.ReadByte();
        // Running out of bytes inside the declared length is an error here, unlike in the
        // unbounded reader.
        if (keyByte == -1)
          throw new global::System.IO.EndOfStreamException();
        switch (keyByte)
        {
            case 10:
              instance.Data = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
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
    public static ClientDataGet DeserializeLength(global::System.IO.Stream stream, int length, ClientDataGet instance)
    {
      // The caller gives the byte count directly; a count of 0 leaves Data untouched.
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
            case 10:
              instance.Data = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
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
    public static void Serialize(global::System.IO.Stream stream, ClientDataGet instance)
    {
      var ms = global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Pop();

      // A null Data omits key 10 and its value. An empty string is still written, as key 10 and an
      // empty value, and it reads back as an empty string rather than null.
      if(instance.Data != null)
      {
      stream.WriteByte(10);

      // Data is encoded as UTF-8, so the length on the wire counts bytes, not characters. For
      // example, "aé" is 2 characters but 3 bytes.
      global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteBytes(stream, global::System.Text.Encoding.UTF8.GetBytes(instance.Data));
      }

      global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Push(ms);
    }

    /// <summary>
    /// When Data is null, this returns an empty array.
    /// </summary>
    public static byte[] SerializeToBytes(ClientDataGet instance)
    {
      using (var ms = new global::System.IO.MemoryStream())
      {
        Serialize(ms, instance);
        return ms.ToArray();
      }
    }
    /// <summary>
    /// When Data is null, the body is empty, so this writes the single byte 0, a zero length.
    /// </summary>
    public static void SerializeLengthDelimited(global::System.IO.Stream stream, ClientDataGet instance)
    {
      byte[] buffer = ClientDataGet.SerializeToBytes(instance);
      global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
      stream.Write(buffer, 0, buffer.Length);
    }
    #endregion
    
    /// <summary>
    /// Field 1. Null means the field is absent on the wire.
    /// </summary>
    public string Data { get; set; }
  }

  #endregion
}
