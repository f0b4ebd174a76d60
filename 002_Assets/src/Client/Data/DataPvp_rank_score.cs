namespace Game
{
    public class DataPvp_rank_score : Utility.Export.IDynamicData
    {
        #region IDynamicData

        public void Deserialize(Utility.Export.IDynamicPacket packet)
        {
            Rank = packet.ReadInt32();
            Score = packet.ReadInt32();
        }

        public void CorrectString(StringFileReader reader)
        {

        }

        #endregion

        #region 属性
        public int Rank { get; private set; }
        public int Score { get; private set; }
        #endregion
    }
}
