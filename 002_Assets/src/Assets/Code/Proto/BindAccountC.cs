/*
 * Holds one string, ThirdAccount, and converts it to and from the protocol buffer wire format as
 * field 1. Reading works three ways: to the end of the stream, up to a varint length prefix, or up
 * to a length the caller gives. Each way fills either a new instance or the one it is passed.
 * Writing throws if ThirdAccount is null. SerializeLengthDelimited writes the form that
 * DeserializeLengthDelimited reads back.
 */
namespace Elvizo
{
  [System.Serializable]
  public class BindThirdAccountC
  {
    /// <summary>
    /// ThirdAccount starts null, so Serialize rejects a new instance until the property is set.
    /// </summary>
    public BindThirdAccountC() {}

    /// <summary>
    /// Consumes every byte left in the stream, so the stream must hold only this message.
    /// </summary>
    public static Elvizo.BindThirdAccountC Deserialize(System.IO.Stream stream)
    {
      Elvizo.BindThirdAccountC instance = new Elvizo.BindThirdAccountC();
      Deserialize(stream, instance);
      return instance;
    }

    /// <summary>
    /// Reads a varint byte count first and stops exactly there, which leaves any bytes that follow
    /// for the caller.
    /// </summary>
    public static Elvizo.BindThirdAccountC DeserializeLengthDelimited(System.IO.Stream stream)
    {
      Elvizo.BindThirdAccountC instance = new Elvizo.BindThirdAccountC();
      DeserializeLengthDelimited(stream, instance);
      return instance;
    }

    /// <summary>
    /// Like DeserializeLengthDelimited, but the caller supplies the byte count instead of reading a
    /// prefix.
    /// </summary>
    public static Elvizo.BindThirdAccountC DeserializeLength(System.IO.Stream stream, int length)
    {
      Elvizo.BindThirdAccountC instance = new Elvizo.BindThirdAccountC();
      DeserializeLength(stream, length, instance);
      return instance;
    }

    public static Elvizo.BindThirdAccountC Deserialize(byte[] buffer)
    {
      Elvizo.BindThirdAccountC instance = new Elvizo.BindThirdAccountC();
      using (var ms = new System.IO.MemoryStream(buffer))
        Deserialize(ms, instance);
      return instance;
    }

    /// <summary>
    /// Fields absent from the buffer keep whatever values the passed instance already held.
    /// </summary>
    public static Elvizo.BindThirdAccountC Deserialize(byte[] buffer, Elvizo.BindThirdAccountC instance)
    {
      using (var ms = new System.IO.MemoryStream(buffer))
        Deserialize(ms, instance);
      return instance;
    }

    /// <summary>
    /// Loops one field at a time until ReadByte returns -1. An empty stream returns the instance
    /// unchanged, and a field seen twice keeps its last value.
    /// </summary>
    public static Elvizo.BindThirdAccountC Deserialize(System.IO.Stream stream, Elvizo.BindThirdAccountC instance)
    {
      while (true)
      {
        int keyByte = stream.ReadByte();
        if (keyByte == -1)
          break;

        switch (keyByte)
        {
          // 10 is (field 1 << 3) | wire type 2, the length-delimited form. The same field sent
          // with another wire type falls through to the generic path and is skipped.
          case 10:
          {
            instance.ThirdAccount = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
            continue;
          }
        }
        // ReadKey decodes the full key from this first byte, reading further bytes from the stream
        // when the key is a multi-byte varint.
        SilentOrbit.ProtocolBuffers.Key key = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
        switch ((int)key.Field)
        {
          default:
            // A field number of 0 is never valid in the format, so reaching it means the bytes are
            // not aligned with a key.
            if (key.Field == 0)
              throw new SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");

            // Unknown fields are skipped according to their wire type, so newer senders can add
            // fields without breaking this reader.
            SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
            continue;
        }
      }
      
      return instance;
    }

    public static Elvizo.BindThirdAccountC DeserializeLengthDelimited(System.IO.Stream stream, Elvizo.BindThirdAccountC instance)
    {
      // The prefix plus the current position gives an absolute end. A prefix of 4 read when
      // Position is 10 gives a limit of 14, and the stream must support Position.
      long limit = (long)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
      limit += stream.Position;
      while (true)
      {
        if (stream.Position >= limit)
        {
          // Landing past the limit means the last field ran beyond the declared length.
          if (stream.Position == limit)
            break;
          else
            throw new SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
        }
        int keyByte = stream.ReadByte();
        // Running out of data inside the declared length is an error here, unlike the unbounded
        // Deserialize.
        if (keyByte == -1)
          throw new System.IO.EndOfStreamException();

        switch (keyByte)
        {
          case 10:
          {
            instance.ThirdAccount = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
            continue;
          }
        }
        SilentOrbit.ProtocolBuffers.Key key = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
        switch ((int)key.Field)
        {
          default:
            if (key.Field == 0)
              throw new SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");

            SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
            continue;
        }
      }
      
      return instance;
    }

    public static Elvizo.BindThirdAccountC DeserializeLength(System.IO.Stream stream, int length, Elvizo.BindThirdAccountC instance)
    {
      // The same bound as DeserializeLengthDelimited, but with no prefix read, so length counts
      // from the current Position.
      long limit = stream.Position + length;
      while (true)
      {
        if (stream.Position >= limit)
        {
          if (stream.Position == limit)
            break;
          else
            throw new SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
        }
        int keyByte = stream.ReadByte();
        if (keyByte == -1)
          throw new System.IO.EndOfStreamException();

        switch (keyByte)
        {
          case 10:
          {
            instance.ThirdAccount = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
            continue;
          }
        }
        SilentOrbit.ProtocolBuffers.Key key = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
        switch ((int)key.Field)
        {
          default:
            if (key.Field == 0)
              throw new SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");

            SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
            continue;
        }
      }
      
      return instance;
    }

    public static void Serialize(System.IO.Stream stream, Elvizo.BindThirdAccountC instance)
    {
      // Borrows a scratch stream from the parser's shared pool and pushes it back at the end. This
      // message has no nested field that would use it.
      var msField = SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Pop();
      // Field 1 is required, so a null value throws before any byte is written.
      if (instance.ThirdAccount == null)
        throw new System.ArgumentNullException("ThirdAccount", "Required by proto specification.");
      stream.WriteByte(10);
      // WriteBytes writes the UTF-8 byte count as a varint and then the bytes. For "ab" the whole
      // message is 0A 02 61 62.
      SilentOrbit.ProtocolBuffers.ProtocolParser.WriteBytes(stream, System.Text.Encoding.UTF8.GetBytes(instance.ThirdAccount));
      SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Push(msField);
    }

    public static byte[] SerializeToBytes(Elvizo.BindThirdAccountC instance)
    {
      using (var ms = new System.IO.MemoryStream())
      {
        Serialize(ms, instance);
        // ToArray returns only the bytes written, not the stream's spare capacity.
        return ms.ToArray();
      }
    }

    public static void SerializeLengthDelimited(System.IO.Stream stream, Elvizo.BindThirdAccountC instance)
    {
      // Serializes fully first so the size is known. For "ab" this writes 04 0A 02 61 62.
      byte[] buffer = SerializeToBytes(instance);
      SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
      stream.Write(buffer, 0, buffer.Length);
    }

    public string ThirdAccount
    {
      get;
      set;
    }

  }
  
}
