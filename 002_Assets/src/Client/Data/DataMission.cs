namespace Game
{
    public class DataMission : Utility.Export.IDynamicData
    {
        #region IDynamicData

        public void Deserialize(Utility.Export.IDynamicPacket packet)
        {
            Id = packet.ReadInt32();
            Index = packet.ReadInt32();
            Mode = packet.ReadInt32();
            GameCondition = packet.ReadInt32();
            ConditionCount = packet.ReadInt32();
            AddUp = packet.ReadInt32();
            Rewards = packet.ReadString();
            DescriptionKey = packet.ReadString();
        }

        public void CorrectString(StringFileReader reader)
        {

        }

        #endregion

        #region 属性
        public int Id { get; private set; }
        public int Index { get; private set; }
        public int Mode { get; private set; }
        public int GameCondition { get; private set; }
        public int ConditionCount { get; private set; }
        public int AddUp { get; private set; }
        public string Rewards { get; private set; }
        public string DescriptionKey { get; private set; }
        #endregion
    }
}
