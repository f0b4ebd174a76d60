using System.Collections.Generic;

namespace Game
{
    public class DataEquipmentManager : DataTableManager<DataEquipmentManager, DataEquipment>
    {
        public DataEquipment GetDataByEquipmentId(int equipmentId)
        {
            return DataList.Find(data => data.EquipmentId == equipmentId);
        }

        public List<DataEquipment> GetDataListByCpEquipmentId(int cpEquipmentId)
        {
            return DataList.FindAll(data => data.CpEquipmentId == cpEquipmentId);
        }

        public List<DataEquipment> GetDataListByPosition(int position)
        {
            return DataList.FindAll(data => data.Position == position);
        }
    }
}
