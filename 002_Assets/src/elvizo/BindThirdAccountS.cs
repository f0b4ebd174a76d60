/*
 * Holds a message with one text field and one int field, and converts it to and from the protocol
 * buffer wire format using the SilentOrbit ProtocolParser. The Deserialize overloads that take no
 * instance create one and pass it on, so each read ends in one of three loops: read to end of
 * stream, read a varint length prefix and stop at that offset, or stop after a length the caller
 * gives. Serialize writes field 1 and then field 2. SerializeToBytes runs Serialize into a
 * MemoryStream, and SerializeLengthDelimited puts the byte count in front, which is the layout
 * DeserializeLengthDelimited expects.
 */
namespace Elvizo
{
  #region Messages

    /// <summary>
    /// A new instance has ThirdAccount null and Code 0, and a read sets only the fields whose keys
    /// it meets. So input without field 1 leaves ThirdAccount null, even though Serialize refuses
    /// to write a null one.
    /// </summary>
    [global::System.Serializable]
    public class BindThirdAccountS
    {
    public BindThirdAccountS() {}
    
    public string ThirdAccount { get; set; }
    
    public int Code { get; set; }
    
// serializer
	///<summary>
	/// Read an object from the Stream based on the message contract.
	///
	/// Example:
	/// <code>
	/// using(var file = System.IO.File.OpenRead(path))
	/// {
	///     var instance = BindThirdAccountS.Deserialize(file);
	/// }
	/// </code>
	/// </summary>
	public static BindThirdAccountS Deserialize(global::System.IO.Stream stream)
	{
	    global::Elvizo.BindThirdAccountS instance = new global::Elvizo.BindThirdAccountS();
	        Deserialize(stream, instance);
	    return instance;
	}
	public static BindThirdAccountS DeserializeLengthDelimited(global::System.IO.Stream stream)
	{
	    global::Elvizo.BindThirdAccountS instance = new global::Elvizo.BindThirdAccountS();
	    DeserializeLengthDelimited(stream, instance);
	    return instance;
	}
	public static BindThirdAccountS DeserializeLength(global::System.IO.Stream stream, int length)
	{
	    global::Elvizo.BindThirdAccountS instance = new global::Elvizo.BindThirdAccountS();
	    DeserializeLength(stream, length, instance);
	    return instance;
	}
	public static BindThirdAccountS Deserialize(byte[] buffer)
	{
	    global::Elvizo.BindThirdAccountS instance = new global::Elvizo.BindThirdAccountS();
	    using(var ms = new global::System.IO.MemoryStream(buffer))
	        Deserialize(ms, instance);
	    return instance;
	}
	/// <summary>
	/// Fills an existing instance, so any field missing from the buffer keeps its old value, and a
	/// field that appears twice ends with the last value read.
	/// </summary>
	public static BindThirdAccountS Deserialize(byte[] buffer, BindThirdAccountS instance)
	{
	    using(var ms = new global::System.IO.MemoryStream(buffer))
	        Deserialize(ms, instance);
	    return instance;
	}
	public static BindThirdAccountS Deserialize(global::System.IO.Stream stream, global::Elvizo.BindThirdAccountS instance)
	{
	    while(true)
	    {
	        // End of stream is the only normal exit, so this overload expects the stream to hold
	        // one message and nothing after it.
	        int keyByte = stream.ReadByte();
	        if(keyByte == -1)
	            break;
	        switch (keyByte)
	        {
	            // Key byte 10 is field 1 with wire type 2 (1 << 3 | 2), a length-prefixed value
	            // that ReadString turns into text.
	            case 10: 
	                instance.ThirdAccount = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream); 
	                continue;
	            // Key byte 16 is field 2 as a varint (2 << 3 | 0). The 64-bit value is cast to
	            // int, which keeps the low 32 bits, so the ten-byte encoding that Serialize writes
	            // for -1 comes back as -1.
	            case 16: 
	                instance.Code = (int) global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream); 
	                continue;
	            default:
	                // Any other byte, such as field 1 sent with another wire type or the first
	                // byte of a key that spans several bytes, is parsed as a full key so its value
	                // can be skipped; for example, byte 24 is field 3 as a varint.
	                global::SilentOrbit.ProtocolBuffers.Key key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
	                uint field = key.Field;
	                // Field number 0 is never valid, so it means reading has lost its place in the
	                // stream, and the read stops with an exception.
	                if(field == 0)
	                    throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
	                global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
	                continue;
	        }
	    }
	    
		return instance;
	}
	public static BindThirdAccountS DeserializeLengthDelimited(global::System.IO.Stream stream, BindThirdAccountS instance)
	{
		// The prefix counts bytes from just after itself. For example, input 05 … at position 0
		// reads 5, leaves the position at 1 and sets the limit to 6.
		long limit = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
		limit += stream.Position;
	    while(true)
	    {
	        // Landing exactly on the limit ends the message. Landing past it means a value ran
	        // over the declared boundary, and that is rejected.
	        if(stream.Position >= limit)
	        {
	            if(stream.Position == limit)
	                break;
	            else
	                throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
	        }
	        int keyByte = stream.ReadByte();
	        // Unlike the unbounded loop, running out of bytes before the limit is an error here.
	        if(keyByte == -1)
	            throw new global::System.IO.EndOfStreamException();
	        switch (keyByte)
	        {
	            case 10: 
	                instance.ThirdAccount = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream); 
	                continue;
	            case 16: 
	                instance.Code = (int) global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream); 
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
	public static BindThirdAccountS DeserializeLength(global::System.IO.Stream stream, int length, BindThirdAccountS instance)
	{
		// The caller supplies the length, so no prefix is read. The stream must still report
		// Position.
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
	            case 10: 
	                instance.ThirdAccount = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream); 
	                continue;
	            case 16: 
	                instance.Code = (int) global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream); 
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
    public static void Serialize(global::System.IO.Stream stream, BindThirdAccountS instance)
    {
var msStack = global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Pop();
	    // The check runs before any byte is written, so a null ThirdAccount throws and leaves the
	    // stream untouched.
	    if(instance.ThirdAccount == null)
	        throw new global::System.ArgumentNullException("ThirdAccount", "Required by proto specification.");
	    stream.WriteByte(10);
	    // WriteBytes puts a varint length in front of the UTF-8 bytes, which is the wire type 2
	    // layout that key 10 announces.
	    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteBytes(stream, global::System.Text.Encoding.UTF8.GetBytes(instance.ThirdAccount));
	    stream.WriteByte(16);
	    // The ulong cast sign-extends a negative Code, so -1 becomes a ten-byte varint. A Code of
	    // 0 is still written, as bytes 16 and 0.
	    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.Code);
	    
	        global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Push(msStack);

    }
	
	public static byte[] SerializeToBytes(global::Elvizo.BindThirdAccountS instance)
	{
	    using(var ms = new global::System.IO.MemoryStream())
	    {
	        Serialize(ms, instance);
	        return ms.ToArray();
	    }
	}
	
	public static void SerializeLengthDelimited(global::System.IO.Stream stream, global::Elvizo.BindThirdAccountS instance)
	{
	    byte[] buffer = SerializeToBytes(instance);
		// For example, a 9-byte body is preceded by the single byte 9, which
		// DeserializeLengthDelimited reads first to set its limit.
		global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
		stream.Write(buffer, 0, buffer.Length);
	}
	
  #endregion
  
  
    }
}
