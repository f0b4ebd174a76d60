using System.Collections.Generic;
using UnityEngine;

// The font of each language (Resources/Fonts/<language code>), loaded once.
public class FontManager : Singleton<FontManager>
{
	private const string fontsFolder = "Fonts/";

	private readonly Dictionary<string, Font> fonts = new Dictionary<string, Font>();

	public Font GetFont(string languageCode)
	{
		Font font;
		if (!fonts.TryGetValue(languageCode, out font))
		{
			font = Resources.Load<Font>(fontsFolder + languageCode);
			fonts[languageCode] = font;
		}
		return font;
	}
}
