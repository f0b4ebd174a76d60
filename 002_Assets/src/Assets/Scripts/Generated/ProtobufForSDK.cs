/*
 * Encodes and decodes four message types in the Protocol Buffers wire format through the
 * SilentOrbit ProtocolParser helpers: OrderInfo, UnfinishedOrdersS (a list of OrderInfo),
 * AdsRewardC and AdsRewardS, whose Items are read and written through ItemData. Each type has
 * three read modes that differ only in where the message ends: at end of stream, after a varint
 * length prefix, or after a length the caller passes in. The byte-array and parameterless
 * overloads create or wrap an instance or stream and hand off to the stream versions. Serialize
 * writes fields in field-number order. A nested message is first serialized into a scratch
 * MemoryStream taken from ProtocolParser.Stack so its length can be written before its body, and
 * the buffer is pushed back at the end. SerializeLengthDelimited produces exactly the layout that
 * DeserializeLengthDelimited reads.
 */
using System.Text;

#region Base

namespace Elvizo
{
    /// <summary>
    /// Two string fields, both sent length-delimited (wire type 2): OrderId is field 1 and
    /// ProductId is field 2, so their tag bytes are (1 &lt;&lt; 3) | 2 = 10 and (2 &lt;&lt; 3) | 2
    /// = 18. Serialize treats both as required.
    /// </summary>
    [global::System.Serializable]
    public class OrderInfo
    {
        public OrderInfo() { }
        #region Read/Write Methods

        /// <summary>
        /// Reads until the stream reports end of data, so the message must be the last thing in the
        /// stream; to read one of several messages from the same stream, use
        /// DeserializeLengthDelimited or DeserializeLength instead.
        /// </summary>
        public static OrderInfo Deserialize(System.IO.Stream stream)
        {
            OrderInfo instance = new OrderInfo();
            Deserialize(stream, instance);
            return instance;
        }

        
        /// <summary>
        /// Expects a varint byte count in front of the message body, as written by
        /// SerializeLengthDelimited.
        /// </summary>
        public static OrderInfo DeserializeLengthDelimited(System.IO.Stream stream)
        {
            OrderInfo instance = new OrderInfo();
            DeserializeLengthDelimited(stream, instance);
            return instance;
        }
        
        
        /// <summary>
        /// For a body whose size the caller already knows, with no length prefix in the stream.
        /// </summary>
        public static OrderInfo DeserializeLength(System.IO.Stream stream, int length)
        {
            OrderInfo instance = new OrderInfo();
            DeserializeLength(stream, length, instance);
            return instance;
        }

        
        /// <summary>
        /// Wraps the array in a MemoryStream and reads all of it; the stream is disposed when the
        /// read returns.
        /// </summary>
        public static OrderInfo Deserialize(byte[] buffer)
        {
            OrderInfo instance = new OrderInfo();
            using (var ms = new System.IO.MemoryStream(buffer))
                Deserialize(ms, instance);
            return instance;
        }


        /// <summary>
        /// Fills the given instance instead of a new one: fields found in the buffer overwrite its
        /// values, and fields not present keep their current values.
        /// </summary>
        public static OrderInfo Deserialize(byte[] buffer, OrderInfo instance) 
        {
            using (var ms = new System.IO.MemoryStream(buffer))
                Deserialize(ms, instance);
            return instance;
        }


        /// <summary>
        /// Each turn of the loop reads one key byte, and -1 at a key boundary ends the message
        /// normally. Known single-byte tags are matched directly. Any other byte starts a key that
        /// ReadKey decodes in full (keys for field numbers 16 and up take more than one byte), and
        /// SkipKey then discards the value by its wire type, so unknown fields are ignored rather
        /// than rejected. If a field appears twice, the last value read wins.
        /// </summary>
        public static OrderInfo Deserialize(System.IO.Stream stream, OrderInfo instance)
        {
            while (true)
            {
                int keyByte = stream.ReadByte();
                if (keyByte == -1)
                    break;
                
                switch (keyByte)
                {
                    case 10:
                        instance.OrderId = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
                        continue;
                    case 18:
                        instance.ProductId = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
                        continue;
                }
                
                var key = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
                uint field = key.Field;
                // Field number 0 is invalid in protobuf and means the reader is misaligned or the
                // data is corrupt, so reading stops with an exception instead of skipping.
                if (field == 0)
                    throw new SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
                
                SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
            }
                
        
            return instance;
        }


