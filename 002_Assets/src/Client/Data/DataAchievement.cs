namespace Game
{
    public class DataAchievement : Utility.Export.IDynamicData
    {
        #region IDynamicData

        public void Deserialize(Utility.Export.IDynamicPacket packet)
        {
            Id = packet.ReadInt32();
            Name = packet.ReadString();
            DescriptionKey = packet.ReadString();
            IconPath = packet.ReadString();
            GameCondition = packet.ReadInt32();
            ConditionCount = packet.ReadInt32();
            AddUp = packet.ReadInt32();
            Point = packet.ReadInt32();
            Rewards = packet.ReadString();
        }

        public void CorrectString(StringFileReader reader)
        {

        }

        #endregion

        #region 属性
        public int Id { get; private set; }
        public string Name { get; private set; }
        public string DescriptionKey { get; private set; }
        public string IconPath { get; private set; }
        public int GameCondition { get; private set; }
        public int ConditionCount { get; private set; }
        public int AddUp { get; private set; }
        public int Point { get; private set; }
        public string Rewards { get; private set; }
        #endregion
    }
}
