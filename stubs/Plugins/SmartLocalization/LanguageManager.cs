// Stand-in for SmartLocalization's LanguageManager: reads Resources/Localization (Language.resx root, Language.<code>.resx, SmartCultureInfoCollection).
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using UnityEngine;

namespace SmartLocalization
{
    public delegate void ChangeLanguageEventHandler(LanguageManager thisLanguageManager);

    public class LanguageManager : MonoBehaviour
    {
        const string Folder = "Localization/";
        const string RootFile = "Language";

        static LanguageManager instance;

        readonly Dictionary<string, string> languageDatabase = new Dictionary<string, string>();
        List<SmartCultureInfo> supportedLanguages;
        SmartCultureInfo rootCulture;

        public event ChangeLanguageEventHandler OnChangeLanguage;

        public SmartCultureInfo CurrentlyLoadedCulture { get; private set; }

        public static bool HasInstance { get { return instance != null; } }

        public static LanguageManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new GameObject("LanguageManager").AddComponent<LanguageManager>();
                    instance.Init();
                }
                return instance;
            }
        }

        void Awake()
        {
            if (instance == null) instance = this;
            Init();
        }

        void OnDestroy()
        {
            if (instance == this) instance = null;
        }

        void Init()
        {
            if (supportedLanguages != null) return;
            // The collection names every culture; the root culture is the first one, the others are supported where a file ships.
            var cultures = new List<SmartCultureInfo>();
            TextAsset collection = Resources.Load<TextAsset>(Folder + "SmartCultureInfoCollection");
            if (collection != null)
                foreach (XElement c in XDocument.Parse(collection.text).Root.Elements("culture"))
                    cultures.Add(new SmartCultureInfo((string)c.Attribute("languageCode"), (string)c.Attribute("englishName"),
                        (string)c.Attribute("nativeName"), (bool?)c.Attribute("isRightToLeft") ?? false));
            rootCulture = cultures.FirstOrDefault() ?? new SmartCultureInfo("en", "English", "English", false);
            supportedLanguages = cultures.Where(c => c == rootCulture || Resources.Load<TextAsset>(Folder + RootFile + "." + c.languageCode) != null).ToList();
            if (supportedLanguages.Count == 0) supportedLanguages.Add(rootCulture);
            Load(rootCulture);
        }

        /// <summary>The text for key in the loaded language, or null (with an error logged) where no language file has it.</summary>
        public string GetTextValue(string key)
        {
            string value;
            if (key != null && languageDatabase.TryGetValue(key, out value)) return value;
            Debug.LogError("LanguageManager: no text with the key " + key + " in " + CurrentlyLoadedCulture.languageCode);
            return null;
        }

        public List<SmartCultureInfo> GetSupportedLanguages() { return new List<SmartCultureInfo>(supportedLanguages); }

        public SmartCultureInfo GetCultureInfo(string languageCode)
        {
            return supportedLanguages.FirstOrDefault(c => c.languageCode == languageCode);
        }

        public bool IsCultureSupported(string languageCode) { return GetCultureInfo(languageCode) != null; }

        public void ChangeLanguage(SmartCultureInfo cultureInfo)
        {
            if (cultureInfo == null)
            {
                Debug.LogError("LanguageManager: cannot change to a null culture");
                return;
            }
            ChangeLanguage(cultureInfo.languageCode);
        }

        public void ChangeLanguage(string languageCode)
        {
            SmartCultureInfo culture = GetCultureInfo(languageCode);
            if (culture == null)
            {
                Debug.LogError("LanguageManager: the language " + languageCode + " is not supported");
                return;
            }
            Load(culture);
            if (OnChangeLanguage != null) OnChangeLanguage(this);
        }

        /// <summary>The root texts, overlaid by those of the culture's own file.</summary>
        void Load(SmartCultureInfo culture)
        {
            languageDatabase.Clear();
            Read(RootFile);
            if (culture != rootCulture) Read(RootFile + "." + culture.languageCode);
            CurrentlyLoadedCulture = culture;
        }

        void Read(string file)
        {
            TextAsset asset = Resources.Load<TextAsset>(Folder + file);
            if (asset == null)
            {
                Debug.LogError("LanguageManager: missing language file " + Folder + file);
                return;
            }
            foreach (XElement data in XDocument.Parse(asset.text).Root.Elements("data"))
                languageDatabase[(string)data.Attribute("name")] = (string)data.Element("value") ?? "";
        }
    }
}
