namespace Game
{
    public class DataCurrencySignManager : DataTableManager<DataCurrencySignManager, DataCurrencySign>
    {
    }
}
