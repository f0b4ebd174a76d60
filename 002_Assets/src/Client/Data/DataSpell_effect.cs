namespace Game
{
    public class DataSpell_effect : Utility.Export.IDynamicData
    {
        #region IDynamicData

        public void Deserialize(Utility.Export.IDynamicPacket packet)
        {
            EffectId = packet.ReadInt32();
            EffectType = packet.ReadInt32();
            EffectValue = packet.ReadInt32();
            EffectName = packet.ReadString();
            IconName = packet.ReadString();
        }

        public void CorrectString(StringFileReader reader)
        {

        }

        #endregion

        #region 属性
        public int EffectId { get; private set; }
        public int EffectType { get; private set; }
        public int EffectValue { get; private set; }
        public string EffectName { get; private set; }
        public string IconName { get; private set; }
        #endregion
    }
}
