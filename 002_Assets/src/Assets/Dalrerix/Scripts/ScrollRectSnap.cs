using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// A scroll list of equal screens that settles on the nearest screen when the drag ends. It tells when scrolling starts,
/// each time another screen comes to the middle, and when it has settled; Target is the screen in the middle.
/// </summary>
[RequireComponent(typeof(ScrollRect))]
public class ScrollRectSnap : MonoBehaviour, IBeginDragHandler, IEndDragHandler
{
	public Action<int> StartScrollingEvent = delegate { };
	public Action<int> ScrollingEvent = delegate { };
	public Action<int> EndScrollingEvent = delegate { };

	public int screens = 1;
	public float snapSpeed = 10f;

	private ScrollRect scrollRect;
	private int target;
	private bool dragging;
	private bool snapping;

	public int Target
	{
		get { return target; }
	}

	void Awake()
	{
		scrollRect = GetComponent<ScrollRect>();
	}

	private float Position
	{
		get { return scrollRect.horizontal ? scrollRect.horizontalNormalizedPosition : 1f - scrollRect.verticalNormalizedPosition; }
		set
		{
			if (scrollRect.horizontal)
				scrollRect.horizontalNormalizedPosition = value;
			else
				scrollRect.verticalNormalizedPosition = 1f - value;
		}
	}

	private float PositionOf(int screen)
	{
		return screens <= 1 ? 0f : (float)screen / (screens - 1);
	}

	private int Nearest()
	{
		return screens <= 1 ? 0 : Mathf.Clamp(Mathf.RoundToInt(Position * (screens - 1)), 0, screens - 1);
	}

	/// <summary>
	/// Puts the given screen in the middle at once, without events.
	/// </summary>
	public void SetSelectedID(int id)
	{
		target = Mathf.Clamp(id, 0, Mathf.Max(0, screens - 1));
		snapping = false;
		if (scrollRect == null)
			scrollRect = GetComponent<ScrollRect>();
		Position = PositionOf(target);
	}

	public void OnBeginDrag(PointerEventData eventData)
	{
		dragging = true;
		snapping = false;
		StartScrollingEvent(target);
	}

	public void OnEndDrag(PointerEventData eventData)
	{
		dragging = false;
		snapping = true;
		scrollRect.StopMovement();
	}

	void Update()
	{
		if (dragging || snapping)
		{
			int nearest = Nearest();
			if (nearest != target)
			{
				target = nearest;
				ScrollingEvent(target);
			}
		}
		if (snapping)
		{
			float goal = PositionOf(target);
			float before = Position;
			Position = Mathf.Lerp(before, goal, Mathf.Clamp01(Time.deltaTime * snapSpeed));
			// settled, or the content cannot move any further
			if (Mathf.Abs(Position - goal) < 0.001f || Position == before)
			{
				Position = goal;
				snapping = false;
				EndScrollingEvent(target);
			}
		}
	}
}
