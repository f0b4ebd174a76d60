using Client.UI.UICommon;
using UnityEngine;
using UnityEngine.UI;

namespace UILib
{
	// A check box over the engine's Toggle: each change runs the registered check handler.
	[RequireComponent(typeof(Toggle))]
	public class XUICheckBox : XUIObject, IXUICheckBox
	{
		CheckBoxOnCheckEventHandler m_checkHandler;
		bool m_bound;

		public bool bChecked
		{
			get { return GetComponent<Toggle>().isOn; }
			set { GetComponent<Toggle>().isOn = value; }
		}

		public void RegisterOnCheckEventHandler(CheckBoxOnCheckEventHandler eventHandler)
		{
			m_checkHandler = eventHandler;
			if (!m_bound)
			{
				m_bound = true;
				GetComponent<Toggle>().onValueChanged.AddListener(OnValueChanged);
			}
		}

		void OnValueChanged(bool isOn)
		{
			if (m_checkHandler != null)
			{
				m_checkHandler(this);
			}
		}
	}
}
