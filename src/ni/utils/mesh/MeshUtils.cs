using UnityEngine;

namespace ni.utils.mesh
{
	public static class MeshUtils
	{
		public static Mesh getMesh()
		{
			return new Mesh();
		}
	}
}
