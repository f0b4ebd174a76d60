// Stand-in for SmartLocalization: the description of one language the game ships texts for.
namespace SmartLocalization
{
    public class SmartCultureInfo
    {
        public string languageCode;
        public string englishName;
        public string nativeName;
        public bool isRightToLeft;

        public SmartCultureInfo(string languageCode, string englishName, string nativeName, bool isRightToLeft)
        {
            this.languageCode = languageCode;
            this.englishName = englishName;
            this.nativeName = nativeName;
            this.isRightToLeft = isRightToLeft;
        }

        public override string ToString() { return languageCode + " (" + englishName + ")"; }
    }
}
