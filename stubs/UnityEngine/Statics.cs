// Stand-in for UnityEngine's Debug, Time, Input and KeyCode (no Unity here): logging into EngineHost.LogLines,
// game time from the host's fixed frame step, keys the host presses.
namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message) { Engine.Log("Log", message); }
		public static void LogWarning(object message) { Engine.Log("Warning", message); }
		public static void LogError(object message) { Engine.Log("Error", message); }
	}

	public static class Time
	{
		public static float deltaTime { get { return EngineHost.FrameStep; } }
		public static float time { get { return Engine.TimeNow; } }
	}

	public static class Input
	{
		public static bool GetKeyDown(KeyCode key) { return Engine.KeysDown.Contains(key); }
		public static Vector3 acceleration { get { return EngineHost.Acceleration; } }
	}

	public enum KeyCode
	{
		None = 0,
		Backspace = 8,
		Return = 13,
		Escape = 27,
		Space = 32,
	}
}
