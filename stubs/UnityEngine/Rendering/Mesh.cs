// Engine stand-in: UnityEngine.Mesh, the vertex data the code builds and reads back (nothing is drawn).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class Mesh : Object
    {
        // Arrays are replaced, never changed in place, so copies made by Instantiate may share them.
        Vector3[] verts = new Vector3[0], norms = new Vector3[0];
        Vector4[] tangs = new Vector4[0];
        Color[] cols = new Color[0];
        Vector4[][] uvs = Enumerable.Repeat(new Vector4[0], 8).ToArray();
        int[][] submeshes = { new int[0] };

        public Mesh() { }

        public int vertexCount { get { return verts.Length; } }

        public Rendering.IndexFormat indexFormat { get; set; }

        public void Clear()
        {
            verts = norms = new Vector3[0];
            tangs = new Vector4[0];
            cols = new Color[0];
            uvs = Enumerable.Repeat(new Vector4[0], 8).ToArray();
            submeshes = new[] { new int[0] };
        }

        public Vector3[] vertices { get { return (Vector3[])verts.Clone(); } set { verts = (Vector3[])value.Clone(); } }

        public Vector3[] normals { get { return (Vector3[])norms.Clone(); } set { norms = (Vector3[])value.Clone(); } }

        public Vector4[] tangents { get { return (Vector4[])tangs.Clone(); } set { tangs = (Vector4[])value.Clone(); } }

        public Color[] colors { get { return (Color[])cols.Clone(); } set { cols = (Color[])value.Clone(); } }

        public Vector2[] uv { get { return UV(0); } set { SetUV(0, value); } }

        public Vector2[] uv2 { get { return UV(1); } set { SetUV(1, value); } }

        public Vector2[] uv3 { get { return UV(2); } set { SetUV(2, value); } }

        public Vector2[] uv4 { get { return UV(3); } set { SetUV(3, value); } }

        Vector2[] UV(int channel) { return uvs[channel].Select(v => (Vector2)v).ToArray(); }

        void SetUV(int channel, Vector2[] value)
        {
            uvs = (Vector4[][])uvs.Clone();
            uvs[channel] = value.Select(v => (Vector4)v).ToArray();
        }

        public void SetUVs(int channel, List<Vector3> uvs)
        {
            this.uvs = (Vector4[][])this.uvs.Clone();
            this.uvs[channel] = uvs.Select(v => (Vector4)v).ToArray();
        }

        public int subMeshCount { get { return submeshes.Length; } }

        public int[] triangles
        {
            get { return submeshes.SelectMany(s => s).ToArray(); }
            set { submeshes = new[] { (int[])value.Clone() }; }
        }

        public int[] GetTriangles(int submesh) { return (int[])submeshes[submesh].Clone(); }
    }
}

namespace UnityEngine.Rendering
{
    public enum IndexFormat { UInt16, UInt32 }
}
