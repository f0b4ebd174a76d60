namespace Game
{
    public class DataSpell_effectManager : DataTableManager<DataSpell_effectManager, DataSpell_effect>
    {
        public DataSpell_effect GetDataByEffectId(int effectId)
        {
            return DataList.Find(data => data.EffectId == effectId);
        }

        public DataSpell_effect GetDataByEffectType(int effectType)
        {
            return DataList.Find(data => data.EffectType == effectType);
        }
    }
}
