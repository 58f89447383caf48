// Stand-in for UnityEngine.Application and RuntimePlatform (no Unity here): the game runs as the Android phone
// app; data folders come from EngineHost, OpenURL is recorded, LoadLevel asks the host's scene builder.
using System;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor = 0, WindowsEditor = 7, IPhonePlayer = 8, Android = 11 }

	public static class Application
	{
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }

		public static string persistentDataPath
		{
			get { string p = EngineHost.DataPath; Directory.CreateDirectory(p); return p; }
		}

		public static string streamingAssetsPath { get { return EngineHost.StreamingAssetsPath; } }

		public static string loadedLevelName { get { return Engine.LoadedLevel; } }

		public static void OpenURL(string url)
		{
			EngineHost.OpenedUrls.Add(url);
			Console.WriteLine("[OpenURL] " + url);
		}

		// Deferred to the end of the frame: destroys the scene (not DontDestroyOnLoad objects), then EngineHost.SceneBuilder(name).
		public static void LoadLevel(string name) { Engine.PendingLevel = name; }

		public static void Quit() { EngineHost.QuitRequested = true; }
	}
}
