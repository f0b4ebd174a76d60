namespace Elvizo
{
	public enum AccessoryPackType
	{
		Hats = 1,
		Hands = 3,
	}
}
