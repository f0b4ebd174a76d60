namespace Game
{
    /// <summary>DataShop.ShopId of the shop pages that sell currencies.</summary>
    public enum EShopId
    {
        Coin = 1,
        Gem = 2,
    }
}
