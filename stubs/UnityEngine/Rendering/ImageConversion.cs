// Engine stand-in: UnityEngine.ImageConversion.LoadImage, a Texture2D from PNG/JPEG bytes (only the size is kept: nothing is drawn).
namespace UnityEngine
{
    public static class ImageConversion
    {
        // Nothing is drawn, so a loaded image keeps only its size; false when the bytes are no PNG or JPEG.
        public static bool LoadImage(this Texture2D tex, byte[] data)
        {
            if (data == null || data.Length < 24)
                return false;
            if (data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
            {
                tex.width = BigEndian(data, 16, 4);
                tex.height = BigEndian(data, 20, 4);
                return true;
            }
            if (data[0] != 0xFF || data[1] != 0xD8)
                return false;
            for (int i = 2; i + 9 < data.Length && data[i] == 0xFF; i += 2 + BigEndian(data, i + 2, 2))
            {
                byte marker = data[i + 1];
                if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
                {
                    tex.height = BigEndian(data, i + 5, 2);
                    tex.width = BigEndian(data, i + 7, 2);
                    return true;
                }
            }
            return false;
        }

        static int BigEndian(byte[] data, int at, int count)
        {
            int value = 0;
            for (int i = 0; i < count; i++)
                value = (value << 8) | data[at + i];
            return value;
        }
    }
}
