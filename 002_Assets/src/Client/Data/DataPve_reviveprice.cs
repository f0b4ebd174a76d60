namespace Game
{
    public class DataPve_reviveprice : Utility.Export.IDynamicData
    {
        #region IDynamicData

        public void Deserialize(Utility.Export.IDynamicPacket packet)
        {
            ID = packet.ReadInt32();
            ReviveCost = packet.ReadString();
        }

        public void CorrectString(StringFileReader reader)
        {

        }

        #endregion

        #region 属性
        public int ID { get; private set; }
        public string ReviveCost { get; private set; }
        #endregion
    }
}
