// Stand-in for UnityEngine's Android bridge (no Unity here): AndroidJavaClass/AndroidJavaObject answer for the
// phone's plug-ins. Every call is recorded in AndroidBridge.Calls and printed as "[Android] Class.Method(args)".
// Billing always answers unpaid (BuyItemInfo_CallBack sent to the target object on the next frame) unless a test
// sets AndroidBridge.PayAnswerForTests; the cast plug-in answers "not casting"; the rest only say what they were asked.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class AndroidBridge
	{
		public static readonly List<string> Calls = new List<string>();
		public static bool PayAnswerForTests;     // true: the billing plug-in answers paid (tests only)
		public static int GcmOpenStatus = 1;      // getGcmOpenStatus / setGcmOpenStatus

		internal static void Reset() { Calls.Clear(); PayAnswerForTests = false; GcmOpenStatus = 1; }

		internal static void Record(string className, string method, object[] args)
		{
			string call = method + "(" + string.Join(",", Array.ConvertAll(args ?? new object[0], a => Convert.ToString(a, System.Globalization.CultureInfo.InvariantCulture))) + ")";
			Calls.Add(call);
			Console.WriteLine("[Android] " + className + "." + call);
		}

		static string Json(string ret, string code, string desc, string sign)
		{
			return "{\"ret\":\"" + ret + "\",\"code\":\"" + code + "\",\"desc\":\"" + Escape(desc) + "\",\"sign\":\"" + Escape(sign) + "\"}";
		}

		static string Escape(string s) { return (s ?? "").Replace("\\", "\\\\").Replace("\"", "\\\""); }

		internal static void Answer(string target, string ret, string code, string desc, string sign)
		{
			string msg = Json(ret, code, desc, sign);
			Engine.NextFrame.Add(() =>
			{
				GameObject go = GameObject.Find(target);
				if ((object)go == null) Debug.LogError("[Android] no object '" + target + "' for BuyItemInfo_CallBack");
				else go.SendMessage("BuyItemInfo_CallBack", msg);
			});
		}

		internal static object StaticAnswer(string method, object[] args, Type type)
		{
			switch (method)
			{
				case "getUUID": return EngineHost.DeviceId;
				case "CheckCast": return false;
				case "getGcmOpenStatus": return GcmOpenStatus;
				case "setGcmOpenStatus": if (args.Length > 0 && args[0] is int v) GcmOpenStatus = v; return null;
			}
			return null;
		}
	}

	public class AndroidJavaObject
	{
		readonly string m_ClassName;
		readonly string m_Target;

		/// <summary>
		/// Unity passes args to a Java constructor; this stub makes no Java object, only records
		/// the call and keeps a string args[1] as the object sent BuyItemInfo_CallBack.
		/// </summary>
		public AndroidJavaObject(string className, params object[] args)
		{
			m_ClassName = className;
			if (args != null && args.Length >= 2) m_Target = args[1] as string;
			AndroidBridge.Record(className, "new", args);
		}

		public void CallStatic(string methodName, params object[] args)
		{
			AndroidBridge.Record(m_ClassName, methodName, args);
			AndroidBridge.StaticAnswer(methodName, args ?? new object[0], typeof(void));
		}

		public T CallStatic<T>(string methodName, params object[] args)
		{
			AndroidBridge.Record(m_ClassName, methodName, args);
			object answer = AndroidBridge.StaticAnswer(methodName, args ?? new object[0], typeof(T));
			return answer is T t ? t : default(T);
		}

		/// <summary>
		/// Unlike Unity, nothing runs in Java: only purchase and consume answer, on the next frame,
		/// and only with a target name.
		/// </summary>
		public void Call(string methodName, params object[] args)
		{
			AndroidBridge.Record(m_ClassName, methodName, args);
			args = args ?? new object[0];
			if (m_Target == null) return;
			if (methodName == "purchase")
			{
				string pid = args.Length > 0 ? Convert.ToString(args[0]) : "";
				if (AndroidBridge.PayAnswerForTests) AndroidBridge.Answer(m_Target, "true", "2", pid, "test-token");
				else AndroidBridge.Answer(m_Target, "false", "2", pid, "");
			}
			else if (methodName == "consume")
			{
				string pid = args.Length > 1 ? Convert.ToString(args[1]) : "";
				string sign = args.Length > 2 ? Convert.ToString(args[2]) : "";
				AndroidBridge.Answer(m_Target, "true", "3", pid, sign);
			}
		}

		/// <summary>
		/// Always default(T) here; Unity returns the Java method's result.
		/// </summary>
		public T Call<T>(string methodName, params object[] args)
		{
			AndroidBridge.Record(m_ClassName, methodName, args);
			return default(T);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
