// Host API of the engine stand-in (not Unity API): what the start program in example/ and the tests use to
// run frames, press keys, load scenes, move the data folder and fill a scene's blank placeholder art.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineHost
	{
		public static float FrameStep = 0.05f;                  // Time.deltaTime of every frame
		public static Action<string> SceneBuilder;               // builds the named scene; called by a deferred LoadLevel
		public static bool QuitRequested;                        // set by Application.Quit
		public static bool Verbose;                              // Debug.Log* also go to Console.Error
		public static List<string> LogLines = new List<string>();    // the last 200 log lines
		public static List<string> OpenedUrls = new List<string>();  // Application.OpenURL calls
		public static Vector3 Acceleration;                      // Input.acceleration

		static string s_DataPath, s_StreamingPath, s_DeviceId;

		// Application.persistentDataPath: env SLOTS_DATA_PATH, else "data" under the current directory.
		public static string DataPath
		{
			get
			{
				if (s_DataPath == null)
				{
					string env = Environment.GetEnvironmentVariable("SLOTS_DATA_PATH");
					s_DataPath = Path.GetFullPath(string.IsNullOrEmpty(env) ? Path.Combine(Directory.GetCurrentDirectory(), "data") : env);
				}
				return s_DataPath;
			}
			set { s_DataPath = value == null ? null : Path.GetFullPath(value); PlayerPrefs.Forget(); }
		}

		// Application.streamingAssetsPath: a "StreamingAssets" folder beside DataPath unless set.
		public static string StreamingAssetsPath
		{
			get { return s_StreamingPath ?? Path.Combine(Path.GetDirectoryName(DataPath.TrimEnd('/', '\\')) ?? ".", "StreamingAssets"); }
			set { s_StreamingPath = value; }
		}

		// The phone's device id answered by the Android bridge's getUUID: env SLOTS_DEVICE_ID, else "device0001".
		public static string DeviceId
		{
			get
			{
				if (s_DeviceId == null)
				{
					string env = Environment.GetEnvironmentVariable("SLOTS_DEVICE_ID");
					s_DeviceId = string.IsNullOrEmpty(env) ? "device0001" : env;
				}
				return s_DeviceId;
			}
			set { s_DeviceId = value; }
		}

		// One frame: input edge, plug-in answers, Starts, Updates, coroutines, Invokes, end-of-frame destroys, pending LoadLevel.
		public static void Frame() { Engine.Frame(); }

		// Frames until that much game time passed (stops early on Application.Quit). Before each frame, pending WWW
		// requests are awaited in real time (each one at most ~10 s in all), so network replies arrive in order.
		public static void Run(float seconds)
		{
			float end = Engine.TimeNow + seconds;
			while (Engine.TimeNow < end - 1e-4f && !QuitRequested)
			{
				WWW.WaitPending(10.0);
				Engine.Frame();
			}
		}

		public static void PressKey(KeyCode k) { Engine.KeysPressed.Add(k); }

		public static void LoadLevelNow(string name) { Engine.PendingLevel = null; Engine.LoadLevelNow(name); }

		public static IEnumerable<GameObject> RootObjects()
		{
			foreach (GameObject go in Engine.Objects.ToArray())
				if (!go.m_Destroyed && (object)go.transform.m_Parent == null) yield return go;
		}

		public static string PathOf(GameObject go)
		{
			string path = go.name;
			for (Transform p = go.transform.parent; (object)p != null; p = p.parent) path = p.gameObject.name + "/" + path;
			return path;
		}

		// Destroys everything at once (DontDestroyOnLoad objects too, no messages) and clears time, input, coroutines,
		// pending loads and requests, logs, opened URLs and the Android bridge's state (PayAnswerForTests back to false).
		public static void Reset()
		{
			Engine.Reset();
			WWW.ForgetPending();
			QuitRequested = false;
			LogLines.Clear();
			OpenedUrls.Clear();
			Acceleration = Vector3.zero;
			AndroidBridge.Reset();
			PlayerPrefs.Forget();
		}

		// Blank placeholder art: every null public field of an engine/NGUI type (or GameObject, AudioClip, Texture2D,
		// UIAtlas) on the scripts under root, inactive ones too, gets a blank object named after the field.
		// Blanks made for the stand-ins' own fields (UIDraggablePanel.verticalScrollBar ...) get only component fields filled.
		public static void FillBlanks(GameObject root)
		{
			Queue<MonoBehaviour> work = new Queue<MonoBehaviour>(root.GetComponentsInChildren<MonoBehaviour>(true));
			while (work.Count > 0)
			{
				MonoBehaviour mb = work.Dequeue();
				bool standIn = mb.GetType().Assembly == typeof(Component).Assembly;
				foreach (FieldInfo f in mb.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
				{
					if (f.IsInitOnly) continue;
					object v = f.GetValue(mb);
					Type t = f.FieldType;
					if (standIn && !typeof(Component).IsAssignableFrom(t)) continue;
					if (t.IsArray)
					{
						if (v == null && IsBlankType(t.GetElementType())) f.SetValue(mb, Array.CreateInstance(t.GetElementType(), 0));
					}
					else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
					{
						if (v == null && IsBlankType(t.GetGenericArguments()[0])) f.SetValue(mb, Activator.CreateInstance(t));
					}
					else if (IsBlankType(t) && !(v is Object o && o))
					{
						object blank = MakeBlank(t, f.Name, mb.gameObject);
						f.SetValue(mb, blank);
						if (blank is MonoBehaviour made) work.Enqueue(made);
					}
				}
			}
		}

		static bool IsBlankType(Type t)
		{
			if (t == typeof(GameObject) || t == typeof(AudioClip) || t == typeof(Texture2D)) return true;
			return typeof(Component).IsAssignableFrom(t) && t.Assembly == typeof(Component).Assembly && !t.IsAbstract
				&& (t.Namespace == "UnityEngine" || t.Namespace == null) && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component);
		}

		static object MakeBlank(Type t, string name, GameObject owner)
		{
			if (t == typeof(AudioClip)) return new AudioClip(name, 1f);
			if (t == typeof(Texture2D)) { Texture2D tex = new Texture2D(2, 2); tex.name = name; return tex; }
			GameObject go = new GameObject(name);
			go.transform.parent = owner.transform;
			if (t == typeof(GameObject)) return go;
			if (t == typeof(Transform)) return go.transform;
			return go.AddComponent(t);
		}
	}
}
