/*
 * Holds the fields of a login reply and converts them to and from the protocol buffer wire format.
 * There are 15 numbers, strings and ids, one nested CharacterInfo, and two fields numbered 16 and
 * 17. Each of the three Deserialize variants reads fields 1–15 by matching a one-byte key
 * directly. Fields 16 and 17 have two-byte keys, so the readers reach them only after ReadKey
 * decodes the full key. Serialize writes every numeric field even when it is zero, leaves out null
 * strings and a null Character, and builds the nested message in a pooled scratch stream so its
 * length can go in front of it.
 */
namespace Elvizo
{
  [System.Serializable]
  public class ClientLoginResponse
  {
    /// <summary>
    /// Numeric fields start at 0, and Name, Token, Language and Character start null.
    /// </summary>
    public ClientLoginResponse() {}

    /// <summary>
    /// Reads to the end of the stream, so nothing else may follow the message.
    /// </summary>
    public static Elvizo.ClientLoginResponse Deserialize(System.IO.Stream stream)
    {
      Elvizo.ClientLoginResponse instance = new Elvizo.ClientLoginResponse();
      Deserialize(stream, instance);
      return instance;
    }

    /// <summary>
    /// Reads a varint length prefix and then exactly that many bytes, leaving the rest of the
    /// stream in place.
    /// </summary>
    public static Elvizo.ClientLoginResponse DeserializeLengthDelimited(System.IO.Stream stream)
    {
      Elvizo.ClientLoginResponse instance = new Elvizo.ClientLoginResponse();
      DeserializeLengthDelimited(stream, instance);
      return instance;
    }

    /// <summary>
    /// The caller gives the byte count, and no prefix is read.
    /// </summary>
    public static Elvizo.ClientLoginResponse DeserializeLength(System.IO.Stream stream, int length)
    {
      Elvizo.ClientLoginResponse instance = new Elvizo.ClientLoginResponse();
      DeserializeLength(stream, length, instance);
      return instance;
    }

    public static Elvizo.ClientLoginResponse Deserialize(byte[] buffer)
    {
      Elvizo.ClientLoginResponse instance = new Elvizo.ClientLoginResponse();
      using (var ms = new System.IO.MemoryStream(buffer))
        Deserialize(ms, instance);
      return instance;
    }

    /// <summary>
    /// Merges into the passed instance: absent fields keep their old values, and an existing
    /// Character is updated in place rather than replaced.
    /// </summary>
    public static Elvizo.ClientLoginResponse Deserialize(byte[] buffer, Elvizo.ClientLoginResponse instance)
    {
      using (var ms = new System.IO.MemoryStream(buffer))
        Deserialize(ms, instance);
      return instance;
    }

    public static Elvizo.ClientLoginResponse Deserialize(System.IO.Stream stream, Elvizo.ClientLoginResponse instance)
    {
      // Ends quietly when ReadByte returns -1, so an empty stream yields a default instance.
      while (true)
      {
        int keyByte = stream.ReadByte();
        if (keyByte == -1)
          break;

        // Each case is a one-byte key, (field << 3) | wire type. For example 26 is field 3 with
        // wire type 2 and 120 is field 15 with wire type 0. Fields 1–15 are the only ones whose
        // keys fit in one byte.
        switch (keyByte)
        {
          case 8:
          {
            // Ec travels as a 64-bit varint. In the default unchecked context a negative Ec
            // written as 0xFFFFFFFFFFFFFFFF truncates back to -1 here.
            instance.Ec = (int)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
            continue;
          }
          case 16:
          {
            // Key byte 16 is field 2 as a varint, not field 16, whose key takes two bytes.
            instance.Id = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
            continue;
          }
          case 26:
          {
            instance.Name = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
            continue;
          }
          case 32:
          {
            instance.Avatar = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
            continue;
          }
          case 40:
          {
            instance.Flag = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
            continue;
          }
          case 48:
          {
            instance.Coin = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
            continue;
          }
          case 56:
          {
            instance.Diamond = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
            continue;
          }
          case 64:
          {
            instance.Rank = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
            continue;
          }
          case 72:
          {
            instance.Score = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
            continue;
          }
          case 82:
          {
            instance.Token = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
            continue;
          }
          case 90:
          {
            // The nested message carries its own length prefix, which DeserializeLengthDelimited
            // consumes, so the outer loop resumes at the byte after it.
            if (instance.Character == null)
              instance.Character = Elvizo.CharacterInfo.DeserializeLengthDelimited(stream);
            else
              Elvizo.CharacterInfo.DeserializeLengthDelimited(stream, instance.Character);
            continue;
          }
          case 96:
          {
            instance.FirstPvpArena = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
            continue;
          }
          case 106:
          {
            instance.Language = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
            continue;
          }
          case 112:
          {
            instance.DailyChallengeTime = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
            continue;
          }
          case 120:
          {
            instance.NoAds = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
            continue;
          }
        }
        // Reached by every key not matched above, including multi-byte keys and known fields sent
        // with an unexpected wire type.
        SilentOrbit.ProtocolBuffers.Key key = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
        switch ((int)key.Field)
        {
          default:
            if (key.Field == 0)
              throw new SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");

            SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
            continue;
          // This case matches field number 16 after ReadKey has decoded it, unlike the key byte 16
          // above. Its key is 16 << 3 = 128, sent as 80 01.
          case 16:
            // A field 16 that is not a varint is skipped rather than read as a number.
            if(key.WireType != SilentOrbit.ProtocolBuffers.Wire.Varint)
              goto default;

            instance.AdsRewardItemTime = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
            continue;
          // Field 17's key is 136, sent as 88 01. It goes through the same wire-type check.
          case 17:
            if(key.WireType != SilentOrbit.ProtocolBuffers.Wire.Varint)
              goto default;

            instance.AdsRewardBoxCount = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
            continue;
        }
      }
      
      return instance;
    }

