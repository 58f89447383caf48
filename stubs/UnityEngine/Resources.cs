// Stand-in for UnityEngine.Resources (no Unity here): Load reads "Resources/<path>.*" beside the running program
// (AppContext.BaseDirectory). Text files (.txt .json .xml ...) become TextAssets, images Texture2Ds, other files
// blank AudioClips; null when missing.
using System;
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		public static Object Load(string path) { return Load(path, typeof(Object)); }

		public static Object Load(string path, Type systemTypeInstance)
		{
			string full = Path.Combine(AppContext.BaseDirectory, "Resources", path.Replace('\\', '/'));
			string dir = Path.GetDirectoryName(full), file = Path.GetFileName(full);
			if (!Directory.Exists(dir)) return null;
			foreach (string candidate in Directory.GetFiles(dir, file + ".*"))
			{
				if (Path.GetFileNameWithoutExtension(candidate) != file || candidate.EndsWith(".meta")) continue;
				byte[] data = File.ReadAllBytes(candidate);
				Object asset = systemTypeInstance == typeof(TextAsset) ? new TextAsset(null, file, data) : AssetBundle.MakeAsset(Path.GetFileName(candidate), data, true);
				return systemTypeInstance.IsInstanceOfType(asset) ? asset : null;
			}
			return null;
		}
	}
}
