/*
 * Names five tip anchor positions, 0 to 4, with RightUp as the default.
 */
namespace Client.UI
{
	public enum EnumTipPivot
	{
		eTipPivot_RightUp = 0,
		eTipPivot_RightDown = 1,
		eTipPivot_LeftUp = 2,
		eTipPivot_LeftDown = 3,
		eTipPivot_Center = 4,
	}
}
