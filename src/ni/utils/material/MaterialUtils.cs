/*
 * Holds one shared shader object named HSBA, created once with the class.
 */
using UnityEngine;

namespace ni.utils.material
{
	public static class MaterialUtils
	{
		public static Shader shaderHSBA = new Shader { name = "HSBA" };
	}
}
