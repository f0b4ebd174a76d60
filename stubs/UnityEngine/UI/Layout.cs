// Engine stand-in: UnityEngine.UI layout (layout groups, ContentSizeFitter, LayoutElement, AspectRatioFitter) and UnityEngine.RectOffset.
// A group places its active children from its top-left corner when enabled and after each frame, or at once on ForceRebuildLayoutImmediate.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    [System.Serializable]
    public class RectOffset
    {
        public int left, right, top, bottom;

        public RectOffset() { }

        public int horizontal { get { return left + right; } }

        public int vertical { get { return top + bottom; } }
    }
}

namespace UnityEngine.UI
{
    public class LayoutElement : UIBehaviour
    {
        public bool ignoreLayout { get; set; }

        public float minWidth { get; set; } = -1f;

        public float minHeight { get; set; } = -1f;

        public float preferredWidth { get; set; } = -1f;

        public float preferredHeight { get; set; } = -1f;
    }

    public abstract class LayoutGroup : UIBehaviour
    {
        [SerializeField] protected RectOffset m_Padding = new RectOffset();

        public RectOffset padding { get { return m_Padding; } set { m_Padding = value; } }

        public TextAnchor childAlignment { get; set; }

        /// <summary>The size the children need, found by the last layout.</summary>
        public Vector2 preferredSize { get; protected set; }

        public float preferredWidth { get { return preferredSize.x; } }

        public float preferredHeight { get { return preferredSize.y; } }

        protected RectTransform rectTransform { get { return transform as RectTransform; } }

        protected List<RectTransform> rectChildren
        {
            get
            {
                var list = new List<RectTransform>();
                foreach (Transform t in transform)
                    if (t is RectTransform rt && t.gameObject.activeInHierarchy && !(t.GetComponent<LayoutElement>() is LayoutElement le && le.enabled && le.ignoreLayout))
                        list.Add(rt);
                return list;
            }
        }

        protected float AlignmentOnAxis(int axis)
        {
            int a = (int)childAlignment;
            return axis == 0 ? (a % 3) * 0.5f : (a / 3) * 0.5f;
        }

        /// <summary>The size a child asks for on an axis: its LayoutElement, its own group, its text, else its size.</summary>
        protected static float Preferred(RectTransform child, int axis)
        {
            if (child.GetComponent<LayoutElement>() is LayoutElement le && le.enabled)
            {
                float p = axis == 0 ? le.preferredWidth : le.preferredHeight, m = axis == 0 ? le.minWidth : le.minHeight;
                if (p >= 0f || m >= 0f) return Mathf.Max(p, m);
            }
            if (child.GetComponent<LayoutGroup>() is LayoutGroup g && g.enabled) { g.SetLayout(); return axis == 0 ? g.preferredWidth : g.preferredHeight; }
            if (child.GetComponent<Text>() is Text text && text.enabled) return axis == 0 ? text.preferredWidth : text.preferredHeight;
            return axis == 0 ? child.sizeDelta.x : child.sizeDelta.y;
        }

        /// <summary>Puts a child at (x, y) from the group's top-left corner with the given size.</summary>
        protected static void Place(RectTransform child, float x, float y, Vector2 size)
        {
            child.anchorMin = child.anchorMax = new Vector2(0f, 1f);
            child.sizeDelta = size;
            child.anchoredPosition = new Vector2(x + child.pivot.x * size.x, -y - (1f - child.pivot.y) * size.y);
            if (child.parent is RectTransform parent) // the anchor is the parent's top-left corner: the local position follows
                child.localPosition = new Vector3(parent.rect.xMin + child.anchoredPosition.x, parent.rect.yMax + child.anchoredPosition.y, child.localPosition.z);
        }

        protected abstract void Arrange();

        /// <summary>Lays out the children, then fits the group's own size where a ContentSizeFitter asks.</summary>
        public void SetLayout()
        {
            if (rectTransform == null) return;
            Arrange();
            if (GetComponent<ContentSizeFitter>() is ContentSizeFitter fitter && fitter.enabled)
            {
                Vector2 size = rectTransform.sizeDelta;
                if (fitter.horizontalFit != ContentSizeFitter.FitMode.Unconstrained) size.x = preferredWidth;
                if (fitter.verticalFit != ContentSizeFitter.FitMode.Unconstrained) size.y = preferredHeight;
                rectTransform.sizeDelta = size;
            }
        }

        protected override void OnEnable() { SetLayout(); }

        protected virtual void LateUpdate() { SetLayout(); }
    }

    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
        public float spacing { get; set; }

        public bool childForceExpandWidth { get; set; } = true;

        public bool childForceExpandHeight { get; set; } = true;

        public bool childControlWidth { get; set; } = true;

        public bool childControlHeight { get; set; } = true;

        public bool reverseArrangement { get; set; }

