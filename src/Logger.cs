using System;

/// <summary>
/// Log levels.
/// </summary>
public enum LogLevel
{
	error
}

/// <summary>
/// Writes log lines of one level.
/// </summary>
public class Logger
{
	private readonly LogLevel myLevel;

	public Logger(LogLevel level)
	{
		myLevel = level;
	}

	public void log(string color, string message)
	{
		Console.Error.WriteLine("[" + myLevel + "] " + message);
	}
}
