// Item kinds as DataItem.ItemType holds them (the values of Client.GameMain.EItemType).
public enum ItemType
{
	COIN = 1,
	GEM = 2,
	CHARACTER = 11,
	HEADGEAR = 12,
	HANDSTUFF = 14,
	ROLE = 11,
	Coin = 1,
	Gem = 2,
}
