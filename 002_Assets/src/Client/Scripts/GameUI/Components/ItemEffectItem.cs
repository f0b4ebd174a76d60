/*
 * Shows one active-item badge: Show loads the icon and panel sprites from the given resource paths
 * and activates the object.
 */
using Client;
using Client.GameMain;
using UnityEngine;
using UnityEngine.UI;

public class ItemEffectItem : MonoBehaviour
{
    public Image iconImage; //技能或道具对应的图标
    public Image panelImage; //技能或道具对应的panel

    public void Show(string iconPath,string panelPath)
    {
        iconImage.sprite = GameManager.singleton.LoadSprite(iconPath);
        panelImage.sprite = GameManager.singleton.LoadSprite(panelPath);
        this.gameObject.SetActive(true);
    }
}
