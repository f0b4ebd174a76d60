/*
 * Reads and writes a protocol-buffer message that holds one required nested BoxInfo as field 1.
 * The static readers fill either a new instance or one the caller passes in. They share one key
 * loop and differ only in where they stop: at end of stream, at a varint length prefix, or at a
 * byte count the caller gives. Each hands the nested bytes to BoxInfo. The writer first encodes
 * the box into a pooled MemoryStream from ProtocolParser.Stack to learn its length, then copies
 * the length and bytes out, and returns the stream to the pool afterwards.
 */
namespace Elvizo
{
  #region Messages

  [global::System.Serializable]
  public class BoxGainResponse
  {
    public BoxGainResponse() {}

    #region Reader
    /// <summary>
    /// Reads until ReadByte returns -1, so the message must fill the rest of the stream; a message
    /// followed by other data needs DeserializeLengthDelimited.
    /// </summary>
    public static BoxGainResponse Deserialize(global::System.IO.Stream stream)
    {
      var instance = new BoxGainResponse();
      Deserialize(stream, instance);
      return instance;
    }
    
    public static BoxGainResponse DeserializeLengthDelimited(global::System.IO.Stream stream)
    {
      BoxGainResponse instance = new BoxGainResponse();
      DeserializeLengthDelimited(stream, instance);
      return instance;
    }
    
    public static BoxGainResponse DeserializeLength(global::System.IO.Stream stream, int length)
    {
      BoxGainResponse instance = new BoxGainResponse();
      DeserializeLength(stream, length, instance);
      return instance;
    }
    
    public static BoxGainResponse Deserialize(byte[] buffer)
    {
      var instance = new BoxGainResponse();
      using (var ms = new global::System.IO.MemoryStream(buffer))
        Deserialize(ms, instance);
      return instance;
    }
    
    /// <summary>
    /// Fills the given instance rather than a new one, so an existing GainBox is merged into rather
    /// than replaced.
    /// </summary>
    public static BoxGainResponse Deserialize(byte[] buffer, BoxGainResponse instance)
    {
      using (var ms = new global::System.IO.MemoryStream(buffer))
        Deserialize(ms, instance);
      return instance;
    }
    
    public static BoxGainResponse Deserialize(global::System.IO.Stream stream, BoxGainResponse instance)
    {
      while (true)
      {
        int keyByte = stream.ReadByte();
        if (keyByte == -1)
          break;
        switch (keyByte)
        {
            // Key byte 10 is field 1 with wire type 2 (length-delimited), since (1 << 3) | 2 = 10.
            // Field 1 sent with any other wire type has a different key byte, so it falls to
            // default and is skipped.
            case 10:
              // A second field 1 in the stream is read into the BoxInfo already present, merging
              // the two instead of keeping only the last.
              if(instance.GainBox == null)
              {
                instance.GainBox = BoxInfo.DeserializeLengthDelimited(stream);
              }
              else
              {
                BoxInfo.DeserializeLengthDelimited(stream, instance.GainBox);
              }
              continue;
          
          default:
            // Any other key is completed by ReadKey from the byte already read, since keys for
            // field numbers above 15 take more than one byte. Its value is then skipped, so fields
            // this class does not know are ignored.
            global::SilentOrbit.ProtocolBuffers.Key key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
            uint field = key.Field;
            // Field number 0 is not valid in the format, so a zero here means the stream is
            // corrupt or misaligned.
            if (field == 0)
              throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
            global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
            continue;
        }
      }
      return instance;
    }
    

    public static BoxGainResponse DeserializeLengthDelimited(global::System.IO.Stream stream, BoxGainResponse instance)
    {
      // The varint prefix gives the body length, and adding the current position turns it into an
      // absolute end. For example, a prefix of 5 read ending at position 1 gives a limit of 6.
      // This depends on stream.Position.
      long limit = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
      limit += stream.Position;
      while (true)
      {
        // The loop must stop exactly at the limit. Landing past it means a nested field ran over
        // the declared length, and the message is rejected.
        if (stream.Position >= limit)
        {
          if (stream.Position == limit)
            break;
          else
            throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
        }
        int keyByte = stream.ReadByte();
        // Unlike the unbounded reader, running out of bytes before the limit is an error here.
        if (keyByte == -1)
          throw new global::System.IO.EndOfStreamException();
        switch (keyByte)
        {
            case 10:
              if(instance.GainBox == null)
              {
                instance.GainBox = BoxInfo.DeserializeLengthDelimited(stream);
              }
              else
              {
                BoxInfo.DeserializeLengthDelimited(stream, instance.GainBox);
              }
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
    public static BoxGainResponse DeserializeLength(global::System.IO.Stream stream, int length, BoxGainResponse instance)
    {
      // Same loop as the length-delimited reader, but the caller supplies the length, so no prefix
      // is read; a length of 0 returns the instance unchanged.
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
              if(instance.GainBox == null)
              {
                instance.GainBox = BoxInfo.DeserializeLengthDelimited(stream);
              }
              else
              {
                BoxInfo.DeserializeLengthDelimited(stream, instance.GainBox);
              }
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
    public static void Serialize(global::System.IO.Stream stream, BoxGainResponse instance)
    {
      var ms = global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Pop();

      // GainBox is required, so a null throws before any byte reaches stream.
      if(instance.GainBox == null)
        throw new global::System.ArgumentNullException("GainBox", "Required by proto specification.");
      stream.WriteByte(10);
      // Clears whatever the pooled stream held from earlier use, so only this BoxInfo's bytes are
      // measured.
      ms.SetLength(0);
      BoxInfo.Serialize(ms, instance.GainBox);
      uint GainBoxLength = (uint)ms.Length;
      global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, GainBoxLength);
// GetBuffer returns the whole backing array, which can be longer than the data, so only
// GainBoxLength bytes are copied.
stream.Write(ms.GetBuffer(), 0, (int)GainBoxLength);

      global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Push(ms);
    }

    /// <summary>
    /// ToArray copies only the bytes written, not the MemoryStream's spare capacity.
    /// </summary>
    public static byte[] SerializeToBytes(BoxGainResponse instance)
    {
      using (var ms = new global::System.IO.MemoryStream())
      {
        Serialize(ms, instance);
        return ms.ToArray();
      }
    }
    /// <summary>
    /// Writes a varint byte count and then the message, which is the framing
    /// DeserializeLengthDelimited reads back.
    /// </summary>
    public static void SerializeLengthDelimited(global::System.IO.Stream stream, BoxGainResponse instance)
    {
      byte[] buffer = BoxGainResponse.SerializeToBytes(instance);
      global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
      stream.Write(buffer, 0, buffer.Length);
    }
    #endregion
    
    /// <summary>
    /// Field 1. It is null until read or assigned, and Serialize refuses to write while it is null.
    /// </summary>
    public BoxInfo GainBox { get; set; }
  }

  #endregion
}
