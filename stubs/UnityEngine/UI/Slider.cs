// Engine stand-in: UnityEngine.UI.Slider, a value kept between its min and max (whole numbers if asked) that tells its listeners when it changes.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Slider : Selectable, IDragHandler
    {
        public enum Direction { LeftToRight, RightToLeft, BottomToTop, TopToBottom }

        [System.Serializable]
        public class SliderEvent : UnityEvent<float> { }

        [SerializeField] float m_MinValue;
        [SerializeField] float m_MaxValue = 1f;
        [SerializeField] bool m_WholeNumbers;
        [SerializeField] float m_Value;
        [SerializeField] SliderEvent m_OnValueChanged = new SliderEvent();

        public Direction direction { get; set; }

        public RectTransform fillRect { get; set; }

        public RectTransform handleRect { get; set; }

        public float minValue { get { return m_MinValue; } set { m_MinValue = value; Set(m_Value, true); } }

        public float maxValue { get { return m_MaxValue; } set { m_MaxValue = value; Set(m_Value, true); } }

        public bool wholeNumbers { get { return m_WholeNumbers; } set { m_WholeNumbers = value; Set(m_Value, true); } }

        public SliderEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }

        public virtual float value { get { return wholeNumbers ? Mathf.Round(m_Value) : m_Value; } set { Set(value, true); } }

        public float normalizedValue
        {
            get { return Mathf.Approximately(minValue, maxValue) ? 0f : Mathf.InverseLerp(minValue, maxValue, value); }
            set { this.value = Mathf.Lerp(minValue, maxValue, value); }
        }

        public virtual void SetValueWithoutNotify(float input) { Set(input, false); }

        protected virtual void Set(float input, bool sendCallback)
        {
            float v = Mathf.Clamp(input, Mathf.Min(m_MinValue, m_MaxValue), Mathf.Max(m_MinValue, m_MaxValue));
            if (m_WholeNumbers) v = Mathf.Round(v);
            if (m_Value == v) return;
            m_Value = v;
            if (sendCallback) m_OnValueChanged.Invoke(v);
        }

        /// <summary>Dragging along the slider moves the value by the share of its length the delta covers.</summary>
        public virtual void OnDrag(PointerEventData eventData)
        {
            if (!IsActive() || !IsInteractable() || !(transform is RectTransform rt)) return;
            bool horizontalSlider = direction == Direction.LeftToRight || direction == Direction.RightToLeft;
            float length = horizontalSlider ? rt.rect.width : rt.rect.height;
            if (length <= 0f) return;
            float delta = (horizontalSlider ? eventData.delta.x : eventData.delta.y) / length;
            if (direction == Direction.RightToLeft || direction == Direction.TopToBottom) delta = -delta;
            normalizedValue = Mathf.Clamp01(Mathf.InverseLerp(minValue, maxValue, m_Value) + delta);
        }
    }
}
