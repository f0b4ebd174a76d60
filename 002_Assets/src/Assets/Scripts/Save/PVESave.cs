using System.Collections.Generic;

// The adventure part of the local save: stage records, counters for the achievements, and the avatars unlocked.
public class PVESave
{
    public int currentStageIndex;
    public int recordedStageIndex;
    public int recordTriesInOneStage;

    public int jumpsCount;
    public int passCheckPointsCount;
    public int passSpinesCount;
    public int passMovingPlatsCount;
    public int completedEasyChallengesCount;
    public int completedNormalChallengesCount;
    public int completedHardChallengesCount;
    public int coinsSpended;
    public int gemsSpended;
    public int openChestCount;
    public int deathBySpineCount;
    public int deathByStrikeCount;
    public int reviveInPVECount;

    public List<int> avatars = new List<int>();
    public List<int> avatarsNewUnlocked = new List<int>();
    public bool avatarAlert;

    public void UpdateRecordedStage()
    {
        if (currentStageIndex <= recordedStageIndex)
        {
            return;
        }
        recordedStageIndex = currentStageIndex;
        AchievementsDataManager.singleton.CheckAchievements((int)GameCondition.stageClear, recordedStageIndex);
    }

    // An avatar bought is known at once; one won is new until looked at.
    public void UnlockAvatar(int avatarId, bool fromPurchase)
    {
        if (!avatars.Contains(avatarId))
        {
            avatars.Add(avatarId);
        }
        if (!fromPurchase && !avatarsNewUnlocked.Contains(avatarId))
        {
            avatarsNewUnlocked.Add(avatarId);
        }
        avatarAlert = avatarsNewUnlocked.Count > 0;
    }

    public void CheckAvatar(int avatarId)
    {
        avatarsNewUnlocked.Remove(avatarId);
        avatarAlert = avatarsNewUnlocked.Count > 0;
    }

    public void ResetAvatars()
    {
        avatars.Clear();
        avatarsNewUnlocked.Clear();
        avatarAlert = false;
    }

    public void OnSaveInitialiazed()
    {
        avatarAlert = avatarsNewUnlocked.Count > 0;
    }
}
