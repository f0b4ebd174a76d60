using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// An accessory shown in the customization list: which hat, face or hand it is, whether it is owned, its rarity and unlock
/// rules. When it is not owned it can show the buttons of what unlocks it.
/// </summary>
public class SampleAccessory : MonoBehaviour
{
    public enum AccType
    {
        hat,
        face,
        hand,
    }

    public AccType acc;
    public HatId hatId;
    public HandId handId;
    public FaceId faceId;
    public bool isUnlocked;
    public Rarity rarity;
    public List<AccesoriesDatabase.AccesoryUnlockedBy> unlockedByList = new List<AccesoriesDatabase.AccesoryUnlockedBy>();

    public void ShowUnlockedByButtons(bool show)
    {
        foreach (UnlockedByButtonForAccessories button in GetComponentsInChildren<UnlockedByButtonForAccessories>(true))
        {
            button.gameObject.SetActive(show && !isUnlocked);
        }
    }
}
