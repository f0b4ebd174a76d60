/// <summary>
/// The currency an avatar is bought with (the CostType column of the avatar table; other values are a store price).
/// </summary>
public enum CurrencyType
{
    COIN = 1,
    DIAMOND = 2,
}
