// Engine stand-in (pending, to fold in): Material, Mesh and ScrollRect as the third-party fragments and their callers use them; they keep state only.
namespace UnityEngine
{
    public class Material : Object { }

    public sealed class Mesh : Object { }
}

namespace UnityEngine.UI
{
    public class ScrollRect : EventSystems.UIBehaviour
    {
        public RectTransform content { get; set; }

        public Vector2 velocity { get; set; }

        public float horizontalNormalizedPosition { get; set; }
    }
}
