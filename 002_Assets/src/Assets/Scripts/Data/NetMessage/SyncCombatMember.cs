/*
 * Defines five network messages that encode and decode themselves in the protocol buffers wire
 * format through the SilentOrbit ProtocolParser helpers. Each class pairs plain properties with
 * static readers and writers. Reading dispatches on the first key byte of each field and hands any
 * unrecognised key to ReadKey and SkipKey, while writing emits fixed key bytes followed by varint
 * values. The three stream readers differ only in where they stop: at end of stream, at an end
 * offset taken from a varint length prefix, or at a byte count the caller passes. Nested
 * CombatData and CombatMember payloads are read by their own DeserializeLengthDelimited and
 * written into a scratch stream popped from ProtocolParser.Stack, so that their size can go on the
 * wire before their bytes.
 */
namespace Elvizo {
  /// <summary>
  /// Message carrying an Id as field 1 (uint64 varint) and a CombatData as field 2
  /// (length-delimited). Decoding into an existing instance merges rather than replaces: a field 2
  /// block is decoded into the Data already present, and a repeated field 1 simply overwrites Id
  /// with the last value seen.
  /// </summary>
  [global::System.Serializable]
  public class CombatDataSync {
    public CombatDataSync() {}
  
    private ulong _Id;
    /// <summary>
    /// Always written by Serialize, even when zero, because the writer never omits default values.
    /// </summary>
    public ulong Id {
      get { return _Id; }
      set { _Id = value; }
    }
    private CombatData _Data;
    /// <summary>
    /// Must be non-null before Serialize, which throws ArgumentNullException otherwise; after
    /// decoding it stays null if no field 2 block appeared in the input.
    /// </summary>
    public CombatData Data {
      get { return _Data; }
      set { _Data = value; }
    }



    /// <summary>
    /// Reads until the stream ends and treats everything read as one message, so the stream must
    /// hold nothing after it; use DeserializeLengthDelimited when several messages are packed back
    /// to back.
    /// </summary>
    public static CombatDataSync Deserialize(global::System.IO.Stream stream)
    {
      CombatDataSync instance = new CombatDataSync();
      Deserialize(stream, instance);
      return instance;
    }
    /// <summary>
    /// Expects a varint byte count ahead of the body, which is the layout SerializeLengthDelimited
    /// produces.
    /// </summary>
    public static CombatDataSync DeserializeLengthDelimited(global::System.IO.Stream stream)
    {
      CombatDataSync instance = new CombatDataSync();
      DeserializeLengthDelimited(stream, instance);
      return instance;
    }

    /// <summary>
    /// The caller supplies the body size instead of a prefix; the stream must support Position,
    /// because the loop compares Position against the computed end offset.
    /// </summary>
    public static CombatDataSync DeserializeLength(global::System.IO.Stream stream, int length)
    {
      CombatDataSync instance = new CombatDataSync();
      DeserializeLength(stream, length, instance);
      return instance;
    }

    /// <summary>
    /// Wraps the array in a MemoryStream that is disposed when decoding ends; every byte of the
    /// array is consumed as part of this single message.
    /// </summary>
    public static CombatDataSync Deserialize(byte[] buffer)
    {
      CombatDataSync instance = new CombatDataSync();
      using (var ms = new global::System.IO.MemoryStream(buffer))
        Deserialize(ms, instance);
      return instance;
    }

    /// <summary>
    /// Decodes into a caller-supplied instance, so any field absent from the buffer keeps the value
    /// the instance already held, and Data is merged into rather than replaced.
    /// </summary>
    public static CombatDataSync Deserialize(byte[] buffer, CombatDataSync instance)
    {
      using (var ms = new global::System.IO.MemoryStream(buffer))
        Deserialize(ms, instance);
      return instance;
    }

