// Engine stand-in: art assets. The game's art is not shipped here, so these are blank placeholders that keep their names.
namespace UnityEngine
{
    public class Texture : Object
    {
        public virtual int width { get; set; } = 1;

        public virtual int height { get; set; } = 1;
    }

    public class Sprite : Object
    {
    }

    public class Texture2D : Texture
    {
        Texture2D() { }

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            this.width = width;
            this.height = height;
            format = textureFormat;
        }

        readonly TextureFormat format = TextureFormat.RGBA32;

        // Nothing is rendered, so what is read stays blank.
        public void ReadPixels(Rect source, int destX, int destY) { }

        public void Apply() { }

        public byte[] EncodeToPNG() { return ImageEncoding.BlankPng(width, height, format != TextureFormat.RGB24); }

        public byte[] EncodeToJPG() { return ImageEncoding.BlankJpg(width, height); }
    }

    public enum TextureFormat { RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

    public class Font : Object { }
}
