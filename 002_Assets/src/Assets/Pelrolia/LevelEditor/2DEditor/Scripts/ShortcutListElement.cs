/*
 * Reports double clicks on a shortcut list row through one static event shared by all rows,
 * passing the row so listeners can read its index and fields.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class ShortcutListElement : MonoBehaviour
{
    public Text text;
    public Text keyText;
    public InputField otherData;
    public Dropdown unityInputDropdown;
    public int index;
    private float timeOfClick;

    public static Action<ShortcutListElement> OnDoubleClick = delegate { };

	// Use this for initialization
	void Awake ()
	{
        this.GetComponent<Button>().onClick.AddListener(OnClick);
	}
    void OnDestroy()
    {
        this.GetComponent<Button>().onClick.RemoveListener(OnClick);
    }
    void OnClick()
    {
        // Any click less than one second after the previous one fires, so a third quick click
        // fires again.
        if (Time.time - this.timeOfClick < 1.0f && OnDoubleClick != null)
        {
            OnDoubleClick(this);
        }
        this.timeOfClick = Time.time;
    }
}
