namespace Common
{
	public static class NumberToOrdinal
	{
		// "1st", "2nd", "3rd", "4th", "11th", "21st"... in English; other languages show the number.
		public static string ToOrdinal(int number, string languageCode)
		{
			if (languageCode != "en")
			{
				return number.ToString();
			}
			int lastTwo = number % 100;
			if (lastTwo >= 11 && lastTwo <= 13)
			{
				return number + "th";
			}
			switch (number % 10)
			{
				case 1: return number + "st";
				case 2: return number + "nd";
				case 3: return number + "rd";
				default: return number + "th";
			}
		}
	}
}
