using System;

/// <summary>
/// Log levels.
/// </summary>
public enum l
{
	error
}

/// <summary>
/// Writes log lines of one level.
/// </summary>
public class Logger
{
	private readonly l myLevel;

	public Logger(l level)
	{
		myLevel = level;
	}

	public void A(string color, string message)
	{
		Console.Error.WriteLine("[" + myLevel + "] " + message);
	}
}
