using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ALLETOR.GuiManager;

/// <summary>
/// The buttons of what unlocks a locked character, one for each of its unlock rules (the first button is the template of
/// the others). A click opens the character information popup; its yes button buys the character with coins or diamonds.
/// </summary>
public class UnlockedByButton : MonoBehaviour
{
    public static string CALLBACK = "CALLBACK";
    public static string BALL_UNLOKCED_BY = "BALL_UNLOKCED_BY";
    public static string CHARACTER_ID = "CHARACTER_ID";

    public Button button;

    private readonly List<Button> copies = new List<Button>();

    public void Refresh(CharacterId id, List<PrefabDatabase.BallUnlokcedBy> unlockedByList)
    {
        copies.ForEach(copy => Destroy(copy.gameObject));
        copies.Clear();
        button.gameObject.SetActive(unlockedByList.Count > 0);
        for (int i = 0; i < unlockedByList.Count; i++)
        {
            PrefabDatabase.BallUnlokcedBy unlockedBy = unlockedByList[i];
            Button b = i == 0 ? button : Instantiate(button, button.transform.parent);
            if (i > 0)
            {
                copies.Add(b);
            }
            Text label = b.GetComponentInChildren<Text>();
            if (label != null)
            {
                label.text = Describe(unlockedBy.type, unlockedBy.coinValue, unlockedBy.diamondValue, unlockedBy.achi);
            }
            b.onClick.RemoveAllListeners();
            b.onClick.AddListener(() => OpenPopup(id, unlockedBy));
        }
    }

    public static string Describe(UnlockType type, int coinValue, int diamondValue, AchievementId achi)
    {
        switch (type)
        {
            case UnlockType.Coin: return coinValue + " COIN";
            case UnlockType.Diamond: return diamondValue + " DIAMOND";
            case UnlockType.Achievement: return achi.ToString().ToUpper();
            default: return type.ToString().ToUpper();
        }
    }

    /// <summary>
    /// Takes the price of the unlock rule from the player's coins or diamonds; false when they are not enough.
    /// Rules without a price (the debug unlock) cost nothing.
    /// </summary>
    public static bool Pay(UnlockType type, int coinValue, int diamondValue)
    {
        if (type == UnlockType.Coin)
        {
            if (SaveManager.Instance.coins < coinValue)
            {
                return false;
            }
            SaveManager.Instance.ReduceCoins(coinValue);
        }
        else if (type == UnlockType.Diamond)
        {
            if (SaveManager.Instance.diamonds < diamondValue)
            {
                return false;
            }
            SaveManager.Instance.ReduceDiamonds(diamondValue);
        }
        return true;
    }

    private void OpenPopup(CharacterId id, PrefabDatabase.BallUnlokcedBy unlockedBy)
    {
        Dictionary<object, object> messages = new Dictionary<object, object>();
        messages[CHARACTER_ID] = id;
        messages[BALL_UNLOKCED_BY] = unlockedBy;
        messages[CALLBACK] = new Action<CharacterId>(character =>
        {
            if (Pay(unlockedBy.type, unlockedBy.coinValue, unlockedBy.diamondValue))
            {
                GetComponentInParent<CharacterSelectionPanelController>().OnCharacterBought(character);
            }
        });
        GuiPanelManager.Instance.OpenPopup(GuiPopups.characterinformationpopup, messages);
    }
}
