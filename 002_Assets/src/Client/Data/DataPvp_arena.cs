namespace Game
{
    public class DataPvp_arena : Utility.Export.IDynamicData
    {
        #region IDynamicData

        public void Deserialize(Utility.Export.IDynamicPacket packet)
        {
            ArenaId = packet.ReadInt32();
            CostType = packet.ReadInt32();
            CostValue = packet.ReadInt32();
            Rewards = packet.ReadInt32();
            ReliveCost = packet.ReadString();
            UnlockLevel = packet.ReadInt32();
        }

        public void CorrectString(StringFileReader reader)
        {

        }

        #endregion

        #region 属性
        public int ArenaId { get; private set; }
        public int CostType { get; private set; }
        public int CostValue { get; private set; }
        public int Rewards { get; private set; }
        public string ReliveCost { get; private set; }
        public int UnlockLevel { get; private set; }
        #endregion
    }
}
