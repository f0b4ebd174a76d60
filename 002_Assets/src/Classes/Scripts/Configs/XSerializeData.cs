/*
 * Converts level configuration into protocol buffer bytes and back. XLevelData copies a
 * LevelData's theme, environment name, minimum height, tile matrix and per-layer splines into flat
 * properties. Its static methods write and read these as protobuf fields, passing the nested tile
 * matrix to XSparseMatrixTileData and each spline to XSplineData, which follow the same pattern.
 * Each class offers three read modes: until the stream ends, after a varint length prefix, or for
 * a byte count the caller supplies. Writers pop a scratch MemoryStream from ProtocolParser.Stack
 * to measure nested messages before writing their length, and push it back at the end.
 */
using System;
using System.Collections.Generic;
using SilentOrbit.ProtocolBuffers;
using System.IO;
using System.Text;
namespace Config
{
  /// <summary>
  /// Flat, serializable form of one level; Layers and Splines are parallel lists in which the layer
  /// key at index i belongs to the spline at index i.
  /// </summary>
  [Serializable]
  public class XLevelData
  {
    public UInt32 ThemeId
    {
      get;
      set;
    }

    public XLevelData()
    {
    }
    /// <summary>
    /// Splits the splinesForLayer map into the two parallel lists in the map's enumeration order,
    /// so Layers[i] is the key whose value became Splines[i]; Tiles gets its own copy through
    /// XSparseMatrixTileData's converting constructor.
    /// </summary>
    public XLevelData(LevelData data)
    {
      ThemeId = (UInt32)data.themeId;
      this.EnvironmentName = data.environmentName;
      this.MinHeight = data.minHeight;
      this.Tiles = new XSparseMatrixTileData(data.tiles);
      this.Layers = new List<Int32>();
      this.Splines = new List<XSplineData>();
      foreach (var kvp in data.splinesForLayer)
      {
        Layers.Add(kvp.Key);
        Splines.Add(new XSplineData(kvp.Value));
      }
    }

    public XSparseMatrixTileData Tiles
    {
      get;
      set;
    }

    public string EnvironmentName
    {
      get;
      set;
    }

    public Int32 MinHeight
    {
      get;
      set;
    }

    public List<Int32> Layers
    {
      get;
      set;
    }

    public List<XSplineData> Splines
    {
      get;
      set;
    }
    /// <summary>
    /// Reads fields until the stream ends, so the stream must hold exactly one unprefixed message;
    /// any bytes after it would be parsed as more fields.
    /// </summary>
    public static XLevelData Deserialize(Stream stream)
    {
      XLevelData instance = new XLevelData();
      Deserialize(stream, instance);
      return instance;
    }

    /// <summary>
    /// Expects a varint byte count before the message and stops at that boundary, leaving the
    /// stream positioned after it, so prefixed messages can sit back to back.
    /// </summary>
    public static XLevelData DeserializeLengthDelimited(Stream stream)
    {
      XLevelData instance = new XLevelData();
      DeserializeLengthDelimited(stream, instance);
      return instance;
    }

    /// <summary>
    /// For callers that already know the message size from elsewhere; exactly length bytes are
    /// consumed.
    /// </summary>
    public static XLevelData DeserializeLength(Stream stream, Int32 length)
    {
      XLevelData instance = new XLevelData();
      DeserializeLength(stream, length, instance);
      return instance;
    }

    public static XLevelData Deserialize(byte[] buffer)
    {
      XLevelData instance = new XLevelData();
      using (var ms = new MemoryStream(buffer))
        Deserialize(ms, instance);
      return instance;
    }

