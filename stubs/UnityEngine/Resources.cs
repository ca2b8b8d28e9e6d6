// Stand-in for Unity's UnityEngine.Resources and TextAsset: assets are read from the
// Assets/Resources folder copied beside the program.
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
		/// A text asset by its path without extension; null when there is none.
		/// </summary>
		public static T Load<T>(string path) where T : Object
		{
			string file = findFile(path);
			if (file == null || typeof(T) != typeof(TextAsset))
			{
				return null;
			}
			return new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) } as T;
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
