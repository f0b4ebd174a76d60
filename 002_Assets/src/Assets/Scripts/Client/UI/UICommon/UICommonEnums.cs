/*
 * Declares canvas layers and dialog types; eDlgType_AllState is 16777215, or 2^24 − 1, so its bits
 * cover every listed dialog bit.
 */
namespace Client.UI.UICommon
{
	public enum ECanvasLayer
	{
		eNormal = 0,
		eTop = 1,
	}

	internal enum EnumDlgType
	{
		eDlgType_Init = 2,
		eDlgType_Loading = 4,
		eDlgType_GameMain = 8,
		eDlgType_GameFight = 16,
		eDlgType_GameOver = 32,
		eDlgType_AllState = 16777215,
	}
}
