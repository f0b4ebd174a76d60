// Engine stand-in: UnityEngine.TextMesh, 3D text that keeps what it shows.
namespace UnityEngine
{
    public sealed class TextMesh : Component
    {
        public string text { get; set; } = "";

        public Color color { get; set; } = Color.white;
    }
}
