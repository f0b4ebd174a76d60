// Engine stand-in: UnityEngine.UI widgets. They hold the state the code sets and reads back; clicks arrive as pointer events.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        public virtual Color color { get; set; } = Color.white;

        public bool raycastTarget { get; set; } = true;

        public RectTransform rectTransform { get { return transform as RectTransform; } }

        public virtual void SetAllDirty() { }

        public virtual void SetVerticesDirty() { }

        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) { color = new Color(color.r, color.g, color.b, alpha); }
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        [SerializeField] string m_Text = "";

        public virtual string text
        {
            get { return m_Text; }
            set { m_Text = value ?? ""; }
        }

        public int fontSize { get; set; } = 14;

        public Font font { get; set; }

        public TextAnchor alignment { get; set; }

        public bool supportRichText { get; set; } = true;

        public float preferredWidth { get { return m_Text.Length * fontSize * 0.5f; } }

        public float preferredHeight { get { return fontSize * (1 + m_Text.Split('\n').Length - 1); } }
    }

    public class Image : MaskableGraphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }

        public Sprite sprite { get; set; }

        public Sprite overrideSprite { get { return sprite; } set { sprite = value; } }

        public Type type { get; set; }

        public float fillAmount { get; set; } = 1f;

        public bool preserveAspect { get; set; }

        public void SetNativeSize() { }
    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture { get; set; }

        public Rect uvRect { get; set; } = new Rect(0f, 0f, 1f, 1f);
    }

    public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        [SerializeField] bool m_Interactable = true;

        public bool interactable
        {
            get { return m_Interactable; }
            set { m_Interactable = value; }
        }

        public Graphic targetGraphic { get; set; }

        public virtual bool IsInteractable() { return m_Interactable; }

        public virtual void Select() { EventSystem.current?.SetSelectedGameObject(gameObject); }

        public virtual void OnPointerDown(PointerEventData eventData) { }

        public virtual void OnPointerUp(PointerEventData eventData) { }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [System.Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        [SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick
        {
            get { return m_OnClick; }
            set { m_OnClick = value; }
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (IsActive() && IsInteractable()) m_OnClick.Invoke();
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        [System.Serializable]
        public class ToggleEvent : UnityEvent<bool> { }

        [SerializeField] bool m_IsOn;

        public ToggleEvent onValueChanged = new ToggleEvent();

        public ToggleGroup group { get; set; }

        public bool isOn
        {
            get { return m_IsOn; }
            set
            {
                if (m_IsOn == value) return;
                m_IsOn = value;
                if (value && group != null) group.NotifyToggleOn(this);
                onValueChanged.Invoke(value);
            }
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (!IsActive() || !IsInteractable()) return;
            if (m_IsOn && group != null && !group.allowSwitchOff) return;
            isOn = !isOn;
        }
    }

    public class ToggleGroup : UIBehaviour
    {
        readonly System.Collections.Generic.List<Toggle> toggles = new System.Collections.Generic.List<Toggle>();

        public bool allowSwitchOff { get; set; }

        public void RegisterToggle(Toggle toggle) { if (!toggles.Contains(toggle)) toggles.Add(toggle); }

        internal void NotifyToggleOn(Toggle on)
        {
            RegisterToggle(on);
            foreach (Toggle t in toggles.ToArray()) if (t != on) t.isOn = false;
        }

        public void SetAllTogglesOff() { foreach (Toggle t in toggles.ToArray()) t.isOn = false; }
    }

    public class InputField : Selectable
    {
        [System.Serializable]
        public class SubmitEvent : UnityEvent<string> { }

        [System.Serializable]
        public class OnChangeEvent : UnityEvent<string> { }

        [SerializeField] string m_Text = "";

        public SubmitEvent onEndEdit = new SubmitEvent();

        public OnChangeEvent onValueChanged = new OnChangeEvent();

        public int characterLimit { get; set; }

        public Text textComponent { get; set; }

        public string text
        {
            get { return m_Text; }
            set
            {
                string v = value ?? "";
                if (characterLimit > 0 && v.Length > characterLimit) v = v.Substring(0, characterLimit);
                if (m_Text == v) return;
                m_Text = v;
                onValueChanged.Invoke(v);
            }
        }

        public bool isFocused { get; private set; }

        public void ActivateInputField() { isFocused = true; }

        public void DeactivateInputField() { isFocused = false; }

        /// <summary>What typing into the field and ending the edit does.</summary>
        public void TypeAndEndEdit(string value)
        {
            text = value;
            isFocused = false;
            onEndEdit.Invoke(m_Text);
        }
    }
}

namespace UnityEngine
{
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
}
