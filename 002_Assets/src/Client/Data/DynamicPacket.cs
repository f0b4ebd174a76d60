using System.IO;

namespace Utility.Export
{
    public class DynamicPacket : IDynamicPacket
    {
        private readonly BinaryReader m_Reader;
        private readonly BinaryWriter m_Writer;

        private DynamicPacket(byte[] data)
        {
            MemoryStream stream = new MemoryStream();
            stream.Write(data, 0, data.Length);
            stream.Position = 0;
            m_Reader = new BinaryReader(stream);
            m_Writer = new BinaryWriter(stream);
        }

        public static IDynamicPacket Create(byte[] data)
        {
            return new DynamicPacket(data);
        }

        public void Write(int value) { m_Writer.Write(value); }

        public void Write(float value) { m_Writer.Write(value); }

        public void Write(string value) { m_Writer.Write(value); }

        public int ReadInt32() { return m_Reader.ReadInt32(); }

        public float ReadFloat() { return m_Reader.ReadSingle(); }

        public string ReadString() { return m_Reader.ReadString(); }

        public byte[] ReadBytes(int count) { return m_Reader.ReadBytes(count); }
    }
}
