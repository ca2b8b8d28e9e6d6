/*
 * An exception type deriving from SystemException whose three constructors pass their arguments
 * straight to the base constructors.
 */
using System;

namespace Core
{
	public class ResourceException : SystemException
	{
		public ResourceException(string message) : base(message)
		{
		}

		public ResourceException(string message, Exception innerException) : base(message, innerException)
		{
		}

		public ResourceException()
		{
		}
	}
}
