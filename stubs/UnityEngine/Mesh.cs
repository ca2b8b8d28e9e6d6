// Stand-in for Unity's Mesh, MeshFilter, Font and FontStyle: the host engine is not on this machine.
namespace UnityEngine
{
	public class Mesh : Object
	{
		public Vector3[] vertices { get; set; }
		public int[] triangles { get; set; }
		public Vector3[] normals { get; set; }
		public Vector2[] uv { get; set; }

		public void Clear()
		{
			vertices = new Vector3[0];
			triangles = new int[0];
			normals = new Vector3[0];
			uv = new Vector2[0];
		}

		/// <summary>
		/// Each vertex normal is the normalized sum of the normals of the triangles that use it.
		/// </summary>
		public void RecalculateNormals()
		{
			Vector3[] result = new Vector3[vertices.Length];
			for (int i = 0; i + 2 < triangles.Length; i += 3)
			{
				Vector3 v0 = vertices[triangles[i]];
				Vector3 face = Vector3.Cross(vertices[triangles[i + 1]] - v0, vertices[triangles[i + 2]] - v0);
				for (int k = 0; k < 3; k++)
				{
					result[triangles[i + k]] = result[triangles[i + k]] + face;
				}
			}
			for (int i = 0; i < result.Length; i++)
			{
				result[i] = result[i].normalized;
			}
			normals = result;
		}
	}

	public class Font : Object
	{
	}

	public enum FontStyle
	{
		Normal,
		Bold,
		Italic,
		BoldAndItalic
	}
}

namespace UnityEngine
{
	public class MeshFilter : Component
	{
		public Mesh mesh;
	}
}
