/*
 * Gives an equilateral triangle's height, side times root 3 over 2; side 2 gives about 1.732.
 */
using System;

namespace ni.utils.geometry
{
	public static class TriangleGeometryUtil
	{
		public static float calculateEquilateralTriangleHeight(float side)
		{
			return side * (float)Math.Sqrt(3) / 2;
		}
	}
}
