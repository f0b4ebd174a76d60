using UnityEngine;

namespace Client.UI.UICommon
{
	public interface IXUILabel : IXUIObject
	{
		Color Color { get; set; }

		float Alpha { get; set; }

		void SetText(string text);

		string GetText();
	}
}
