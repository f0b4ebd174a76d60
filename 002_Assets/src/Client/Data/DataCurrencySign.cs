namespace Game
{
    public class DataCurrencySign : Utility.Export.IDynamicData
    {
        #region IDynamicData

        public void Deserialize(Utility.Export.IDynamicPacket packet)
        {
            Id = packet.ReadInt32();
        }

        public void CorrectString(StringFileReader reader)
        {

        }

        #endregion

        #region 属性
        public int Id { get; private set; }
        #endregion
    }
}
