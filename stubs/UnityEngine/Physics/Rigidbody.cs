// Engine stand-in: UnityEngine.Rigidbody. There is no physics world; it keeps its settings.
namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public bool useGravity { get; set; } = true;

        public bool isKinematic { get; set; }
    }
}
