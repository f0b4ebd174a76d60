namespace Game
{
    public class DataEquipment : Utility.Export.IDynamicData
    {
        #region IDynamicData

        public void Deserialize(Utility.Export.IDynamicPacket packet)
        {
            EquipmentId = packet.ReadInt32();
            CpEquipmentId = packet.ReadInt32();
            Position = packet.ReadInt32();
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
        public int EquipmentId { get; private set; }
        public int CpEquipmentId { get; private set; }
        public int Position { get; private set; }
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
