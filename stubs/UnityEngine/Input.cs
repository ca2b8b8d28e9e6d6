// Stand-in for Unity's Input: the host engine is not on this machine. The host sets the keys
// that are down for the frame it runs.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		Escape = 27
	}

	public static class Input
	{
		private static readonly HashSet<KeyCode> myKeysDown = new HashSet<KeyCode>();

		public static bool GetKeyDown(KeyCode key)
		{
			return myKeysDown.Contains(key);
		}

		public static void setKeyDown(KeyCode key, bool isDown)
		{
			if (isDown)
			{
				myKeysDown.Add(key);
			}
			else
			{
				myKeysDown.Remove(key);
			}
		}
	}
}
