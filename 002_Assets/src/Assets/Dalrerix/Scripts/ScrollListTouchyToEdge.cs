using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A spacer put beside the first and the last entry of a snapping list: DO makes it half as wide as the list's view, so that
/// the end entries too can scroll to the middle.
/// </summary>
public class ScrollListTouchyToEdge : MonoBehaviour
{
    public void DO()
    {
        RectTransform rect = transform as RectTransform;
        ScrollRect scrollRect = GetComponentInParent<ScrollRect>();
        if (rect == null || scrollRect == null)
        {
            return;
        }
        RectTransform view = scrollRect.viewport != null ? scrollRect.viewport : (RectTransform)scrollRect.transform;
        rect.sizeDelta = new Vector2(view.rect.width / 2f, rect.sizeDelta.y);
    }
}
