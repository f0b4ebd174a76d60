namespace Game
{
    public class DataPvp_rank : Utility.Export.IDynamicData
    {
        #region IDynamicData

        public void Deserialize(Utility.Export.IDynamicPacket packet)
        {
            RankId = packet.ReadInt32();
            Name = packet.ReadString();
            Icon = packet.ReadString();
            RankLevel = packet.ReadInt32();
            StarIndex = packet.ReadInt32();
            StarCount = packet.ReadInt32();
            Score = packet.ReadInt32();
        }

        public void CorrectString(StringFileReader reader)
        {

        }

        #endregion

        #region 属性
        public int RankId { get; private set; }
        public string Name { get; private set; }
        public string Icon { get; private set; }
        public int RankLevel { get; private set; }
        public int StarIndex { get; private set; }
        public int StarCount { get; private set; }
        public int Score { get; private set; }
        #endregion
    }
}