    /// <summary>
    /// Merges into an existing instance: scalar fields found in the buffer overwrite, while Layers
    /// and Splines are appended to, so pass a new instance to avoid keeping old list entries.
    /// </summary>
    public static XLevelData Deserialize(byte[] buffer, XLevelData instance)
    {
      using (var ms = new MemoryStream(buffer))
        Deserialize(ms, instance);
      return instance;
    }
    /// <summary>
    /// Reads one tag at a time. A tag byte is (field number &lt;&lt; 3) | wire type: 8 is field 1
    /// varint, 18 field 2 length-delimited, 26 field 3 string, 32 field 4 zigzag varint, 40 field 5
    /// varint, 50 field 6 length-delimited. ReadByte returning -1 at a tag boundary is the normal
    /// exit.
    /// </summary>
    public static XLevelData Deserialize(Stream stream, XLevelData instance)
    {
      // Repeated fields are appended during the loop, so both lists must exist before it starts.
      if (instance.Layers == null)
        instance.Layers = new List<Int32>();
      if (instance.Splines == null)
        instance.Splines = new List<XSplineData>();
      while (true)
      {
        int keyByte = stream.ReadByte();
        if (keyByte == -1)
          break;

        switch (keyByte)
        {
          case 8:
            instance.ThemeId = ProtocolParser.ReadUInt32(stream);
            continue;
          // Tiles is a nested message; if the instance already has one, the new bytes are merged
          // into it rather than replacing it, the usual protobuf rule for a repeated singular
          // message field.
          case 18:
            if (instance.Tiles == null)
              instance.Tiles = XSparseMatrixTileData.DeserializeLengthDelimited(stream);
            else
              XSparseMatrixTileData.DeserializeLengthDelimited(stream, instance.Tiles);
            continue;
          case 26:
            instance.EnvironmentName = ProtocolParser.ReadString(stream);
            continue;
          case 32:
            // Zigzag decoding: encoded 5 gives -3 and encoded 4 gives 2, so small negative heights
            // still take one byte.
            instance.MinHeight = ProtocolParser.ReadZInt32(stream);
            continue;
          case 40:
            // Each layer arrives as its own tag-40 entry, as Serialize writes them; a packed block
            // would carry tag 42, fall to the default branch and be skipped.
            instance.Layers.Add(ProtocolParser.ReadZInt32(stream));
            continue;
          case 50:
            instance.Splines.Add(XSplineData.DeserializeLengthDelimited(stream));
            continue;
          default:
            // Any other tag byte, including the first byte of a multi-byte tag for field numbers
            // 16 and up, is parsed as a full key and its value skipped by wire type, so unknown
            // fields do not stop the read.
            Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
            uint field = key.Field;

            // Field number 0 never occurs in valid protobuf, so it signals a misaligned or corrupt
            // stream.
            if (field == 0U)
              throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");


            ProtocolParser.SkipKey(stream, key);
            continue;
        }
      }




      return instance;
    }

    /// <summary>
    /// The leading varint gives the message length and limit is its absolute end; a -1 from
    /// ReadByte before the limit means the stream was shorter than its prefix claimed.
    /// </summary>
    public static XLevelData DeserializeLengthDelimited(Stream stream, XLevelData instance)
    {
      if (instance.Layers == null)
        instance.Layers = new List<Int32>();
      if (instance.Splines == null)
        instance.Splines = new List<XSplineData>();
      // C# evaluates left to right, so Position is read after the prefix is consumed: a one-byte
      // prefix of 10 at offset 0 leaves Position at 1 and limit at 11.
      long limit = ProtocolParser.ReadUInt32(stream) + stream.Position;
      while (stream.Position < limit)
      {
        int keyByte = stream.ReadByte();
        if (keyByte == -1)
          throw new System.IO.EndOfStreamException();
        switch (keyByte)
        {
          case 8:
            instance.ThemeId = ProtocolParser.ReadUInt32(stream);
            continue;
          case 18:
            if (instance.Tiles == null)
              instance.Tiles = XSparseMatrixTileData.DeserializeLengthDelimited(stream);
            else
              XSparseMatrixTileData.DeserializeLengthDelimited(stream, instance.Tiles);
            continue;
          case 26:
            instance.EnvironmentName = ProtocolParser.ReadString(stream);
            continue;
          case 32:
            instance.MinHeight = ProtocolParser.ReadZInt32(stream);
            continue;
          case 40:
            instance.Layers.Add(ProtocolParser.ReadZInt32(stream));
            continue;
          case 50:
            instance.Splines.Add(XSplineData.DeserializeLengthDelimited(stream));
            continue;
          default:
            Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
            uint field = key.Field;

            if (field == 0U)
              throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");

            ProtocolParser.SkipKey(stream, key);
            continue;
        }
      }
      // A nested read or skipped value that crossed the limit leaves Position beyond it; the loop
      // then exits and this check reports it instead of returning the message.
      if (stream.Position != limit)
        throw new ProtocolBufferException("Read past max limit");
      return instance;
    }


