/*
 * Clicking this object opens a generic popup explaining the block. Platform coin interaction stays
 * disabled until the popup's okay or close button restores it.
 */
using UnityEngine;
using ALLETOR.GuiManager;

public class RoadBlock : MonoBehaviour {
    public string why;

    private void OnPopupClose() {
        PlatformCoin.interactable = true;
    }

    private void OnMouseUpAsButton() {
        PlatformCoin.interactable = false;
        GuiPanelManager.Instance.OpenPopup("GenericPopup",
        GenericMessageData.New()
            .Header("THE ROAD IS BLOCKED")
            .Message(why)
            .Okay(OnPopupClose)
            .Closeable(OnPopupClose)
            .ToDictionary());
    }
}
