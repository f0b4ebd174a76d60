// Engine stand-in: UnityEngine.RenderTexture, a render target of a size and format (nothing is rendered into it).
namespace UnityEngine
{
    public class RenderTexture : Texture
    {
        RenderTexture() { }

        public RenderTexture(int width, int height, int depth) : this(width, height, depth, RenderTextureFormat.Default) { }

        public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
        {
            this.width = width;
            this.height = height;
            this.depth = depth;
            this.format = format;
        }

        public static RenderTexture active { get; set; }

        public int depth { get; set; }

        public RenderTextureFormat format { get; set; }

        public void DiscardContents() { }
    }

    public enum RenderTextureFormat { ARGB32 = 0, Default = 7 }
}
