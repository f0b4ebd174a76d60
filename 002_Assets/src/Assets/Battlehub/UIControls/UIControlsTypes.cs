/*
 * Declares where a dropped item is placed, plus delegate signatures for item pointer events, popup
 * actions and rect transform changes.
 */
using UnityEngine.EventSystems;

namespace Battlehub.UIControls
{
	public enum ItemDropAction
	{
		None = 0,
		SetLastChild = 1,
		SetPrevSibling = 2,
		SetNextSibling = 3,
	}

	public delegate void ItemEventHandler(ItemContainer sender, PointerEventData eventData);

	public delegate void PopupWindowAction(PopupWindowArgs args);

	public delegate void RectTransformChanged();
}
