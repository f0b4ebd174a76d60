namespace Game
{
    public class DataPve_result : Utility.Export.IDynamicData
    {
        #region IDynamicData

        public void Deserialize(Utility.Export.IDynamicPacket packet)
        {
            GroupId = packet.ReadInt32();
            StringKey = packet.ReadString();
        }

        public void CorrectString(StringFileReader reader)
        {

        }

        #endregion

        #region 属性
        public int GroupId { get; private set; }
        public string StringKey { get; private set; }
        #endregion
    }
}
