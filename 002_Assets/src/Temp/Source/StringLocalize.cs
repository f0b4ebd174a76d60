/*
 * Keeps a UI Text showing the localized string for stringKey and refreshes it whenever
 * SmartLocalization's language changes.
 */
using UnityEngine;
using UnityEngine.UI;
using Common;
using Client.GameMain;

public class StringLocalize : MonoBehaviour
{
    public string stringKey;

    Text mLabel;

    void Start()
    {
        mLabel = GetComponent<Text>();

        if (mLabel == null)
        {
            return;
        }

        // An empty key falls back to the label's design-time text, so that text serves as the key.
        if (string.IsNullOrEmpty(stringKey))
        {
            stringKey = mLabel.text;
        }

        var languageManager = SmartLocalization.LanguageManager.Instance;

        languageManager.OnChangeLanguage += OnChangeLanguage;

        // Applies the text once now, since the subscription alone would wait for the next language
        // change.
        OnChangeLanguage(languageManager);
    }

    void OnDestroy()
    {
        // Checks HasInstance first, so teardown only unsubscribes from a manager that exists.
        if (SmartLocalization.LanguageManager.HasInstance)
        {
            SmartLocalization.LanguageManager.Instance.OnChangeLanguage -= OnChangeLanguage;
        }
    }

    void OnChangeLanguage(SmartLocalization.LanguageManager languageManager)
    {
        mLabel.text = GameManager.singleton.GetUniformString(stringKey);
        // When the resolved text is the version template in one of three languages, both
        // placeholders are filled from msyandroidCallback.x and .y.
        if (mLabel.text == "Version:{0}({1})")
        {
            mLabel.text = string.Format("Version:{0}({1})", msyandroidCallback.x, msyandroidCallback.y);
        }
        else if (mLabel.text == "版本号:{0}({1})")
        {
            mLabel.text = string.Format("版本号:{0}({1})", msyandroidCallback.x, msyandroidCallback.y);
        }
        else if (mLabel.text == "版本號:{0}({1})")
        {
            mLabel.text = string.Format("版本號:{0}({1})", msyandroidCallback.x, msyandroidCallback.y);
        }
    }
}
