namespace Game
{
    public class DataPve_revivepriceManager : DataTableManager<DataPve_revivepriceManager, DataPve_reviveprice>
    {
        public DataPve_reviveprice GetDataByID(int iD)
        {
            return DataList.Find(data => data.ID == iD);
        }
    }
}
