/*
 * Draggable divider that owns one boundary of ViewPortController. In Start it appends its own
 * entry, with a factor read from its anchored height, to the controller's list. A drag moves the
 * boundary to the pointer's height and moves the handle only when the controller accepts the new
 * factor.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ViewPortScrollbar : MonoBehaviour, IDragHandler
{
	public int layer;
	ViewPortController controller;

    [SerializeField]
    [HideInInspector]
	private RectTransform rect;
    [HideInInspector]
    public float scaleFactor;
    private Canvas canvas;

	[SerializeField]
	private bool draggable = true;

	void Start () {
        rect = GetComponent<RectTransform>();
        scaleFactor = GetComponentInParent<Canvas>().scaleFactor;
		this.canvas = this.GetComponentInParent<Canvas> ();
		controller = GetComponentInParent<ViewPortController> ();
        // Anchored height times scale factor over screen height; 270 × 2 / 1080 gives 0.5.
        float screenPersentage = ((rect.anchoredPosition.y) * GetComponentInParent<Canvas>().scaleFactor / Screen.height);

		var entry = new ViewPortController.ScrollEntry ();
		entry.factor = screenPersentage;
		entry.scroller = this;
		this.controller.scrollbars.Add (entry);
		// The controller indexes its list by layer, while this entry is appended at the end, so
		// registration order and layer values must agree.
		this.controller.OnScroll (screenPersentage, this.layer);

    }
    public void OnDrag(PointerEventData eventData)
    {
		if (!draggable) {
			return;
		}
        float screenPersentage;
		screenPersentage = (eventData.position.y) / (Screen.height);
        bool result = controller.OnScroll(screenPersentage, layer);
        if (!result)
            return;
        rect.anchoredPosition = new Vector2(rect.anchoredPosition.x, eventData.position.y / scaleFactor);
    }

    public void RefreshPositionFromFactor(float factor)
    {
		rect.anchoredPosition = new Vector2(rect.anchoredPosition.x, factor * Screen.height / scaleFactor);
    }

	public void StickToBottom () {
		rect.anchoredPosition = new Vector2(rect.anchoredPosition.x, Screen.height / scaleFactor);
		this.controller.OnScroll (0, this.layer);
	}

    private void Update()
    {
        // Refreshed every frame because drags and the controller divide pixel values by it.
        scaleFactor = canvas.scaleFactor;
    }
}
