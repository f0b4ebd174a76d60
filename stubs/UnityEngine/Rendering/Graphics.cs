// Engine stand-in: UnityEngine.Graphics, GL and StaticBatchingUtility. Nothing is drawn, so these do nothing but mark the statically batched renderers.
namespace UnityEngine
{
    public static class Graphics
    {
        public static void Blit(Texture source, RenderTexture dest) { }

        public static void Blit(Texture source, RenderTexture dest, Material mat, int pass = -1) { }

        public static void DrawMeshNow(Mesh mesh, Vector3 position, Quaternion rotation) { }
    }

    public static class GL
    {
        public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor, float depth = 1f) { }
    }

    public static class StaticBatchingUtility
    {
        public static void Combine(GameObject staticBatchRoot) { foreach (Renderer r in staticBatchRoot.GetComponentsInChildren<Renderer>(true)) r.isPartOfStaticBatch = true; }
    }
}
