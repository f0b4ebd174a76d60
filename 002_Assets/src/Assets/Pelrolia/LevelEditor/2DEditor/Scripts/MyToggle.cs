/*
 * Makes a button act as one toggle in a group: clicking selects it after every toggle in the group
 * is deselected, and the two colors show its state.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(UnityEngine.UI.Button))]
public class MyToggle : MonoBehaviour
{
	protected Button btn; 
	public bool isOn;
	public Color selected;
	public Color normal;
	public MyToggleGroup group;
	// Use this for initialization
	protected virtual void Awake () {
		btn = this.GetComponent<Button> ();
		isOn = false;
		btn.onClick.AddListener (Select);
	}
	public virtual void Select () {
		// This must run before the next line because DeselectAll clears the group's selection;
		// group must be set.
		group.DeselectAll ();
		group.selected = this;
	if (btn != null && btn.image != null)
			btn.image.color = selected;
		isOn = true;
	}
	public virtual void Deselect () {
		if (btn != null && btn.image != null)
			btn.image.color = normal;
		isOn = false;
	}

	public bool Interactable {
		get {
			return btn.interactable;
		}
		set {
			btn.interactable = value;
		}
	}

}
