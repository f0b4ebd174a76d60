namespace Game
{
    public class DataMap : Utility.Export.IDynamicData
    {
        #region IDynamicData

        public void Deserialize(Utility.Export.IDynamicPacket packet)
        {
            MapId = packet.ReadInt32();
            LevelPack = packet.ReadInt32();
            LevelIndex = packet.ReadInt32();
            Difficulty = packet.ReadInt32();
            MapName = packet.ReadString();
        }

        public void CorrectString(StringFileReader reader)
        {

        }

        #endregion

        #region 属性
        public int MapId { get; private set; }
        public int LevelPack { get; private set; }
        public int LevelIndex { get; private set; }
        public int Difficulty { get; private set; }
        public string MapName { get; private set; }
        #endregion
    }
}
