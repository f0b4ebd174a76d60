using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 拖拽事件监听
/// </summary>
public class EventTriggerListener : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public delegate void PointerDelegate(GameObject go, PointerEventData eventData);

    public PointerDelegate onBeginDrag;
    public PointerDelegate onDrag;
    public PointerDelegate onEndDrag;

    public static EventTriggerListener Get(GameObject go)
    {
        EventTriggerListener listener = go.GetComponent<EventTriggerListener>();
        if (listener == null)
        {
            listener = go.AddComponent<EventTriggerListener>();
        }
        return listener;
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (onBeginDrag != null) onBeginDrag(gameObject, eventData);
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (onDrag != null) onDrag(gameObject, eventData);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (onEndDrag != null) onEndDrag(gameObject, eventData);
    }
}
