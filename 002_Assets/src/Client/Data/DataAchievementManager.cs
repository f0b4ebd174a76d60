using System.Collections.Generic;

namespace Game
{
    public class DataAchievementManager : DataTableManager<DataAchievementManager, DataAchievement>
    {
        public DataAchievement GetDataById(int id)
        {
            return DataList.Find(data => data.Id == id);
        }

        public List<DataAchievement> GetDataListByGameCondition(int gameCondition)
        {
            return DataList.FindAll(data => data.GameCondition == gameCondition);
        }
    }
}
