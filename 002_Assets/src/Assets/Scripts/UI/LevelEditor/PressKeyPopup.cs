using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using ALLETOR.GuiManager;

/// <summary>
/// Asks for the new key (combination) of an editor action: the keys pressed together are shown as they come,
/// and when one of them is let go the combination is handed to the accept delegate and the popup closes.
/// </summary>
public class PressKeyPopup : ElvizoPanel
{
    public static string ACTION_TO_MODIFY = "ACTION_TO_MODIFY";
    public static string ACCEPT_DELEGATE = "ACCEPT_DELEGATE";

    [SerializeField] private Text actionText;
    [SerializeField] private Text keysText;

    private LevelEditorActionType action;
    private Action<LevelEditorActionType, LevelEditorInputManager.KeyCodeCombination> OnAccept;

    protected internal override void OnOpened(Dictionary<object, object> messages = null)
    {
        base.OnOpened(messages);

        action = LevelEditorActionType.None;
        OnAccept = null;
        if (messages != null)
        {
            object val = null;
            messages.TryGetValue(ACTION_TO_MODIFY, out val);
            if (val is LevelEditorActionType) action = (LevelEditorActionType)val;
            val = null;

            messages.TryGetValue(ACCEPT_DELEGATE, out val);
            OnAccept = val as Action<LevelEditorActionType, LevelEditorInputManager.KeyCodeCombination>;
        }
        actionText.text = action.ToString();
        keysText.text = string.Empty;

        LevelEditorInputManager.Instance.OnKeyChanged += OnKeyChanged;
        LevelEditorInputManager.Instance.OnKeyAssigned += OnKeyAssigned;
        LevelEditorInputManager.Instance.StartKeyAssignment();
    }

    private void OnKeyChanged(LevelEditorInputManager.KeyCodeCombination keys)
    {
        keysText.text = keys.ToString();
    }

    private void OnKeyAssigned(LevelEditorInputManager.KeyCodeCombination keys)
    {
        // the input manager clears its list after this call: keep a copy
        var combination = new LevelEditorInputManager.KeyCodeCombination(new List<KeyCode>(keys.keyCodes));
        Close();
        if (OnAccept != null) OnAccept.Invoke(action, combination);
    }

    protected internal override void OnWillClosed(string id)
    {
        base.OnWillClosed(id);
        LevelEditorInputManager.Instance.OnKeyChanged -= OnKeyChanged;
        LevelEditorInputManager.Instance.OnKeyAssigned -= OnKeyAssigned;
        LevelEditorInputManager.Instance.listenEveryKeyAndAssign = false;
    }
}
