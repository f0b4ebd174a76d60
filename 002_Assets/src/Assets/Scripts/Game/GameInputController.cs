using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The in-game input: a press of the screen (mouse button or the space key) is a select, a tap, a hold down, an
/// input and a beat-down event for the listeners; releasing it a hold up; the escape key is back.
/// Nothing is sent while the input is disabled (a panel or popup is animating) or the game is paused.
/// </summary>
public class GameInputController : MonoBehaviour
{
	public bool inputEnaled = true;

	private List<IInputListener> listeners = new List<IInputListener>();

	public void AddInputListener(IInputListener listener)
	{
		if (!listeners.Contains(listener))
		{
			listeners.Add(listener);
		}
	}

	public void RemoveInputListener(IInputListener listener)
	{
		listeners.Remove(listener);
	}

	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			Send(InputEventType.Back);
		}

		if (!inputEnaled || DlgJoystickBehaviour.isZanTing)
		{
			return;
		}

		if (Input.GetMouseButtonDown(0) || Input.GetKeyDown(KeyCode.Space))
		{
			Send(InputEventType.Select);
			Send(InputEventType.Tap);
			Send(InputEventType.HoldDown);
			Send(InputEventType.Input);
			Send(InputEventType.BeatDown);
		}

		if (Input.GetMouseButtonUp(0) || Input.GetKeyUp(KeyCode.Space))
		{
			Send(InputEventType.HoldUp);
		}
	}

	void Send(InputEventType inputType)
	{
		foreach (IInputListener listener in listeners.ToArray())
		{
			listener.InputOccured(inputType);
		}
	}
}
