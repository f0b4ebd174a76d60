namespace Client.UI
{
    using Client.UI.UICommon;
    using UILib.Export;

    /// <summary>
    /// 开宝箱时获得已拥有的物品：提示重复物品，关闭后继续开箱
    /// </summary>
    public class DlgRepeatedItem : DlgBase<DlgRepeatedItem, DlgRepeatedItemBehaviour>
    {
        public override string fileName { get { return "DlgRepeatedItem"; } }

        public override void RegisterEvent()
        {
            uiBehaviour.m_BtnOK.RegisterClickEventHandler(delegate(IXUIObject sender)
            {
                AudioManager.singleton.PlayPositive();
                SetVisible(false);
                DlgOpenChest.singleton.CloseRepeatItem();
                return true;
            });
        }

        public void ShowUI(int itemType, object data, ChestItem chestItem, ChestItemForDisplay displayItem)
        {
            SetVisible(true);
            uiBehaviour.m_ItemIconImage.SetSprite(chestItem.iconImage.sprite);
            uiBehaviour.m_ItemNameLabel.SetText(displayItem.itemNameText.text);
        }
    }
}
