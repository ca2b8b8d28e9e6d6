/*
 * Throws a NullReferenceException with the given message when the value is null.
 */
using System;

namespace ni.utils.debug
{
	public static class Guard
	{
		public static void NullLocalVariable(object value, string message)
		{
			if (value == null)
			{
				throw new NullReferenceException(message);
			}
		}
	}
}
