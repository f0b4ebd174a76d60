using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A character shown in the character list: its id, whether it is owned, its rarity and unlock rules, its animator and its
/// sound events. The one in the middle of the list is selected; it shows its colour picker when owned, else the buttons of
/// what unlocks it.
/// </summary>
public class SampleCharacter : MonoBehaviour
{
    public Animator animator;
    public CharacterId id;
    public bool isUnlocked;
    public Rarity rarity;
    public List<PrefabDatabase.BallUnlokcedBy> unlockedByList = new List<PrefabDatabase.BallUnlokcedBy>();
    public List<CallAudioEvent> callAudioEventList = new List<CallAudioEvent>();

    public void Initialize()
    {
        if (animator == null)
        {
            animator = GetComponent<Animator>();
        }
        callAudioEventList = new List<CallAudioEvent>(GetComponentsInChildren<CallAudioEvent>(true));
    }

    public void Selected(bool selected)
    {
        if (animator != null)
        {
            animator.CrossFade(selected ? "Idle_01" : "StayStill", 0.1f);
        }
    }

    public void ShowColorPickerAndUnlockedByButtons(bool show)
    {
        foreach (ColorPickerForCharacter picker in GetComponentsInChildren<ColorPickerForCharacter>(true))
        {
            picker.gameObject.SetActive(show && isUnlocked);
        }
        foreach (UnlockedByButton button in GetComponentsInChildren<UnlockedByButton>(true))
        {
            button.gameObject.SetActive(show && !isUnlocked);
        }
    }
}
