/*
 * Detects double clicks on a file list entry's button and reports the entry through one static
 * event shared by every entry.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class FileListElement : MonoBehaviour
{
    public MyToggle toggle;
    public Text text;
    public Button deleteButton;
    private float timeOfClick;

    public static Action<FileListElement> OnDoubleClick = delegate {};

    // Use this for initialization
    void Awake ()
    {
        this.GetComponent<Button>().onClick.AddListener(OnClick);
    }
    void OnDestroy () {
        this.GetComponent<Button> ().onClick.RemoveListener (OnClick);
    }
    void OnClick () {
        // Two clicks less than one second apart count, so clicks at 10.2 s and 10.9 s fire the
        // event.
        if (Time.time - this.timeOfClick < 1.0f && OnDoubleClick != null) {
            OnDoubleClick (this);
        }
        this.timeOfClick = Time.time;
    }
}
