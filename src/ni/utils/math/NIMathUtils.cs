using System.Globalization;

namespace ni.utils.math
{
	/// <summary>
	/// Number parsing that does not depend on the machine's culture.
	/// </summary>
	public static class NIMathUtils
	{
		public static bool TryParse(string s, out float result)
		{
			return float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out result);
		}

		public static bool TryParse(string s, out int result)
		{
			return int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out result);
		}

		/// <summary>
		/// Drops all but two digits after the point.
		/// </summary>
		public static float truncate2digits(float value)
		{
			return (float)System.Math.Truncate(value * 100) / 100;
		}

		public static int ParseToInt(string s)
		{
			return int.Parse(s, NumberStyles.Integer, CultureInfo.InvariantCulture);
		}
	}
}
