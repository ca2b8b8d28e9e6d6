namespace ni.utils.math
{
	public static class TypeConvert
	{
		public static float asFloat(float value)
		{
			return value;
		}

		/// <summary>
		/// Drops the fraction.
		/// </summary>
		public static int asInt(float value)
		{
			return (int)value;
		}
	}
}
