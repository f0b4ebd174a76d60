/*
 * Reads and writes a protocol-buffer message with four fields: BoxPosition (field 1, varint), a
 * repeated list of ItemData (field 2), a required nested BoxInfo called NewBox (field 3) and
 * CostDiamond (field 4, varint). Each reader makes sure Items exists before its key loop. It then
 * appends one ItemData for each field-2 entry and merges repeated field-3 entries into a single
 * BoxInfo. The readers differ only in where they stop: at end of stream, at a length prefix, or at
 * a given count. The writer emits the fields in number order, measuring each nested message in a
 * pooled MemoryStream before writing its length and bytes.
 */
namespace Elvizo
{
  #region Messages

  [global::System.Serializable]
  public class BoxOpenResponse
  {
    public BoxOpenResponse() {}

    #region Reader
    /// <summary>
    /// Reads to end of stream, so a stream holding only this message is expected.
    /// </summary>
    public static BoxOpenResponse Deserialize(global::System.IO.Stream stream)
    {
      var instance = new BoxOpenResponse();
      Deserialize(stream, instance);
      return instance;
    }
    
    public static BoxOpenResponse DeserializeLengthDelimited(global::System.IO.Stream stream)
    {
      BoxOpenResponse instance = new BoxOpenResponse();
      DeserializeLengthDelimited(stream, instance);
      return instance;
    }
    
    public static BoxOpenResponse DeserializeLength(global::System.IO.Stream stream, int length)
    {
      BoxOpenResponse instance = new BoxOpenResponse();
      DeserializeLength(stream, length, instance);
      return instance;
    }
    
    public static BoxOpenResponse Deserialize(byte[] buffer)
    {
      var instance = new BoxOpenResponse();
      using (var ms = new global::System.IO.MemoryStream(buffer))
        Deserialize(ms, instance);
      return instance;
    }
    
    /// <summary>
    /// Because the instance is reused, items already in its list are kept and new ones are appended
    /// after them.
    /// </summary>
    public static BoxOpenResponse Deserialize(byte[] buffer, BoxOpenResponse instance)
    {
      using (var ms = new global::System.IO.MemoryStream(buffer))
        Deserialize(ms, instance);
      return instance;
    }
    
