/// <summary>
/// The currencies a price is paid in (the cost types of the tables).
/// </summary>
public enum eMoneyType
{
	COIN = 1,
	DIAMOND = 2,
}
