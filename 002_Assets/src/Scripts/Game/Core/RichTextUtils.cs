using UnityEngine;

public static class RichTextUtils
{
	// Wraps text in a rich-text colour tag.
	public static string ColorizeString(string text, Color color)
	{
		Color32 c = color;
		return string.Format("<color=#{0:X2}{1:X2}{2:X2}{3:X2}>{4}</color>", c.r, c.g, c.b, c.a, text);
	}
}
