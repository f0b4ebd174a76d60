namespace Game
{
    public class DataAchievement_rewardManager : DataTableManager<DataAchievement_rewardManager, DataAchievement_reward>
    {
    }
}
