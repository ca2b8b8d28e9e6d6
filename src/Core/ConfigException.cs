/*
 * An exception type deriving from SystemException whose three constructors only pass their
 * arguments to the base constructors.
 */
using System;

namespace Core
{
	public class ConfigException : SystemException
	{
		public ConfigException(string message) : base(message)
		{
		}

		public ConfigException(string message, Exception innerException) : base(message, innerException)
		{
		}

		public ConfigException()
		{
		}
	}
}
