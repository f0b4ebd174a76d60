/*
 * Keeps the toolbar's items and forwards each item's click as its list index through
 * onToolbarClicked. Callers can hide every item's panel and optionally select one.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ToolbarController : MonoBehaviour
{
	public List<ToolbarItem> toolbarButtons;
	[HideInInspector]
	public GameObject activeToolbarButton;
    public System.Action<int> onToolbarClicked = delegate{};

    private void Start()
    {
        int i = 0;
        foreach (var item in toolbarButtons)
        {
            // Copied for each item; a listener capturing i itself would see its final value
            // instead.
            int j = i;
            item.GetComponent<Button>().onClick.AddListener(() => OnButtonClick(j));
            i++;
        }
    }

    private void OnButtonClick(int i)
    {
        onToolbarClicked(i);
    }

    public void Deactivate(int indexOfSelected = -1) {
		for (int i = 0; i < this.toolbarButtons.Count; i++) {
			toolbarButtons[i].Deselect ();
		}
		if (indexOfSelected != -1) {
			// Select re-enters Deactivate with -1, which deselects all items again without
			// recursing further.
			this.toolbarButtons[indexOfSelected].Select();
		}
	}

    private void OnEnable()
    {
        Deactivate(-1);
    }
    public GameObject GetActiveToolbar () {
		return this.activeToolbarButton;
	}
}
