namespace Game
{
    public class DataEffectManager : DataTableManager<DataEffectManager, DataEffect>
    {
    }
}
