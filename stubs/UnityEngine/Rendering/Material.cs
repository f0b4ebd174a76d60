// Engine stand-in: UnityEngine.Material. Nothing is drawn; it keeps its shader and the property values set on it.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        Dictionary<int, object> values = new Dictionary<int, object>();

        internal Material() { }

        public Material(Shader shader) { this.shader = shader; }

        internal override Object ShallowClone()
        {
            var copy = (Material)base.ShallowClone();
            copy.values = new Dictionary<int, object>(values);
            return copy;
        }

        public Shader shader { get; set; }

        public Color color
        {
            get { return GetColor(Shader.PropertyToID("_Color")); }
            set { SetColor(Shader.PropertyToID("_Color"), value); }
        }

        T Get<T>(int nameID, T fallback) { return values.TryGetValue(nameID, out object v) && v is T t ? t : fallback; }

        public void SetColor(int nameID, Color value) { values[nameID] = value; }

        public void SetFloat(string name, float value) { SetFloat(Shader.PropertyToID(name), value); }

        public void SetFloat(int nameID, float value) { values[nameID] = value; }

        public void SetVector(int nameID, Vector4 value) { values[nameID] = value; }

        public void SetMatrix(int nameID, Matrix4x4 value) { values[nameID] = value; }

        public void SetTexture(int nameID, Texture value) { values[nameID] = value; }

        public void SetTextureOffset(string name, Vector2 value)
        {
            int id = Shader.PropertyToID(name + "_ST");
            Vector4 st = Get(id, new Vector4(1f, 1f, 0f, 0f));
            values[id] = new Vector4(st.x, st.y, value.x, value.y);
        }

        public bool SetPass(int pass) { return true; }

        public Color GetColor(int nameID) { return Get(nameID, Color.white); }
    }
}
