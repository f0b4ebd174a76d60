// Engine stand-in: UnityEngine.UIVertex and UnityEngine.UI VertexHelper, BaseMeshEffect, Shadow and Outline.
// Nothing is drawn; the vertex lists are plain data that graphics and mesh effects fill and change.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public struct UIVertex
    {
        public Vector3 position;
        public Vector3 normal;
        public Vector4 tangent;
        public Color32 color;
        public Vector4 uv0;

        public static UIVertex simpleVert = new UIVertex { normal = new Vector3(0f, 0f, -1f), tangent = new Vector4(1f, 0f, 0f, -1f), color = new Color32(255, 255, 255, 255) };
    }
}

namespace UnityEngine.UI
{
    public class VertexHelper : System.IDisposable
    {
        readonly List<UIVertex> verts = new List<UIVertex>();
        readonly List<int> indices = new List<int>();

        public int currentVertCount { get { return verts.Count; } }

        public void Clear() { verts.Clear(); indices.Clear(); }

        public void Dispose() { Clear(); }

        public void AddVert(Vector3 position, Color32 color, Vector4 uv0)
        {
            UIVertex v = UIVertex.simpleVert;
            v.position = position;
            v.color = color;
            v.uv0 = uv0;
            verts.Add(v);
        }

        public void AddTriangle(int idx0, int idx1, int idx2) { indices.Add(idx0); indices.Add(idx1); indices.Add(idx2); }

        public void AddUIVertexTriangleStream(List<UIVertex> stream)
        {
            int start = currentVertCount;
            verts.AddRange(stream);
            for (int i = 0; i < stream.Count; i++) indices.Add(start + i);
        }

        /// <summary>One vertex per triangle corner, in index order.</summary>
        public void GetUIVertexStream(List<UIVertex> stream)
        {
            stream.Clear();
            foreach (int i in indices) stream.Add(verts[i]);
        }
    }

    public abstract class BaseMeshEffect : UIBehaviour
    {
        public abstract void ModifyMesh(VertexHelper vh);
    }

    public class Shadow : BaseMeshEffect
    {
        public Color effectColor { get; set; } = new Color(0f, 0f, 0f, 0.5f);

        public Vector2 effectDistance { get; set; } = new Vector2(1f, -1f);

        public bool useGraphicAlpha { get; set; } = true;

        /// <summary>Copies the vertices [start, end) to the end and turns the originals into the offset, tinted shadow drawn beneath.</summary>
        protected void ApplyShadow(List<UIVertex> verts, Color32 color, int start, int end, float x, float y)
        {
            for (int i = start; i < end; i++)
            {
                UIVertex v = verts[i];
                verts.Add(v);
                v.position = new Vector3(v.position.x + x, v.position.y + y, v.position.z);
                Color32 c = color;
                if (useGraphicAlpha) c.a = (byte)(c.a * verts[i].color.a / 255);
                v.color = c;
                verts[i] = v;
            }
        }

        public override void ModifyMesh(VertexHelper vh)
        {
            if (!IsActive()) return;
            var verts = new List<UIVertex>();
            vh.GetUIVertexStream(verts);
            ApplyShadow(verts, effectColor, 0, verts.Count, effectDistance.x, effectDistance.y);
            vh.Clear();
            vh.AddUIVertexTriangleStream(verts);
        }
    }

    public class Outline : Shadow
    {
        public override void ModifyMesh(VertexHelper vh)
        {
            if (!IsActive()) return;
            var verts = new List<UIVertex>();
            vh.GetUIVertexStream(verts);
            int count = verts.Count;
            float x = effectDistance.x, y = effectDistance.y;
            foreach (Vector2 d in new[] { new Vector2(x, y), new Vector2(x, -y), new Vector2(-x, y), new Vector2(-x, -y) })
                ApplyShadow(verts, effectColor, verts.Count - count, verts.Count, d.x, d.y);
            vh.Clear();
            vh.AddUIVertexTriangleStream(verts);
        }
    }
}