    /// <summary>
    /// Same as the length-delimited reader, except the caller gives length and nothing is read
    /// before limit is computed.
    /// </summary>
    public static XLevelData DeserializeLength(Stream stream, int length, XLevelData instance)
    {
      if (instance.Layers == null)
        instance.Layers = new List<Int32>();
      if (instance.Splines == null)
        instance.Splines = new List<XSplineData>();
      long limit = stream.Position + length;
      while (stream.Position < limit)
      {
        int keyByte = stream.ReadByte();
        if (keyByte == -1)
          throw new System.IO.EndOfStreamException();
        switch (keyByte)
        {
          case 8:
            instance.ThemeId = ProtocolParser.ReadUInt32(stream);
            continue;
          case 18:
            if (instance.Tiles == null)
              instance.Tiles = XSparseMatrixTileData.DeserializeLengthDelimited(stream);
            else
              XSparseMatrixTileData.DeserializeLengthDelimited(stream, instance.Tiles);
            continue;
          case 26:
            instance.EnvironmentName = ProtocolParser.ReadString(stream);
            continue;
          case 32:
            instance.MinHeight = ProtocolParser.ReadZInt32(stream);
            continue;
          case 40:
            instance.Layers.Add(ProtocolParser.ReadZInt32(stream));
            continue;
          case 50:
            instance.Splines.Add(XSplineData.DeserializeLengthDelimited(stream));
            continue;
          default:
            Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
            uint field = key.Field;

            if (field == 0U)
              throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");

            ProtocolParser.SkipKey(stream, key);
            continue;
        }
      }
      if (stream.Position != limit)
        throw new ProtocolBufferException("Read past max limit");
      return instance;
    }
    /// <summary>
    /// Writes fields in field-number order. Each nested message is first serialized into the
    /// scratch stream msField so its byte length can be written as a varint ahead of its content.
    /// </summary>
    public static void Serialize(Stream stream, XLevelData instance)
    {
      var msField = ProtocolParser.Stack.Pop();
      //UInt32 ThemeId
      stream.WriteByte(8);
      // ThemeId is always written, even when zero; 300 becomes tag 8 followed by varint bytes 0xAC
      // 0x02.
      ProtocolParser.WriteUInt32(stream, instance.ThemeId);
      //XSparseMatrixTileData Tiles
      if (instance.Tiles == null)
        throw new ArgumentNullException("Tiles", "Required by proto specification.");
      // Tiles is required; tag 18 is field 2 with wire type 2, followed by the length and the
      // body.
      stream.WriteByte(18);
      // Empties the pooled scratch stream so bytes from an earlier message do not end up in this
      // one.
      msField.SetLength(0);
      // XSparseMatrixTileData.Serialize pops its own scratch stream from the pool, so msField
      // holds only the tile bytes here.
      XSparseMatrixTileData.Serialize(msField, instance.Tiles);
      uint TilesLength = (uint)msField.Length;
      ProtocolParser.WriteUInt32(stream, TilesLength);
      // GetBuffer returns the MemoryStream's whole internal array, which can be longer than its
      // content, so only the first TilesLength bytes are copied.
      stream.Write(msField.GetBuffer(), 0, (int)TilesLength);
      // A null name is left out; on read the property then keeps whatever the target instance
      // already held.
      if (instance.EnvironmentName != null)
      {
        //String EnvironmentName
        stream.WriteByte(26);
        // Encoding to UTF-8 first makes the length written with the string count bytes rather than
        // characters: "é" is one character but two bytes.
        ProtocolParser.WriteBytes(stream, System.Text.Encoding.UTF8.GetBytes(instance.EnvironmentName));
      }
      //Int32 MinHeight
      stream.WriteByte(32);
      // Zigzag encoding maps -1 to 1 and 2 to 4, so a MinHeight of -1 is written as bytes 32, 1.
      ProtocolParser.WriteZInt32(stream, instance.MinHeight);

      // Layers and Splines are written as separate runs, all layers first and then all splines; a
      // reader rebuilds the index pairing only from the order within each run.
      if (instance.Layers != null)
      {
        foreach (var _item5 in instance.Layers)
        {
          stream.WriteByte(40);
          ProtocolParser.WriteZInt32(stream, _item5);
        }
      }
      if (instance.Splines != null)
      {
        foreach (var _item6 in instance.Splines)
        {
          // Each spline goes through the same clear, measure and copy sequence as Tiles, reusing
          // msField.
          stream.WriteByte(50);
          msField.SetLength(0);
          XSplineData.Serialize(msField, _item6);
          uint Splinesetdouble = (uint)msField.Length;
          ProtocolParser.WriteUInt32(stream, Splinesetdouble);
          stream.Write(msField.GetBuffer(), 0, (int)Splinesetdouble);
        }
      }
      // Returns the scratch stream to the shared pool for later Serialize calls.
      ProtocolParser.Stack.Push(msField);
    }

