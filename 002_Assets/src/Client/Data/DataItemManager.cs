namespace Game
{
    public class DataItemManager : DataTableManager<DataItemManager, DataItem>
    {
        public DataItem GetDataByItemId(int itemId)
        {
            return DataList.Find(data => data.ItemId == itemId);
        }

        public DataItem GetDataByItemType(int itemType)
        {
            return DataList.Find(data => data.ItemType == itemType);
        }
    }
}
