// Engine stand-in: UnityEngine.UI widgets. They hold the state the code sets and reads back; clicks arrive as pointer events.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        public virtual Color color { get; set; } = Color.white;

        static Material defaultGraphicMaterial;
        Material m_Material;

        /// <summary>The graphic's material, else the default UI material that graphics share.</summary>
        public virtual Material material
        {
            get { return m_Material ?? (defaultGraphicMaterial ??= new Material(Shader.Find("UI/Default")) { name = "Default UI Material" }); }
            set { m_Material = value; }
        }

        public RectTransform rectTransform { get { return transform as RectTransform; } }

        /// <summary>The mesh of a plain graphic: one quad over its rect, in its colour.</summary>
        protected virtual void OnPopulateMesh(VertexHelper vh)
        {
            Rect r = rectTransform != null ? rectTransform.rect : new Rect(0f, 0f, 0f, 0f);
            vh.Clear();
            vh.AddVert(new Vector3(r.xMin, r.yMin), color, new Vector2(0f, 0f));
            vh.AddVert(new Vector3(r.xMin, r.yMax), color, new Vector2(0f, 1f));
            vh.AddVert(new Vector3(r.xMax, r.yMax), color, new Vector2(1f, 1f));
            vh.AddVert(new Vector3(r.xMax, r.yMin), color, new Vector2(1f, 0f));
            vh.AddTriangle(0, 1, 2);
            vh.AddTriangle(2, 3, 0);
        }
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

        public float preferredWidth { get { return m_Text.Length * fontSize * 0.5f; } }

        public float preferredHeight { get { return fontSize * (1 + m_Text.Split('\n').Length - 1); } }
    }

    public class Image : MaskableGraphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }

        public Sprite sprite { get; set; }

        public Sprite overrideSprite { get { return sprite; } set { sprite = value; } }

        public Type type { get; set; }

        float m_FillAmount = 1f;

        public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }

        public void SetNativeSize() { }
    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture { get; set; }
    }

    public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        [SerializeField] bool m_Interactable = true;

        public ColorBlock colors { get; set; } = ColorBlock.defaultColorBlock;

        public Image image { get { return targetGraphic as Image; } set { targetGraphic = value; } }

        public bool interactable
        {
            get { return m_Interactable; }
            set { m_Interactable = value; }
        }

        public Graphic targetGraphic { get; set; }

        /// <summary>Interactable itself and not switched off by a CanvasGroup above it.</summary>
        public virtual bool IsInteractable()
        {
            if (!m_Interactable) return false;
            for (Transform t = transform; t != null; t = t.parent)
                foreach (CanvasGroup g in t.GetComponents<CanvasGroup>())
                {
                    if (g.enabled && !g.interactable) return false;
                    if (g.enabled && g.ignoreParentGroups) return true;
                }
            return true;
        }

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

        [SerializeField] ToggleGroup m_Group;

        public ToggleGroup group
        {
            get { return m_Group; }
            set
            {
                if (m_Group != null) m_Group.UnregisterToggle(this);
                m_Group = value;
                if (value != null) { value.RegisterToggle(this); if (m_IsOn) value.NotifyToggleOn(this); }
            }
        }

        public bool isOn
        {
            get { return m_IsOn; }
            set { Set(value, true); }
        }

        public void SetIsOnWithoutNotify(bool value) { Set(value, false); }

        protected override void OnEnable() { if (m_Group != null) m_Group.RegisterToggle(this); }

        protected override void OnDisable() { if (m_Group != null) m_Group.UnregisterToggle(this); }

        void Set(bool value, bool notify)
        {
            if (m_IsOn == value) return;
            m_IsOn = value;
            if (value && m_Group != null) m_Group.NotifyToggleOn(this, notify);
            if (notify) onValueChanged.Invoke(value);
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

        public void UnregisterToggle(Toggle toggle) { toggles.Remove(toggle); }

        /// <summary>Turns the group's other toggles off when one comes on.</summary>
        public void NotifyToggleOn(Toggle on, bool sendCallback = true)
        {
            RegisterToggle(on);
            foreach (Toggle t in toggles.ToArray())
                if (t != on) { if (sendCallback) t.isOn = false; else t.SetIsOnWithoutNotify(false); }
        }
    }

    public class InputField : Selectable
    {
        [System.Serializable]
        public class SubmitEvent : UnityEvent<string> { }

        [System.Serializable]
        public class OnChangeEvent : UnityEvent<string> { }

        public delegate char OnValidateInput(string text, int charIndex, char addedChar);

        public enum ContentType { Standard, Autocorrected, IntegerNumber, DecimalNumber, Alphanumeric, Name, EmailAddress, Password, Pin, Custom }

        public ContentType contentType { get; set; }

        public OnValidateInput onValidateInput { get; set; }

        [SerializeField] string m_Text = "";

        public SubmitEvent onEndEdit = new SubmitEvent();

        public OnChangeEvent onValueChanged = new OnChangeEvent();

        public int characterLimit { get; set; }

        [SerializeField] Text m_TextComponent;

        public string text
        {
            get { return m_Text; }
            set
            {
                string v = value ?? "";
                if (characterLimit > 0 && v.Length > characterLimit) v = v.Substring(0, characterLimit);
                if (m_TextComponent != null) m_TextComponent.text = v;
                if (m_Text == v) return;
                m_Text = v;
                onValueChanged.Invoke(v);
            }
        }

        public bool isFocused { get; private set; }

        public void ActivateInputField() { isFocused = true; }

        /// <summary>What typing into the field and ending the edit does.</summary>
        public void TypeAndEndEdit(string value)
        {
            if (onValidateInput != null || contentType != ContentType.Standard)
            {
                var typed = new System.Text.StringBuilder();
                foreach (char c in value ?? "")
                {
                    char ch = onValidateInput != null ? onValidateInput(typed.ToString(), typed.Length, c) : Validate(typed.ToString(), c);
                    if (ch != '\0') typed.Append(ch);
                }
                value = typed.ToString();
            }
            text = value;
            isFocused = false;
            onEndEdit.Invoke(m_Text);
        }

        /// <summary>The character that the content type lets in ('\0' for none).</summary>
        char Validate(string typed, char c)
        {
            switch (contentType)
            {
                case ContentType.IntegerNumber: case ContentType.Pin:
                    return char.IsDigit(c) || c == '-' && typed.Length == 0 && contentType == ContentType.IntegerNumber ? c : '\0';
                case ContentType.DecimalNumber:
                    return char.IsDigit(c) || c == '-' && typed.Length == 0 || c == '.' && !typed.Contains(".") ? c : '\0';
                case ContentType.Alphanumeric:
                    return char.IsLetterOrDigit(c) ? c : '\0';
                default:
                    return c;
            }
        }
    }
}

namespace UnityEngine
{
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
}
