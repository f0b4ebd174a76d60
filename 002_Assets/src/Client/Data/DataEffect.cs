namespace Game
{
    public class DataEffect : Utility.Export.IDynamicData
    {
        #region IDynamicData

        public void Deserialize(Utility.Export.IDynamicPacket packet)
        {
            EffectId = packet.ReadInt32();
        }

        public void CorrectString(StringFileReader reader)
        {

        }

        #endregion

        #region 属性
        public int EffectId { get; private set; }
        #endregion
    }
}
