using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using ALLETOR.GuiManager;

/// <summary>
/// Lists files to choose from: a double click on a name (or okay on the selected one) hands the name to the okay
/// delegate and closes; where a delete delegate is given, each name has a delete button that removes the file.
/// </summary>
public class OpenFilePopup : ElvizoPanel
{
    public static string OKAY_DELEGATE = "OKAY_DELEGATE";
    public static string DELETE_DELEGATE = "DELETE_DELEGATE";
    public static string LIST_OF_OPTIONS = "LIST_OF_OPTIONS";

    [SerializeField] private FileListElement listElementPrefab;
    [SerializeField] private MyToggleGroup parentOfListelements;
    [SerializeField] private Button okayButton;

    private List<string> options;
    private Action<string> OnOkay;
    private Action<string> OnDelete;

    protected override void Awake()
    {
        base.Awake();
        okayButton.onClick.AddListener(OnOkayClick);
    }

    protected internal override void OnOpened(Dictionary<object, object> messages = null)
    {
        base.OnOpened(messages);

        options = new List<string>();
        OnOkay = null;
        OnDelete = null;
        if (messages != null)
        {
            object val = null;
            messages.TryGetValue(OKAY_DELEGATE, out val);
            OnOkay = val as Action<string>;
            val = null;

            messages.TryGetValue(DELETE_DELEGATE, out val);
            OnDelete = val as Action<string>;
            val = null;

            messages.TryGetValue(LIST_OF_OPTIONS, out val);
            if (val is IEnumerable<string>) options.AddRange(val as IEnumerable<string>);
        }
        FileListElement.OnDoubleClick += Open;
        Refresh();
    }

    private void Refresh()
    {
        List<GameObject> children = new List<GameObject>();
        foreach (Transform child in parentOfListelements.transform) children.Add(child.gameObject);
        children.ForEach(child => Destroy(child));
        parentOfListelements.Clear();

        foreach (string option in options)
        {
            string name = option;
            FileListElement element = Instantiate(listElementPrefab, parentOfListelements.transform, false);
            element.name = name;
            element.text.text = name;
            parentOfListelements.Add(element.toggle);
            element.deleteButton.gameObject.SetActive(OnDelete != null);
            element.deleteButton.onClick.AddListener(() => Delete(name));
        }
    }

    private void Delete(string name)
    {
        OnDelete.Invoke(name);
        options.Remove(name);
        Refresh();
    }

    public void OnOkayClick()
    {
        MyToggle selected = parentOfListelements.GetSelected();
        if (selected != null) Open(selected.GetComponent<FileListElement>());
    }

    private void Open(FileListElement element)
    {
        if (element.transform.parent != parentOfListelements.transform) return;
        Close();
        if (OnOkay != null) OnOkay.Invoke(element.text.text);
    }

    protected internal override void OnWillClosed(string id)
    {
        base.OnWillClosed(id);
        FileListElement.OnDoubleClick -= Open;
    }
}