    /// <summary>
    /// Reads one key byte per pass until ReadByte returns -1; an empty stream returns the instance
    /// unchanged. Because there is no length bound, a truncated message is not detected here.
    /// </summary>
    public static CombatDataSync Deserialize(global::System.IO.Stream stream, CombatDataSync instance)
    {
      for (int i = stream.ReadByte(); i != -1; i = stream.ReadByte())
      {
        switch(i)
        {

          // Key byte 8 is field 1 with wire type 0, since a key is the field number shifted left
          // three bits plus the wire type: (1 << 3) | 0 = 8.
          case 8:
      
            instance.Id = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
            continue;
          // Key 18 is (2 << 3) | 2, meaning field 2 as a length-delimited block; the nested reader
          // consumes the block's own varint length prefix before decoding it.
          case 18:
            if(instance.Data == null)
              instance.Data = CombatData.DeserializeLengthDelimited(stream);
            else
              CombatData.DeserializeLengthDelimited(stream, instance.Data);
            continue;
          // Any other byte begins a key that may span several varint bytes. ReadKey completes the
          // key from this first byte, and SkipKey discards the value according to its wire type,
          // so fields unknown to this class are tolerated.
          default:
            var key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)i, stream);
            uint fieldNumber = key.Field;
            // Field number zero cannot appear in valid data, so reaching it means the reader has
            // lost its place in the stream.
            if (fieldNumber == 0)
              throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
            global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
            continue;
        }
      }

