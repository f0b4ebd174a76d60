using System.Collections.Generic;

namespace Game
{
    public class DataTutorialManager : DataTableManager<DataTutorialManager, DataTutorial>
    {
        public List<DataTutorial> GetDataListByMainStep(int mainStep)
        {
            return DataList.FindAll(data => data.MainStep == mainStep);
        }
    }
}
