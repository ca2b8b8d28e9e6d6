/*
 * Builds a triangular-grid height mesh from a window of a row-major elevation array. Vertices are
 * laid out row by row, odd rows shifted by half a side and rows spaced by the equilateral triangle
 * height, with height equal to elevation times 200. Each strip between two vertex rows is filled
 * in two passes by one of four index formulas, and the Mesh object is reused across calls with its
 * normals recalculated.
 */
using ni.game.based;
using ni.utils.mesh;
using UnityEngine;
using ni.utils.geometry;


namespace ni.game.based.grid
{
	public class TrianglesGridMeshWithHeights
	{
		private Mesh myMesh;
		
		public Mesh getMesh()
		{
			return myMesh;
		}

		private UnityEngine.Vector2[] myUV;

		public UnityEngine.Vector2[] getUV()
		{
			return myUV;
		}
		/// <summary>
		/// elevation must hold at least (offsetY + pointsZ - 1) * dim + offsetX + pointsX entries,
		/// and offsetX + pointsX at most dim keeps each row inside one elevation row; pointsX and
		/// pointsZ of at least 2 give any triangles.
		/// </summary>
		public void buildMesh(int pointsX, int pointsZ, float triangleSideSize, int offsetX, int offsetY, float[] elevation, int dim)
		{
			float triangleHeight = TriangleGeometryUtil.calculateEquilateralTriangleHeight(triangleSideSize);
			// Half a side: odd rows are shifted right by this much so their vertices sit over the
			// gaps of the row below.
			float doubleOffset = triangleSideSize/2;
			int verticesCount = pointsX*pointsZ;
			int countX = pointsX - 1;
			// Each strip between two vertex rows holds 2 * (pointsX - 1) triangles, made as two
			// passes of countX. Example: pointsX 4 and pointsZ 3 give countX 3, countZ 4 and 12
			// triangles.
			int countZ = (pointsZ - 1)*2;
			int trianglesCount = countX*countZ;
			
			UnityEngine.Vector3[] vertices = new UnityEngine.Vector3[verticesCount];
			UnityEngine.Vector3[] normals = new UnityEngine.Vector3[verticesCount];
			UnityEngine.Vector2[] uvs = new UnityEngine.Vector2[verticesCount];
			int[] triangles = new int[trianglesCount * 3];
			
			int vertexIndex = 0;
			
			for (int i = 0; i < pointsZ; i++) {
				int parity = i%2;
				for (int j = 0; j < pointsX; j++) {
					float x = j*triangleSideSize + parity*doubleOffset;
					float z = i*triangleHeight;
					// Reads elevation as a grid dim wide starting at (offsetX, offsetY). Example:
					// dim 100, offsetX 5, offsetY 2, i 1 and j 0 read index 305.
					int index = (offsetY + i)*dim + offsetX + j;
					
					vertices[vertexIndex] = new UnityEngine.Vector3(x, elevation[index] * 200, z);
					vertexIndex++;
				}
			}
			
			int trianglesInd = 0;
			
			for (int i = 0; i < countZ; i++) {
				for (int j = 0; j < countX; trianglesInd += 3, j++) {
					// i % 4 picks the formula: 0 and 1 fill a strip from an even row up to a
					// shifted odd row, 2 and 3 a strip from an odd row up to an even one, so the
					// diagonals follow the half-side shift.
					int index = i%4;
					switch (index) {
						// Example with pointsX 4, i 0 and j 0: vertices 0, 4 and 1, a triangle
						// standing on the lower row.
						case 0: {
								int tileX = j;
								int bottomRowIndex = i/2;
								int bvi0 = bottomRowIndex*pointsX + tileX;
								int bvi1 = (bottomRowIndex + 1)*pointsX + tileX;
								triangles[trianglesInd] = bvi0;
								triangles[trianglesInd + 1] = bvi1;
								triangles[trianglesInd + 2] = bvi0 + 1;
								break;
							}
						case 1: {
								int tileX = j;
								int bottomRowIndex = (i - 1)/2;
								int upRowIndex = bottomRowIndex + 1;
								int bvi0 = upRowIndex*pointsX + tileX;
								int bvi1 = (upRowIndex - 1)*pointsX + tileX;
								triangles[trianglesInd] = bvi1 + 1;
								triangles[trianglesInd + 1] = bvi0;
								triangles[trianglesInd + 2] = bvi0 + 1;
								break;
							}
						case 2: {
								int tileX = j;
								int upRowIndex = i/2 + 1;
								int bvi0 = upRowIndex*pointsX + tileX;
								int bvi1 = (upRowIndex - 1)*pointsX + tileX;
								triangles[trianglesInd] = bvi1;
								triangles[trianglesInd + 1] = bvi0;
								triangles[trianglesInd + 2] = bvi0 + 1;
								break;
							}
						// Example with pointsX 4, i 3 and j 0: bottomRowIndex 1 gives vertices 4,
						// 9 and 5.
						case 3: {
								int tileX = j;
								int bottomRowIndex = (i - 1)/2;
								int bvi0 = bottomRowIndex*pointsX + tileX;
								int bvi1 = (bottomRowIndex + 1)*pointsX + tileX + 1;
								triangles[trianglesInd] = bvi0;
								triangles[trianglesInd + 1] = bvi1;
								triangles[trianglesInd + 2] = bvi0 + 1;
								break;
							}
					}
				}
			}
			
			// Created once and cleared on later calls, so repeated builds reuse the same Mesh
			// object.
			if (myMesh == null) {
				myMesh = MeshUtils.getMesh();
			}
			
			myMesh.name = "grid.mesh";
			// Clearing first lets a smaller vertex array be assigned without the old triangles
			// indexing past its end.
			myMesh.Clear();
			
			myMesh.vertices = vertices;
			myMesh.triangles = triangles;
			myMesh.normals = normals;
			myMesh.uv = uvs;
			myUV = uvs;
			
			// Replaces the zero normals assigned above with ones computed from the triangles.
			myMesh.RecalculateNormals();
		}
	}
}
