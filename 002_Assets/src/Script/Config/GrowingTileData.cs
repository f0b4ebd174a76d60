/*
 * Reads and writes a growing tile's grow height in protocol buffer wire format, as a single
 * zigzag-encoded integer in field 1. Each Deserialize variant fills a new or given instance and
 * returns it. They differ only in where reading stops: at the end of the stream, at a length
 * prefix read first, or after a byte count the caller gives. Other fields are skipped, and a field
 * number of zero aborts with an exception. Serialize writes the single field, and
 * SerializeLengthDelimited puts that output's byte length in front of it.
 */
using SilentOrbit.ProtocolBuffers;

namespace Config
{
  [global::System.Serializable]
  public class XGrowingTileData
  {
    public XGrowingTileData() {}

    /// <summary>
    /// Copies the grow height from a GrowingTileData value into this config form.
    /// </summary>
    public XGrowingTileData(global::GrowingTileData data)
    {
      GrowHeight = data.growHeight;
    }

    public static XGrowingTileData Deserialize(global::System.IO.Stream stream)
    {
      XGrowingTileData instance = new XGrowingTileData();
      Deserialize(stream, instance);
      return instance;
    }

    public static XGrowingTileData DeserializeLengthDelimited(global::System.IO.Stream stream)
    {
      XGrowingTileData instance = new XGrowingTileData();
      DeserializeLengthDelimited(stream, instance);
      return instance;
    }

    public static XGrowingTileData DeserializeLength(global::System.IO.Stream stream, int length)
    {
      XGrowingTileData instance = new XGrowingTileData();
      DeserializeLength(stream, length, instance);
      return instance;
    }

    public static XGrowingTileData Deserialize(byte[] buffer)
    {
      XGrowingTileData instance = new XGrowingTileData();
      using (global::System.IO.MemoryStream ms = new global::System.IO.MemoryStream(buffer))
      {
        Deserialize(ms, instance);
      }
      return instance;
    }

    public static XGrowingTileData Deserialize(byte[] buffer, XGrowingTileData instance)
    {
      using (global::System.IO.MemoryStream ms = new global::System.IO.MemoryStream(buffer))
      {
        Deserialize(ms, instance);
      }
      return instance;
    }

    /// <summary>
    /// Reads until ReadByte returns -1, so it consumes the whole stream; if field 1 appears twice,
    /// the later value overwrites the earlier one.
    /// </summary>
    public static XGrowingTileData Deserialize(global::System.IO.Stream stream, XGrowingTileData instance)
    {
      while (true)
      {
        int keyByte = stream.ReadByte();
        if (keyByte == -1)
          break;

        // Field 1, zigzag varint
        if (keyByte == 8)
        {
          instance.GrowHeight = ProtocolParser.ReadZInt32(stream);
          continue;
        }

        // Any other key is decoded in full, since it may span several bytes, and its value is
        // skipped according to its wire type.
        Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
        // Field number zero never occurs in valid data, so it signals a corrupt or misaligned
        // stream.
        if (key.Field == 0)
          throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
        ProtocolParser.SkipKey(stream, key);
      }
      return instance;
    }

    public static XGrowingTileData DeserializeLengthDelimited(global::System.IO.Stream stream, XGrowingTileData instance)
    {
      // The varint prefix counts bytes after itself, so the current position is added to get an
      // absolute end offset; e.g. a prefix of 2 that ends at position 5 gives limit 7.
      long limit = ProtocolParser.ReadUInt32(stream);
      limit += stream.Position;
      while (true)
      {
        // Stopping exactly on the limit is success; overshooting means a field ran across the
        // message boundary.
        if (stream.Position >= limit)
        {
          if (stream.Position == limit)
            break;
          throw new ProtocolBufferException("Read past max limit");
        }

        int keyByte = stream.ReadByte();
        // Unlike Deserialize, running out of bytes before the limit is an error, because the
        // prefix promised more data.
        if (keyByte == -1)
          throw new global::System.IO.EndOfStreamException();

        if (keyByte == 8)
        {
          instance.GrowHeight = ProtocolParser.ReadZInt32(stream);
          continue;
        }

        Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
        if (key.Field == 0)
          throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
        ProtocolParser.SkipKey(stream, key);
      }
      return instance;
    }

    public static XGrowingTileData DeserializeLength(global::System.IO.Stream stream, int length, XGrowingTileData instance)
    {
      // Same loop as DeserializeLengthDelimited, but the length comes from the caller instead of a
      // prefix read from the stream.
      long limit = stream.Position + length;
      while (true)
      {
        if (stream.Position >= limit)
        {
          if (stream.Position == limit)
            break;
          throw new ProtocolBufferException("Read past max limit");
        }

        int keyByte = stream.ReadByte();
        if (keyByte == -1)
          throw new global::System.IO.EndOfStreamException();

        if (keyByte == 8)
        {
          instance.GrowHeight = ProtocolParser.ReadZInt32(stream);
          continue;
        }

        Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
        if (key.Field == 0)
          throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
        ProtocolParser.SkipKey(stream, key);
      }
      return instance;
    }

    public static void Serialize(global::System.IO.Stream stream, XGrowingTileData instance)
    {
      global::System.IO.MemoryStream msField = ProtocolParser.Stack.Pop();
      // Writes key byte 8 (field 1, varint), then the zigzag value, even when it is zero; zigzag
      // keeps small negatives short, e.g. -1 encodes as 1 and 1 as 2.
      stream.WriteByte((byte)8);
      ProtocolParser.WriteZInt32(stream, instance.GrowHeight);
      ProtocolParser.Stack.Push(msField);
    }

    public static byte[] SerializeToBytes(XGrowingTileData instance)
    {
      using (global::System.IO.MemoryStream ms = new global::System.IO.MemoryStream())
      {
        Serialize(ms, instance);
        return ms.ToArray();
      }
    }

    public static void SerializeLengthDelimited(global::System.IO.Stream stream, XGrowingTileData instance)
    {
      // Serializes to a temporary array first, because the length prefix comes before the body and
      // its size is unknown until the body is written.
      byte[] data = SerializeToBytes(instance);
      ProtocolParser.WriteUInt32(stream, (uint)data.Length);
      stream.Write(data, 0, data.Length);
    }

    /// <summary>
    /// Signed height carried as field 1; the zigzag encoding keeps small negative values compact.
    /// </summary>
    public int GrowHeight
    {
      get;
      set;
    }
  }
}
