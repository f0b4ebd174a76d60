using System.Text;

public static class StringBuilderExtensions
{
	public static string GcAllocFreeToString(this StringBuilder sb)
	{
		// Returns the builder's own internal string via reflection. On a runtime without a "_str"
		// field, GetField returns null and GetValue throws.
		return (string)sb.GetType().GetField("_str", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(sb);
	}

	public static void Clear(this StringBuilder sb)
	{
		//set the length to zero.. 
		sb.Length = 0;
		//now it's filled out with /0's.  so add chars 
		for (int i = 0; i < sb.Capacity; i++)
		{
			// Fills the whole capacity with '\0' so the buffer holds no old characters before the
			// length is reset.
			sb.Append('\0');
		}
		//set the length back to zero again! 
		sb.Length = 0;
	}
}
