// Engine stand-in: UnityEngine.RectTransform, a Transform with the UI layout values the code sets and reads back.
namespace UnityEngine
{
    public sealed class RectTransform : Transform
    {
        RectTransform() { }

        public Vector2 anchoredPosition { get; set; }

        public Vector3 anchoredPosition3D { get { return new Vector3(anchoredPosition.x, anchoredPosition.y, localPosition.z); } }

        [SerializeField] Vector2 m_SizeDelta = new Vector2(100f, 100f);

        public Vector2 sizeDelta { get { return m_SizeDelta; } set { m_SizeDelta = value; } }

        public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);

        public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);

        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);

        public Rect rect { get { return new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y); } }

        internal void CopyFrom(RectTransform other)
        {
            anchoredPosition = other.anchoredPosition;
            sizeDelta = other.sizeDelta;
            anchorMin = other.anchorMin;
            anchorMax = other.anchorMax;
            pivot = other.pivot;
        }
    }
}
