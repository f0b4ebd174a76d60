namespace Game
{
    public class DataBox : Utility.Export.IDynamicData
    {
        #region IDynamicData

        public void Deserialize(Utility.Export.IDynamicPacket packet)
        {
            BoxId = packet.ReadInt32();
            Cd = packet.ReadInt32();
        }

        public void CorrectString(StringFileReader reader)
        {

        }

        #endregion

        #region 属性
        public int BoxId { get; private set; }
        public int Cd { get; private set; }
        #endregion
    }
}
