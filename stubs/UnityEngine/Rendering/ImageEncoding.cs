// Engine stand-in: the image files that Texture2D.EncodeToPNG/EncodeToJPG write: valid files of the texture's size
// holding its blank pixels (nothing is rendered here).
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    internal static class ImageEncoding
    {
        /// <summary>A PNG of width x height zero-valued pixels (RGBA, or RGB without alpha).</summary>
        internal static byte[] BlankPng(int width, int height, bool alpha)
        {
            int rowBytes = 1 + width * (alpha ? 4 : 3);
            var pixels = new MemoryStream();
            using (var z = new ZLibStream(pixels, CompressionLevel.Optimal, true))
            {
                var row = new byte[rowBytes];
                for (int y = 0; y < height; y++) z.Write(row, 0, row.Length);
            }
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            var header = new MemoryStream();
            WriteInt(header, width);
            WriteInt(header, height);
            header.Write(new byte[] { 8, (byte)(alpha ? 6 : 2), 0, 0, 0 }, 0, 5);
            Chunk(png, "IHDR", header.ToArray());
            Chunk(png, "IDAT", pixels.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void Chunk(Stream s, string type, byte[] data)
        {
            WriteInt(s, data.Length);
            byte[] body = new byte[4 + data.Length];
            for (int i = 0; i < 4; i++) body[i] = (byte)type[i];
            data.CopyTo(body, 4);
            s.Write(body, 0, body.Length);
            WriteInt(s, (int)Crc32(body));
        }

        static void WriteInt(Stream s, int v)
        {
            s.Write(new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v }, 0, 4);
        }

        static uint Crc32(byte[] data)
        {
            uint crc = 0xFFFFFFFF;
            foreach (byte b in data)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
            return ~crc;
        }

        /// <summary>A baseline greyscale JPEG of width x height uniform mid-grey pixels: every 8x8 block has
        /// a zero DC difference and no AC terms, each coded with a one-bit Huffman code.</summary>
        internal static byte[] BlankJpg(int width, int height)
        {
            var s = new MemoryStream();
            s.Write(new byte[] { 0xFF, 0xD8 }, 0, 2);
            var dqt = new byte[65];
            for (int i = 1; i < 65; i++) dqt[i] = 1;
            Segment(s, 0xDB, dqt);
            Segment(s, 0xC0, new byte[] { 8, (byte)(height >> 8), (byte)height, (byte)(width >> 8), (byte)width, 1, 1, 0x11, 0 });
            var dht = new byte[17 + 1];
            dht[1] = 1;
            Segment(s, 0xC4, dht);
            dht[0] = 0x10;
            Segment(s, 0xC4, dht);
            Segment(s, 0xDA, new byte[] { 1, 1, 0x00, 0, 63, 0 });
            long bits = 2L * ((width + 7) / 8) * ((height + 7) / 8);
            var scan = new byte[(bits + 7) / 8];
            if (bits % 8 != 0) scan[scan.Length - 1] = (byte)(0xFF >> (int)(bits % 8));
            s.Write(scan, 0, scan.Length);
            s.Write(new byte[] { 0xFF, 0xD9 }, 0, 2);
            return s.ToArray();
        }

        static void Segment(Stream s, byte marker, byte[] data)
        {
            int length = data.Length + 2;
            s.Write(new byte[] { 0xFF, marker, (byte)(length >> 8), (byte)length }, 0, 4);
            s.Write(data, 0, data.Length);
        }
    }
}
