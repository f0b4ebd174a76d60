/*
 * Relays begin, drag and end-drag pointer events received on this area to a HorizontalScrollSnap,
 * so that dragging here scrolls that snap.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

public class CharacterDragAreaHandler : MonoBehaviour, IDragHandler, IBeginDragHandler , IEndDragHandler
{

    public HorizontalScrollSnap horizontalScrollSnap;

    private ScrollRect sr;

    // Use this for initialization
    void Start()
    {
        sr = GetComponent<ScrollRect>();
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        horizontalScrollSnap.OnBeginDrag(eventData);
    }

    public void OnDrag(PointerEventData eventData)
    {
        horizontalScrollSnap.OnDrag(eventData);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        // Copies this object's ScrollRect velocity onto the snap's ScrollRect before forwarding
        // end-drag.
        horizontalScrollSnap.GetComponent<ScrollRect>().velocity = sr.velocity;
        horizontalScrollSnap.OnEndDrag(eventData);
    }

}
