// Stand-in for the SilentOrbit ProtocolBuffers runtime (not served by any package registry); written from how the generated messages call it.
using System;
using System.IO;
using System.Text;

namespace SilentOrbit.ProtocolBuffers
{
    /// <summary>
    /// Reads and writes the protocol buffer wire format for the generated message classes.
    /// Public members are exactly those the generated files call.
    ///
    /// Error behaviour (kept consistent throughout):
    ///  - the stream ends inside a varint (a key or a varint value) or inside a fixed32/fixed64
    ///    value being skipped: System.IO.EndOfStreamException;
    ///  - the stream ends inside the payload of a length-delimited field (string, bytes, a skipped
    ///    unknown length-delimited field): ProtocolBufferException("Stream ended too early");
    ///  - a varint longer than 10 bytes, a length that does not fit in an int, a key that does
    ///    not fit in 32 bits, or an unknown wire type given to SkipKey: ProtocolBufferException.
    /// </summary>
    public static class ProtocolParser
    {
        /// <summary>Where generated Serialize methods borrow and return their scratch MemoryStreams.</summary>
        public static MemoryStreamStack Stack = new AllocationStack();

        // ---- Keys ----

        /// <summary>Decodes a key whose first byte the caller has already read from the stream.</summary>
        public static Key ReadKey(byte firstByte, Stream stream)
        {
            ulong value;
            if (firstByte < 0x80)
                value = firstByte;
            else
                value = ReadVarIntContinuing(stream, firstByte);
            if (value > uint.MaxValue)
                throw new ProtocolBufferException("Key does not fit in 32 bits");
            return new Key((uint)(value >> 3), (Wire)(value & 7));
        }

        /// <summary>Skips the value that follows the given key.</summary>
        public static void SkipKey(Stream stream, Key key)
        {
            switch (key.WireType)
            {
                case Wire.Varint:
                    ReadVarInt(stream);
                    return;
                case Wire.Fixed64:
                    SkipFixed(stream, 8);
                    return;
                case Wire.Fixed32:
                    SkipFixed(stream, 4);
                    return;
                case Wire.LengthDelimited:
                    SkipLengthDelimited(stream, ReadLength(stream));
                    return;
                default:
                    throw new ProtocolBufferException("Unknown wire type: " + (int)key.WireType);
            }
        }

        // ---- Varint readers ----

        public static uint ReadUInt32(Stream stream)
        {
            // Like protobuf int32/uint32 parsing: a longer (e.g. negative int32, 10-byte) varint is truncated to 32 bits.
            return (uint)ReadVarInt(stream);
        }

        public static ulong ReadUInt64(Stream stream)
        {
            return ReadVarInt(stream);
        }

        public static int ReadZInt32(Stream stream)
        {
            uint v = (uint)ReadVarInt(stream);
            return (int)(v >> 1) ^ -(int)(v & 1);
        }

        public static bool ReadBool(Stream stream)
        {
            return ReadVarInt(stream) != 0;
        }

        // ---- Length-delimited readers ----

        public static string ReadString(Stream stream)
        {
            int length = ReadLength(stream);
            byte[] bytes = ReadExactly(stream, length);
            return Encoding.UTF8.GetString(bytes, 0, bytes.Length);
        }

        // ---- Writers ----

        public static void WriteUInt32(Stream stream, uint value)
        {
            WriteVarInt(stream, value);
        }

        public static void WriteUInt64(Stream stream, ulong value)
        {
            WriteVarInt(stream, value);
        }

        public static void WriteZInt32(Stream stream, int value)
        {
            WriteVarInt(stream, (uint)((value << 1) ^ (value >> 31)));
        }

        public static void WriteBool(Stream stream, bool value)
        {
            stream.WriteByte(value ? (byte)1 : (byte)0);
        }

        public static void WriteBytes(Stream stream, byte[] value)
        {
            WriteVarInt(stream, (ulong)value.Length);
            stream.Write(value, 0, value.Length);
        }

        public static void WriteString(Stream stream, string value)
        {
            WriteBytes(stream, Encoding.UTF8.GetBytes(value));
        }

        // ---- Helpers (not called by the generated code) ----

        private const int MaxVarIntBytes = 10;

        private static ulong ReadVarInt(Stream stream)
        {
            int b = stream.ReadByte();
            if (b < 0)
                throw new EndOfStreamException("Stream ended inside a varint");
            if (b < 0x80)
                return (ulong)b;
            return ReadVarIntContinuing(stream, (byte)b);
        }

        /// <summary>Finishes a varint whose first byte (with its continuation bit set) was already read.</summary>
        private static ulong ReadVarIntContinuing(Stream stream, byte firstByte)
        {
            ulong value = (ulong)(firstByte & 0x7F);
            int shift = 7;
            for (int count = 1; count < MaxVarIntBytes; count++)
            {
                int b = stream.ReadByte();
                if (b < 0)
                    throw new EndOfStreamException("Stream ended inside a varint");
                value |= (ulong)(b & 0x7F) << shift;
                if ((b & 0x80) == 0)
                    return value;
                shift += 7;
            }
            throw new ProtocolBufferException("Varint longer than " + MaxVarIntBytes + " bytes");
        }

        private static void WriteVarInt(Stream stream, ulong value)
        {
            while (value >= 0x80)
            {
                stream.WriteByte((byte)(value | 0x80));
                value >>= 7;
            }
            stream.WriteByte((byte)value);
        }

        private static int ReadLength(Stream stream)
        {
            ulong length = ReadVarInt(stream);
            if (length > int.MaxValue)
                throw new ProtocolBufferException("Length-delimited field too long: " + length);
            return (int)length;
        }

        private static byte[] ReadExactly(Stream stream, int length)
        {
            if (stream.CanSeek && length > stream.Length - stream.Position)
                throw new ProtocolBufferException("Stream ended too early");
            byte[] buffer = new byte[length];
            int read = 0;
            while (read < length)
            {
                int n = stream.Read(buffer, read, length - read);
                if (n <= 0)
                    throw new ProtocolBufferException("Stream ended too early");
                read += n;
            }
            return buffer;
        }

        private static void SkipLengthDelimited(Stream stream, int length)
        {
            if (stream.CanSeek)
            {
                if (length > stream.Length - stream.Position)
                    throw new ProtocolBufferException("Stream ended too early");
                stream.Seek(length, SeekOrigin.Current);
                return;
            }
            byte[] buffer = new byte[Math.Min(length, 4096)];
            while (length > 0)
            {
                int n = stream.Read(buffer, 0, Math.Min(length, buffer.Length));
                if (n <= 0)
                    throw new ProtocolBufferException("Stream ended too early");
                length -= n;
            }
        }

        private static void SkipFixed(Stream stream, int size)
        {
            for (int i = 0; i < size; i++)
            {
                if (stream.ReadByte() < 0)
                    throw new EndOfStreamException("Stream ended inside a fixed-width value");
            }
        }
    }
}
