using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A tab button of the customization panel (hats, hands): On shows it as the open tab, Off as a closed one.
/// </summary>
public class AccessoryPanel : MonoBehaviour
{
    public GameObject onObject;
    public GameObject offObject;
    public Button button;

    public void On()
    {
        Show(true);
    }

    public void Off()
    {
        Show(false);
    }

    private void Show(bool on)
    {
        if (onObject != null)
        {
            onObject.SetActive(on);
        }
        if (offObject != null)
        {
            offObject.SetActive(!on);
        }
        if (button != null)
        {
            button.interactable = !on;
        }
    }
}
