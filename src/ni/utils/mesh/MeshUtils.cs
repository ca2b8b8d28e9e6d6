/*
 * Builds a flat rectangle mesh centred on the origin and attaches it to an object through a new
 * MeshFilter.
 */
using ni.game.based;
using UnityEngine;

namespace ni.utils.mesh
{
	public static class MeshUtils
	{
		public static Mesh getMesh()
		{
			return new Mesh();
		}

		/// <summary>
		/// Gives the object a flat rectangle of the size, centred on it.
		/// </summary>
		public static void createPlaneMesh(BaseObject target, float width, float height)
		{
			Mesh mesh = getMesh();
			float x = width / 2;
			float y = height / 2;
			mesh.vertices = new[] { new Vector3(-x, -y, 0), new Vector3(-x, y, 0), new Vector3(x, y, 0), new Vector3(x, -y, 0) };
			mesh.uv = new[] { new Vector2(0, 0), new Vector2(0, 1), new Vector2(1, 1), new Vector2(1, 0) };
			// Two triangles share the diagonal from corner 0 to corner 2; with positive sizes
			// their winding makes the recalculated normals face negative z.
			mesh.triangles = new[] { 0, 1, 2, 0, 2, 3 };
			mesh.RecalculateNormals();
			target.gameObject.AddComponent<MeshFilter>().mesh = mesh;
		}
	}
}
