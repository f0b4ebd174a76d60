// Item kinds as DataItem.ItemType holds them, for the daily reward icon.
public enum ITEM_TYPE
{
	COINS = 1,
	JEWELS = 2,
	VOUCHER = 3,
}
