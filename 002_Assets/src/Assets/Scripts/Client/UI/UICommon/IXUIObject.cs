using UnityEngine;

namespace Client.UI.UICommon
{
	// A widget of the dialog framework: an object of the view that can be shown, hidden and tagged.
	public interface IXUIObject
	{
		Transform CachedTransform { get; }

		GameObject CachedGameObject { get; }

		string Tip { get; set; }

		void SetVisible(bool bVisible);

		bool IsVisible();
	}
}
