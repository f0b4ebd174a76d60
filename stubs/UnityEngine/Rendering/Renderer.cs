// Engine stand-in: UnityEngine.Renderer, MeshRenderer, SkinnedMeshRenderer and MeshFilter. Nothing is drawn;
// they keep their materials and mesh (blank placeholders, as missing art is) for the code that reads them back.
namespace UnityEngine
{
    public class Renderer : Component
    {
        Material[] slots = { new Material { name = "Default-Material" } };
        bool[] instanced = { false };

        public bool enabled { get; set; } = true;

        /// <summary>Set by StaticBatchingUtility.Combine: the renderer is drawn by its root's static batch.</summary>
        public bool isPartOfStaticBatch { get; internal set; }

        public Material sharedMaterial
        {
            get { return slots.Length == 0 ? null : slots[0]; }
            set { sharedMaterials = new[] { value }; }
        }

        public Material[] sharedMaterials
        {
            get { return (Material[])slots.Clone(); }
            set { slots = (Material[])value.Clone(); instanced = new bool[slots.Length]; }
        }

        /// <summary>The renderer's own copy of its first material (made on first use, as the engine does).</summary>
        public Material material
        {
            get { return slots.Length == 0 ? null : Instance(0); }
            set { sharedMaterial = value; instanced[0] = true; }
        }

        public Material[] materials
        {
            get
            {
                for (int i = 0; i < slots.Length; i++) Instance(i);
                return (Material[])slots.Clone();
            }
            set { sharedMaterials = value; for (int i = 0; i < instanced.Length; i++) instanced[i] = true; }
        }

        Material Instance(int i)
        {
            if (!instanced[i] && slots[i] != null)
            {
                slots[i] = (Material)Instantiate(slots[i]);
                slots[i].name += " (Instance)";
            }
            instanced[i] = true;
            return slots[i];
        }

        public Matrix4x4 localToWorldMatrix { get { return Matrix4x4.TRS(transform.position, transform.rotation, transform.lossyScale); } }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer
    {
        public Bounds localBounds { get; set; }
    }

    public sealed class MeshFilter : Component
    {
        Mesh shared = new Mesh { name = "" };
        bool ownCopy;

        public Mesh sharedMesh
        {
            get { return shared; }
            set { shared = value; ownCopy = false; }
        }

        /// <summary>The filter's own copy of its mesh (made on first use, as the engine does).</summary>
        public Mesh mesh
        {
            get
            {
                if (!ownCopy)
                {
                    shared = shared == null ? new Mesh() : (Mesh)Instantiate(shared);
                    shared.name += " Instance";
                    ownCopy = true;
                }
                return shared;
            }
            set { shared = value; ownCopy = true; }
        }
    }
}
