using Client.UI.UICommon;
using UnityEngine;

namespace UILib
{
	// The base of the widgets: an object of the view that shows, hides and carries a tag string.
	[RequireComponent(typeof(RectTransform))]
	public class XUIObject : UINode, IXUIObject
	{
		public string Tip { get; set; }

		public void SetVisible(bool bVisible)
		{
			CachedGameObject.SetActive(bVisible);
		}

		public bool IsVisible()
		{
			return CachedGameObject.activeSelf;
		}
	}
}
