namespace Game
{
    public class DataAchievement_reward : Utility.Export.IDynamicData
    {
        #region IDynamicData

        public void Deserialize(Utility.Export.IDynamicPacket packet)
        {
            AchievementPoint = packet.ReadInt32();
            Rewards = packet.ReadString();
        }

        public void CorrectString(StringFileReader reader)
        {

        }

        #endregion

        #region 属性
        public int AchievementPoint { get; private set; }
        public string Rewards { get; private set; }
        #endregion
    }
}
