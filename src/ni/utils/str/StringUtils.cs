/*
 * Formats integers as text and turns hex colour strings into Unity colours.
 */
using System.Globalization;
using UnityEngine;

namespace ni.utils.str
{
	public static class StringUtils
	{
		/// <summary>
		/// Digits in groups of three: 20000 gives "20 000".
		/// </summary>
		public static string formatInt(int value)
		{
			// Only the separator changes, so groups stay three digits: 1234567 gives "1 234 567".
			return value.ToString("#,0", new NumberFormatInfo { NumberGroupSeparator = " " });
		}

		public static string formatAsInt(int value)
		{
			return value.ToString(CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// "#RRGGBB" or "#RRGGBBAA"; no text gives white.
		/// </summary>
		public static Color fromHex(string hex)
		{
			if (string.IsNullOrEmpty(hex))
			{
				return Color.white;
			}
			string digits = hex.TrimStart('#');
			uint value = uint.Parse(digits, NumberStyles.HexNumber);
			if (digits.Length == 6)
			{
				// Six digits get an opaque alpha byte appended, so the shifts below read one RGBA
				// layout: "#FF8000" becomes 0xFF8000FF, giving red 1, green about 0.5, blue 0,
				// alpha 1.
				value = (value << 8) | 0xFF;
			}
			return new Color((value >> 24) / 255f, ((value >> 16) & 0xFF) / 255f, ((value >> 8) & 0xFF) / 255f, (value & 0xFF) / 255f);
		}
	}
}
