namespace Elvizo
{

  [global::System.Serializable]
  public class RoomMemberCreate
  {
    #region Standard Serialization Methods
    public static RoomMemberCreate Deserialize(global::System.IO.Stream stream)
    {
      RoomMemberCreate instance = new RoomMemberCreate();
      Deserialize(stream, instance);
      return instance;
    }

    public static RoomMemberCreate DeserializeLengthDelimited(global::System.IO.Stream stream)
    {
      RoomMemberCreate instance = new RoomMemberCreate();
      DeserializeLengthDelimited(stream, instance);
      return instance;
    }

    public static RoomMemberCreate DeserializeLength(global::System.IO.Stream stream, int length)
    {
      RoomMemberCreate instance = new RoomMemberCreate();
      DeserializeLength(stream, length, instance);
      return instance;
    }

    public static RoomMemberCreate Deserialize(byte[] buffer)
    {
      RoomMemberCreate instance = new RoomMemberCreate();
      using (var ms = new global::System.IO.MemoryStream(buffer))
        Deserialize(ms, instance);
      return instance;
    }

    public static RoomMemberCreate Deserialize(byte[] buffer, RoomMemberCreate instance)
    {
      using (var ms = new global::System.IO.MemoryStream(buffer))
        Deserialize(ms, instance);
      return instance;
    }

