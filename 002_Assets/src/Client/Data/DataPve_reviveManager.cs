namespace Game
{
    public class DataPve_reviveManager : DataTableManager<DataPve_reviveManager, DataPve_revive>
    {
    }
}
