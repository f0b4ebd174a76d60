namespace Game
{
    public class DataToolManager : DataTableManager<DataToolManager, DataTool>
    {
        public DataTool GetDataByEffectType(int effectType)
        {
            return DataList.Find(data => data.EffectType == effectType);
        }
    }
}
