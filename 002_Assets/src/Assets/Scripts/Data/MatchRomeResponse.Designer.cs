namespace Elvizo
{

  [global::System.Serializable]
  public class MatchRomeResponse
  {
    #region Standard Serialization Methods
    public static MatchRomeResponse Deserialize(global::System.IO.Stream stream)
    {
      MatchRomeResponse instance = new MatchRomeResponse();
      Deserialize(stream, instance);
      return instance;
    }

    public static MatchRomeResponse DeserializeLengthDelimited(global::System.IO.Stream stream)
    {
      MatchRomeResponse instance = new MatchRomeResponse();
      DeserializeLengthDelimited(stream, instance);
      return instance;
    }

    public static MatchRomeResponse DeserializeLength(global::System.IO.Stream stream, int length)
    {
      MatchRomeResponse instance = new MatchRomeResponse();
      DeserializeLength(stream, length, instance);
      return instance;
    }

    public static MatchRomeResponse Deserialize(byte[] buffer)
    {
      MatchRomeResponse instance = new MatchRomeResponse();
      using (var ms = new global::System.IO.MemoryStream(buffer))
        Deserialize(ms, instance);
      return instance;
    }

    public static MatchRomeResponse Deserialize(byte[] buffer, MatchRomeResponse instance)
    {
      using (var ms = new global::System.IO.MemoryStream(buffer))
        Deserialize(ms, instance);
      return instance;
    }

    public static MatchRomeResponse Deserialize(global::System.IO.Stream stream, MatchRomeResponse instance)
    {
      if(instance.Members==null)
        instance.Members = new global::System.Collections.Generic.List<Elvizo.RoomMemberCreate>();
      while (true)
      {
        int keyByte = stream.ReadByte();
        if (keyByte == -1)
          break;

        switch(keyByte)
        {
          case 8:
            instance.Id = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
            continue;
          case 18:
            instance.Members.Add(Elvizo.RoomMemberCreate.DeserializeLengthDelimited(stream));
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

    public static MatchRomeResponse DeserializeLengthDelimited(global::System.IO.Stream stream, MatchRomeResponse instance)
    {
      if(instance.Members==null)
        instance.Members = new global::System.Collections.Generic.List<Elvizo.RoomMemberCreate>();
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
            instance.Id = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
            continue;
          case 18:
            instance.Members.Add(Elvizo.RoomMemberCreate.DeserializeLengthDelimited(stream));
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

    public static MatchRomeResponse DeserializeLength(global::System.IO.Stream stream, int length, MatchRomeResponse instance)
    {
      if(instance.Members==null)
        instance.Members = new global::System.Collections.Generic.List<Elvizo.RoomMemberCreate>();
      long limit = stream.Position + length;
      while (stream.Position < limit)
      {
        int keyByte = stream.ReadByte();
        if (keyByte == -1)
          throw new global::System.IO.EndOfStreamException();

        switch(keyByte)
        {
          case 8:
            instance.Id = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
            continue;
          case 18:
            instance.Members.Add(Elvizo.RoomMemberCreate.DeserializeLengthDelimited(stream));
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
    public static void Serialize(global::System.IO.Stream stream, MatchRomeResponse instance)
    {
        var msField = global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Pop();
      
      stream.WriteByte((byte)8);
      SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)instance.Id);
      if (instance.Members != null)
      {
        foreach (var elem in instance.Members)
        {
          stream.WriteByte((byte)18);
          msField.SetLength(0);
          Elvizo.RoomMemberCreate.Serialize(msField, elem);
          uint msFieldPosition = (uint)msField.Length;
          SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, msFieldPosition);
          stream.Write(msField.GetBuffer(), 0, (int)msFieldPosition);
        }
      }
      global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Push(msField);
    }

    public static byte[] SerializeToBytes(MatchRomeResponse instance)
    {
      using (var ms = new global::System.IO.MemoryStream())
      {
        Serialize(ms, instance);
        return ms.ToArray();
      }
    }

    public static void SerializeLengthDelimited(global::System.IO.Stream stream, MatchRomeResponse instance)
    {
      byte[] buffer = SerializeToBytes(instance);
      global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
      stream.Write(buffer, 0, buffer.Length);
    }
    #endregion
    
    #region Properties
    public uint Id { get; set; }

    public global::System.Collections.Generic.List<Elvizo.RoomMemberCreate> Members { get; set; }
    #endregion
  }

}
