namespace ALLETOR
{
	// Whether the debug tools (unlock buttons, debug panel) show; off in this build.
	public static class DebugMode
	{
		public static bool IsDebug
		{
			get { return false; }
		}
	}
}