      return instance;
    }

    public static CombatDataSync DeserializeLengthDelimited(global::System.IO.Stream stream, CombatDataSync instance)
    {
      // The prefix is a varint; adding Position after reading it turns the size into an absolute
      // end offset. Example: a prefix byte 0x05 at offset 0 leaves Position at 1, so length
      // becomes 6 and the loop reads offsets 1 through 5.
      long length = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
      length += stream.Position;
      while(stream.Position < length)
      {
        int i = stream.ReadByte();
        // Running out of bytes before the end offset means the prefix promised more bytes than the
        // stream holds.
        if(i == -1)
          throw new global::System.IO.EndOfStreamException();
        switch(i)
        {

          case 8:
      
            instance.Id = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
            continue;
          case 18:
            if(instance.Data == null)
              instance.Data = CombatData.DeserializeLengthDelimited(stream);
            else
              CombatData.DeserializeLengthDelimited(stream, instance.Data);
            continue;
          default:
            var key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)i, stream);
            uint fieldNumber = key.Field;
            if (fieldNumber == 0)
              throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
            global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
            continue;
        }
      }

      // A field whose value ran past the end offset leaves Position beyond it. The loop then
      // stops, and the message is rejected instead of keeping a value that consumed bytes
      // belonging to whatever follows.
      if(stream.Position != length)
        throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
      return instance;
    }

    public static CombatDataSync DeserializeLength(global::System.IO.Stream stream, int length, CombatDataSync instance)
    {
      // Same bound as the prefixed reader, but taken from the argument. A length of 0 reads
      // nothing and returns the instance untouched, because Position already equals limit.
      long limit = stream.Position + length;
      while(stream.Position < limit)
      {
        int i = stream.ReadByte();
        if(i == -1)
          throw new global::System.IO.EndOfStreamException();
        switch(i)
        {

          case 8:
      
            instance.Id = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
            continue;
          case 18:
            if(instance.Data == null)
              instance.Data = CombatData.DeserializeLengthDelimited(stream);
            else
              CombatData.DeserializeLengthDelimited(stream, instance.Data);
            continue;
          default:
            var key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)i, stream);
            uint fieldNumber = key.Field;
            if (fieldNumber == 0)
              throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
            global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
            continue;
        }
      }

      if(stream.Position != limit)
        throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
      return instance;
    }
    public static void Serialize(global::System.IO.Stream stream, CombatDataSync instance)
    {
      // Borrows a scratch stream from the parser's shared stack, because the nested CombatData
      // must be fully encoded before its size is known, and that size has to precede it on the
      // wire. Using a stack means a nested Serialize that also pops receives a different stream.
      // The stream is pushed back at the end for reuse.
      var msField = global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Pop();
    
      // Key 8 plus the varint Id are always emitted first, so the output for this message is never
      // empty.
      stream.WriteByte(8);
      global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, instance.Id);
      if(instance.Data == null)
        throw new global::System.ArgumentNullException("Data", "Required by proto specification.");
      // Key 18 marks the nested CombatData as a length-delimited field 2 block.
      stream.WriteByte(18);
      // Clears whatever an earlier user left in the pooled stream; without this, stale bytes would
      // be counted into sizeData and copied out.
      msField.SetLength(0);
      CombatData.Serialize(msField, instance.Data);
      uint sizeData = (uint)msField.Length;
      // The size is written as a varint right after the key, which is where
      // CombatData.DeserializeLengthDelimited looks for it on the reading side.
      global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, sizeData);
      // GetBuffer returns the backing array, which can be longer than the data written, so only
      // sizeData bytes are copied.
      stream.Write(msField.GetBuffer(), 0, (int)sizeData);
      global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Push(msField);
    }
    /// <summary>
    /// Encodes into a fresh MemoryStream; ToArray copies only the bytes written, without any unused
    /// capacity.
    /// </summary>
    public static byte[] SerializeToBytes(CombatDataSync instance)
    {
      using(var ms = new global::System.IO.MemoryStream())
      {
        Serialize(ms, instance);
        return ms.ToArray();
      }
    }
    /// <summary>
    /// The whole message is encoded first because its size must be known before any body byte is
    /// written. The size then goes out as a varint prefix followed by the body, the layout that
    /// DeserializeLengthDelimited reads back.
    /// </summary>
    public static void SerializeLengthDelimited(global::System.IO.Stream stream, CombatDataSync instance)
    {
      byte[] buffer = SerializeToBytes(instance);
      global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
      stream.Write(buffer, 0, buffer.Length);
    }
  }

  /// <summary>
  /// Message with a CombatId as field 1 (uint32 varint) and a repeated list of CombatMember
  /// entries, each written as its own field 2 block. Decoding always appends to Members, so reusing
  /// an instance that already holds members adds to them rather than replacing the list.
  /// </summary>
  [global::System.Serializable]
  public class CombatMembersSync {
    public CombatMembersSync() {}
  
    private uint _CombatId;
    public uint CombatId {
      get { return _CombatId; }
      set { _CombatId = value; }
    }
    private global::System.Collections.Generic.List<CombatMember> _Members;
    /// <summary>
    /// Null is accepted when serializing and produces no field 2 blocks. Every reader replaces null
    /// with an empty list, so a decoded message never has null Members.
    /// </summary>
    public global::System.Collections.Generic.List<CombatMember> Members {
      get { return _Members; }
      set { _Members = value; }
    }



    /// <summary>
    /// A fresh instance means Members starts empty before the decoded entries are appended.
    /// </summary>
    public static CombatMembersSync Deserialize(global::System.IO.Stream stream)
    {
      CombatMembersSync instance = new CombatMembersSync();
      Deserialize(stream, instance);
      return instance;
    }
    public static CombatMembersSync DeserializeLengthDelimited(global::System.IO.Stream stream)
    {
      CombatMembersSync instance = new CombatMembersSync();
      DeserializeLengthDelimited(stream, instance);
      return instance;
    }

    public static CombatMembersSync DeserializeLength(global::System.IO.Stream stream, int length)
    {
      CombatMembersSync instance = new CombatMembersSync();
      DeserializeLength(stream, length, instance);
      return instance;
    }

    /// <summary>
    /// The whole array is one message, and members are appended in the order their blocks occur in
    /// it.
    /// </summary>
    public static CombatMembersSync Deserialize(byte[] buffer)
    {
      CombatMembersSync instance = new CombatMembersSync();
      using (var ms = new global::System.IO.MemoryStream(buffer))
        Deserialize(ms, instance);
      return instance;
    }

    /// <summary>
    /// Filling an existing instance appends the decoded members to its current list; clear Members
    /// first to get only the buffer's contents.
    /// </summary>
    public static CombatMembersSync Deserialize(byte[] buffer, CombatMembersSync instance)
    {
      using (var ms = new global::System.IO.MemoryStream(buffer))
        Deserialize(ms, instance);
      return instance;
    }

    public static CombatMembersSync Deserialize(global::System.IO.Stream stream, CombatMembersSync instance)
    {
      // The list is created before the loop so that case 18 can append without a null check, and
      // so that a message with no members still decodes to an empty list.
      if(instance.Members == null)
        instance.Members = new System.Collections.Generic.List<CombatMember>();
      for (int i = stream.ReadByte(); i != -1; i = stream.ReadByte())
      {
        switch(i)
        {

          case 8:
      
            // CombatId is read as a 32-bit varint, unlike the 64-bit Id fields in the other
            // messages here.
            instance.CombatId = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
            continue;
          // Each key 18 occurrence is one list element, in wire order: three blocks give three
          // members in the order they were written.
          case 18:
            instance.Members.Add(CombatMember.DeserializeLengthDelimited(stream));
            continue;
          default:
            var key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)i, stream);
            uint fieldNumber = key.Field;
            if (fieldNumber == 0)
              throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
            global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
            continue;
        }
      }

      return instance;
    }

    public static CombatMembersSync DeserializeLengthDelimited(global::System.IO.Stream stream, CombatMembersSync instance)
    {
      if(instance.Members == null)
        instance.Members = new System.Collections.Generic.List<CombatMember>();
      // Same prefix handling as the other readers: the varint size plus the Position after it
      // gives the absolute offset where this message ends.
      long length = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
      length += stream.Position;
      while(stream.Position < length)
      {
        int i = stream.ReadByte();
        if(i == -1)
          throw new global::System.IO.EndOfStreamException();
        switch(i)
        {

          case 8:
      
            instance.CombatId = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
            continue;
          case 18:
            // Each member's own length prefix bounds its decoding, so this outer loop resumes
            // exactly at the next key byte.
            instance.Members.Add(CombatMember.DeserializeLengthDelimited(stream));
            continue;
          default:
            var key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)i, stream);
            uint fieldNumber = key.Field;
            if (fieldNumber == 0)
              throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
            global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
            continue;
        }
      }

      // A member block that overran the outer end offset makes Position exceed it, and the whole
      // message is rejected.
      if(stream.Position != length)
        throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
      return instance;
    }

    public static CombatMembersSync DeserializeLength(global::System.IO.Stream stream, int length, CombatMembersSync instance)
    {
      if(instance.Members == null)
        instance.Members = new System.Collections.Generic.List<CombatMember>();
      // The limit is absolute: with Position 20 and length 7, the loop reads offsets 20 through 26
      // and stops at 27.
      long limit = stream.Position + length;
      while(stream.Position < limit)
      {
        int i = stream.ReadByte();
        if(i == -1)
          throw new global::System.IO.EndOfStreamException();
        switch(i)
        {

          case 8:
      
            instance.CombatId = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
            continue;
          case 18:
            instance.Members.Add(CombatMember.DeserializeLengthDelimited(stream));
            continue;
          default:
            var key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)i, stream);
            uint fieldNumber = key.Field;
            if (fieldNumber == 0)
              throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
            global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
            continue;
        }
      }

      if(stream.Position != limit)
        throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
      return instance;
    }
    public static void Serialize(global::System.IO.Stream stream, CombatMembersSync instance)
    {
      // One scratch stream is shared by every member; SetLength(0) inside the loop resets it so
      // that each size covers only the current member.
      var msField = global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Pop();
    
      // CombatId is written first with key 8, regardless of its value.
      stream.WriteByte(8);
      global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, instance.CombatId);
      // A null list and an empty list both write no field 2, so after a round trip they cannot be
      // told apart; decoding yields an empty list in both cases.
      if(instance.Members != null)
      {      foreach(var i in instance.Members)
      {        stream.WriteByte(18);
        msField.SetLength(0);
        CombatMember.Serialize(msField, i);
        // Example: a member that encodes to 12 bytes is written as key 18, the one-byte varint
        // 0x0C, and then those 12 bytes.
        uint sizeMembers = (uint)msField.Length;
        global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, sizeMembers);
        stream.Write(msField.GetBuffer(), 0, (int)sizeMembers);
      }      }
      // Returning the stream only after the loop keeps it out of the pool while it is still being
      // filled.
      global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Push(msField);
    }
    /// <summary>
    /// The result holds only the encoded body, with no length prefix.
    /// </summary>
    public static byte[] SerializeToBytes(CombatMembersSync instance)
    {
      using(var ms = new global::System.IO.MemoryStream())
      {
        Serialize(ms, instance);
        return ms.ToArray();
      }
    }
    /// <summary>
    /// Pairs with DeserializeLengthDelimited of this class: the varint byte count comes first, then
    /// the body.
    /// </summary>
    public static void SerializeLengthDelimited(global::System.IO.Stream stream, CombatMembersSync instance)
    {
      byte[] buffer = SerializeToBytes(instance);
      global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
      stream.Write(buffer, 0, buffer.Length);
    }
  }

  /// <summary>
  /// Message holding only an Id as field 1 (uint64 varint); every other field number is skipped
  /// when read.
  /// </summary>
  [global::System.Serializable]
  public class CombatMemberLeave {
    public CombatMemberLeave() {}
  
    private ulong _Id;
    public ulong Id {
      get { return _Id; }
      set { _Id = value; }
    }


    public static CombatMemberLeave Deserialize(global::System.IO.Stream stream)
    {
      CombatMemberLeave instance = new CombatMemberLeave();
      Deserialize(stream, instance);
      return instance;
    }
    /// <summary>
    /// Use this when the message sits inside a larger stream with a size prefix ahead of it, as
    /// SerializeLengthDelimited writes it.
    /// </summary>
    public static CombatMemberLeave DeserializeLengthDelimited(global::System.IO.Stream stream)
    {
      CombatMemberLeave instance = new CombatMemberLeave();
      DeserializeLengthDelimited(stream, instance);
      return instance;
    }

    public static CombatMemberLeave DeserializeLength(global::System.IO.Stream stream, int length)
    {
      CombatMemberLeave instance = new CombatMemberLeave();
      DeserializeLength(stream, length, instance);
      return instance;
    }

    public static CombatMemberLeave Deserialize(byte[] buffer)
    {
      CombatMemberLeave instance = new CombatMemberLeave();
      using (var ms = new global::System.IO.MemoryStream(buffer))
        Deserialize(ms, instance);
      return instance;
    }

    /// <summary>
    /// Only Id is known, so decoding into an existing instance can change nothing but Id.
    /// </summary>
    public static CombatMemberLeave Deserialize(byte[] buffer, CombatMemberLeave instance)
    {
      using (var ms = new global::System.IO.MemoryStream(buffer))
        Deserialize(ms, instance);
      return instance;
    }

    public static CombatMemberLeave Deserialize(global::System.IO.Stream stream, CombatMemberLeave instance)
    {
      // With a single known field, every byte other than 8 goes down the skip path. For example,
      // an Id of 300 arrives as 08 AC 02 and decodes back to 300.
      for (int i = stream.ReadByte(); i != -1; i = stream.ReadByte())
      {
        switch(i)
        {
          case 8:
      
            instance.Id = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
            continue;
          default:
            var key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)i, stream);
            uint fieldNumber = key.Field;
            if (fieldNumber == 0)
              throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
            global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
            continue;
        }
      }

      return instance;
    }

    public static CombatMemberLeave DeserializeLengthDelimited(global::System.IO.Stream stream, CombatMemberLeave instance)
    {
      // The varint prefix gives the body size, and adding Position fixes the absolute end offset.
      long length = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
      length += stream.Position;
      while(stream.Position < length)
      {
        int i = stream.ReadByte();
        if(i == -1)
          throw new global::System.IO.EndOfStreamException();
        switch(i)
        {
          case 8:
      
            instance.Id = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
            continue;
          default:
            var key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)i, stream);
            uint fieldNumber = key.Field;
            if (fieldNumber == 0)
              throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
            global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
            continue;
        }
      }

      // Rejects a message whose last field ended beyond the prefixed size.
      if(stream.Position != length)
        throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
      return instance;
    }

    public static CombatMemberLeave DeserializeLength(global::System.IO.Stream stream, int length, CombatMemberLeave instance)
    {
      // With length 0, nothing is read and Id keeps its current value.
      long limit = stream.Position + length;
      while(stream.Position < limit)
      {
        int i = stream.ReadByte();
        if(i == -1)
          throw new global::System.IO.EndOfStreamException();
        switch(i)
        {
          case 8:
      
            instance.Id = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
            continue;
          default:
            var key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)i, stream);
            uint fieldNumber = key.Field;
            if (fieldNumber == 0)
              throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
            global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
            continue;
        }
      }

      if(stream.Position != limit)
        throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
      return instance;
    }
    public static void Serialize(global::System.IO.Stream stream, CombatMemberLeave instance)
    {
      // Pops and pushes the scratch stream like the other writers, so the shared stack ends the
      // call holding the same streams it started with.
      var msField = global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Pop();
    
      // Output is always key byte 8 followed by the varint Id: one byte for Ids below 128, up to
      // ten bytes for the largest uint64.
      stream.WriteByte(8);
      global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, instance.Id);
      global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Push(msField);
    }
    /// <summary>
    /// The result is the bare body: at least two bytes, at most eleven.
    /// </summary>
    public static byte[] SerializeToBytes(CombatMemberLeave instance)
    {
      using(var ms = new global::System.IO.MemoryStream())
      {
        Serialize(ms, instance);
        return ms.ToArray();
      }
    }
    public static void SerializeLengthDelimited(global::System.IO.Stream stream, CombatMemberLeave instance)
    {
      // The body is at most eleven bytes, so the prefix written here is always a single varint
      // byte.
      byte[] buffer = SerializeToBytes(instance);
      global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
      stream.Write(buffer, 0, buffer.Length);
    }
  }

  /// <summary>
  /// Message with an Id as field 1 (uint64) and a Coin amount as field 2 (uint32), both plain
  /// varints, which is why field 2 uses key 16 here rather than the 18 used for nested blocks.
  /// </summary>
  [global::System.Serializable]
  public class CombatMemberGainCoin {
    public CombatMemberGainCoin() {}
  
    private ulong _Id;
    public ulong Id {
      get { return _Id; }
      set { _Id = value; }
    }
    private uint _Coin;
    public uint Coin {
      get { return _Coin; }
      set { _Coin = value; }
    }



    public static CombatMemberGainCoin Deserialize(global::System.IO.Stream stream)
    {
      CombatMemberGainCoin instance = new CombatMemberGainCoin();
      Deserialize(stream, instance);
      return instance;
    }
    public static CombatMemberGainCoin DeserializeLengthDelimited(global::System.IO.Stream stream)
    {
      CombatMemberGainCoin instance = new CombatMemberGainCoin();
      DeserializeLengthDelimited(stream, instance);
      return instance;
    }

    public static CombatMemberGainCoin DeserializeLength(global::System.IO.Stream stream, int length)
    {
      CombatMemberGainCoin instance = new CombatMemberGainCoin();
      DeserializeLength(stream, length, instance);
      return instance;
    }

    public static CombatMemberGainCoin Deserialize(byte[] buffer)
    {
      CombatMemberGainCoin instance = new CombatMemberGainCoin();
      using (var ms = new global::System.IO.MemoryStream(buffer))
        Deserialize(ms, instance);
      return instance;
    }

    /// <summary>
    /// Fields missing from the buffer keep their previous values; a buffer holding only Id leaves
    /// Coin unchanged.
    /// </summary>
    public static CombatMemberGainCoin Deserialize(byte[] buffer, CombatMemberGainCoin instance)
    {
      using (var ms = new global::System.IO.MemoryStream(buffer))
        Deserialize(ms, instance);
      return instance;
    }

    public static CombatMemberGainCoin Deserialize(global::System.IO.Stream stream, CombatMemberGainCoin instance)
    {
      for (int i = stream.ReadByte(); i != -1; i = stream.ReadByte())
      {
        switch(i)
        {
          case 8:
      
            instance.Id = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
            continue;
          // Key 16 is (2 << 3) | 0: field 2 as a varint, not as a length-delimited block.
          case 16:
      
            instance.Coin = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
            continue;
          default:
            var key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)i, stream);
            uint fieldNumber = key.Field;
            if (fieldNumber == 0)
              throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
            global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
            continue;
        }
      }

      return instance;
    }

    public static CombatMemberGainCoin DeserializeLengthDelimited(global::System.IO.Stream stream, CombatMemberGainCoin instance)
    {
      // The prefix is read first, so a caller must not read it beforehand or the body's first key
      // would be taken as the size.
      long length = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
      length += stream.Position;
      while(stream.Position < length)
      {
        int i = stream.ReadByte();
        if(i == -1)
          throw new global::System.IO.EndOfStreamException();
        switch(i)
        {
          case 8:
      
            instance.Id = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
            continue;
          case 16:
      
            instance.Coin = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
            continue;
          default:
            var key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)i, stream);
            uint fieldNumber = key.Field;
            if (fieldNumber == 0)
              throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
            global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
            continue;
        }
      }

      if(stream.Position != length)
        throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
      return instance;
    }

    public static CombatMemberGainCoin DeserializeLength(global::System.IO.Stream stream, int length, CombatMemberGainCoin instance)
    {
      long limit = stream.Position + length;
      // Both fields may appear in any order and any number of times; the last occurrence of each
      // wins.
      while(stream.Position < limit)
      {
        int i = stream.ReadByte();
        if(i == -1)
          throw new global::System.IO.EndOfStreamException();
        switch(i)
        {
          case 8:
      
            instance.Id = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
            continue;
          case 16:
      
            instance.Coin = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
            continue;
          default:
            var key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)i, stream);
            uint fieldNumber = key.Field;
            if (fieldNumber == 0)
              throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
            global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
            continue;
        }
      }

      // Fails when a varint in the final field ran past the given length.
      if(stream.Position != limit)
        throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
      return instance;
    }
    public static void Serialize(global::System.IO.Stream stream, CombatMemberGainCoin instance)
    {
      var msField = global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Pop();
    
      // Both fields are written unconditionally: Id 1 and Coin 5 encode as 08 01 10 05, four
      // bytes.
      stream.WriteByte(8);
      global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, instance.Id);
      stream.WriteByte(16);
      global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, instance.Coin);
      global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Push(msField);
    }
    public static byte[] SerializeToBytes(CombatMemberGainCoin instance)
    {
      using(var ms = new global::System.IO.MemoryStream())
      {
        Serialize(ms, instance);
        return ms.ToArray();
      }
    }
    /// <summary>
    /// For the four-byte example above, this writes 04 08 01 10 05.
    /// </summary>
    public static void SerializeLengthDelimited(global::System.IO.Stream stream, CombatMemberGainCoin instance)
    {
      byte[] buffer = SerializeToBytes(instance);
      global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
      stream.Write(buffer, 0, buffer.Length);
    }
  }

  /// <summary>
  /// Message with an Id as field 1 (uint64) and a Ret flag as field 2, a bool carried as a varint.
  /// </summary>
  [global::System.Serializable]
  public class CombatMemberRevive {
    public CombatMemberRevive() {}
  
    private ulong _Id;
    public ulong Id {
      get { return _Id; }
      set { _Id = value; }
    }
    private bool _Ret;
    public bool Ret {
      get { return _Ret; }
      set { _Ret = value; }
    }


    public static CombatMemberRevive Deserialize(global::System.IO.Stream stream)
    {
      CombatMemberRevive instance = new CombatMemberRevive();
      Deserialize(stream, instance);
      return instance;
    }
    public static CombatMemberRevive DeserializeLengthDelimited(global::System.IO.Stream stream)
    {
      CombatMemberRevive instance = new CombatMemberRevive();
      DeserializeLengthDelimited(stream, instance);
      return instance;
    }

    public static CombatMemberRevive DeserializeLength(global::System.IO.Stream stream, int length)
    {
      CombatMemberRevive instance = new CombatMemberRevive();
      DeserializeLength(stream, length, instance);
      return instance;
    }

    public static CombatMemberRevive Deserialize(byte[] buffer)
    {
      CombatMemberRevive instance = new CombatMemberRevive();
      using (var ms = new global::System.IO.MemoryStream(buffer))
        Deserialize(ms, instance);
      return instance;
    }

    /// <summary>
    /// Decoding into an existing instance leaves Ret as it was when the buffer holds no key 16.
    /// </summary>
    public static CombatMemberRevive Deserialize(byte[] buffer, CombatMemberRevive instance)
    {
      using (var ms = new global::System.IO.MemoryStream(buffer))
        Deserialize(ms, instance);
      return instance;
    }

    public static CombatMemberRevive Deserialize(global::System.IO.Stream stream, CombatMemberRevive instance)
    {
      for (int i = stream.ReadByte(); i != -1; i = stream.ReadByte())
      {
        switch(i)
        {
          case 8:
      
            instance.Id = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
            continue;
          // Key 16 carries the flag as a varint, which ReadBool converts.
          case 16:
      
            instance.Ret = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadBool(stream);
            continue;
          default:
            var key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)i, stream);
            uint fieldNumber = key.Field;
            if (fieldNumber == 0)
              throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
            global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
            continue;
        }
      }

      return instance;
    }

    public static CombatMemberRevive DeserializeLengthDelimited(global::System.IO.Stream stream, CombatMemberRevive instance)
    {
      // The prefix is converted to an absolute end offset so the loop can compare it directly with
      // Position.
      long length = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
      length += stream.Position;
      while(stream.Position < length)
      {
        int i = stream.ReadByte();
        if(i == -1)
          throw new global::System.IO.EndOfStreamException();
        switch(i)
        {
          case 8:
      
            instance.Id = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
            continue;
          case 16:
      
            instance.Ret = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadBool(stream);
            continue;
          default:
            var key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)i, stream);
            uint fieldNumber = key.Field;
            if (fieldNumber == 0)
              throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
            global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
            continue;
        }
      }

      if(stream.Position != length)
        throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
      return instance;
    }

    public static CombatMemberRevive DeserializeLength(global::System.IO.Stream stream, int length, CombatMemberRevive instance)
    {
      long limit = stream.Position + length;
      // Stops as soon as Position reaches the limit, leaving any following bytes for the caller.
      while(stream.Position < limit)
      {
        int i = stream.ReadByte();
        if(i == -1)
          throw new global::System.IO.EndOfStreamException();
        switch(i)
        {
          case 8:
      
            instance.Id = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
            continue;
          case 16:
      
            instance.Ret = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadBool(stream);
            continue;
          default:
            var key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)i, stream);
            uint fieldNumber = key.Field;
            if (fieldNumber == 0)
              throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
            global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
            continue;
        }
      }

      if(stream.Position != limit)
        throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
      return instance;
    }
    public static void Serialize(global::System.IO.Stream stream, CombatMemberRevive instance)
    {
      var msField = global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Pop();
    
      stream.WriteByte(8);
      global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, instance.Id);
      // The flag is written even when false, after key byte 16, so a decoder always receives an
      // explicit value.
      stream.WriteByte(16);
      global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteBool(stream, instance.Ret);
      global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Push(msField);
    }
    public static byte[] SerializeToBytes(CombatMemberRevive instance)
    {
      using(var ms = new global::System.IO.MemoryStream())
      {
        Serialize(ms, instance);
        return ms.ToArray();
      }
    }
    /// <summary>
    /// Pairs with DeserializeLengthDelimited of this class: varint size first, then the body
    /// produced by SerializeToBytes.
    /// </summary>
    public static void SerializeLengthDelimited(global::System.IO.Stream stream, CombatMemberRevive instance)
    {
      byte[] buffer = SerializeToBytes(instance);
      global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
      stream.Write(buffer, 0, buffer.Length);
    }
  }

}
