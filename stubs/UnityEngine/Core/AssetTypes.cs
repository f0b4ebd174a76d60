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
        public Texture2D texture { get; internal set; }

        public Rect rect { get; internal set; }
    }

    public class Texture2D : Texture
    {
        Texture2D() { }

        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class Font : Object { }
}
