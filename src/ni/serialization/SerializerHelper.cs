using System;
using UnityEngine;

namespace ni.serialization
{
	public static class SerializerHelper
	{
		/// <summary>
		/// A FontStyle by its name in any letter case; anything else is Normal.
		/// </summary>
		public static FontStyle fontStyleFromString(string s)
		{
			FontStyle style;
			return Enum.TryParse(s, true, out style) ? style : FontStyle.Normal;
		}
	}
}
