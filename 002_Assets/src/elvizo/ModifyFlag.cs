/*
 * Holds a single unsigned value and encodes and decodes it in protocol buffer form through the
 * SilentOrbit ProtocolParser. Every read overload ends in one of three loops that share the same
 * key switch: one stops at end of stream, one at a limit taken from a leading varint, and one at a
 * limit the caller supplies. Serialize writes the field with key byte 8. SerializeLengthDelimited
 * adds the body length in front, which is the layout DeserializeLengthDelimited reads back.
 */
namespace Elvizo
{
  #region Messages

    /// <summary>
    /// Flag defaults to 0, and a read assigns it only when key 8 appears, so reading an empty
    /// stream returns an instance with Flag 0.
    /// </summary>
    [global::System.Serializable]
    public class ModifyFlag
    {
    public ModifyFlag() {}
    
    public uint Flag { get; set; }
    
// serializer
	///<summary>
	/// Read an object from the Stream based on the message contract.
	///
	/// Example:
	/// <code>
	/// using(var file = System.IO.File.OpenRead(path))
	/// {
	///     var instance = ModifyFlag.Deserialize(file);
	/// }
	/// </code>
	/// </summary>
	public static ModifyFlag Deserialize(global::System.IO.Stream stream)
	{
	    global::Elvizo.ModifyFlag instance = new global::Elvizo.ModifyFlag();
	        Deserialize(stream, instance);
	    return instance;
	}
	public static ModifyFlag DeserializeLengthDelimited(global::System.IO.Stream stream)
	{
	    global::Elvizo.ModifyFlag instance = new global::Elvizo.ModifyFlag();
	    DeserializeLengthDelimited(stream, instance);
	    return instance;
	}
	public static ModifyFlag DeserializeLength(global::System.IO.Stream stream, int length)
	{
	    global::Elvizo.ModifyFlag instance = new global::Elvizo.ModifyFlag();
	    DeserializeLength(stream, length, instance);
	    return instance;
	}
	public static ModifyFlag Deserialize(byte[] buffer)
	{
	    global::Elvizo.ModifyFlag instance = new global::Elvizo.ModifyFlag();
	    using(var ms = new global::System.IO.MemoryStream(buffer))
	        Deserialize(ms, instance);
	    return instance;
	}
	/// <summary>
	/// Reuses the caller's instance, so the previous Flag survives if the buffer does not contain
	/// field 1.
	/// </summary>
	public static ModifyFlag Deserialize(byte[] buffer, ModifyFlag instance)
	{
	    using(var ms = new global::System.IO.MemoryStream(buffer))
	        Deserialize(ms, instance);
	    return instance;
	}
	public static ModifyFlag Deserialize(global::System.IO.Stream stream, global::Elvizo.ModifyFlag instance)
	{
	    while(true)
	    {
	        // End of stream is the normal exit. A stream holding two messages back to back would
	        // merge them, and the last Flag read would win.
	        int keyByte = stream.ReadByte();
	        if(keyByte == -1)
	            break;
	        switch (keyByte)
	        {
	            // Key byte 8 is field 1 with varint wire type (1 << 3 | 0), decoded as an unsigned
	            // 32-bit number.
	            case 8: 
	                instance.Flag = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream); 
	                continue;
	            default:
	                // For any other key, such as byte 18 (field 2, length-delimited), the full key
	                // is decoded and its value skipped, so extra fields do not stop the read.
	                global::SilentOrbit.ProtocolBuffers.Key key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
	                uint field = key.Field;
	                // Field 0 cannot appear in valid input, so reading halts here rather than skip
	                // an unknown amount of data.
	                if(field == 0)
	                    throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
	                global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
	                continue;
	        }
	    }
	    
		return instance;
	}
	public static ModifyFlag DeserializeLengthDelimited(global::System.IO.Stream stream, ModifyFlag instance)
	{
		// The prefix is read first, and the limit is measured from the position right after it.
		// For example, 02 08 05 at position 0 gives a limit of 3 and then Flag 5.
		long limit = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
		limit += stream.Position;
	    while(true)
	    {
	        // Equality ends the message. Passing the limit means a value ran over the boundary set
	        // by the prefix, and that is rejected.
	        if(stream.Position >= limit)
	        {
	            if(stream.Position == limit)
	                break;
	            else
	                throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
	        }
	        int keyByte = stream.ReadByte();
	        // A shortfall before the limit is an error here, because the prefix promised more
	        // bytes.
	        if(keyByte == -1)
	            throw new global::System.IO.EndOfStreamException();
	        switch (keyByte)
	        {
	            case 8: 
	                instance.Flag = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream); 
	                continue;
	            default:
	                global::SilentOrbit.ProtocolBuffers.Key key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
	                uint field = key.Field;
	                if(field == 0)
	                    throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
	                global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
	                continue;
	        }
	    }
	    
		return instance;
	}
	public static ModifyFlag DeserializeLength(global::System.IO.Stream stream, int length, ModifyFlag instance)
	{
		// The length comes from the caller instead of the stream, but the stop rules match the
		// length-delimited loop.
		long limit = stream.Position + length;
	    while(true)
	    {
	        if(stream.Position >= limit)
	        {
	            if(stream.Position == limit)
	                break;
	            else
	                throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
	        }
	        int keyByte = stream.ReadByte();
	        if(keyByte == -1)
	            throw new global::System.IO.EndOfStreamException();
	        switch (keyByte)
	        {
	            case 8: 
	                instance.Flag = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream); 
	                continue;
	            default:
	                global::SilentOrbit.ProtocolBuffers.Key key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
	                uint field = key.Field;
	                if(field == 0)
	                    throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
	                global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
	                continue;
	        }
	    }
	    
		return instance;
	}
	
    /// <summary>
    /// Writes the given instance into the stream.
    /// </summary>
    public static void Serialize(global::System.IO.Stream stream, ModifyFlag instance)
    {
var msStack = global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Pop();
	    // Writes field 1 even when Flag is 0, so the body is at least two bytes: 8 and 0.
	    stream.WriteByte(8);
	    // An unsigned varint uses 7 bits per byte. For example, 5 takes one byte and 128 takes two
	    // (128, 1).
	    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, instance.Flag);
	    
	        global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Push(msStack);

    }
	
	public static byte[] SerializeToBytes(global::Elvizo.ModifyFlag instance)
	{
	    using(var ms = new global::System.IO.MemoryStream())
	    {
	        Serialize(ms, instance);
	        // The MemoryStream is disposed after ToArray has copied its written bytes out.
	        return ms.ToArray();
	    }
	}
	
	public static void SerializeLengthDelimited(global::System.IO.Stream stream, global::Elvizo.ModifyFlag instance)
	{
	    byte[] buffer = SerializeToBytes(instance);
		// For Flag 5, this writes 2, 8, 5: the body length 2 followed by the two body bytes.
		global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
		stream.Write(buffer, 0, buffer.Length);
	}
	
  #endregion
  
  
    }
}
