namespace Game
{
    public class DataAvatar : Utility.Export.IDynamicData
    {
        #region IDynamicData

        public void Deserialize(Utility.Export.IDynamicPacket packet)
        {
            AvatarId = packet.ReadInt32();
            IconPath = packet.ReadString();
            Source = packet.ReadInt32();
            MissionId = packet.ReadInt32();
            CostType = packet.ReadInt32();
            CostValue = packet.ReadInt32();
        }

        public void CorrectString(StringFileReader reader)
        {

        }

        #endregion

        #region 属性
        public int AvatarId { get; private set; }
        public string IconPath { get; private set; }
        public int Source { get; private set; }
        public int MissionId { get; private set; }
        public int CostType { get; private set; }
        public int CostValue { get; private set; }
        #endregion
    }
}