    /// <summary>
    /// ToArray copies only the written bytes, unlike GetBuffer, so the array length equals the
    /// message length.
    /// </summary>
    public static byte[] SerializeToBytes(XLevelData instance)
    {
      using (var ms = new MemoryStream())
      {
        Serialize(ms, instance);
        return ms.ToArray();
      }
    }
    /// <summary>
    /// Serializes fully first because the varint length prefix must be known before the body; the
    /// result is what DeserializeLengthDelimited reads back.
    /// </summary>
    public static void SerializeLengthDelimited(Stream stream, XLevelData instance)
    {
      byte[] buffer = SerializeToBytes(instance);
      ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
      stream.Write(buffer, 0, buffer.Length);
    }

  }

  /// <summary>
  /// Sparse tile grid stored as two parallel lists: Indexs[i] is the key of the tile held in
  /// Data[i].
  /// </summary>
  [Serializable]
  public class XSparseMatrixTileData
  {
    public XSparseMatrixTileData()
    {

    }
    /// <summary>
    /// Copies data.Data in enumeration order, casting each key to uint for field 1 and converting
    /// each value with XTileData's constructor.
    /// </summary>
    public XSparseMatrixTileData(SparseMatrixTileData data)
    {
      this.Indexs = new List<uint>();
      this.Data = new List<XTileData>();
      foreach (var kvp in data.Data)
      {
        Indexs.Add((uint)kvp.Key);
        Data.Add(new XTileData(kvp.Value));
      }
    }

    public List<UInt32> Indexs
    {
      get;
      set;
    }

    public List<XTileData> Data
    {
      get;
      set;
    }
    public static XSparseMatrixTileData Deserialize(Stream stream)
    {
      XSparseMatrixTileData instance = new XSparseMatrixTileData();
      Deserialize(stream, instance);
      return instance;
    }

    public static XSparseMatrixTileData DeserializeLengthDelimited(Stream stream)
    {
      XSparseMatrixTileData instance = new XSparseMatrixTileData();
      DeserializeLengthDelimited(stream, instance);
      return instance;
    }

    public static XSparseMatrixTileData DeserializeLength(Stream stream, Int32 length)
    {
      XSparseMatrixTileData instance = new XSparseMatrixTileData();
      DeserializeLength(stream, length, instance);
      return instance;
    }

    public static XSparseMatrixTileData Deserialize(byte[] buffer)
    {
      XSparseMatrixTileData instance = new XSparseMatrixTileData();
      using (var ms = new MemoryStream(buffer))
        Deserialize(ms, instance);
      return instance;
    }

    public static XSparseMatrixTileData Deserialize(byte[] buffer, XSparseMatrixTileData instance)
    {
      using (var ms = new MemoryStream(buffer))
        Deserialize(ms, instance);
      return instance;
    }
    /// <summary>
    /// Tag 8 (field 1, varint) appends an index and tag 18 (field 2, length-delimited) appends an
    /// XTileData; the two lists line up only when the stream holds them in matching order, as
    /// Serialize's runs do.
    /// </summary>
    public static XSparseMatrixTileData Deserialize(Stream stream, XSparseMatrixTileData instance)
    {
      if (instance.Indexs == null)
        instance.Indexs = new List<UInt32>();
      if (instance.Data == null)
        instance.Data = new List<XTileData>();
      while (true)
      {
        int keyByte = stream.ReadByte();
        if (keyByte == -1)
          break;

        switch (keyByte)
        {
          case 8:
            instance.Indexs.Add(ProtocolParser.ReadUInt32(stream));
            continue;
          case 18:
            instance.Data.Add(XTileData.DeserializeLengthDelimited(stream));
            continue;
          default:
            Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
            uint field = key.Field;

            if (field == 0U)
              throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");


            ProtocolParser.SkipKey(stream, key);
            continue;
        }
      }




      return instance;
    }

