namespace Game
{
    public class DataPvp_rank_scoreManager : DataTableManager<DataPvp_rank_scoreManager, DataPvp_rank_score>
    {
        public DataPvp_rank_score GetDataByRank(int rank)
        {
            return DataList.Find(data => data.Rank == rank);
        }
    }
}
