/*
 * Fills a shop preview card for one reward item. It picks the icon the same way as ChestItem and
 * shows a quality badge only for characters and head or face accessories that have a matching data
 * entry. It then writes a localized name, adding the count for coins and gems. At the end it hides
 * the container child and activates the card itself.
 */
using UnityEngine;
using UnityEngine.UI;
using Game;
using Client;
using Client.GameMain;

public class ChestItemForDisplay : MonoBehaviour
{
	public GameObject container;

    public Image itemIconImage;
	public Image qualityImage;
	public Text qualityText;
	public Text itemNameText;

	public void Show(DataItem iData, int count)
	{
        if (iData.ItemType == (int)EItemType.eCoin || iData.ItemType == (int)EItemType.eDiamond)
        {
            itemIconImage.sprite = GameManager.singleton.LoadSprite("ItemIcons/item_icon_" + (iData.ItemType == (int)EItemType.eCoin ? "coin" : "gem") + "Pack");
        }
        else if (iData.ItemType == (int)EItemType.eCharacterDebris)
        {
            itemIconImage.sprite = GameManager.singleton.LoadSprite(iData.Icon+1);
        }
        else
        {
            itemIconImage.sprite = GameManager.singleton.LoadSprite(iData.Icon);
        }

        // Quality
        if (iData.ItemType == (int)EItemType.eCharacter
            || iData.ItemType == (int)EItemType.eHeadAccessory
            || iData.ItemType == (int)EItemType.eFaceAccessory)
        {
            if (iData.ItemType == (int)EItemType.eCharacter)
            {
                // Character quality is looked up using ItemId as the role id. If no entry exists,
                // the badge is hidden instead of showing the quality of an earlier item.
                DataCharacter charData = DataCharacterManager.Instance.GetDataByRoleId(iData.ItemId);
                if(charData == null)
                {
                    qualityImage.gameObject.SetActive(false);
                }
                else
                {
                    PublicMethods.singleton.ShowQuality(charData.Quality, qualityImage, qualityText);
                    qualityImage.gameObject.SetActive(true);
                }
            }
            else
            {
                // Head and face accessories share this lookup in the equipment table, by ItemId.
                DataEquipment equipData = DataEquipmentManager.Instance.GetDataByEquipmentId(iData.ItemId);
                if (equipData == null)
                {
                    qualityImage.gameObject.SetActive(false);
                }
                else
                {
                    PublicMethods.singleton.ShowQuality(equipData.Quality, qualityImage, qualityText);
                    qualityImage.gameObject.SetActive(true);
                }
            }
        }
        else
        {
            qualityImage.gameObject.SetActive(false);
        }

		if (iData.ItemType == (int)EItemType.eCoin)
        {
            // For example, 250 coins gives the localized "coins" string followed by " X250",
            // tinted with the same colour ChestItem uses for coins.
            itemNameText.text = GameManager.singleton.GetUniformString("coins") + " X" + count;
			itemNameText.color = new Color(1, 0.78125f, 0);
        }
        else if (iData.ItemType == (int)EItemType.eDiamond)
        {
            itemNameText.text = GameManager.singleton.GetUniformString("gems") + " X" + count;
			itemNameText.color = new Color(0.59375f, 0.57f, 1);
        }
        else
        {
            // Other items use their Name as a key into the localized strings. The colour is reset
            // to white because a previous coin or gem may have tinted this card.
            itemNameText.text = GameManager.singleton.GetUniformString(iData.Name);
			itemNameText.color = Color.white;
		}

		container.SetActive(false);
		gameObject.SetActive(true);
	}
}
