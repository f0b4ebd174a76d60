/*
 * Holds one shop entry and moves it to and from a dynamic packet. Serialize and Deserialize handle
 * the same ten fields in the same order, so any change to one must be mirrored in the other.
 */
namespace Game
{
    public class DataShop : Utility.Export.IDynamicData
    {
        public DataShop()
        {
        }

        #region IDynamicData

        /// <summary>
        /// Writes two ints, two strings, four ints, a float, then a string; reordering these breaks
        /// reading on the other side.
        /// </summary>
        public void Serialize(Utility.Export.IDynamicPacket packet)
        {
            packet.Write(ShopId);
            packet.Write(ItemIndex);
            packet.Write(ItemName);
            packet.Write(ItemIcon);
            packet.Write(ItemId);
            packet.Write(ItemCount);
            packet.Write(CostType);
            packet.Write(CostValue);
            packet.Write(ExtraCount);
            packet.Write(PurchaseID);
        }

        /// <summary>
        /// A type or position that differs from Serialize shifts every later read.
        /// </summary>
        public void Deserialize(Utility.Export.IDynamicPacket packet)
        {
            ShopId = packet.ReadInt32();
            ItemIndex = packet.ReadInt32();
            ItemName = packet.ReadString();
            ItemIcon = packet.ReadString();
            ItemId = packet.ReadInt32();
            ItemCount = packet.ReadInt32();
            CostType = packet.ReadInt32();
            CostValue = packet.ReadInt32();
            ExtraCount = packet.ReadFloat();
            PurchaseID = packet.ReadString();
        }

        /// <summary>
        /// Empty: no string field is adjusted from the reader.
        /// </summary>
        public void CorrectString(StringFileReader reader)
        {

        }

        #endregion

        #region 属性
        /// <summary>
        /// Setters are private, so values change only through Deserialize.
        /// </summary>
        public int ShopId { get; private set; }
        public int ItemIndex { get; private set; }

        public string ItemName { get; private set; }
        public string ItemIcon { get; private set; }
        public int ItemId { get; private set; }
        public int ItemCount { get; private set; }
        public int CostType { get; private set; }
        public int CostValue { get; private set; }
        public float ExtraCount { get; private set; }
        public string PurchaseID { get; private set; }
        #endregion

    }


}