    public static XSparseMatrixTileData DeserializeLengthDelimited(Stream stream, XSparseMatrixTileData instance)
    {
      if (instance.Indexs == null)
        instance.Indexs = new List<UInt32>();
      if (instance.Data == null)
        instance.Data = new List<XTileData>();
      // As in XLevelData, the prefix is consumed before Position is added, so limit marks the end
      // of this message's body.
      long limit = ProtocolParser.ReadUInt32(stream) + stream.Position;
      while (stream.Position < limit)
      {
        int keyByte = stream.ReadByte();
        if (keyByte == -1)
          throw new System.IO.EndOfStreamException();
        switch (keyByte)
        {
          case 8:
            instance.Indexs.Add(ProtocolParser.ReadUInt32(stream));
            continue;
          case 18:
            instance.Data.Add(XTileData.DeserializeLengthDelimited(stream));
            continue;
          default:
            Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
            uint field = key.Field;

            if (field == 0U)
              throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");

            ProtocolParser.SkipKey(stream, key);
            continue;
        }
      }
      if (stream.Position != limit)
        throw new ProtocolBufferException("Read past max limit");
      return instance;
    }


    public static XSparseMatrixTileData DeserializeLength(Stream stream, int length, XSparseMatrixTileData instance)
    {
      if (instance.Indexs == null)
        instance.Indexs = new List<UInt32>();
      if (instance.Data == null)
        instance.Data = new List<XTileData>();
      // No prefix is read here; length counts bytes from the current position.
      long limit = stream.Position + length;
      while (stream.Position < limit)
      {
        int keyByte = stream.ReadByte();
        if (keyByte == -1)
          throw new System.IO.EndOfStreamException();
        switch (keyByte)
        {
          case 8:
            instance.Indexs.Add(ProtocolParser.ReadUInt32(stream));
            continue;
          case 18:
            instance.Data.Add(XTileData.DeserializeLengthDelimited(stream));
            continue;
          default:
            Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
            uint field = key.Field;

            if (field == 0U)
              throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");

            ProtocolParser.SkipKey(stream, key);
            continue;
        }
      }
      if (stream.Position != limit)
        throw new ProtocolBufferException("Read past max limit");
      return instance;
    }
    /// <summary>
    /// Writes every index as a tag-8 varint, then every tile as a tag-18 message measured in
    /// msField; a null list is left out, and reads back as an empty list.
    /// </summary>
    public static void Serialize(Stream stream, XSparseMatrixTileData instance)
    {
      var msField = ProtocolParser.Stack.Pop();

      if (instance.Indexs != null)
      {
        foreach (var _item1 in instance.Indexs)
        {
          stream.WriteByte(8);
          ProtocolParser.WriteUInt32(stream, _item1);
        }
      }
      if (instance.Data != null)
      {
        foreach (var _item2 in instance.Data)
        {
          stream.WriteByte(18);
          msField.SetLength(0);
          XTileData.Serialize(msField, _item2);
          uint Dataset = (uint)msField.Length;
          ProtocolParser.WriteUInt32(stream, Dataset);
          stream.Write(msField.GetBuffer(), 0, (int)Dataset);
        }
      }
      ProtocolParser.Stack.Push(msField);
    }

    public static byte[] SerializeToBytes(XSparseMatrixTileData instance)
    {
      using (var ms = new MemoryStream())
      {
        Serialize(ms, instance);
        return ms.ToArray();
      }
    }
    public static void SerializeLengthDelimited(Stream stream, XSparseMatrixTileData instance)
    {
      byte[] buffer = SerializeToBytes(instance);
      ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
      stream.Write(buffer, 0, buffer.Length);
    }

  }

  /// <summary>
  /// Spline entry carrying only a prefab name in field 1.
  /// </summary>
  [Serializable]
  public class XSplineData
  {
    public XSplineData()
    {

    }

    /// <summary>
    /// Only prefabName is taken from SplineData; its other members are not part of the serialized
    /// form.
    /// </summary>
    public XSplineData(SplineData data)
    {
      this.PrefabName = data.prefabName;
    }

    public string PrefabName
    {
      get;
      set;
    }
    public static XSplineData Deserialize(Stream stream)
    {
      XSplineData instance = new XSplineData();
      Deserialize(stream, instance);
      return instance;
    }

