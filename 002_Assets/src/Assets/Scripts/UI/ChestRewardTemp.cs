/*
 * Fills one reward slot. Coin and diamond entries get a fixed pack icon and a coloured "X<count>"
 * label, and every other item type shows only its own icon with the count hidden.
 */
using UnityEngine;
using UnityEngine.UI;
using Client;
using Client.GameMain;
using Game;

/// <summary>
/// This class is for showing each gift item
/// </summary>
public class ChestItem : MonoBehaviour
{
	public GameObject glow;
    public GameObject newTipEffect;
    public GameObject convertEffect;
    public Animator animator;

    public Image iconImage;
	public Text countText;

	public void Show(Game.DataItem dataItem, int count)
	{
        if (dataItem.ItemType == (int)EItemType.eCoin || dataItem.ItemType == (int)EItemType.eDiamond)
        {
            // Builds the path ItemIcons/item_icon_coinPack or ItemIcons/item_icon_gemPack,
            // depending on the type.
            string path = string.Concat("ItemIcons/item_icon_", dataItem.ItemType == (int)EItemType.eCoin ? "coin" : "gem", "Pack");
            iconImage.sprite = Common.Singleton<GameManager>.singleton.LoadSprite(path);
            if (dataItem.ItemType == (int)EItemType.eCoin)
            {
                countText.color = new Color(1f, 0.78125f, 0.0f);
            }
            else
            {
                countText.color = new Color(0.59375f, 0.57f, 1.0f);
            }
            countText.text = string.Concat("X", count.ToString());
            countText.gameObject.SetActive(true);
        }
        else
        {
            Sprite sp = null;
            if (dataItem.ItemType == (int)EItemType.eCharacterDebris)
            {
                // Character debris loads the sprite named by Icon + 1 rather than Icon itself, the
                // same as ChestItemForDisplay does.
                sp = Common.Singleton<GameManager>.singleton.LoadSprite(dataItem.Icon + 1);
            }
            else
            {
                sp = Common.Singleton<GameManager>.singleton.LoadSprite(dataItem.Icon);
            }
            // If the load fails, the slot keeps whatever sprite it already had.
            if (sp != null)
            {
                iconImage.sprite = sp;
            }
            countText.gameObject.SetActive(false);
        }
        // The new-tip effect is switched off on every Show, so it appears only if something turns
        // it on after this call.
        newTipEffect.SetActive(false);
		gameObject.SetActive(true);
	}
}
