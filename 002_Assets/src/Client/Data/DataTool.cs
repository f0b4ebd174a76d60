namespace Game
{
    public class DataTool : Utility.Export.IDynamicData
    {
        #region IDynamicData

        public void Deserialize(Utility.Export.IDynamicPacket packet)
        {
            ItemId = packet.ReadInt32();
            EffectType = packet.ReadInt32();
        }

        public void CorrectString(StringFileReader reader)
        {

        }

        #endregion

        #region 属性
        public int ItemId { get; private set; }
        public int EffectType { get; private set; }
        #endregion
    }
}