    public static Elvizo.ClientLoginResponse DeserializeLengthDelimited(System.IO.Stream stream, Elvizo.ClientLoginResponse instance)
    {
      // The end position is absolute, so it is used alone to stop the loop. A nested Character
      // read inside this range moves Position through its own bytes before the next check.
      long limit = (long)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
      limit += stream.Position;
      while (true)
      {
        if (stream.Position >= limit)
        {
          // Exactly at the limit is the normal end. Beyond it, the last field overran the declared
          // size.
          if (stream.Position == limit)
            break;
          else
            throw new SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
        }
        int keyByte = stream.ReadByte();
        // The stream ended before the declared length was reached.
        if (keyByte == -1)
          throw new System.IO.EndOfStreamException();

        switch (keyByte)
        {
          case 8:
          {
            instance.Ec = (int)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
            continue;
          }
          case 16:
          {
            instance.Id = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
            continue;
          }
          case 26:
          {
            instance.Name = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
            continue;
          }
          case 32:
          {
            instance.Avatar = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
            continue;
          }
          case 40:
          {
            instance.Flag = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
            continue;
          }
          case 48:
          {
            instance.Coin = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
            continue;
          }
          case 56:
          {
            instance.Diamond = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
            continue;
          }
          case 64:
          {
            instance.Rank = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
            continue;
          }
          case 72:
          {
            instance.Score = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
            continue;
          }
          case 82:
          {
            instance.Token = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
            continue;
          }
          case 90:
          {
            if (instance.Character == null)
              instance.Character = Elvizo.CharacterInfo.DeserializeLengthDelimited(stream);
            else
              Elvizo.CharacterInfo.DeserializeLengthDelimited(stream, instance.Character);
            continue;
          }
          case 96:
          {
            instance.FirstPvpArena = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
            continue;
          }
          case 106:
          {
            instance.Language = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
            continue;
          }
          case 112:
          {
            instance.DailyChallengeTime = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
            continue;
          }
          case 120:
          {
            instance.NoAds = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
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
          case 16:
            if(key.WireType != SilentOrbit.ProtocolBuffers.Wire.Varint)
              goto default;

            instance.AdsRewardItemTime = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
            continue;
          case 17:
            if(key.WireType != SilentOrbit.ProtocolBuffers.Wire.Varint)
              goto default;

            instance.AdsRewardBoxCount = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
            continue;
        }
      }
      
      return instance;
    }

    public static Elvizo.ClientLoginResponse DeserializeLength(System.IO.Stream stream, int length, Elvizo.ClientLoginResponse instance)
    {
      // Same as the prefixed reader, with the bound counted from the current Position.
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
            instance.Ec = (int)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
            continue;
          }
          case 16:
          {
            instance.Id = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
            continue;
          }
          case 26:
          {
            instance.Name = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
            continue;
          }
          case 32:
          {
            instance.Avatar = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
            continue;
          }
          case 40:
          {
            instance.Flag = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
            continue;
          }
          case 48:
          {
            instance.Coin = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
            continue;
          }
          case 56:
          {
            instance.Diamond = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
            continue;
          }
          case 64:
          {
            instance.Rank = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
            continue;
          }
          case 72:
          {
            instance.Score = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
            continue;
          }
          case 82:
          {
            instance.Token = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
            continue;
          }
          case 90:
          {
            if (instance.Character == null)
              instance.Character = Elvizo.CharacterInfo.DeserializeLengthDelimited(stream);
            else
              Elvizo.CharacterInfo.DeserializeLengthDelimited(stream, instance.Character);
            continue;
          }
          case 96:
          {
            instance.FirstPvpArena = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
            continue;
          }
          case 106:
          {
            instance.Language = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
            continue;
          }
          case 112:
          {
            instance.DailyChallengeTime = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
            continue;
          }
          case 120:
          {
            instance.NoAds = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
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
          case 16:
            if(key.WireType != SilentOrbit.ProtocolBuffers.Wire.Varint)
              goto default;

            instance.AdsRewardItemTime = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
            continue;
          case 17:
            if(key.WireType != SilentOrbit.ProtocolBuffers.Wire.Varint)
              goto default;

            instance.AdsRewardBoxCount = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
            continue;
        }
      }
      
      return instance;
    }

