using Client.UI.UICommon;
using UnityEngine;
using UnityEngine.UI;

namespace UILib
{
	// A text input over the engine's InputField.
	[RequireComponent(typeof(InputField))]
	public class XUIInput : XUIObject, IXUIInput
	{
		public void SetText(string text)
		{
			GetComponent<InputField>().text = text;
		}

		public string GetText()
		{
			return GetComponent<InputField>().text;
		}
	}
}
