using System.Collections.Generic;

// The achievements part of the local save: the achievements reached whose reward is not yet taken (shown as alerts).
public class AchievementsSave
{
    public List<int> achievementsInAlert = new List<int>();

    public bool hasAchievementsInAlert
    {
        get
        {
            return achievementsInAlert.Count > 0;
        }
    }

    public bool IsAchievementInAlert(int id)
    {
        return achievementsInAlert.Contains(id);
    }

    public void ReachAchievement(int id)
    {
        if (!achievementsInAlert.Contains(id))
        {
            achievementsInAlert.Add(id);
        }
    }

    public void RemoveAlert(int id)
    {
        achievementsInAlert.Remove(id);
    }

    // Asks the server for the reward of an achievement (type 1; type 2 is a points reward).
    public void SendReceieveReward(int id)
    {
        Common.Singleton<GameNetManager>.singleton.SendReceieveAchievementReward(1u, (uint)id);
    }
}
