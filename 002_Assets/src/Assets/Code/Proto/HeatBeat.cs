/*
 * Holds a single number, ServerTime, as protocol buffer field 1 and converts it to and from the
 * wire format. Three readers differ only in where they stop: at the end of the stream, at a varint
 * length prefix, or at a caller-given length. Each reader skips unknown fields and rejects field
 * 0. Serialize always writes the field, even when it is 0, and SerializeLengthDelimited adds the
 * prefix that DeserializeLengthDelimited reads.
 */
namespace Elvizo
{
  [System.Serializable]
  public class HeatBeat
  {
    /// <summary>
    /// ServerTime starts at 0.
    /// </summary>
    public HeatBeat() {}

    /// <summary>
    /// Consumes the stream to its end.
    /// </summary>
    public static Elvizo.HeatBeat Deserialize(System.IO.Stream stream)
    {
      Elvizo.HeatBeat instance = new Elvizo.HeatBeat();
      Deserialize(stream, instance);
      return instance;
    }

    /// <summary>
    /// Reads a varint byte count first and then exactly that many bytes.
    /// </summary>
    public static Elvizo.HeatBeat DeserializeLengthDelimited(System.IO.Stream stream)
    {
      Elvizo.HeatBeat instance = new Elvizo.HeatBeat();
      DeserializeLengthDelimited(stream, instance);
      return instance;
    }

    public static Elvizo.HeatBeat DeserializeLength(System.IO.Stream stream, int length)
    {
      Elvizo.HeatBeat instance = new Elvizo.HeatBeat();
      DeserializeLength(stream, length, instance);
      return instance;
    }

    public static Elvizo.HeatBeat Deserialize(byte[] buffer)
    {
      Elvizo.HeatBeat instance = new Elvizo.HeatBeat();
      using (var ms = new System.IO.MemoryStream(buffer))
        Deserialize(ms, instance);
      return instance;
    }

    /// <summary>
    /// If the buffer lacks field 1, the passed instance keeps its earlier ServerTime.
    /// </summary>
    public static Elvizo.HeatBeat Deserialize(byte[] buffer, Elvizo.HeatBeat instance)
    {
      using (var ms = new System.IO.MemoryStream(buffer))
        Deserialize(ms, instance);
      return instance;
    }

    public static Elvizo.HeatBeat Deserialize(System.IO.Stream stream, Elvizo.HeatBeat instance)
    {
      // Stops at end of stream without error, so an empty stream leaves ServerTime unchanged. A
      // repeated field 1 keeps the last value.
      while (true)
      {
        int keyByte = stream.ReadByte();
        if (keyByte == -1)
          break;

        switch (keyByte)
        {
          // 8 is field 1 with wire type 0, a varint.
          case 8:
          {
            instance.ServerTime = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
            continue;
          }
        }
        // Other keys, including field 1 with a different wire type, are decoded in full and then
        // skipped unless the field number is 0.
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

    public static Elvizo.HeatBeat DeserializeLengthDelimited(System.IO.Stream stream, Elvizo.HeatBeat instance)
    {
      // Limit is the prefix plus the current Position. Ending past it throws, and running out of
      // stream before it throws EndOfStreamException.
      long limit = (long)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
      limit += stream.Position;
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
          case 8:
          {
            instance.ServerTime = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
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

    public static Elvizo.HeatBeat DeserializeLength(System.IO.Stream stream, int length, Elvizo.HeatBeat instance)
    {
      // The caller's length replaces the prefix, and the bound counts from the current Position.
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
          case 8:
          {
            instance.ServerTime = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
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

    /// <summary>
    /// Writes key 08 and then ServerTime as a varint. A value of 300 gives 08 AC 02, and 0 gives 08
    /// 00.
    /// </summary>
    public static void Serialize(System.IO.Stream stream, Elvizo.HeatBeat instance)
    {
      // Takes a pooled stream from the parser's shared stack and puts it back unchanged, which
      // leaves the pool as it was.
      var msField = SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Pop();
      stream.WriteByte(8);
      SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)instance.ServerTime);
      SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Push(msField);
    }

    public static byte[] SerializeToBytes(Elvizo.HeatBeat instance)
    {
      using (var ms = new System.IO.MemoryStream())
      {
        Serialize(ms, instance);
        // ToArray returns just the written bytes.
        return ms.ToArray();
      }
    }

    public static void SerializeLengthDelimited(System.IO.Stream stream, Elvizo.HeatBeat instance)
    {
      // For ServerTime 300 this writes 03 08 AC 02, the byte count followed by the message.
      byte[] buffer = SerializeToBytes(instance);
      SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
      stream.Write(buffer, 0, buffer.Length);
    }

    /// <summary>
    /// Sent unsigned, so any uint value round-trips through the varint encoding.
    /// </summary>
    public uint ServerTime
    {
      get;
      set;
    }

  }
  
}
