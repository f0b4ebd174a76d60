using System.Collections.Generic;

namespace Game
{
    public class DataPve_resultManager : DataTableManager<DataPve_resultManager, DataPve_result>
    {
        public List<DataPve_result> GetDataListByGroupId(int groupId)
        {
            return DataList.FindAll(data => data.GroupId == groupId);
        }
    }
}
