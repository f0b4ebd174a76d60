/*
 * Declares item types and quality tiers; neither has a 0 member, and eCharacterDebris (16) is
 * declared after 21.
 */
namespace Client.GameMain
{
	public enum EItemType
	{
		eCoin = 1,
		eDiamond = 2,
		eMoney = 3,
		eCharacter = 11,
		eHeadAccessory = 12,
		eFaceAccessory = 13,
		eHandAccessory = 14,
		eTreasureBox = 15,
		eHeadIcon = 20,
		eNationalFlag = 21,
		eCharacterDebris = 16,
	}

	public enum EQuality
	{
		eCommon = 1,
		eRare = 2,
		eLegendary = 3,
	}
}
