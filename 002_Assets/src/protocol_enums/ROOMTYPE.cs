/*
 * Room kinds numbered from one, so default zero matches none.
 */
namespace Elvizo
{
	public enum ROOMTYPE
	{
		RANK = 1,
		ARENA = 2,
		CREATE = 3,
		PVP = 4,
	}
}
