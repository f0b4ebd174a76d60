/*
 * Holds a message with two numeric fields and converts it to and from protocol buffer bytes using
 * the SilentOrbit ProtocolParser. The reads go through one of three loops that share the same key
 * dispatch and differ only in how they decide to stop: at end of stream, at a limit taken from a
 * varint length prefix, or at a limit the caller passes. Serialize writes the signed field and
 * then the unsigned one. The byte-array and length-delimited helpers wrap Serialize and
 * Deserialize in a MemoryStream or a length prefix.
 */
namespace Elvizo
{
  #region Messages

    /// <summary>
    /// Neither field is a reference, so no value can fail a required check, and a fresh instance
    /// serializes to the four bytes 8, 0, 16, 0.
    /// </summary>
    [global::System.Serializable]
    public class ClientAddCoin
    {
    public ClientAddCoin() {}
    
    public int AddCoin { get; set; }
    
    public uint Coin { get; set; }
    
// serializer
	///<summary>
	/// Read an object from the Stream based on the message contract.
	///
	/// Example:
	/// <code>
	/// using(var file = System.IO.File.OpenRead(path))
	/// {
	///     var instance = ClientAddCoin.Deserialize(file);
	/// }
	/// </code>
	/// </summary>
	public static ClientAddCoin Deserialize(global::System.IO.Stream stream)
	{
	    global::Elvizo.ClientAddCoin instance = new global::Elvizo.ClientAddCoin();
	        Deserialize(stream, instance);
	    return instance;
	}
	public static ClientAddCoin DeserializeLengthDelimited(global::System.IO.Stream stream)
	{
	    global::Elvizo.ClientAddCoin instance = new global::Elvizo.ClientAddCoin();
	    DeserializeLengthDelimited(stream, instance);
	    return instance;
	}
	public static ClientAddCoin DeserializeLength(global::System.IO.Stream stream, int length)
	{
	    global::Elvizo.ClientAddCoin instance = new global::Elvizo.ClientAddCoin();
	    DeserializeLength(stream, length, instance);
	    return instance;
	}
	public static ClientAddCoin Deserialize(byte[] buffer)
	{
	    global::Elvizo.ClientAddCoin instance = new global::Elvizo.ClientAddCoin();
	    using(var ms = new global::System.IO.MemoryStream(buffer))
	        Deserialize(ms, instance);
	    return instance;
	}
	/// <summary>
	/// Reads into the given instance rather than a new one, so fields missing from the buffer keep
	/// whatever value they had.
	/// </summary>
	public static ClientAddCoin Deserialize(byte[] buffer, ClientAddCoin instance)
	{
	    using(var ms = new global::System.IO.MemoryStream(buffer))
	        Deserialize(ms, instance);
	    return instance;
	}
	public static ClientAddCoin Deserialize(global::System.IO.Stream stream, global::Elvizo.ClientAddCoin instance)
	{
	    while(true)
	    {
	        // A return of -1 is end of stream and the only normal way out of this loop.
	        int keyByte = stream.ReadByte();
	        if(keyByte == -1)
	            break;
	        switch (keyByte)
	        {
	            // Key byte 8 is field 1 as a varint (1 << 3 | 0). The value is read as 64 bits and
	            // cast to int, keeping the low 32 bits, so negative values written by Serialize
	            // come back intact.
	            case 8: 
	                instance.AddCoin = (int) global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream); 
	                continue;
	            // Key byte 16 is field 2 as a varint, read straight into the unsigned Coin.
	            case 16: 
	                instance.Coin = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream); 
	                continue;
	            default:
	                // Keys that match neither case, for example field 3 or field 1 sent with a
	                // length-delimited wire type, are decoded in full so SkipKey can step over
	                // their values.
	                global::SilentOrbit.ProtocolBuffers.Key key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
	                uint field = key.Field;
	                // A field number of 0 cannot occur in valid input, so it signals that the
	                // bytes are misaligned.
	                if(field == 0)
	                    throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
	                global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
	                continue;
	        }
	    }
	    
		return instance;
	}
	public static ClientAddCoin DeserializeLengthDelimited(global::System.IO.Stream stream, ClientAddCoin instance)
	{
		// The limit is the prefix value plus the position after the prefix. For example, input 04
		// 08 01 10 02 from position 0 gives a limit of 1 + 4 = 5.
		long limit = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
		limit += stream.Position;
	    while(true)
	    {
	        // Continuing that example, the loop reads AddCoin 1 and Coin 2, reaches position 5 and
	        // stops. A prefix of 3 would leave the position at 5, past the limit of 4, and throw.
	        if(stream.Position >= limit)
	        {
	            if(stream.Position == limit)
	                break;
	            else
	                throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
	        }
	        int keyByte = stream.ReadByte();
	        // Inside a bounded message, a missing byte means the input was cut short, so this is
	        // an error rather than a normal stop.
	        if(keyByte == -1)
	            throw new global::System.IO.EndOfStreamException();
	        switch (keyByte)
	        {
	            case 8: 
	                instance.AddCoin = (int) global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream); 
	                continue;
	            case 16: 
	                instance.Coin = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream); 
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
	public static ClientAddCoin DeserializeLength(global::System.IO.Stream stream, int length, ClientAddCoin instance)
	{
		// Same loop as the length-delimited one, but the caller provides the length, so nothing is
		// read before the first key.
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
	                instance.AddCoin = (int) global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream); 
	                continue;
	            case 16: 
	                instance.Coin = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream); 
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
    public static void Serialize(global::System.IO.Stream stream, ClientAddCoin instance)
    {
var msStack = global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Pop();
	    stream.WriteByte(8);
	    // The ulong cast sign-extends a negative AddCoin. For example, -5 is written as a ten-byte
	    // varint, while 5 takes one byte.
	    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.AddCoin);
	    stream.WriteByte(16);
	    // Coin is written as an unsigned varint. For example, 300 becomes bytes 172 and 2, so the
	    // field takes three bytes including its key.
	    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, instance.Coin);
	    
	        global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Push(msStack);

    }
	
	public static byte[] SerializeToBytes(global::Elvizo.ClientAddCoin instance)
	{
	    using(var ms = new global::System.IO.MemoryStream())
	    {
	        Serialize(ms, instance);
	        return ms.ToArray();
	    }
	}
	
	public static void SerializeLengthDelimited(global::System.IO.Stream stream, global::Elvizo.ClientAddCoin instance)
	{
	    byte[] buffer = SerializeToBytes(instance);
		// The prefix is the body size written as a varint. A default instance gives 4 followed by
		// its four bytes.
		global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
		stream.Write(buffer, 0, buffer.Length);
	}
	
  #endregion
  
  
    }
}
