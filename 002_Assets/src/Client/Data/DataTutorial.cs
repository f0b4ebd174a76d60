namespace Game
{
    public class DataTutorial : Utility.Export.IDynamicData
    {
        #region IDynamicData

        public void Deserialize(Utility.Export.IDynamicPacket packet)
        {
            MainStep = packet.ReadInt32();
            StepIndex = packet.ReadInt32();
            Mask = packet.ReadString();
            TapToNext = packet.ReadInt32() != 0;
            ClickNotHide = packet.ReadInt32() != 0;
            SpecificEffect = packet.ReadInt32() != 0;
            TapContinue = packet.ReadString();
            ShowHand = packet.ReadInt32() != 0;
            HandPos = packet.ReadString();
            HeadPos = packet.ReadString();
            PointerInfo = packet.ReadString();
            Tips = packet.ReadString();
        }

        public void CorrectString(StringFileReader reader)
        {

        }

        #endregion

        #region 属性
        public int MainStep { get; private set; }
        public int StepIndex { get; private set; }
        public string Mask { get; private set; }
        public bool TapToNext { get; private set; }
        public bool ClickNotHide { get; private set; }
        public bool SpecificEffect { get; private set; }
        public string TapContinue { get; private set; }
        public bool ShowHand { get; private set; }
        public string HandPos { get; private set; }
        public string HeadPos { get; private set; }
        public string PointerInfo { get; private set; }
        public string Tips { get; private set; }
        #endregion
    }
}
