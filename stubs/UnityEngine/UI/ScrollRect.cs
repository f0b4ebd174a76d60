// Engine stand-in: UnityEngine.UI.ScrollRect and Scrollbar. The content moves inside the viewport by drags, wheel, inertia and normalized positions.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour, IInitializePotentialDragHandler, IBeginDragHandler, IDragHandler, IEndDragHandler, IScrollHandler
    {
        public enum MovementType { Unrestricted, Elastic, Clamped }

        [System.Serializable]
        public class ScrollRectEvent : UnityEvent<Vector2> { }

        [SerializeField] RectTransform m_Content;
        [SerializeField] RectTransform m_Viewport;
        [SerializeField] Scrollbar m_HorizontalScrollbar;
        [SerializeField] Scrollbar m_VerticalScrollbar;
        [SerializeField] ScrollRectEvent m_OnValueChanged = new ScrollRectEvent();
        bool dragging;
        Vector2 lastPosition;

        public bool horizontal { get; set; } = true;

        public bool vertical { get; set; } = true;

        public MovementType movementType { get; set; } = MovementType.Elastic;

        public float elasticity { get; set; } = 0.1f;

        public bool inertia { get; set; } = true;

        public float decelerationRate { get; set; } = 0.135f;

        public float scrollSensitivity { get; set; } = 1f;

        public Vector2 velocity { get; set; }

        public ScrollRectEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }

        /// <summary>The content; a scroll view without one gets the Viewport/Content children a new scroll view has.</summary>
        public RectTransform content
        {
            get
            {
                if (m_Content == null && transform != null)
                {
                    m_Content = (transform.Find("Viewport/Content") ?? transform.Find("Content")) as RectTransform;
                    if (m_Content == null)
                    {
                        if (m_Viewport == null) m_Viewport = (RectTransform)new GameObject("Viewport", typeof(RectTransform)).transform;
                        if (m_Viewport.parent == null) m_Viewport.SetParent(transform, false);
                        m_Content = (RectTransform)new GameObject("Content", typeof(RectTransform)).transform;
                        m_Content.SetParent(m_Viewport, false);
                    }
                }
                return m_Content;
            }
            set { m_Content = value; }
        }

        public RectTransform viewport { get { return m_Viewport; } set { m_Viewport = value; } }

        RectTransform viewRect { get { return m_Viewport != null ? m_Viewport : transform as RectTransform; } }

        /// <summary>The content's rect (min, size) in the space of its parent, the viewport.</summary>
        void ContentBounds(out Vector2 min, out Vector2 size)
        {
            RectTransform c = content;
            Rect parent = c.parent is RectTransform p ? p.rect : viewRect.rect;
            Vector2 span = c.anchorMax - c.anchorMin;
            size = new Vector2(c.sizeDelta.x + span.x * parent.width, c.sizeDelta.y + span.y * parent.height);
            Vector2 anchor = new Vector2(Mathf.Lerp(c.anchorMin.x, c.anchorMax.x, c.pivot.x), Mathf.Lerp(c.anchorMin.y, c.anchorMax.y, c.pivot.y));
            min = new Vector2(parent.x + anchor.x * parent.width + c.anchoredPosition.x - c.pivot.x * size.x,
                parent.y + anchor.y * parent.height + c.anchoredPosition.y - c.pivot.y * size.y);
        }

        float GetNormalized(int axis)
        {
            ContentBounds(out Vector2 min, out Vector2 size);
            Rect view = viewRect.rect;
            float viewMin = axis == 0 ? view.x : view.y, contentMin = axis == 0 ? min.x : min.y;
            float hidden = (axis == 0 ? size.x - view.width : size.y - view.height);
            if (hidden <= 0f) return viewMin > contentMin ? 1f : 0f;
            return (viewMin - contentMin) / hidden;
        }

        void SetNormalized(float value, int axis)
        {
            ContentBounds(out Vector2 min, out Vector2 size);
            Rect view = viewRect.rect;
            float viewMin = axis == 0 ? view.x : view.y, contentMin = axis == 0 ? min.x : min.y;
            float hidden = axis == 0 ? size.x - view.width : size.y - view.height;
            float delta = viewMin - value * hidden - contentMin;
            Vector2 pos = content.anchoredPosition;
            if (axis == 0) pos.x += delta; else pos.y += delta;
            SetContentAnchoredPosition(pos);
        }

        public float horizontalNormalizedPosition { get { return GetNormalized(0); } set { SetNormalized(value, 0); } }

        public float verticalNormalizedPosition { get { return GetNormalized(1); } set { SetNormalized(value, 1); } }

        public Vector2 normalizedPosition
        {
            get { return new Vector2(horizontalNormalizedPosition, verticalNormalizedPosition); }
            set { SetNormalized(value.x, 0); SetNormalized(value.y, 1); }
        }

        /// <summary>Moves the content; tells the listeners and scrollbars when it moved.</summary>
        protected virtual void SetContentAnchoredPosition(Vector2 position)
        {
            if (!horizontal) position.x = content.anchoredPosition.x;
            if (!vertical) position.y = content.anchoredPosition.y;
            if (position == content.anchoredPosition) return;
            content.anchoredPosition = position;
            Vector2 normalized = normalizedPosition;
            m_HorizontalScrollbar?.SetValueWithoutNotify(normalized.x);
            m_VerticalScrollbar?.SetValueWithoutNotify(normalized.y);
            m_OnValueChanged.Invoke(normalized);
        }

        /// <summary>How far the content must move to stay over the viewport.</summary>
        Vector2 CalculateOffset(Vector2 delta)
        {
            if (movementType == MovementType.Unrestricted) return Vector2.zero;
            ContentBounds(out Vector2 min, out Vector2 size);
            Rect view = viewRect.rect;
            min += delta;
            Vector2 offset = Vector2.zero;
            if (horizontal)
            {
                if (min.x > view.x) offset.x = view.x - min.x;
                else if (min.x + size.x < view.xMax) offset.x = Mathf.Min(view.xMax - (min.x + size.x), view.x - min.x);
            }
            if (vertical)
            {
                if (min.y + size.y < view.yMax) offset.y = view.yMax - (min.y + size.y);
                else if (min.y > view.y) offset.y = Mathf.Max(view.y - min.y, view.yMax - (min.y + size.y));
            }
            return offset;
        }

        public void StopMovement() { velocity = Vector2.zero; }

        public virtual void OnInitializePotentialDrag(PointerEventData eventData) { velocity = Vector2.zero; }

        public virtual void OnBeginDrag(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left || !IsActive()) return;
            dragging = true;
            lastPosition = content.anchoredPosition;
        }

        public virtual void OnDrag(PointerEventData eventData)
        {
            if (!dragging || eventData.button != PointerEventData.InputButton.Left || !IsActive()) return;
            Vector2 position = content.anchoredPosition + eventData.delta;
            if (movementType == MovementType.Clamped) position += CalculateOffset(eventData.delta);
            SetContentAnchoredPosition(position);
        }

        public virtual void OnEndDrag(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left) dragging = false;
        }

        public virtual void OnScroll(PointerEventData data)
        {
            if (!IsActive()) return;
            Vector2 delta = data.scrollDelta;
            delta.y *= -1;
            if (vertical && !horizontal) { if (Mathf.Abs(delta.x) > Mathf.Abs(delta.y)) delta.y = delta.x; delta.x = 0; }
            if (horizontal && !vertical) { if (Mathf.Abs(delta.y) > Mathf.Abs(delta.x)) delta.x = delta.y; delta.y = 0; }
            Vector2 position = content.anchoredPosition + delta * scrollSensitivity;
            if (movementType == MovementType.Clamped) position += CalculateOffset(position - content.anchoredPosition);
            SetContentAnchoredPosition(position);
        }

        /// <summary>After the frame: the content glides on with its velocity and comes back inside its bounds.</summary>
        protected virtual void LateUpdate()
        {
            if (m_Content == null) return;
            float dt = Time.unscaledDeltaTime;
            if (dragging)
            {
                if (inertia && dt > 0f) velocity += ((content.anchoredPosition - lastPosition) / dt - velocity) * Mathf.Clamp01(dt * 10f);
                lastPosition = content.anchoredPosition;
                return;
            }
            Vector2 position = content.anchoredPosition;
            if (inertia && velocity.sqrMagnitude > 1f)
            {
                velocity *= Mathf.Pow(decelerationRate, dt);
                position += velocity * dt;
            }
            else velocity = Vector2.zero;
            Vector2 offset = CalculateOffset(position - content.anchoredPosition);
            if (offset != Vector2.zero)
            {
                if (movementType == MovementType.Elastic) offset *= Mathf.Clamp01(dt / Mathf.Max(elasticity, dt));
                else velocity = Vector2.zero;
                position += offset;
            }
            SetContentAnchoredPosition(position);
            lastPosition = content.anchoredPosition;
        }
    }

    public class Scrollbar : Selectable
    {
        [System.Serializable]
        public class ScrollEvent : UnityEvent<float> { }

        [SerializeField] float m_Value;
        [SerializeField] ScrollEvent m_OnValueChanged = new ScrollEvent();

        public int numberOfSteps { get; set; }

        public float value { get { return Stepped(m_Value); } set { Set(value, true); } }

        public void SetValueWithoutNotify(float input) { Set(input, false); }

        float Stepped(float v)
        {
            if (numberOfSteps > 1) v = Mathf.Round(v * (numberOfSteps - 1)) / (numberOfSteps - 1);
            return v;
        }

        void Set(float input, bool notify)
        {
            float old = m_Value;
            m_Value = Mathf.Clamp01(input);
            if (notify && Stepped(old) != value) m_OnValueChanged.Invoke(value);
        }
    }
}