    public static RoomMemberCreate Deserialize(global::System.IO.Stream stream, RoomMemberCreate instance)
    {
      while (true)
      {
        int keyByte = stream.ReadByte();
        if (keyByte == -1)
          break;

        switch(keyByte)
        {
          case 8:
            instance.Id = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
            continue;
          case 18:
            instance.Name = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
            continue;
          case 24:
            instance.RoleId = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
            continue;
          case 32:
            instance.Position = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
            continue;
          case 40:
            instance.Robot = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadBool(stream);
            continue;
          case 48:
            instance.Avatar = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
            continue;
          case 56:
            instance.Flag = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
            continue;
          case 64:
            instance.Rank = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
            continue;
          case 72:
            instance.Score = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
            continue;
          case 80:
            instance.CurScore = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
            continue;
          case 88:
            instance.CurRange = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
            continue;
          case 96:
            instance.HomeOwner = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadBool(stream);
            continue;
          case 104:
            instance.Ready = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadBool(stream);
            continue;
          case 112:
            instance.DissRoom = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadBool(stream);
            continue;
          case 120:
            instance.GoutRoom = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadBool(stream);
            continue;
          default:
            var key = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
            switch (key.Field)
            {
              case 16:
                if(key.WireType != global::SilentOrbit.ProtocolBuffers.Wire.Varint)
                  continue;
                instance.Start = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadBool(stream);
                continue;
              case 17:
                if(key.WireType != global::SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
                  continue;
                if(instance.Characters == null)
                   instance.Characters = Elvizo.EquipInfo.DeserializeLengthDelimited(stream);
                else
                Elvizo.EquipInfo.DeserializeLengthDelimited(stream, instance.Characters);continue;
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

    public static RoomMemberCreate DeserializeLengthDelimited(global::System.IO.Stream stream, RoomMemberCreate instance)
    {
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
            instance.Id = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
            continue;
          case 18:
            instance.Name = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
            continue;
          case 24:
            instance.RoleId = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
            continue;
          case 32:
            instance.Position = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
            continue;
          case 40:
            instance.Robot = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadBool(stream);
            continue;
          case 48:
            instance.Avatar = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
            continue;
          case 56:
            instance.Flag = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
            continue;
          case 64:
            instance.Rank = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
            continue;
          case 72:
            instance.Score = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
            continue;
          case 80:
            instance.CurScore = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
            continue;
          case 88:
            instance.CurRange = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
            continue;
          case 96:
            instance.HomeOwner = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadBool(stream);
            continue;
          case 104:
            instance.Ready = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadBool(stream);
            continue;
          case 112:
            instance.DissRoom = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadBool(stream);
            continue;
          case 120:
            instance.GoutRoom = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadBool(stream);
            continue;
          default:
            var key = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
            switch (key.Field)
            {
              case 16:
                if(key.WireType != global::SilentOrbit.ProtocolBuffers.Wire.Varint)
                  continue;
                instance.Start = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadBool(stream);
                continue;
              case 17:
                if(key.WireType != global::SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
                  continue;
                if(instance.Characters == null)
                   instance.Characters = Elvizo.EquipInfo.DeserializeLengthDelimited(stream);
                else
                Elvizo.EquipInfo.DeserializeLengthDelimited(stream, instance.Characters);continue;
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

    public static RoomMemberCreate DeserializeLength(global::System.IO.Stream stream, int length, RoomMemberCreate instance)
    {
      long limit = stream.Position + length;
      while (stream.Position < limit)
      {
        int keyByte = stream.ReadByte();
        if (keyByte == -1)
          throw new global::System.IO.EndOfStreamException();

        switch(keyByte)
        {
          case 8:
            instance.Id = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
            continue;
          case 18:
            instance.Name = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
            continue;
          case 24:
            instance.RoleId = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
            continue;
          case 32:
            instance.Position = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
            continue;
          case 40:
            instance.Robot = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadBool(stream);
            continue;
          case 48:
            instance.Avatar = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
            continue;
          case 56:
            instance.Flag = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
            continue;
          case 64:
            instance.Rank = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
            continue;
          case 72:
            instance.Score = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
            continue;
          case 80:
            instance.CurScore = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
            continue;
          case 88:
            instance.CurRange = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
            continue;
          case 96:
            instance.HomeOwner = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadBool(stream);
            continue;
          case 104:
            instance.Ready = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadBool(stream);
            continue;
          case 112:
            instance.DissRoom = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadBool(stream);
            continue;
          case 120:
            instance.GoutRoom = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadBool(stream);
            continue;
          default:
            var key = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
            switch (key.Field)
            {
              case 16:
                if(key.WireType != global::SilentOrbit.ProtocolBuffers.Wire.Varint)
                  continue;
                instance.Start = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadBool(stream);
                continue;
              case 17:
                if(key.WireType != global::SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
                  continue;
                if(instance.Characters == null)
                   instance.Characters = Elvizo.EquipInfo.DeserializeLengthDelimited(stream);
                else
                Elvizo.EquipInfo.DeserializeLengthDelimited(stream, instance.Characters);continue;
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
    public static void Serialize(global::System.IO.Stream stream, RoomMemberCreate instance)
    {
        var msField = global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Pop();
      
      stream.WriteByte((byte)8);
      SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.Id);
      
      if(instance.Name == null)
        throw new global::System.ArgumentNullException("Name", "Required by proto specification.");
      stream.WriteByte((byte)18);
      SilentOrbit.ProtocolBuffers.ProtocolParser.WriteBytes(stream, global::System.Text.Encoding.UTF8.GetBytes(instance.Name));
      stream.WriteByte((byte)24);
      SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)instance.RoleId);
      stream.WriteByte((byte)32);
      SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)instance.Position);
      stream.WriteByte((byte)40);
      SilentOrbit.ProtocolBuffers.ProtocolParser.WriteBool(stream, instance.Robot);
      stream.WriteByte((byte)48);
      SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)instance.Avatar);
      stream.WriteByte((byte)56);
      SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)instance.Flag);
      stream.WriteByte((byte)64);
      SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)instance.Rank);
      stream.WriteByte((byte)72);
      SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)instance.Score);
      stream.WriteByte((byte)80);
      SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)instance.CurScore);
      stream.WriteByte((byte)88);
      SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)instance.CurRange);
      stream.WriteByte((byte)96);
      SilentOrbit.ProtocolBuffers.ProtocolParser.WriteBool(stream, (bool)instance.HomeOwner);
      stream.WriteByte((byte)104);
      SilentOrbit.ProtocolBuffers.ProtocolParser.WriteBool(stream, (bool)instance.Ready);
      stream.WriteByte((byte)112);
      SilentOrbit.ProtocolBuffers.ProtocolParser.WriteBool(stream, (bool)instance.DissRoom);
      stream.WriteByte((byte)120);
      SilentOrbit.ProtocolBuffers.ProtocolParser.WriteBool(stream, (bool)instance.GoutRoom);
      stream.WriteByte((byte)128);
      stream.WriteByte((byte)1);
      SilentOrbit.ProtocolBuffers.ProtocolParser.WriteBool(stream, (bool)instance.Start);
      if (instance.Characters != null)
      {
        stream.WriteByte((byte)138);
        stream.WriteByte((byte)1);
        msField.SetLength(0);
        Elvizo.EquipInfo.Serialize(msField, instance.Characters);
        uint msFieldPosition = (uint)msField.Length;
        SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, msFieldPosition);
        stream.Write(msField.GetBuffer(), 0, (int)msFieldPosition);
      }
      global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Push(msField);
    }

    public static byte[] SerializeToBytes(RoomMemberCreate instance)
    {
      using (var ms = new global::System.IO.MemoryStream())
      {
        Serialize(ms, instance);
        return ms.ToArray();
      }
    }

    public static void SerializeLengthDelimited(global::System.IO.Stream stream, RoomMemberCreate instance)
    {
      byte[] buffer = SerializeToBytes(instance);
      global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
      stream.Write(buffer, 0, buffer.Length);
    }
    #endregion
    
    #region Properties

    public ulong Id { get; set; }

    public bool Start { get; set; }


    public string Name { get; set; }

    public uint RoleId { get; set; }

    public uint Position { get; set; }

    public bool Robot { get; set; }

    public uint Avatar { get; set; }

    public uint Flag { get; set; }

    public uint Rank { get; set; }

    public uint Score { get; set; }

    public uint CurScore { get; set; }

    public uint CurRange { get; set; }

    public bool HomeOwner { get; set; }

    public bool Ready { get; set; }

    public bool DissRoom { get; set; }

    public bool GoutRoom { get; set; }

    public global::Elvizo.EquipInfo Characters { get; set; }
    #endregion
  }
}
