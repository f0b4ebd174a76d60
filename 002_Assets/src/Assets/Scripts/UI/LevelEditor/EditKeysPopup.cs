/*
 * Popup that lists every level editor action with its key binding, input dropdown and extra-data
 * field, and saves each change to ProfileManager's profile. Opening the popup subscribes to the
 * static row double-click event and closing it unsubscribes; a double-click opens the key-capture
 * popup. Refresh rebuilds all rows from the profile after a key is captured.
 */
using ALLETOR.GuiManager;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EditKeysPopup : ElvizoPanel
{

    [SerializeField]
    private ShortcutListElement listElementPrefab;
    [SerializeField]
    private GameObject parentOfListelements;
    private List<ShortcutListElement> list;
    List<LevelEditorInputManager.UserActionWithUnityInput> unity;
    List<LevelEditorInputManager.UserActionWithKey> keys;
    /// <summary>
    /// The static double-click subscription made here must be undone in OnWillClosed, or a closed
    /// popup would keep reacting to row clicks.
    /// </summary>
    protected internal override void OnOpened(Dictionary<object, object> messages = null)
    {
        base.OnOpened(messages);
        // subscribe for event
        ShortcutListElement.OnDoubleClick += OnDoubleClick;


        Refresh();
    }

    /// <summary>
    /// Destroys every existing row, loads the profile if needed, then creates one row per action
    /// except None, in enum order.
    /// </summary>
    private void Refresh ()
    {
        List<GameObject> children = new List<GameObject>();
        // Children are collected into a list first and destroyed afterwards, rather than destroyed
        // while the transform is being enumerated.
        foreach (Transform child in parentOfListelements.transform) children.Add(child.gameObject);
        children.ForEach(child => Destroy(child));

        // load  the current 
        if (!ProfileManager.Instance.Loaded)
        {
            ProfileManager.Instance.LoadProfile();
        }
        keys = ProfileManager.Instance.profile.userActionsWithKeys;
        unity = ProfileManager.Instance.profile.userActionsWithUnityInputs;

        // Dropdown options are the EditorInputType names in enum order, so an option's index is
        // cast straight back to the enum in the dropdown listener.
        List<string> available = new List<string>();
        foreach (EditorInputType s in System.Enum.GetValues(typeof(EditorInputType)))
        {
            available.Add(s.ToString());
        }

        // instantiate for all

        int i = 0;
        foreach (LevelEditorActionType action in System.Enum.GetValues(typeof(LevelEditorActionType)))
        {
            if (action == LevelEditorActionType.None) continue;
            var go = Instantiate(listElementPrefab, parentOfListelements.transform, false);
            // set all parameter

            LevelEditorInputManager.UserActionWithKey key = keys.Find(a => a.actionType == action);
            LevelEditorInputManager.UserActionWithUnityInput unity_input = unity.Find(a => a.actionType == action);
            
            
            // Looks the entries up again when editing ends, so the text is written against the
            // current profile lists. Only the other-data text changes; the key and input
            // combinations are passed back as they are.
            go.otherData.onEndEdit.AddListener(delegate (string input)
            {
                LevelEditorInputManager.UserActionWithKey key2 = keys.Find(a => a.actionType == action);
                LevelEditorInputManager.UserActionWithUnityInput unity_input2 = unity.Find(a => a.actionType == action);
                if (key2.actionType != LevelEditorActionType.None)
                {
                    ProfileManager.Instance.SetKeyForAction(key2.actionType, key2.keyCodeCombination, input);
                }
                if (unity_input2.actionType != LevelEditorActionType.None)
                {
                    ProfileManager.Instance.SetUnityInputForAction(unity_input2.actionType, unity_input2.inputCombination, input);
                }
            });
            go.text.text = action.ToString();
            go.unityInputDropdown.AddOptions(new List<string>(available));
            if (unity_input.actionType != LevelEditorActionType.None)
            {
                go.otherData.text = unity_input.otherData;
                // Selects the option that matches the first input type of the stored combination.
                go.unityInputDropdown.value = available.IndexOf(unity_input.inputCombination.inputTypes[0].ToString());
            }
            // Added after the initial value is set, so filling in the dropdown does not write
            // anything back; a real change saves a combination holding only the chosen input type.
            go.unityInputDropdown.onValueChanged.AddListener(delegate (int val) {
                LevelEditorInputManager.InputCombination comb = new LevelEditorInputManager.InputCombination();
                comb.inputTypes = new List<EditorInputType>();
                comb.inputTypes.Add((EditorInputType)val);
                ProfileManager.Instance.SetUnityInputForAction(action, comb, "dontchange");
            });
            if (key.actionType != LevelEditorActionType.None)
            {
                go.otherData.text = key.otherData;
                go.keyText.text = key.keyCodeCombination.ToString();
            }
            else
            {
                go.keyText.text = "None";
            }
            // Rows are numbered only over the actions that are not None; OnDoubleClick relies on
            // this numbering.
            go.index = i;
            i++;
        }
    }

    public void ResetToDefault ()
    {
        ProfileManager.Instance.ResetProfile();
    }

    protected internal override void OnWillClosed(string id)
    {
        base.OnWillClosed(id);
        ShortcutListElement.OnDoubleClick -= OnDoubleClick;
    }


    /// <summary>
    /// The + 1 steps past one enum position to turn the row index, which skips None, back into its
    /// action before the key-capture popup opens.
    /// </summary>
    public void OnDoubleClick(ShortcutListElement e)
    {
        Dictionary<object, object> messages = new Dictionary<object, object>();
        messages[PressKeyPopup.ACTION_TO_MODIFY] = System.Enum.GetValues(typeof(LevelEditorActionType)).GetValue(e.index + 1);
        messages[PressKeyPopup.ACCEPT_DELEGATE] = new System.Action<LevelEditorActionType, LevelEditorInputManager.KeyCodeCombination>(OnKeyPopupClosed);
        ALLETOR.GuiManager.GuiPanelManager.Instance.OpenPopup("LevelEditor/Press Button Popup", messages);
    }

    /// <summary>
    /// Stores the captured key combination for the action, then rebuilds the rows so the new key is
    /// shown.
    /// </summary>
    private void OnKeyPopupClosed(LevelEditorActionType action, LevelEditorInputManager.KeyCodeCombination combo)
    {
        ProfileManager.Instance.SetKeyForAction(action, combo, "dontchange");
        Refresh();
    }
}
