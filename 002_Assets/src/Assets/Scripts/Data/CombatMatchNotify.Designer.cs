namespace Elvizo
{

  [global::System.Serializable]
  public class CombatMatchNotify
  {
    #region Standard Serialization Methods
    public static CombatMatchNotify Deserialize(global::System.IO.Stream stream)
    {
      CombatMatchNotify instance = new CombatMatchNotify();
      Deserialize(stream, instance);
      return instance;
    }

    public static CombatMatchNotify DeserializeLengthDelimited(global::System.IO.Stream stream)
    {
      CombatMatchNotify instance = new CombatMatchNotify();
      DeserializeLengthDelimited(stream, instance);
      return instance;
    }

    public static CombatMatchNotify DeserializeLength(global::System.IO.Stream stream, int length)
    {
      CombatMatchNotify instance = new CombatMatchNotify();
      DeserializeLength(stream, length, instance);
      return instance;
    }

    public static CombatMatchNotify Deserialize(byte[] buffer)
    {
      CombatMatchNotify instance = new CombatMatchNotify();
      using (var ms = new global::System.IO.MemoryStream(buffer))
        Deserialize(ms, instance);
      return instance;
    }

    public static CombatMatchNotify Deserialize(byte[] buffer, CombatMatchNotify instance)
    {
      using (var ms = new global::System.IO.MemoryStream(buffer))
        Deserialize(ms, instance);
      return instance;
    }

    public static CombatMatchNotify Deserialize(global::System.IO.Stream stream, CombatMatchNotify instance)
    {
      if(instance.Members==null)
        instance.Members = new global::System.Collections.Generic.List<Elvizo.CombatMember>();
      if(instance.MapIds==null)
        instance.MapIds = new global::System.Collections.Generic.List<int>();
      while (true)
      {
        int keyByte = stream.ReadByte();
        if (keyByte == -1)
          break;

        switch(keyByte)
        {
          case 8:
            instance.CombatId = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
            continue;
          case 18:
            instance.Members.Add(Elvizo.CombatMember.DeserializeLengthDelimited(stream));
            continue;
          case 24:
            instance.MapIds.Add((int)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream));
            continue;
          default:
            var key = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
            switch (key.Field)
            {
              case 0:
                throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream"); 
               default:
                  SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
                  continue;
            }
        }
      }
      
      return instance;
    }

    public static CombatMatchNotify DeserializeLengthDelimited(global::System.IO.Stream stream, CombatMatchNotify instance)
    {
      if(instance.Members==null)
        instance.Members = new global::System.Collections.Generic.List<Elvizo.CombatMember>();
      if(instance.MapIds==null)
        instance.MapIds = new global::System.Collections.Generic.List<int>();
      long limit = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
      limit += stream.Position;
      while (stream.Position < limit)
      {
        int keyByte = stream.ReadByte();
        if (keyByte == -1)
          throw new global::System.IO.EndOfStreamException();

        switch(keyByte)
        {
          case 8:
            instance.CombatId = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
            continue;
          case 18:
            instance.Members.Add(Elvizo.CombatMember.DeserializeLengthDelimited(stream));
            continue;
          case 24:
            instance.MapIds.Add((int)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream));
            continue;
          default:
            var key = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
            switch (key.Field)
            {
              case 0:
                throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream"); 
               default:
                  SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
                  continue;
            }
        }
      }

      if (stream.Position != limit)
        throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
      
      return instance;
    }

    public static CombatMatchNotify DeserializeLength(global::System.IO.Stream stream, int length, CombatMatchNotify instance)
    {
      if(instance.Members==null)
        instance.Members = new global::System.Collections.Generic.List<Elvizo.CombatMember>();
      if(instance.MapIds==null)
        instance.MapIds = new global::System.Collections.Generic.List<int>();
      long limit = stream.Position + length;
      while (stream.Position < limit)
      {
        int keyByte = stream.ReadByte();
        if (keyByte == -1)
          throw new global::System.IO.EndOfStreamException();

        switch(keyByte)
        {
          case 8:
            instance.CombatId = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
            continue;
          case 18:
            instance.Members.Add(Elvizo.CombatMember.DeserializeLengthDelimited(stream));
            continue;
          case 24:
            instance.MapIds.Add((int)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream));
            continue;
          default:
            var key = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
            switch (key.Field)
            {
              case 0:
                throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream"); 
               default:
                  SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
                  continue;
            }
        }
      }

      if (stream.Position != limit)
        throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
      
      return instance;
    }
    public static void Serialize(global::System.IO.Stream stream, CombatMatchNotify instance)
    {
        var msField = global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Pop();
      
      stream.WriteByte((byte)8);
      SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)instance.CombatId);
      if (instance.Members != null)
      {
        foreach (var elem in instance.Members)
        {
          stream.WriteByte((byte)18);
          msField.SetLength(0);
          Elvizo.CombatMember.Serialize(msField, elem);
          uint msFieldPosition = (uint)msField.Length;
          SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, msFieldPosition);
          stream.Write(msField.GetBuffer(), 0, (int)msFieldPosition);
        }
      }
      if (instance.MapIds != null)
      {
        foreach (var elem in instance.MapIds)
        {
          stream.WriteByte((byte)24);
          SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)elem);
        }
      }
      global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Push(msField);
    }

    public static byte[] SerializeToBytes(CombatMatchNotify instance)
    {
      using (var ms = new global::System.IO.MemoryStream())
      {
        Serialize(ms, instance);
        return ms.ToArray();
      }
    }

    public static void SerializeLengthDelimited(global::System.IO.Stream stream, CombatMatchNotify instance)
    {
      byte[] buffer = SerializeToBytes(instance);
      global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
      stream.Write(buffer, 0, buffer.Length);
    }
    #endregion
    
    #region Properties
    public uint CombatId { get; set; }

    public global::System.Collections.Generic.List<Elvizo.CombatMember> Members { get; set; }

    public global::System.Collections.Generic.List<int> MapIds { get; set; }
    #endregion
  }

}
