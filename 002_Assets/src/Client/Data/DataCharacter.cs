namespace Game
{
    public class DataCharacter : Utility.Export.IDynamicData
    {
        #region IDynamicData

        public void Deserialize(Utility.Export.IDynamicPacket packet)
        {
            CharacterId = packet.ReadInt32();
            RoleId = packet.ReadInt32();
            Name = packet.ReadString();
            Icon = packet.ReadString();
            Quality = packet.ReadInt32();
            OrderID = packet.ReadInt32();
            SpellId = packet.ReadInt32();
            Source = packet.ReadInt32();
            CostValue = packet.ReadInt32();
        }

        public void CorrectString(StringFileReader reader)
        {

        }

        #endregion

        #region 属性
        public int CharacterId { get; private set; }
        public int RoleId { get; private set; }
        public string Name { get; private set; }
        public string Icon { get; private set; }
        public int Quality { get; private set; }
        public int OrderID { get; private set; }
        public int SpellId { get; private set; }
        public int Source { get; private set; }
        public int CostValue { get; private set; }
        #endregion
    }
}
