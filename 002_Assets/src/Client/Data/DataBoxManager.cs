namespace Game
{
    public class DataBoxManager : DataTableManager<DataBoxManager, DataBox>
    {
        public DataBox GetDataByBoxId(int boxId)
        {
            return DataList.Find(data => data.BoxId == boxId);
        }
    }
}
