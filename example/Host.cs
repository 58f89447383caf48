using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace Example {
	/// <summary>
	/// Unity's part at run time: the typed commands, input and the screen (the renderer stand-in).
	/// </summary>
	public static class Host {

		/// <summary>
		/// Runs one typed command; returns false on quit.
		/// </summary>
		public static bool Command(string line, Action<string> print){
			string[] words = line.Trim().Split(new[]{ ' ' }, 4, StringSplitOptions.RemoveEmptyEntries);
			if( words.Length == 0 || words[0].StartsWith("#") ){
				return true;
			}
			switch( words[0] ){
			case "click":
				// A string argument after the method, as Java's UnitySendMessage passes one.
				Send(words, words.Length > 2 ? words[2] : "OnClick", words.Length > 3 ? words[3] : null, print);
				break;
			case "press":
				Send(words, "OnPress", true, print);
				break;
			case "release":
				Send(words, "OnPress", false, print);
				break;
			case "key":
				KeyCode key;
				if( words.Length < 2 || !Enum.TryParse(words[1], out key) ){
					print("usage: key Escape");
					break;
				}
				EngineHost.PressKey(key);
				EngineHost.Run(EngineHost.FrameStep);
				break;
			case "shake":
				// The accelerometer reads X Y Z from now on; a change over 0.8 on an axis is a shake.
				float[] axes = new float[3];
				for( int i = 0; i < 3; i++ ){
					if( words.Length < 4 || !float.TryParse(words[1 + i], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out axes[i]) ){
						print("usage: shake X Y Z");
						return true;
					}
				}
				EngineHost.Acceleration = new Vector3(axes[0], axes[1], axes[2]);
				EngineHost.Run(EngineHost.FrameStep);
				break;
			case "wait":
				float seconds;
				if( words.Length < 2 || !float.TryParse(words[1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out seconds) ){
					print("usage: wait SECONDS");
					break;
				}
				EngineHost.Run(seconds);
				break;
			case "alert":
				// As a caller of AlertMgr opens a popup: its style, then the rest of the line as the parameter.
				EM_AlertStyle style;
				if( words.Length < 2 || !Enum.TryParse(words[1], out style) ){
					print("usage: alert STYLE [PARAM]");
					break;
				}
				ControlManager.instance.m_AlertMgr.F_ShowAlert(style, words.Length > 2 ? string.Join(" ", words, 2, words.Length - 2) : string.Empty);
				EngineHost.Run(EngineHost.FrameStep);
				break;
			case "screen":
				print(Screen());
				break;
			case "quit":
				return false;
			default:
				print("commands: click PATH [METHOD [ARG]], press PATH, release PATH, key Escape, shake X Y Z, alert STYLE [PARAM], wait SECONDS, screen, quit");
				break;
			}
			return !EngineHost.QuitRequested;
		}

		static void Send(string[] words, string method, object arg, Action<string> print){
			if( words.Length < 2 ){
				print("usage: " + words[0] + " PATH");
				return;
			}
			GameObject obj = Find(words[1]);
			if( obj == null ){
				print("no active object " + words[1]);
				return;
			}
			BoxCollider box = obj.GetComponent<BoxCollider>();
			if( box != null && !box.enabled ){
				// A disabled collider takes no touch.
				print(words[1] + " takes no touch");
				return;
			}
			if( arg == null ){
				obj.SendMessage(method, SendMessageOptions.DontRequireReceiver);
			}else{
				obj.SendMessage(method, arg, SendMessageOptions.DontRequireReceiver);
			}
			EngineHost.Run(EngineHost.FrameStep);
		}

		/// <summary>
		/// An active object by its name, or by the end of its path (names joined with /).
		/// </summary>
		public static GameObject Find(string path){
			foreach( GameObject obj in ActiveObjects() ){
				string full = EngineHost.PathOf(obj);
				if( full == path || full.EndsWith("/" + path) ){
					return obj;
				}
			}
			return null;
		}

		static IEnumerable<GameObject> ActiveObjects(){
			Stack<Transform> todo = new Stack<Transform>();
			List<GameObject> roots = new List<GameObject>(EngineHost.RootObjects());
			for( int i = roots.Count - 1; i >= 0; i-- ){
				todo.Push(roots[i].transform);
			}
			while( todo.Count > 0 ){
				Transform t = todo.Pop();
				if( t == null || !t.gameObject.activeSelf ){
					continue;
				}
				yield return t.gameObject;
				for( int i = t.childCount - 1; i >= 0; i-- ){
					todo.Push(t.GetChild(i));
				}
			}
		}

		/// <summary>
		/// The scene, the open popup and every shown label as "path: text".
		/// </summary>
		public static string Screen(){
			StringBuilder text = new StringBuilder();
			text.AppendLine("scene: " + Application.loadedLevelName);
			string popup = ControlManager.instance != null ? ControlManager.instance.m_AlertMgr.F_GetNowAlertName() : string.Empty;
			text.AppendLine("popup: " + (popup == string.Empty ? "-" : popup));
			foreach( GameObject obj in ActiveObjects() ){
				UILabel label = obj.GetComponent<UILabel>();
				if( label != null && label.enabled && !string.IsNullOrEmpty(label.text) ){
					text.AppendLine(EngineHost.PathOf(obj) + ": " + label.text);
				}
				UISlider slider = obj.GetComponent<UISlider>();
				if( slider != null ){
					text.AppendLine(EngineHost.PathOf(obj) + ": [" + slider.sliderValue.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture) + "]");
				}
			}
			return text.ToString().TrimEnd();
		}
	}
}
