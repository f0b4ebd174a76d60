namespace Utility.Export
{
    /// <summary>A block of csv.byte, read and written in order: ints and floats of 4 bytes (little-endian),
    /// strings with their UTF-8 length as a 7-bit encoded prefix (as BinaryReader/BinaryWriter do).</summary>
    public interface IDynamicPacket
    {
        void Write(int value);

        void Write(float value);

        void Write(string value);

        int ReadInt32();

        float ReadFloat();

        string ReadString();

        byte[] ReadBytes(int count);
    }
}
