namespace Game
{
    public class DataMissionManager : DataTableManager<DataMissionManager, DataMission>
    {
        public DataMission GetDataById(int id)
        {
            return DataList.Find(data => data.Id == id);
        }
    }
}
