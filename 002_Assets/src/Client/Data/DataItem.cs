namespace Game
{
    public class DataItem : Utility.Export.IDynamicData
    {
        #region IDynamicData

        public void Deserialize(Utility.Export.IDynamicPacket packet)
        {
            ItemId = packet.ReadInt32();
            ItemType = packet.ReadInt32();
            Name = packet.ReadString();
            Desc = packet.ReadString();
            Icon = packet.ReadString();
            Model = packet.ReadString();
            Value = packet.ReadInt32();
        }

        public void CorrectString(StringFileReader reader)
        {

        }

        #endregion

        #region 属性
        public int ItemId { get; private set; }
        public int ItemType { get; private set; }
        public string Name { get; private set; }
        public string Desc { get; private set; }
        public string Icon { get; private set; }
        public string Model { get; private set; }
        public int Value { get; private set; }
        #endregion
    }
}
