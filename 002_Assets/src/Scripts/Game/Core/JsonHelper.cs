using System.Text;

namespace ALLETOR
{
	public static class JsonHelper
	{
		// Indents compact JSON, one member or element a line.
		public static string FormatJson(string json)
		{
			var sb = new StringBuilder();
			int indent = 0;
			bool inString = false;
			for (int i = 0; i < json.Length; i++)
			{
				char c = json[i];
				if (inString)
				{
					sb.Append(c);
					if (c == '\\' && i + 1 < json.Length)
					{
						sb.Append(json[++i]);
					}
					else if (c == '"')
					{
						inString = false;
					}
					continue;
				}
				switch (c)
				{
					case '"':
						inString = true;
						sb.Append(c);
						break;
					case '{':
					case '[':
						sb.Append(c).Append('\n').Append(' ', ++indent * 4);
						break;
					case '}':
					case ']':
						sb.Append('\n').Append(' ', --indent * 4).Append(c);
						break;
					case ',':
						sb.Append(c).Append('\n').Append(' ', indent * 4);
						break;
					case ':':
						sb.Append(": ");
						break;
					default:
						if (!char.IsWhiteSpace(c))
						{
							sb.Append(c);
						}
						break;
				}
			}
			return sb.ToString();
		}
	}
}
