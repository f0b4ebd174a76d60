using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using ALLETOR.GuiManager;

/// <summary>
/// Asks the user to confirm: shows the message; okay runs the okay delegate, cancel only closes.
/// </summary>
public class SurePopup : ElvizoPanel
{
    public static string OKAY_DELEGATE = "OKAY_DELEGATE";
    public static string MESSAGE = "MESSAGE";

    [SerializeField] private Text message;
    [SerializeField] private Button okayButton;
    [SerializeField] private Button cancelButton;

    private Action OnOkay;

    protected override void Awake()
    {
        base.Awake();
        okayButton.onClick.AddListener(OnOkayClick);
        cancelButton.onClick.AddListener(Close);
    }

    protected internal override void OnOpened(Dictionary<object, object> messages = null)
    {
        base.OnOpened(messages);

        OnOkay = null;
        message.text = string.Empty;
        if (messages != null)
        {
            object val = null;
            messages.TryGetValue(OKAY_DELEGATE, out val);
            OnOkay = val as Action;
            val = null;

            messages.TryGetValue(MESSAGE, out val);
            if (val is string) message.text = val as string;
        }
    }

    public void OnOkayClick()
    {
        Close();
        if (OnOkay != null) OnOkay.Invoke();
    }
}
