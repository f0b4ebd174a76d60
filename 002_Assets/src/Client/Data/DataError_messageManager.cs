namespace Game
{
    public class DataError_messageManager : DataTableManager<DataError_messageManager, DataError_message>
    {
    }
}
