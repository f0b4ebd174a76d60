/*
 * Holds a list of toggles and which one is selected.
 */
using System.Collections.Generic;
using UnityEngine;

public class MyToggleGroup : MonoBehaviour
{
	[SerializeField]
	protected List<MyToggle> toggles;

	public MyToggle selected;	

	public int SelectionIndex {
		// Returns -1 when nothing is selected or the selection is not in the list.
		get { return this.toggles.IndexOf (selected); }
	}

	public void Add (MyToggle t) {
		t.group = this;
		toggles.Add (t);
	}
	public MyToggle GetSelected () {
		return selected;
	}

	public virtual void DeselectAll () {

		for (int i = 0; i < toggles.Count; i++) {
			toggles[i].Deselect ();
		}
		selected = null;
	}
	/// <summary>
	/// Drops the toggles without calling Deselect, so their colors stay as they were.
	/// </summary>
	public void Clear () {
		this.selected = null;
		this.toggles.Clear ();
	}
}
