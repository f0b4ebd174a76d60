using System.Collections.Generic;

namespace Game
{
    public class DataShopManager : DataTableManager<DataShopManager, DataShop>
    {
        public List<DataShop> GetDataListByShopId(int shopId)
        {
            return DataList.FindAll(data => data.ShopId == shopId);
        }

        public DataShop GetDataByItemId(int itemId)
        {
            return DataList.Find(data => data.ItemId == itemId);
        }

        public DataShop GetDataByPurchaseID(string purchaseID)
        {
            return DataList.Find(data => data.PurchaseID == purchaseID);
        }
    }
}
