namespace Game
{
    public class DataString : Utility.Export.IDynamicData
    {
        public DataString()
        {
        }

        /// <summary>A row of csv.string; a language left empty there shows the English text.</summary>
        public DataString(string[] line)
        {
            StringId = line[0];
            En = Cell(line, 1, string.Empty);
            Zh_CHS = Cell(line, 2, En);
            Zh_TW = Cell(line, 3, En);
            Ja = Cell(line, 4, En);
            Ko = Cell(line, 5, En);
            Pt = Cell(line, 6, En);
            It = Cell(line, 7, En);
            Hu = Cell(line, 8, En);
            Fr = Cell(line, 9, En);
            Es = Cell(line, 10, En);
            De = Cell(line, 11, En);
            Ru = Cell(line, 12, En);
        }

        private static string Cell(string[] line, int index, string fallback)
        {
            return index < line.Length && line[index].Length > 0 ? line[index] : fallback;
        }

        #region IDynamicData

        public void Deserialize(Utility.Export.IDynamicPacket packet)
        {
            StringId = packet.ReadString();
            En = packet.ReadString();
            Zh_CHS = packet.ReadString();
            Zh_TW = packet.ReadString();
            Ja = packet.ReadString();
            Ko = packet.ReadString();
            Pt = packet.ReadString();
            It = packet.ReadString();
            Hu = packet.ReadString();
            Fr = packet.ReadString();
            Es = packet.ReadString();
            De = packet.ReadString();
            Ru = packet.ReadString();
        }

        public void CorrectString(StringFileReader reader)
        {

        }

        #endregion

        #region 属性
        public string StringId { get; private set; }
        public string En { get; private set; }
        public string Zh_CHS { get; private set; }
        public string Zh_TW { get; private set; }
        public string Ja { get; private set; }
        public string Ko { get; private set; }
        public string Pt { get; private set; }
        public string It { get; private set; }
        public string Hu { get; private set; }
        public string Fr { get; private set; }
        public string Es { get; private set; }
        public string De { get; private set; }
        public string Ru { get; private set; }
        #endregion
    }
}
