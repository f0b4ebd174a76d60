// Stand-in for Unity UI Extensions' HorizontalScrollSnap: a horizontal ScrollRect whose content children are pages; a drag ends on a page.
using UnityEngine.EventSystems;

namespace UnityEngine.UI.Extensions
{
    public class HorizontalScrollSnap : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        /// <summary>How far (in pixels, or pixels a second of scroll velocity) a swipe must go to turn the page.</summary>
        public float SwipeThreshold = 50f;

        Vector2 m_startPosition;

        public int CurrentPage { get; private set; }

        public void OnBeginDrag(PointerEventData eventData) { m_startPosition = eventData.position; }

        public void OnDrag(PointerEventData eventData) { }

        /// <summary>A swipe to the left shows the next page, to the right the previous one.</summary>
        public void OnEndDrag(PointerEventData eventData)
        {
            ScrollRect scroll = GetComponent<ScrollRect>();
            int pages = scroll.content.childCount;
            float swipe = eventData.position.x - m_startPosition.x;
            if (Mathf.Abs(swipe) < SwipeThreshold) swipe = scroll.velocity.x;
            if (Mathf.Abs(swipe) >= SwipeThreshold) CurrentPage = Mathf.Clamp(CurrentPage + (swipe < 0 ? 1 : -1), 0, Mathf.Max(0, pages - 1));
            scroll.velocity = Vector2.zero;
            scroll.horizontalNormalizedPosition = pages > 1 ? CurrentPage / (float)(pages - 1) : 0f;
        }
    }
}
