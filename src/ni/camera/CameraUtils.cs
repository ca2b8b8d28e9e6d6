using App.Config;
using UnityEngine;

namespace ni.camera
{
	/// <summary>
	/// The bounds of the game's orthographic camera, centred on the origin.
	/// </summary>
	public static class CameraUtils
	{
		/// <summary>
		/// Keeps a 4:3 view's width on screens narrower than 4:3; wider screens, up to 21:9, keep
		/// the height.
		/// </summary>
		public static void adjustBetween_21x9_And_4x3(Camera camera, float value)
		{
			camera.orthographicSize = camera.aspect < 4f / 3f ? value * (4f / 3f) / camera.aspect : value;
		}

		public static float getMaxX()
		{
			Camera camera = GameServices.getCamera();
			return camera.orthographicSize * camera.aspect;
		}

		public static float getMinX()
		{
			return -getMaxX();
		}

		public static float getMinY()
		{
			return -GameServices.getCamera().orthographicSize;
		}
	}
}
