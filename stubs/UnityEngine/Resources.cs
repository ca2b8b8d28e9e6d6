// Stand-in for Unity's UnityEngine.Resources and TextAsset: text assets are read from the
// Assets/Resources folder copied beside the program; there is no other art.
using System;
using System.IO;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		public string text;
	}

	public static class Resources
	{
		public static string root = Path.Combine(AppContext.BaseDirectory, "Assets", "Resources");

		/// <summary>
		/// A text asset by its path without extension, or a prefab placeholder: a game object
		/// with the engine components that its file names, one a line. Null when there is none.
		/// </summary>
		public static T Load<T>(string path) where T : Object
		{
			string file = findFile(path);
			if (file == null)
			{
				return null;
			}
			if (typeof(T) == typeof(GameObject))
			{
				GameObject prefab = new GameObject(Path.GetFileName(path));
				foreach (string line in File.ReadAllLines(file))
				{
					prefab.AddComponent(Type.GetType("UnityEngine." + line.Trim()));
				}
				return prefab as T;
			}
			return new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) } as T;
		}

		private static Font myArial;

		/// <summary>
		/// The engine's built-in Arial font, a blank placeholder here; null for anything else.
		/// </summary>
		public static Object GetBuiltinResource(Type type, string path)
		{
			if (type != typeof(Font) || path != "Arial.ttf")
			{
				return null;
			}
			if (myArial == null)
			{
				myArial = new Font { name = "Arial" };
			}
			return myArial;
		}

		private static string findFile(string path)
		{
			string full = Path.Combine(root, path);
			if (File.Exists(full))
			{
				return full;
			}
			string dir = Path.GetDirectoryName(full);
			if (!Directory.Exists(dir))
			{
				return null;
			}
			string[] files = Directory.GetFiles(dir, Path.GetFileName(full) + ".*");
			return files.Length > 0 ? files[0] : null;
		}
	}
}