    public static void Serialize(System.IO.Stream stream, Elvizo.ClientLoginResponse instance)
    {
      // msField is a reusable stream taken from the parser's shared stack and pushed back before
      // returning. It is needed only to measure Character.
      var msField = SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Pop();
      // Ec is widened to 64 bits, so a negative value is sign-extended and takes ten varint bytes.
      stream.WriteByte(8);
      SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.Ec);
      stream.WriteByte(16);
      SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.Id);
      // Null strings are left out entirely, so a reader keeps its default or earlier value for
      // them.
      if (instance.Name != null)
      {
        stream.WriteByte(26);
        SilentOrbit.ProtocolBuffers.ProtocolParser.WriteBytes(stream, System.Text.Encoding.UTF8.GetBytes(instance.Name));
      }
      stream.WriteByte(32);
      SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)instance.Avatar);
      stream.WriteByte(40);
      SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)instance.Flag);
      stream.WriteByte(48);
      SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)instance.Coin);
      stream.WriteByte(56);
      SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)instance.Diamond);
      stream.WriteByte(64);
      SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)instance.Rank);
      stream.WriteByte(72);
      SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)instance.Score);
      if (instance.Token != null)
      {
        stream.WriteByte(82);
        SilentOrbit.ProtocolBuffers.ProtocolParser.WriteBytes(stream, System.Text.Encoding.UTF8.GetBytes(instance.Token));
      }
      if(instance.Character != null)
      {
        stream.WriteByte(90);
        // The pooled stream may still hold bytes from an earlier use, so its length is reset
        // before the nested message is written into it.
        msField.SetLength(0);
        Elvizo.CharacterInfo.Serialize(msField, instance.Character);
        // The nested size must be known before its bytes because the length prefix comes first.
        uint sizeOfCharacter = (uint)msField.Length;
        SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, sizeOfCharacter);
        // GetBuffer exposes the whole internal array, which may be longer than the content, so
        // only sizeOfCharacter bytes are copied.
        stream.Write(msField.GetBuffer(), 0, (int)sizeOfCharacter);
      }
      stream.WriteByte(96);
      SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)instance.FirstPvpArena);
      if (instance.Language != null)
      {
        stream.WriteByte(106);
        SilentOrbit.ProtocolBuffers.ProtocolParser.WriteBytes(stream, System.Text.Encoding.UTF8.GetBytes(instance.Language));
      }
      stream.WriteByte(112);
      SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)instance.DailyChallengeTime);
      stream.WriteByte(120);
      SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)instance.NoAds);
      // Bytes 128 and 1 are the varint key for field 16 with wire type 0, matching the two-byte
      // case the readers decode through ReadKey.
      stream.WriteByte(128);
      stream.WriteByte(1);
      SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)instance.AdsRewardItemTime);
      // Bytes 136 and 1 form the key for field 17, computed as 17 << 3 = 136.
      stream.WriteByte(136);
      stream.WriteByte(1);
      SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)instance.AdsRewardBoxCount);
      // Returns the scratch stream to the pool so a later or nested Serialize call can reuse it.
      SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Push(msField);
    }

    public static byte[] SerializeToBytes(Elvizo.ClientLoginResponse instance)
    {
      using (var ms = new System.IO.MemoryStream())
      {
        Serialize(ms, instance);
        // ToArray copies only the bytes written.
        return ms.ToArray();
      }
    }

    public static void SerializeLengthDelimited(System.IO.Stream stream, Elvizo.ClientLoginResponse instance)
    {
      // Serializes the whole message first so its byte count can go in front as a varint, which is
      // the form DeserializeLengthDelimited expects.
      byte[] buffer = SerializeToBytes(instance);
      SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
      stream.Write(buffer, 0, buffer.Length);
    }

    /// <summary>
    /// Read back through a 64-bit varint and cast to int.
    /// </summary>
    public int Ec
    {
      get;
      set;
    }

    /// <summary>
    /// Sent as an unsigned 64-bit varint, taking up to ten bytes.
    /// </summary>
    public ulong Id
    {
      get;
      set;
    }

    public string Name
    {
      get;
      set;
    }

    public uint Avatar
    {
      get;
      set;
    }

    public uint Flag
    {
      get;
      set;
    }

    public uint Coin
    {
      get;
      set;
    }

    public uint Diamond
    {
      get;
      set;
    }

    public uint Rank
    {
      get;
      set;
    }

    public uint Score
    {
      get;
      set;
    }

    public string Token
    {
      get;
      set;
    }

    /// <summary>
    /// Null means the field is not sent. When present it is written with its own length prefix as
    /// field 11.
    /// </summary>
    public Elvizo.CharacterInfo Character
    {
      get;
      set;
    }

    public uint FirstPvpArena
    {
      get;
      set;
    }

    public string Language
    {
      get;
      set;
    }

    public uint DailyChallengeTime
    {
      get;
      set;
    }

    public uint NoAds
    {
      get;
      set;
    }

    /// <summary>
    /// Field 16, one of only two fields here whose key needs two bytes.
    /// </summary>
    public uint AdsRewardItemTime
    {
      get;
      set;
    }

    public uint AdsRewardBoxCount
    {
      get;
      set;
    }

  }
  
}
