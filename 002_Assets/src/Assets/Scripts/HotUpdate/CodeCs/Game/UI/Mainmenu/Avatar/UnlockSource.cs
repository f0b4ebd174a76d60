/// <summary>
/// How an avatar is unlocked (the Source column of the avatar table; 0 is the avatar every player has).
/// </summary>
public enum UnlockSource
{
    UnlockSourcePurchase = 1,
    UnlockSourceChest = 2,
    UnlockSourceMission = 3,
}
