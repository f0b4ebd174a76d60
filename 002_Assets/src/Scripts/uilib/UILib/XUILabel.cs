using Client.UI.UICommon;
using UnityEngine;
using UnityEngine.UI;

namespace UILib
{
	// A label over the engine's Text.
	[RequireComponent(typeof(Text))]
	public class XUILabel : XUIObject, IXUILabel
	{
		public Color Color
		{
			get { return GetComponent<Text>().color; }
			set { GetComponent<Text>().color = value; }
		}

		public float Alpha
		{
			get { return Color.a; }
			set { Color c = Color; c.a = value; Color = c; }
		}

		public void SetText(string text)
		{
			GetComponent<Text>().text = text;
		}

		public string GetText()
		{
			return GetComponent<Text>().text;
		}
	}
}
