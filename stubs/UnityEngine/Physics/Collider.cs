// Engine stand-in: UnityEngine.Collider and its shapes. There is no physics world; they keep their shape settings
// and give their world bounds.
namespace UnityEngine
{
    public class Collider : Component
    {
        public bool isTrigger { get; set; }

        /// <summary>The world-space box around the shape's local box.</summary>
        public Bounds bounds
        {
            get
            {
                LocalBox(out Vector3 center, out Vector3 size);
                Vector3 min = Vector3.one * float.MaxValue, max = Vector3.one * float.MinValue;
                for (int i = 0; i < 8; i++)
                {
                    var corner = new Vector3((i & 1) == 0 ? -0.5f : 0.5f, (i & 2) == 0 ? -0.5f : 0.5f, (i & 4) == 0 ? -0.5f : 0.5f);
                    Vector3 p = transform.TransformPoint(center + Vector3.Scale(corner, size));
                    min = new Vector3(Mathf.Min(min.x, p.x), Mathf.Min(min.y, p.y), Mathf.Min(min.z, p.z));
                    max = new Vector3(Mathf.Max(max.x, p.x), Mathf.Max(max.y, p.y), Mathf.Max(max.z, p.z));
                }
                return new Bounds((min + max) * 0.5f, max - min);
            }
        }

        internal virtual void LocalBox(out Vector3 center, out Vector3 size) { center = Vector3.zero; size = Vector3.zero; }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }

        public Vector3 size { get; set; } = Vector3.one;

        internal override void LocalBox(out Vector3 center, out Vector3 size) { center = this.center; size = this.size; }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }

        public float radius { get; set; } = 0.5f;

        internal override void LocalBox(out Vector3 center, out Vector3 size) { center = this.center; size = Vector3.one * (2f * radius); }
    }

    public class MeshCollider : Collider
    {
        public bool convex { get; set; }
    }
}
