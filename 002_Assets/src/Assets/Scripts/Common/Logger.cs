using System;
using UnityEngine;

// The game's plain log; lines go to standard error.
public static class Logger
{
	public static void Log(object message)
	{
		Console.Error.WriteLine(message);
	}

	public static void Log(object message, Color color)
	{
		Console.Error.WriteLine(message);
	}

	public static void LogWarning(object message)
	{
		Console.Error.WriteLine("Warning: " + message);
	}

	public static void LogError(object message)
	{
		Console.Error.WriteLine("Error: " + message);
	}

	public static void LogException(Exception exception)
	{
		Console.Error.WriteLine("Exception: " + exception);
	}
}
