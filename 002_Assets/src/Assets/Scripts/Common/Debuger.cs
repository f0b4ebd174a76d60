using System;

// The game's debug log: each line is tagged with its LOGID and goes to standard error.
public class Debuger
{
	public static void Log(object logId, object message, params object[] args)
	{
		Write(logId, message, args);
	}

	public static void LogError(object logId, object message, params object[] args)
	{
		Write(logId, "Error: " + message, args);
	}

	static void Write(object logId, object message, object[] args)
	{
		string text = Convert.ToString(message);
		if (args != null && args.Length > 0)
		{
			text = string.Format(text, args);
		}
		Console.Error.WriteLine("[" + logId + "] " + text);
	}
}

namespace Common
{
	public class Debuger : global::Debuger
	{
	}
}
