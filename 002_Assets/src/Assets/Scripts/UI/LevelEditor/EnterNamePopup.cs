/*
 * Popup that asks for a name, optionally filled in with a default, and passes it to a callback
 * given by the opener. Names found in the opener's forbidden list are refused with a warning, and
 * the popup stays open.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System;
using ALLETOR.GuiManager;

public class EnterNamePopup : ElvizoPanel
{
    public static string OKAY_DELEGATE = "OKAY_DELEGATE";
    public static string DEFAULT_STRING = "DEFAULT_STRING";
    /// <summary>
    /// Only the key's value matters; it must match what openers use when they pass the
    /// forbidden-name list.
    /// </summary>
    public static string BAD_NAMES = "YOU_GIVE_LOVE_A_BAD_NAME";


    [SerializeField] private Text text;
    [SerializeField] private Text warnings;

    private List<string> bad_names;

    private Action<string> OnOkay;

    public EnterNamePopup () : base ()
    {
        OnOkay = new Action<string>((a) => { });
    }

    /// <summary>
    /// Resets the callback, text, forbidden names and warning on every open, so nothing from an
    /// earlier use carries over. Each message value is used only if it has the expected type.
    /// </summary>
    protected internal override void OnOpened(Dictionary<object, object> messages = null)
    {
        base.OnOpened(messages);

        OnOkay = null;
        text.text = string.Empty;
        bad_names = null;
        warnings.text = string.Empty;

        if (messages != null)
        {
            object val = null;
            messages.TryGetValue(OKAY_DELEGATE, out val);
            if (val is Action<string>) OnOkay = val as System.Action<string>;
            val = null;

            messages.TryGetValue(DEFAULT_STRING, out val);
            if (val is string) text.text = val as string;
            val = null;

            messages.TryGetValue(BAD_NAMES, out val);
            if (val is List<string>) bad_names = val as List<string>;
            val = null;
        }
    }

    /// <summary>
    /// A null forbidden list accepts any text. Otherwise a listed name, including the empty string
    /// when the opener added it, only shows a warning. An accepted name goes to the callback, and
    /// the popup then closes by its path id.
    /// </summary>
    public void OnOkayClick()
    {
        if(bad_names == null)
        {
            if (OnOkay != null) OnOkay.Invoke(text.text);
            GuiPanelManager.Instance.ClosePopup("LevelEditor/Enter Name Popup");
        }
        else
        {
            if (bad_names.Contains(text.text))
            {
                warnings.text = "This level already exists!";
            }
            else
            {
                if (OnOkay != null) OnOkay.Invoke(text.text);
                GuiPanelManager.Instance.ClosePopup("LevelEditor/Enter Name Popup");
            }
        }
    }
}