        /// <summary>
        /// limit is an absolute stream position. For example, a prefix of 5 read at position 0
        /// takes one byte, so Position becomes 1 and limit becomes 6; the stream must therefore
        /// support Position. Running out of data before the limit throws EndOfStreamException,
        /// whereas in the unbounded Deserialize it simply ends the message.
        /// </summary>
        public static OrderInfo DeserializeLengthDelimited(System.IO.Stream stream, OrderInfo instance) 
        {
            long limit = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
            limit += stream.Position;
            while(stream.Position < limit)
            {
                int keyByte = stream.ReadByte();
                if (keyByte == -1)
                    throw new System.IO.EndOfStreamException();
                
                switch (keyByte)
                {
                    case 10:
                        instance.OrderId = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
                        continue;
                    case 18:
                        instance.ProductId = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
                        continue;
                }
                
                var key = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
                uint field = key.Field;
                if (field == 0)
                    throw new SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
                
                SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
            }
            // The loop exits only once Position reaches or passes limit, so this check catches a
            // field whose value ran past the declared end, such as a string whose length points 3
            // bytes beyond limit.
            if (stream.Position != limit)
                throw new SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
            
        
            return instance;
        }


        public static OrderInfo DeserializeLength(System.IO.Stream stream, int length, OrderInfo instance) 
        {
            // Same bounds rules as DeserializeLengthDelimited, but the limit comes from the length
            // argument instead of a prefix in the stream.
            long limit = stream.Position + length;
            while(stream.Position < limit)
            {
                int keyByte = stream.ReadByte();
                if (keyByte == -1)
                    throw new System.IO.EndOfStreamException();
                
                switch (keyByte)
                {
                    case 10:
                        instance.OrderId = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
                        continue;
                    case 18:
                        instance.ProductId = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
                        continue;
                }
                
                var key = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
                uint field = key.Field;
                if (field == 0)
                    throw new SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
                
                SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
            }
            if (stream.Position != limit)
                throw new SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
            
        
            return instance;
        }
        
        
        /// <summary>
        /// Both strings are required, and a null value throws ArgumentNullException. Each field's
        /// check comes just before its own tag, so a null ProductId throws after OrderId has
        /// already been written. Each string is written as tag, length varint, then UTF-8 bytes:
        /// OrderId "A1" becomes 10, 2, 0x41, 0x31.
        /// </summary>
        public static void Serialize(System.IO.Stream stream, OrderInfo instance)
        {
            // The scratch buffer is popped here and pushed back at the end of the method, which
            // keeps ProtocolParser.Stack balanced across calls.
            var data = SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Pop();
            if (instance.OrderId == null)
                throw new System.ArgumentNullException("OrderId", "Required by proto specification.");
            stream.WriteByte(10);
            SilentOrbit.ProtocolBuffers.ProtocolParser.WriteBytes(stream, global::System.Text.Encoding.UTF8.GetBytes(instance.OrderId));
                
            if (instance.ProductId == null)
                throw new System.ArgumentNullException("ProductId", "Required by proto specification.");
            stream.WriteByte(18);
            SilentOrbit.ProtocolBuffers.ProtocolParser.WriteBytes(stream, global::System.Text.Encoding.UTF8.GetBytes(instance.ProductId));
            
            SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Push(data);
        }

