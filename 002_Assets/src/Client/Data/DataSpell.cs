namespace Game
{
    public class DataSpell : Utility.Export.IDynamicData
    {
        #region IDynamicData

        public void Deserialize(Utility.Export.IDynamicPacket packet)
        {
            SpellId = packet.ReadInt32();
            Name = packet.ReadString();
            Desc = packet.ReadString();
            TriggerConditionId = packet.ReadInt32();
            ConditionCount = packet.ReadInt32();
            EffectId = packet.ReadInt32();
            Mode = packet.ReadInt32();
        }

        public void CorrectString(StringFileReader reader)
        {

        }

        #endregion

        #region 属性
        public int SpellId { get; private set; }
        public string Name { get; private set; }
        public string Desc { get; private set; }
        public int TriggerConditionId { get; private set; }
        public int ConditionCount { get; private set; }
        public int EffectId { get; private set; }
        public int Mode { get; private set; }
        #endregion
    }
}
