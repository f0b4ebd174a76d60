namespace Game
{
    public class DataPvp_arenaManager : DataTableManager<DataPvp_arenaManager, DataPvp_arena>
    {
        public DataPvp_arena GetDataByArenaId(int arenaId)
        {
            return DataList.Find(data => data.ArenaId == arenaId);
        }
    }
}
