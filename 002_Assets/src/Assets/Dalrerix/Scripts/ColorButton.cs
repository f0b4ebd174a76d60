/*
 * Holds a color button's images and shows lockedImage only while IsUnlocked is false.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class ColorButton : MonoBehaviour
{
    public Button button;
    public Image lockedImage;
    public Image unlockedImage;

    [HideInInspector]
    private bool isUnlocked;
    public bool IsUnlocked
    {
        get
        {
            return this.isUnlocked;
        }
        // Setting the property toggles lockedImage; unlockedImage is left untouched.
        set
        {
            this.isUnlocked = value;
            if(isUnlocked)
            {
                lockedImage.gameObject.SetActive(false);
            }
            else
            {
                lockedImage.gameObject.SetActive(true);
            }
        }
    }
}
