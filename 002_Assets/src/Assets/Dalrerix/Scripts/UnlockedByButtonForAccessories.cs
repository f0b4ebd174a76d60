using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ALLETOR.GuiManager;

/// <summary>
/// The button of what unlocks a locked hat or hand. A click asks in the generic popup whether to buy it for its coins or
/// diamonds and, on yes, buys it in the customization panel; other unlock rules are only told.
/// </summary>
public class UnlockedByButtonForAccessories : MonoBehaviour
{
    public Button button;

    private HatId hatId;
    private HandId handId;
    private bool isHat;
    private AccesoriesDatabase.AccesoryUnlockedBy unlockedBy;

    public void Refresh(HatId id, List<AccesoriesDatabase.AccesoryUnlockedBy> unlockedByList)
    {
        hatId = id;
        isHat = true;
        Show(unlockedByList);
    }

    public void Refresh(HandId id, List<AccesoriesDatabase.AccesoryUnlockedBy> unlockedByList)
    {
        handId = id;
        isHat = false;
        Show(unlockedByList);
    }

    private void Show(List<AccesoriesDatabase.AccesoryUnlockedBy> unlockedByList)
    {
        unlockedBy = unlockedByList.Count > 0 ? unlockedByList[0] : null;
        button.gameObject.SetActive(unlockedBy != null);
        if (unlockedBy == null)
        {
            return;
        }
        Text label = button.GetComponentInChildren<Text>();
        if (label != null)
        {
            label.text = UnlockedByButton.Describe(unlockedBy.type, unlockedBy.coinValue, unlockedBy.diamondValue, unlockedBy.achi);
        }
        button.onClick.RemoveAllListeners();
        button.onClick.AddListener(OpenPopup);
    }

    private void OpenPopup()
    {
        AccesoriesDatabase.AccesoryUnlockedBy rule = unlockedBy;
        string name = isHat ? hatId.ToString() : handId.ToString();
        string price = UnlockedByButton.Describe(rule.type, rule.coinValue, rule.diamondValue, rule.achi);
        GenericMessageData data = GenericMessageData.New().Header((name + " IS LOCKED").ToUpper()).Closeable();
        if (rule.type == UnlockType.Coin || rule.type == UnlockType.Diamond)
        {
            data.Message("YOU CAN GET IT FOR " + price + "!\n\nDO YOU WANT TO BUY IT?").Yes(Buy).No(delegate { });
        }
        else
        {
            data.Message("YOU CAN GET IT BY: " + price).Okay();
        }
        GuiPanelManager.Instance.OpenPopup(GuiPopups.genericpopup, data.ToDictionary());
    }

    private void Buy()
    {
        if (!UnlockedByButton.Pay(unlockedBy.type, unlockedBy.coinValue, unlockedBy.diamondValue))
        {
            return;
        }
        CharacterCustomizationPanelUpgraded panel = GetComponentInParent<CharacterCustomizationPanelUpgraded>();
        if (isHat)
        {
            panel.OnAccessoryBoughtViaPopup(hatId);
        }
        else
        {
            panel.OnAccessoryBoughtViaPopup(handId);
        }
    }
}
