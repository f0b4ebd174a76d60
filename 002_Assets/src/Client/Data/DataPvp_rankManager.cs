using System.Collections.Generic;

namespace Game
{
    public class DataPvp_rankManager : DataTableManager<DataPvp_rankManager, DataPvp_rank>
    {
        public DataPvp_rank GetDataByRankId(int rankId)
        {
            return DataList.Find(data => data.RankId == rankId);
        }

        public List<DataPvp_rank> GetDataListByStarIndex(int starIndex)
        {
            return DataList.FindAll(data => data.StarIndex == starIndex);
        }
    }
}
