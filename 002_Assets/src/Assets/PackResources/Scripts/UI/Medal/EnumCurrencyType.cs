// Currency item kinds as DataItem.ItemType holds them.
public enum EnumCurrencyType
{
	Coin = 1,
	Diamond = 2,
}
