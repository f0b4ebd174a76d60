namespace Game
{
    public class DataSpellManager : DataTableManager<DataSpellManager, DataSpell>
    {
        public DataSpell GetDataBySpellId(int spellId)
        {
            return DataList.Find(data => data.SpellId == spellId);
        }
    }
}
