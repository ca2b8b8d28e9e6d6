/*
 * An exception type deriving from SystemException whose three constructors only pass their
 * arguments to the base constructors.
 */
using System;

namespace Core
{
	public class GameException : SystemException
	{
		public GameException(string message) : base(message)
		{
		}

		public GameException(string message, Exception innerException) : base(message, innerException)
		{
		}

		public GameException()
		{
		}
	}
}
