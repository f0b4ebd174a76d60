namespace Game
{
    public class DataMapManager : DataTableManager<DataMapManager, DataMap>
    {
        public DataMap GetDataByMapId(int mapId)
        {
            return DataList.Find(data => data.MapId == mapId);
        }
    }
}