    public static XSplineData DeserializeLengthDelimited(Stream stream)
    {
      XSplineData instance = new XSplineData();
      DeserializeLengthDelimited(stream, instance);
      return instance;
    }

    public static XSplineData DeserializeLength(Stream stream, Int32 length)
    {
      XSplineData instance = new XSplineData();
      DeserializeLength(stream, length, instance);
      return instance;
    }

    public static XSplineData Deserialize(byte[] buffer)
    {
      XSplineData instance = new XSplineData();
      using (var ms = new MemoryStream(buffer))
        Deserialize(ms, instance);
      return instance;
    }

    public static XSplineData Deserialize(byte[] buffer, XSplineData instance)
    {
      using (var ms = new MemoryStream(buffer))
        Deserialize(ms, instance);
      return instance;
    }
    /// <summary>
    /// Tag 10 is field 1 with wire type 2, a length-prefixed UTF-8 string; other tags are skipped
    /// as in the other readers, and if the name appears twice the last one wins.
    /// </summary>
    public static XSplineData Deserialize(Stream stream, XSplineData instance)
    {
      while (true)
      {
        int keyByte = stream.ReadByte();
        if (keyByte == -1)
          break;

        switch (keyByte)
        {
          case 10:
            instance.PrefabName = ProtocolParser.ReadString(stream);
            continue;
          default:
            Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
            uint field = key.Field;

            if (field == 0U)
              throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");

            ProtocolParser.SkipKey(stream, key);
            continue;
        }
      }
      return instance;
    }

    public static XSplineData DeserializeLengthDelimited(Stream stream, XSplineData instance)
    {
      // The prefix is read before Position, so limit is the end of this spline's body; XLevelData
      // relies on this stopping point to read the next tag-50 entry.
      long limit = ProtocolParser.ReadUInt32(stream) + stream.Position;
      while (stream.Position < limit)
      {
        int keyByte = stream.ReadByte();
        if (keyByte == -1)
          throw new System.IO.EndOfStreamException();
        switch (keyByte)
        {
          case 10:
            instance.PrefabName = ProtocolParser.ReadString(stream);
            continue;
          default:
            Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
            uint field = key.Field;

            if (field == 0U)
              throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");

            ProtocolParser.SkipKey(stream, key);
            continue;
        }
      }
      if (stream.Position != limit)
        throw new ProtocolBufferException("Read past max limit");
      return instance;
    }

    public static XSplineData DeserializeLength(Stream stream, int length, XSplineData instance)
    {
      long limit = stream.Position + length;
      while (stream.Position < limit)
      {
        int keyByte = stream.ReadByte();
        if (keyByte == -1)
          throw new System.IO.EndOfStreamException();
        switch (keyByte)
        {
          case 10:
            instance.PrefabName = ProtocolParser.ReadString(stream);
            continue;
          default:
            Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
            uint field = key.Field;

            if (field == 0U)
              throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");

            ProtocolParser.SkipKey(stream, key);
            continue;
        }
      }
      if (stream.Position != limit)
        throw new ProtocolBufferException("Read past max limit");
      return instance;
    }
    /// <summary>
    /// Writes only tag 10 and the name; a null name yields an empty message, which reads back with
    /// PrefabName left unchanged.
    /// </summary>
    public static void Serialize(Stream stream, XSplineData instance)
    {
      var msField = ProtocolParser.Stack.Pop();
      if (instance.PrefabName != null)
      {
        //String PrefabName
        stream.WriteByte(10);
        ProtocolParser.WriteBytes(stream, System.Text.Encoding.UTF8.GetBytes(instance.PrefabName));
      }
      ProtocolParser.Stack.Push(msField);
    }

    public static byte[] SerializeToBytes(XSplineData instance)
    {
      using (var ms = new MemoryStream())
      {
        Serialize(ms, instance);
        return ms.ToArray();
      }
    }
    /// <summary>
    /// For PrefabName "ab" the body is 10, 2, 'a', 'b', so this writes the prefix 4 followed by
    /// those four bytes.
    /// </summary>
    public static void SerializeLengthDelimited(Stream stream, XSplineData instance)
    {
      byte[] buffer = SerializeToBytes(instance);
      ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
      stream.Write(buffer, 0, buffer.Length);
    }
  }
}