        /// <summary>Stacks the children along an axis (0 across, 1 down), each at its preferred size, aligned in the group.</summary>
        protected void Stack(int axis)
        {
            List<RectTransform> children = rectChildren;
            if (reverseArrangement) children.Reverse();
            Rect r = rectTransform.rect;
            float[] inner = { r.width - padding.horizontal, r.height - padding.vertical };
            bool[] control = { childControlWidth, childControlHeight }, expand = { childForceExpandWidth, childForceExpandHeight };
            var sizes = new List<float[]>();
            float along = 0f, across = 0f;
            foreach (RectTransform c in children)
            {
                float[] s = { c.sizeDelta.x, c.sizeDelta.y };
                for (int a = 0; a < 2; a++)
                    if (control[a]) s[a] = a != axis && expand[a] ? Mathf.Max(Preferred(c, a), inner[a]) : Preferred(c, a);
                sizes.Add(s);
                along += s[axis];
                across = Mathf.Max(across, s[1 - axis]);
            }
            along += spacing * Mathf.Max(0, children.Count - 1);
            float pos = Mathf.Max(0f, inner[axis] - along) * AlignmentOnAxis(axis);
            for (int i = 0; i < children.Count; i++)
            {
                float cross = (inner[1 - axis] - sizes[i][1 - axis]) * AlignmentOnAxis(1 - axis);
                Vector2 size = new Vector2(sizes[i][0], sizes[i][1]);
                if (axis == 0) Place(children[i], padding.left + pos, padding.top + cross, size);
                else Place(children[i], padding.left + cross, padding.top + pos, size);
                pos += sizes[i][axis] + spacing;
            }
            preferredSize = axis == 0 ? new Vector2(along + padding.horizontal, across + padding.vertical) : new Vector2(across + padding.horizontal, along + padding.vertical);
        }
    }

    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
        protected override void Arrange() { Stack(0); }
    }

    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
        protected override void Arrange() { Stack(1); }
    }

    public class GridLayoutGroup : LayoutGroup
    {
        public enum Corner { UpperLeft, UpperRight, LowerLeft, LowerRight }

        public enum Axis { Horizontal, Vertical }

        public enum Constraint { Flexible, FixedColumnCount, FixedRowCount }

        public Corner startCorner { get; set; }

        public Axis startAxis { get; set; }

        public Vector2 cellSize { get; set; } = new Vector2(100f, 100f);

        public Vector2 spacing { get; set; }

        public Constraint constraint { get; set; }

        public int constraintCount { get; set; } = 2;

        /// <summary>Fills cells row by row (or column by column) from the start corner.</summary>
        protected override void Arrange()
        {
            List<RectTransform> children = rectChildren;
            int n = children.Count;
            Rect r = rectTransform.rect;
            int cols;
            if (constraint == Constraint.FixedColumnCount) cols = Mathf.Max(1, constraintCount);
            else if (constraint == Constraint.FixedRowCount) cols = Mathf.Max(1, Mathf.CeilToInt(n / (float)Mathf.Max(1, constraintCount)));
            else cols = Mathf.Max(1, Mathf.FloorToInt((r.width - padding.horizontal + spacing.x + 0.001f) / (cellSize.x + spacing.x)));
            if (startAxis == Axis.Horizontal) cols = Mathf.Min(cols, Mathf.Max(1, n));
            int rows = Mathf.Max(1, Mathf.CeilToInt(n / (float)cols));
            if (startAxis == Axis.Vertical && constraint == Constraint.FixedRowCount) rows = Mathf.Max(1, constraintCount);
            if (startAxis == Axis.Vertical && constraint != Constraint.FixedRowCount) { rows = Mathf.Max(1, Mathf.FloorToInt((r.height - padding.vertical + spacing.y + 0.001f) / (cellSize.y + spacing.y))); rows = Mathf.Min(rows, Mathf.Max(1, n)); cols = Mathf.Max(1, Mathf.CeilToInt(n / (float)rows)); }
            for (int i = 0; i < n; i++)
            {
                int col = startAxis == Axis.Horizontal ? i % cols : i / rows, row = startAxis == Axis.Horizontal ? i / cols : i % rows;
                if (startCorner == Corner.UpperRight || startCorner == Corner.LowerRight) col = cols - 1 - col;
                if (startCorner == Corner.LowerLeft || startCorner == Corner.LowerRight) row = rows - 1 - row;
                Place(children[i], padding.left + col * (cellSize.x + spacing.x), padding.top + row * (cellSize.y + spacing.y), cellSize);
            }
            preferredSize = new Vector2(padding.horizontal + cols * cellSize.x + (cols - 1) * spacing.x, padding.vertical + rows * cellSize.y + (rows - 1) * spacing.y);
        }
    }

    public class ContentSizeFitter : UIBehaviour
    {
        public enum FitMode { Unconstrained, MinSize, PreferredSize }

        public FitMode horizontalFit { get; set; }

        public FitMode verticalFit { get; set; }
    }

    public class AspectRatioFitter : UIBehaviour
    {
        public enum AspectMode { None, WidthControlsHeight, HeightControlsWidth, FitInParent, EnvelopeParent }

        [SerializeField] AspectMode m_AspectMode;
        [SerializeField] float m_AspectRatio = 1f;

        public float aspectRatio { get { return m_AspectRatio; } set { m_AspectRatio = value; Fit(); } }

        /// <summary>Sets the size from the ratio: one side from the other, or to fit inside or cover the parent.</summary>
        void Fit()
        {
            if (!(transform is RectTransform rt) || m_AspectRatio <= 0f) return;
            Vector2 size = rt.sizeDelta;
            switch (m_AspectMode)
            {
                case AspectMode.WidthControlsHeight: size.y = rt.rect.width / m_AspectRatio; break;
                case AspectMode.HeightControlsWidth: size.x = rt.rect.height * m_AspectRatio; break;
                case AspectMode.FitInParent: case AspectMode.EnvelopeParent:
                    if (!(rt.parent is RectTransform parent)) return;
                    Vector2 p = parent.rect.size;
                    bool byHeight = (p.y * m_AspectRatio < p.x) == (m_AspectMode == AspectMode.FitInParent);
                    rt.anchorMin = rt.anchorMax = new Vector2(0.5f, 0.5f);
                    size = byHeight ? new Vector2(p.y * m_AspectRatio, p.y) : new Vector2(p.x, p.x / m_AspectRatio);
                    break;
                default: return;
            }
            rt.sizeDelta = size;
        }
    }
}
