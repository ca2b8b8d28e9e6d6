/*
 * Returns a new vector with only x replaced; the struct passed in stays unchanged.
 */
using UnityEngine;

namespace ni.utils.math
{
	public static class Vector3Extensions
	{
		public static Vector3 setX(this Vector3 v, float x)
		{
			return new Vector3(x, v.y, v.z);
		}
	}
}