        /// <summary>
        /// MemoryStream.ToArray copies only the bytes written, so the result is exactly the message
        /// length.
        /// </summary>
        public static byte[] SerializeToBytes(OrderInfo instance)
        {
            using (var ms = new System.IO.MemoryStream())
            {
                Serialize(ms, instance);
                return ms.ToArray();
            }
        }
        
        
        /// <summary>
        /// Serializes into a temporary array first so the byte count is known, then writes that
        /// count as a varint ahead of the body.
        /// </summary>
        public static void SerializeLengthDelimited(System.IO.Stream stream, OrderInfo instance)
        {
            byte[] data = SerializeToBytes(instance);
            SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)data.Length);
            stream.Write(data, 0, data.Length);
        }
        #endregion

        public string OrderId { get; set; }
        public string ProductId { get; set; }
    }
    
    /// <summary>
    /// One repeated field, field 1: each element is an OrderInfo message sent length-delimited with
    /// tag 10, one tag per element.
    /// </summary>
    [global::System.Serializable]
    public class UnfinishedOrdersS
    {
        public UnfinishedOrdersS() { }
        #region Read/Write Methods

        public static UnfinishedOrdersS Deserialize(System.IO.Stream stream)
        {
            UnfinishedOrdersS instance = new UnfinishedOrdersS();
            Deserialize(stream, instance);
            return instance;
        }

        
        public static UnfinishedOrdersS DeserializeLengthDelimited(System.IO.Stream stream)
        {
            UnfinishedOrdersS instance = new UnfinishedOrdersS();
            DeserializeLengthDelimited(stream, instance);
            return instance;
        }
        
        
        public static UnfinishedOrdersS DeserializeLength(System.IO.Stream stream, int length)
        {
            UnfinishedOrdersS instance = new UnfinishedOrdersS();
            DeserializeLength(stream, length, instance);
            return instance;
        }

        
        public static UnfinishedOrdersS Deserialize(byte[] buffer)
        {
            UnfinishedOrdersS instance = new UnfinishedOrdersS();
            using (var ms = new System.IO.MemoryStream(buffer))
                Deserialize(ms, instance);
            return instance;
        }


        public static UnfinishedOrdersS Deserialize(byte[] buffer, UnfinishedOrdersS instance) 
        {
            using (var ms = new System.IO.MemoryStream(buffer))
                Deserialize(ms, instance);
            return instance;
        }


        /// <summary>
        /// A null Orders list is first replaced by an empty one, so Orders is non-null after any
        /// read. An existing list is kept and appended to, so reading twice into the same instance
        /// yields the orders of both messages. Each tag 10 is followed by a length-prefixed
        /// OrderInfo, which OrderInfo.DeserializeLengthDelimited reads within its own bounds.
        /// </summary>
        public static UnfinishedOrdersS Deserialize(System.IO.Stream stream, UnfinishedOrdersS instance)
        {
            if(instance.Orders == null)
                instance.Orders = new System.Collections.Generic.List<Elvizo.OrderInfo>();
            while (true)
            {
                int keyByte = stream.ReadByte();
                if (keyByte == -1)
                    break;
                
                switch (keyByte)
                {
                    case 10:
                        instance.Orders.Add(Elvizo.OrderInfo.DeserializeLengthDelimited(stream));
                        continue;
                }
                
                var key = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
                uint field = key.Field;
                if (field == 0)
                    throw new SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
                
                SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
            }
                
        
            return instance;
        }


        /// <summary>
        /// Same list rules as the unbounded Deserialize. The nested OrderInfo reads move the stream
        /// forward, and the limit check after the loop catches an element that ran past the end of
        /// the outer message.
        /// </summary>
        public static UnfinishedOrdersS DeserializeLengthDelimited(System.IO.Stream stream, UnfinishedOrdersS instance) 
        {
            if(instance.Orders == null)
                instance.Orders = new System.Collections.Generic.List<Elvizo.OrderInfo>();
            long limit = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
            limit += stream.Position;
            while(stream.Position < limit)
            {
                int keyByte = stream.ReadByte();
                if (keyByte == -1)
                    throw new System.IO.EndOfStreamException();
                
                switch (keyByte)
                {
                    case 10:
                        instance.Orders.Add(Elvizo.OrderInfo.DeserializeLengthDelimited(stream));
                        continue;
                }
                
                var key = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
                uint field = key.Field;
                if (field == 0)
                    throw new SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
                
                SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
            }
            if (stream.Position != limit)
                throw new SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
            
        
            return instance;
        }


        public static UnfinishedOrdersS DeserializeLength(System.IO.Stream stream, int length, UnfinishedOrdersS instance) 
        {
            if(instance.Orders == null)
                instance.Orders = new System.Collections.Generic.List<Elvizo.OrderInfo>();
            long limit = stream.Position + length;
            while(stream.Position < limit)
            {
                int keyByte = stream.ReadByte();
                if (keyByte == -1)
                    throw new System.IO.EndOfStreamException();
                
                switch (keyByte)
                {
                    case 10:
                        instance.Orders.Add(Elvizo.OrderInfo.DeserializeLengthDelimited(stream));
                        continue;
                }
                
                var key = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
                uint field = key.Field;
                if (field == 0)
                    throw new SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
                
                SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
            }
            if (stream.Position != limit)
                throw new SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
            
        
            return instance;
        }
        
        
        /// <summary>
        /// A null Orders list and an empty list both write nothing, and both read back as an empty
        /// list. For each element, the method writes the tag, clears the scratch buffer, serializes
        /// the element into it, and then writes the element's length followed by its bytes.
        /// </summary>
        public static void Serialize(System.IO.Stream stream, UnfinishedOrdersS instance)
        {
            var data = SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Pop();
            if (instance.Orders != null)
            {
                
                foreach (Elvizo.OrderInfo i1 in instance.Orders)
                {
                    stream.WriteByte(10);
                    // SetLength(0) drops the previous element's bytes; without it, the next
                    // element would be appended after them and its length would be wrong.
                    data.SetLength(0);
                    // The element's own Serialize takes its own scratch buffer from Stack, while
                    // this one stays popped until the method ends, so the nested write does not
                    // overwrite it.
                    Elvizo.OrderInfo.Serialize(data, i1);
                    uint i1Len = (uint)data.Length;
                    SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, i1Len);
                    // GetBuffer returns the whole backing array, which can be longer than the
                    // data, so only the first i1Len bytes are copied.
                    stream.Write(data.GetBuffer(), 0, (int)i1Len);
                }
            }
            
            SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Push(data);
        }

        public static byte[] SerializeToBytes(UnfinishedOrdersS instance)
        {
            using (var ms = new System.IO.MemoryStream())
            {
                Serialize(ms, instance);
                return ms.ToArray();
            }
        }
        
        
        public static void SerializeLengthDelimited(System.IO.Stream stream, UnfinishedOrdersS instance)
        {
            byte[] data = SerializeToBytes(instance);
            SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)data.Length);
            stream.Write(data, 0, data.Length);
        }
        #endregion

        public System.Collections.Generic.List<Elvizo.OrderInfo> Orders { get; set; }
    }
    
    

    /// <summary>
    /// Two unsigned varint fields (wire type 0): Type is field 1 with tag 8, and Value is field 2
    /// with tag 16.
    /// </summary>
    [global::System.Serializable]
	public class AdsRewardC
	{
		public AdsRewardC() {}
		#region Base
		public static AdsRewardC Deserialize(System.IO.Stream stream)
		{
			AdsRewardC instance = new AdsRewardC();
			Deserialize(stream, instance);
			return instance;
		}

		
		public static AdsRewardC DeserializeLengthDelimited(System.IO.Stream stream)
		{
			AdsRewardC instance = new AdsRewardC();
			DeserializeLengthDelimited(stream, instance);
			return instance;
		}
		
		
		public static AdsRewardC DeserializeLength(System.IO.Stream stream, int length)
		{
			AdsRewardC instance = new AdsRewardC();
			DeserializeLength(stream, length, instance);
			return instance;
		}

		
		public static AdsRewardC Deserialize(byte[] buffer)
		{
			AdsRewardC instance = new AdsRewardC();
			using (var ms = new System.IO.MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}


		public static AdsRewardC Deserialize(byte[] buffer, AdsRewardC instance) 
		{
			using (var ms = new System.IO.MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}


		/// <summary>
		/// Tags 8 and 16 carry varints read with ReadUInt32; any other field is skipped in the same
		/// way as in OrderInfo.
		/// </summary>
		public static AdsRewardC Deserialize(System.IO.Stream stream, AdsRewardC instance)
		{
			while (true)
			{
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
					break;
				
				switch (keyByte)
				{
					case 8:
                        instance.Type = (uint)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
						continue;
					case 16:
						instance.Value = (uint)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
						continue;
				}
				
				var key = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
				uint field = key.Field;
				if (field == 0)
					throw new SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
				
				SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
			}
				
		
			return instance;
		}


		public static AdsRewardC DeserializeLengthDelimited(System.IO.Stream stream, AdsRewardC instance) 
		{
			long limit = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
			limit += stream.Position;
			while(stream.Position < limit)
			{
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
					throw new System.IO.EndOfStreamException();
				
				switch (keyByte)
				{
					case 8:
                        instance.Type = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
						continue;
					case 16:
                        instance.Value = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
						continue;
				}
				
				var key = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
				uint field = key.Field;
				if (field == 0)
					throw new SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
				
				SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
			}
			if (stream.Position != limit)
				throw new SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
			
		
			return instance;
		}


		public static AdsRewardC DeserializeLength(System.IO.Stream stream, int length, AdsRewardC instance) 
		{
			long limit = stream.Position + length;
			while(stream.Position < limit)
			{
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
					throw new System.IO.EndOfStreamException();
				
				switch (keyByte)
				{
					case 8:
                        instance.Type = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
						continue;
					case 16:
                        instance.Value = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
						continue;
				}
				
				var key = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
				uint field = key.Field;
				if (field == 0)
					throw new SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
				
				SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
			}
			if (stream.Position != limit)
				throw new SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
			
		
			return instance;
		}
        
        
		/// <summary>
		/// Both fields are always written, zeros included, so Type 0 and Value 0 produce the four
		/// bytes 8, 0, 16, 0.
		/// </summary>
		public static void Serialize(System.IO.Stream stream, AdsRewardC instance)
		{
			var data = SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Pop();
			stream.WriteByte(8);
			SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, instance.Type);
			
			stream.WriteByte(16);
			SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, instance.Value);
			
			SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Push(data);
		}


		public static byte[] SerializeToBytes(AdsRewardC instance)
		{
			using (var ms = new System.IO.MemoryStream())
			{
				Serialize(ms, instance);
				return ms.ToArray();
			}
		}
        
        
        public static void SerializeLengthDelimited(System.IO.Stream stream, AdsRewardC instance)
		{
			byte[] data = SerializeToBytes(instance);
			SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)data.Length);
			stream.Write(data, 0, data.Length);
		}
		#endregion

		public uint Type { get; set; }

        public uint Value { get; set; }
	}

	/// <summary>
	/// Fields 1 to 4 are varints with tags 8, 16, 24 and 32: Code as a signed int, then Type, Value
	/// and RetValue as uint. Field 5 (tag 42) repeats, and each element is a length-prefixed
	/// ItemData message.
	/// </summary>
	[global::System.Serializable]
	public class AdsRewardS
	{
		public AdsRewardS() {}
		#region Base
		public static AdsRewardS Deserialize(System.IO.Stream stream)
		{
			AdsRewardS instance = new AdsRewardS();
			Deserialize(stream, instance);
			return instance;
		}

		
		public static AdsRewardS DeserializeLengthDelimited(System.IO.Stream stream)
		{
			AdsRewardS instance = new AdsRewardS();
			DeserializeLengthDelimited(stream, instance);
			return instance;
		}
		
		
		public static AdsRewardS DeserializeLength(System.IO.Stream stream, int length)
		{
			AdsRewardS instance = new AdsRewardS();
			DeserializeLength(stream, length, instance);
			return instance;
		}

		
		public static AdsRewardS Deserialize(byte[] buffer)
		{
			AdsRewardS instance = new AdsRewardS();
			using (var ms = new System.IO.MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}


		public static AdsRewardS Deserialize(byte[] buffer, AdsRewardS instance) 
		{
			using (var ms = new System.IO.MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}


		/// <summary>
		/// Items follows the same rules as UnfinishedOrdersS.Orders: null is replaced by an empty
		/// list, and an existing list is appended to.
		/// </summary>
		public static AdsRewardS Deserialize(System.IO.Stream stream, AdsRewardS instance)
		{
			if(instance.Items == null)
				instance.Items = new System.Collections.Generic.List<ItemData>();
			while (true)
			{
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
					break;
				
				switch (keyByte)
				{
					case 8:
						// Code is read as a 64-bit varint and truncated to int. A value of -1,
						// written as the 10-byte varint of 0xFFFFFFFFFFFFFFFF, comes back as -1
						// after the unchecked cast, and a positive value below 2^31 passes through
						// unchanged.
						instance.Code = (int)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
						continue;
					case 16:
                        instance.Type = (uint)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
						continue;
					case 24:
						instance.Value = (uint)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
						continue;
					case 32:
						instance.RetValue = (uint)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
						continue;
					case 42:
						instance.Items.Add(ItemData.DeserializeLengthDelimited(stream));
						continue;
				}
				
				var key = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
				uint field = key.Field;
				if (field == 0)
					throw new SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
				
				SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
			}
				
		
			return instance;
		}


		/// <summary>
		/// Unlike the unbounded version, running out of data before the limit throws. Each nested
		/// ItemData read is bounded by its own prefix, and the check after the loop bounds the
		/// outer message.
		/// </summary>
		public static AdsRewardS DeserializeLengthDelimited(System.IO.Stream stream, AdsRewardS instance) 
		{
			if(instance.Items == null)
				instance.Items = new System.Collections.Generic.List<ItemData>();
			long limit = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
			limit += stream.Position;
			while(stream.Position < limit)
			{
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
					throw new System.IO.EndOfStreamException();
				
				switch (keyByte)
				{
					case 8:
						instance.Code = (int)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
						continue;
					case 16:
                        instance.Type = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
						continue;
					case 24:
						instance.Value = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
						continue;
					case 32:
						instance.RetValue = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
						continue;
					case 42:
						instance.Items.Add(ItemData.DeserializeLengthDelimited(stream));
						continue;
				}
				
				var key = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
				uint field = key.Field;
				if (field == 0)
					throw new SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
				
				SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
			}
			if (stream.Position != limit)
				throw new SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
			
		
			return instance;
		}


		public static AdsRewardS DeserializeLength(System.IO.Stream stream, int length, AdsRewardS instance) 
		{
			if(instance.Items == null)
				instance.Items = new System.Collections.Generic.List<ItemData>();
			long limit = stream.Position + length;
			while(stream.Position < limit)
			{
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
					throw new System.IO.EndOfStreamException();
				
				switch (keyByte)
				{
					case 8:
						instance.Code = (int)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
						continue;
					case 16:
                        instance.Type = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
						continue;
					case 24:
						instance.Value = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
						continue;
					case 32:
						instance.RetValue = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
						continue;
					case 42:
						instance.Items.Add(ItemData.DeserializeLengthDelimited(stream));
						continue;
				}
				
				var key = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
				uint field = key.Field;
				if (field == 0)
					throw new SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
				
				SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
			}
			if (stream.Position != limit)
				throw new SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
			
		
			return instance;
		}
        
        
		/// <summary>
		/// The four scalar fields are always written in field order, followed by one tag-42 entry
		/// per item when Items is non-null, each built in the scratch buffer as in
		/// UnfinishedOrdersS.
		/// </summary>
		public static void Serialize(System.IO.Stream stream, AdsRewardS instance)
		{
			var data = SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Pop();
			stream.WriteByte(8);
			// Casting Code to ulong sign-extends negative values, so any negative Code takes 10
			// bytes on the wire; this matches the 64-bit read in Deserialize.
			SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.Code);
			
			stream.WriteByte(16);
			SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, instance.Type);
			
			stream.WriteByte(24);
			SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, instance.Value);
			
			stream.WriteByte(32);
			SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, instance.RetValue);
			if (instance.Items != null)
			{
				
				foreach (ItemData i4 in instance.Items)
				{
					stream.WriteByte(42);
					data.SetLength(0);
					ItemData.Serialize(data, i4);
					uint i4Len = (uint)data.Length;
					SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, i4Len);
					stream.Write(data.GetBuffer(), 0, (int)i4Len);
				}
			}
			
			SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Push(data);
		}


		public static byte[] SerializeToBytes(AdsRewardS instance)
		{
			using (var ms = new System.IO.MemoryStream())
			{
				Serialize(ms, instance);
				return ms.ToArray();
			}
		}
        
        
        public static void SerializeLengthDelimited(System.IO.Stream stream, AdsRewardS instance)
		{
			byte[] data = SerializeToBytes(instance);
			SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)data.Length);
			stream.Write(data, 0, data.Length);
		}
		#endregion

		public int Code { get; set; }

        public uint Type { get; set; }
        
        public uint Value { get; set; }
        
        public uint RetValue { get; set; }

        /// <summary>
        /// Null is accepted by Serialize and writes no items, and every Deserialize overload leaves
        /// this list non-null.
        /// </summary>
        public System.Collections.Generic.List<ItemData> Items { get; set; }
	}
}

#endregion
