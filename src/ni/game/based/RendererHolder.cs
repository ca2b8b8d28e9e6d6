using UnityEngine;

namespace ni.game.based
{
	/// <summary>
	/// The hue, saturation, brightness and alpha adjustment of the materials an object is drawn
	/// with; a new adjustment shows once the shader is updated.
	/// </summary>
	public class RendererHolder
	{
		public static Vector4 DefaultHSBA = new Vector4(0, 0, 0, 1);

		private Vector4 myHSBA = DefaultHSBA;
		private Vector4 myShownHSBA = DefaultHSBA;

		public void allocMaterial(string name, Shader shader)
		{
		}

		public void setHSBA(Vector4 hsba)
		{
			myHSBA = hsba;
		}

		public void updateShader()
		{
			myShownHSBA = myHSBA;
		}

		public Vector4 getShownHSBA()
		{
			return myShownHSBA;
		}
	}
}