    public static BoxOpenResponse Deserialize(global::System.IO.Stream stream, BoxOpenResponse instance)
    {
      // Items is created first so the field-2 branch can always Add. An empty message therefore
      // yields an empty list, not null.
      if(instance.Items == null)
         instance.Items = new global::System.Collections.Generic.List<ItemData>();
      while (true)
      {
        int keyByte = stream.ReadByte();
        if (keyByte == -1)
          break;
        switch (keyByte)
        {
            case 8:
              instance.BoxPosition = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
              continue;
            // Key 18 is field 2, length-delimited. Each occurrence is one list element with its
            // own length prefix, so the order in the stream becomes the order in the list.
            case 18:
              instance.Items.Add(ItemData.DeserializeLengthDelimited(stream));
              continue;
            // Key 26 is field 3, length-delimited. A repeat of this field is merged into the
            // BoxInfo that is already present.
            case 26:
              if(instance.NewBox == null)
              {
                instance.NewBox = BoxInfo.DeserializeLengthDelimited(stream);
              }
              else
              {
                BoxInfo.DeserializeLengthDelimited(stream, instance.NewBox);
              }
              continue;
            // Key 32 is field 4 with wire type 0, since (4 << 3) | 0 = 32. As with field 1, the
            // last value read wins.
            case 32:
              instance.CostDiamond = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
              continue;
          
          default:
            // Other keys are completed by ReadKey and then skipped, so unknown fields do not stop
            // the read.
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
    

    public static BoxOpenResponse DeserializeLengthDelimited(global::System.IO.Stream stream, BoxOpenResponse instance)
    {
      if(instance.Items == null)
        instance.Items = new global::System.Collections.Generic.List<ItemData>();
      // Prefix length plus current position gives the absolute end. A nested ItemData or BoxInfo
      // that overruns it trips the check below.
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
        // End of stream before the limit means the prefix promised more bytes than arrived.
        if (keyByte == -1)
          throw new global::System.IO.EndOfStreamException();
        switch (keyByte)
        {
            case 8:
              instance.BoxPosition = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
              continue;
            case 18:
              instance.Items.Add(ItemData.DeserializeLengthDelimited(stream));
              continue;
            case 26:
              if(instance.NewBox == null)
              {
                instance.NewBox = BoxInfo.DeserializeLengthDelimited(stream);
              }
              else
              {
                BoxInfo.DeserializeLengthDelimited(stream, instance.NewBox);
              }
              continue;
            case 32:
              instance.CostDiamond = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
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
    public static BoxOpenResponse DeserializeLength(global::System.IO.Stream stream, int length, BoxOpenResponse instance)
    {
      if(instance.Items == null)
        instance.Items = new global::System.Collections.Generic.List<ItemData>();
      // Same bounds as the prefixed reader, with the length supplied by the caller.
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
            case 18:
              instance.Items.Add(ItemData.DeserializeLengthDelimited(stream));
              continue;
            case 26:
              if(instance.NewBox == null)
              {
                instance.NewBox = BoxInfo.DeserializeLengthDelimited(stream);
              }
              else
              {
                BoxInfo.DeserializeLengthDelimited(stream, instance.NewBox);
              }
              continue;
            case 32:
              instance.CostDiamond = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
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
    public static void Serialize(global::System.IO.Stream stream, BoxOpenResponse instance)
    {
      // The popped MemoryStream is scratch space for measuring each nested message; it goes back
      // to the pool at the end.
      var ms = global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Pop();

      stream.WriteByte(8);
      global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, instance.BoxPosition);
// A null Items writes nothing for field 2, the same as an empty list. Each element gets its own
// key 18, length and bytes.
if(instance.Items != null)
{
  foreach(ItemData element in instance.Items)
  {
    stream.WriteByte(18);
    // The scratch stream is cleared for each element, so each length covers exactly one ItemData.
    ms.SetLength(0);
    ItemData.Serialize(ms, element);
    uint ItemsLength = (uint)ms.Length;
    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, ItemsLength);
// Only ItemsLength bytes of the backing array hold data; the rest is spare capacity.
stream.Write(ms.GetBuffer(), 0, (int)ItemsLength);

  }
}

      // NewBox is required. By the time this throws, BoxPosition and any Items have already been
      // written to stream.
      if(instance.NewBox == null)
        throw new global::System.ArgumentNullException("NewBox", "Required by proto specification.");
      stream.WriteByte(26);
      // The same scratch stream is cleared again and reused to measure NewBox.
      ms.SetLength(0);
      BoxInfo.Serialize(ms, instance.NewBox);
      uint NewBoxLength = (uint)ms.Length;
      global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, NewBoxLength);
stream.Write(ms.GetBuffer(), 0, (int)NewBoxLength);

      // CostDiamond is always written, even when 0, as key 32 and a varint.
      stream.WriteByte(32);
      global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, instance.CostDiamond);

      global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Push(ms);
    }

    public static byte[] SerializeToBytes(BoxOpenResponse instance)
    {
      using (var ms = new global::System.IO.MemoryStream())
      {
        Serialize(ms, instance);
        return ms.ToArray();
      }
    }
    /// <summary>
    /// Writes a varint byte count followed by the body, matching DeserializeLengthDelimited.
    /// </summary>
    public static void SerializeLengthDelimited(global::System.IO.Stream stream, BoxOpenResponse instance)
    {
      byte[] buffer = BoxOpenResponse.SerializeToBytes(instance);
      global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
      stream.Write(buffer, 0, buffer.Length);
    }
    #endregion
    
    public uint BoxPosition { get; set; }
    /// <summary>
    /// Field 2. It is null on a new instance until a reader creates it, while Serialize treats null
    /// as empty.
    /// </summary>
    public System.Collections.Generic.List<ItemData> Items { get; set; }
    /// <summary>
    /// Field 3. It is required when writing but may stay null after reading a stream that lacks it.
    /// </summary>
    public BoxInfo NewBox { get; set; }
    public uint CostDiamond { get; set; }
  }

  #endregion
}
