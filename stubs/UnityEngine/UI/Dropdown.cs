// Engine stand-in: UnityEngine.UI.Dropdown, a list of options and the chosen index, shown in its caption; a click picks the next option.
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Dropdown : Selectable, IPointerClickHandler
    {
        [System.Serializable]
        public class OptionData
        {
            [SerializeField] string m_Text;

            public OptionData() { }

            public OptionData(string text) { m_Text = text; }

            public string text { get { return m_Text; } set { m_Text = value; } }
        }

        [System.Serializable]
        public class DropdownEvent : UnityEvent<int> { }

        [SerializeField] List<OptionData> m_Options = new List<OptionData>();
        [SerializeField] int m_Value;
        [SerializeField] DropdownEvent m_OnValueChanged = new DropdownEvent();

        public Text captionText { get; set; }

        public List<OptionData> options { get { return m_Options; } set { m_Options = value; RefreshShownValue(); } }

        public DropdownEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }

        public int value { get { return m_Value; } set { Set(value, true); } }

        void Set(int input, bool sendCallback)
        {
            int v = Mathf.Clamp(input, 0, options.Count - 1);
            if (m_Value == v) return;
            m_Value = v;
            RefreshShownValue();
            if (sendCallback) m_OnValueChanged.Invoke(m_Value);
        }

        /// <summary>Shows the chosen option in the caption.</summary>
        public void RefreshShownValue()
        {
            OptionData data = m_Value >= 0 && m_Value < options.Count ? options[m_Value] : null;
            if (captionText != null) captionText.text = data?.text ?? "";
        }

        public void AddOptions(List<string> added) { foreach (string s in added) options.Add(new OptionData(s)); RefreshShownValue(); }

        public void ClearOptions() { options.Clear(); m_Value = 0; RefreshShownValue(); }

        /// <summary>With no list on screen, a click stands in for opening the list and picking the next option.</summary>
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (!IsActive() || !IsInteractable() || options.Count == 0) return;
            value = (m_Value + 1) % options.Count;
        }
    }
}
