// Stand-in engine core (no Unity here): the scene registry and the frame loop behind EngineHost.Frame —
// component lifecycle messages found by reflection, coroutines, Invoke, SendMessage, deferred Destroy,
// Instantiate (hierarchy copy with references re-pointed) and LoadLevel.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Engine
	{
		internal class Invocation { public MonoBehaviour Target; public string Method; public float Due; }

		internal static readonly List<GameObject> Objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> Behaviours = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> Coroutines = new List<Coroutine>();
		internal static readonly List<Invocation> Invokes = new List<Invocation>();
		internal static readonly List<Action> NextFrame = new List<Action>();
		internal static readonly HashSet<KeyCode> KeysDown = new HashSet<KeyCode>(), KeysPressed = new HashSet<KeyCode>();
		static readonly List<Object> s_DestroyQueue = new List<Object>();
		static readonly List<KeyValuePair<Object, float>> s_Delayed = new List<KeyValuePair<Object, float>>();
		internal static string PendingLevel, LoadedLevel = "";
		internal static float TimeNow;
		internal static int FrameCount;

		// ---- reflection ----
		static readonly Dictionary<(Type, string, int), MethodInfo> s_Methods = new Dictionary<(Type, string, int), MethodInfo>();
		static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();
		const BindingFlags Declared = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		// An instance method by name with that many parameters, private ones too, declared on the type or a base script class.
		internal static MethodInfo FindMethod(Type type, string name, int paramCount)
		{
			var key = (type, name, paramCount);
			if (s_Methods.TryGetValue(key, out MethodInfo found)) return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(Declared))
					if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length == paramCount) { found = m; break; }
				if (found != null) break;
			}
			s_Methods[key] = found;
			return found;
		}

		static object Invoke(object target, MethodInfo m, object[] args)
		{
			try { return m.Invoke(target, args); }
			catch (TargetInvocationException e) { ReportException(e.InnerException ?? e, m.DeclaringType.Name + "." + m.Name); }
			catch (Exception e) { ReportException(e, m.DeclaringType.Name + "." + m.Name); }
			return null;
		}

		internal static object Call(MonoBehaviour mb, string message)
		{
			MethodInfo m = FindMethod(mb.GetType(), message, 0);
			return m == null ? null : Invoke(mb, m, null);
		}

		internal static void ReportException(Exception e, string where)
		{
			string line = "[Exception] " + where + ": " + e;
			AddLogLine(line);
			Console.Error.WriteLine(line);
		}

		internal static void Log(string kind, object message)
		{
			string line = "[" + kind + "] " + message;
			AddLogLine(line);
			if (EngineHost.Verbose) Console.Error.WriteLine(line);
		}

		static void AddLogLine(string line)
		{
			EngineHost.LogLines.Add(line);
			if (EngineHost.LogLines.Count > 200) EngineHost.LogLines.RemoveAt(0);
		}

		// ---- lifecycle ----
		internal static void Attach(GameObject go, Component c)
		{
			c.m_GameObject = go;
			go.m_Components.Add(c);
			if (c is MonoBehaviour mb) Behaviours.Add(mb);
		}

		internal static void Wake(MonoBehaviour mb)
		{
			if (mb.IsDestroyed) return;
			if (!mb.m_Awoken) { mb.m_Awoken = true; Call(mb, "Awake"); }
			if (mb.m_Enabled && !mb.m_Live && !mb.IsDestroyed && mb.m_GameObject.activeInHierarchy) { mb.m_Live = true; Call(mb, "OnEnable"); }
		}

		static void Sleep(MonoBehaviour mb)
		{
			StopCoroutines(mb, null);
			if (mb.m_Live) { mb.m_Live = false; Call(mb, "OnDisable"); }
		}

		internal static void EnabledChanged(MonoBehaviour mb)
		{
			if (!mb.m_Awoken || mb.IsDestroyed || !mb.m_GameObject.activeInHierarchy) return;
			if (mb.m_Enabled && !mb.m_Live) { mb.m_Live = true; Call(mb, "OnEnable"); }
			else if (!mb.m_Enabled && mb.m_Live) { mb.m_Live = false; Call(mb, "OnDisable"); }
		}

		internal static void ActiveChanged(GameObject go, bool was)
		{
			bool now = go.activeInHierarchy;
			if (was == now) return;
			if (now) ActivateTree(go); else DeactivateTree(go, true);
		}

		static void ActivateTree(GameObject go)
		{
			if (!go.activeInHierarchy) return;
			foreach (Component c in go.m_Components.ToArray()) if (c is MonoBehaviour mb) Wake(mb);
			foreach (Transform t in go.transform.m_Children.ToArray()) ActivateTree(t.m_GameObject);
		}

		static void DeactivateTree(GameObject go, bool root)
		{
			if (!root && !go.m_ActiveSelf) return;
			foreach (Component c in go.m_Components.ToArray()) if (c is MonoBehaviour mb) Sleep(mb);
			foreach (Transform t in go.transform.m_Children.ToArray()) DeactivateTree(t.m_GameObject, false);
		}

		// ---- frame ----
		internal static void Frame()
		{
			FrameCount++;
			// Game time advances by the fixed EngineHost.FrameStep each frame, whatever wall-clock
			// time passed, unlike Unity, where Time.time follows measured frame time; delays
			// resolve to whole frames, e.g. a 0.12 s WaitForSeconds or Invoke at a 0.05 s step
			// fires on the third frame after it was set.
			TimeNow += EngineHost.FrameStep;
			KeysDown.Clear(); KeysDown.UnionWith(KeysPressed); KeysPressed.Clear();
			Action[] posted = NextFrame.ToArray(); NextFrame.Clear();
			foreach (Action a in posted) { try { a(); } catch (Exception e) { ReportException(e, "plug-in answer"); } }
			MonoBehaviour[] snap = Behaviours.ToArray();
			foreach (MonoBehaviour mb in snap)
				if (mb.m_Live && !mb.m_Started && !mb.IsDestroyed)
				{
					mb.m_Started = true;
					if (Call(mb, "Start") is IEnumerator e) StartCoroutine(mb, e, "Start");
				}
			foreach (MonoBehaviour mb in snap)
				if (mb.m_Live && mb.m_Started && !mb.IsDestroyed) Call(mb, "Update");
			RunCoroutines();
			RunInvokes();
			EndOfFrame();
			KeysDown.Clear();
		}

		internal static void EndOfFrame()
		{
			for (int i = 0; i < s_Delayed.Count; i++)
				if (s_Delayed[i].Value <= TimeNow + 1e-4f) { ScheduleDestroy(s_Delayed[i].Key, 0f); s_Delayed.RemoveAt(i--); }
			for (int guard = 0; s_DestroyQueue.Count > 0 && guard < 100; guard++)
			{
				Object[] batch = s_DestroyQueue.ToArray();
				s_DestroyQueue.Clear();
				foreach (Object o in batch) DestroyNow(o, true);
			}
			Sweep();
			if (PendingLevel != null)
			{
				string level = PendingLevel;
				PendingLevel = null;
				try { LoadLevelNow(level); } catch (Exception e) { ReportException(e, "LoadLevel " + level); }
			}
		}

		// ---- coroutines ----
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			Coroutine co = new Coroutine { Owner = owner, Name = name, Routine = routine };
			if (routine == null) { co.Done = true; return co; }
			if (!owner.m_GameObject.activeInHierarchy)
			{
				Debug.LogWarning("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				co.Done = true;
				return co;
			}
			Coroutines.Add(co);
			Step(co);
			return co;
		}

		static void Step(Coroutine co)
		{
			if (co.Done) return;
			if (co.Owner.IsDestroyed || !co.Owner.m_GameObject.activeInHierarchy) { co.Done = true; return; }
			bool more;
			try { more = co.Routine.MoveNext(); }
			catch (Exception e) { ReportException(e, co.Owner.GetType().Name + " coroutine"); more = false; }
			if (co.Done) return;
			if (!more) { Finish(co); return; }
			object y = co.Routine.Current;
			co.WaitFrame = FrameCount;
			if (y is IEnumerator nested) y = StartCoroutine(co.Owner, nested, null);
			co.Wait = y;
			if (y is WaitForSeconds w) co.ResumeAt = TimeNow + w.m_Seconds;
			if (y is Coroutine inner && !inner.Done) inner.Waiter = co;
		}

		static void Finish(Coroutine co)
		{
			co.Done = true;
			Coroutine w = co.Waiter;
			if (w != null && !w.Done && ReferenceEquals(w.Wait, co)) Step(w);
		}

		static bool Ready(Coroutine co)
		{
			object y = co.Wait;
			if (y is Coroutine c) return c.Done;
			if (y is WaitForSeconds) return TimeNow >= co.ResumeAt - 1e-4f;
			if (y is WWW www) return www.isDone;
			return FrameCount > co.WaitFrame;
		}

		static void RunCoroutines()
		{
			foreach (Coroutine co in Coroutines.ToArray())
			{
				if (co.Done) continue;
				if (co.Owner.IsDestroyed || !co.Owner.m_GameObject.activeInHierarchy) { co.Done = true; continue; }
				if (Ready(co)) Step(co);
			}
			Coroutines.RemoveAll(c => c.Done);
		}

		internal static void StopCoroutines(MonoBehaviour mb, string name)
		{
			foreach (Coroutine co in Coroutines)
				if (ReferenceEquals(co.Owner, mb) && (name == null || co.Name == name)) co.Done = true;
		}

		static void RunInvokes()
		{
			Invokes.Sort((a, b) => a.Due.CompareTo(b.Due));
			foreach (Invocation inv in Invokes.ToArray())
			{
				if (inv.Due > TimeNow + 1e-4f || !Invokes.Remove(inv) || inv.Target.IsDestroyed) continue;
				MethodInfo m = FindMethod(inv.Target.GetType(), inv.Method, 0);
				if (m == null) Debug.LogError("Trying to Invoke method: " + inv.Target.GetType().Name + "." + inv.Method + " couldn't be called.");
				else Invoke(inv.Target, m, null);
			}
		}

		// ---- SendMessage ----
		internal static void SendMessage(GameObject go, string name, object value, bool hasValue, SendMessageOptions options)
		{
			bool found = false;
			if (Object.Alive(go) && go.activeInHierarchy)
				foreach (Component c in go.m_Components.ToArray())
				{
					if (!(c is MonoBehaviour) || c.IsDestroyed) continue;
					Type t = c.GetType();
					MethodInfo m = FindMethod(t, name, hasValue ? 1 : 0) ?? FindMethod(t, name, hasValue ? 0 : 1);
					if (m == null) continue;
					found = true;
					ParameterInfo[] ps = m.GetParameters();
					Invoke(c, m, ps.Length == 0 ? null : new object[] { ConvertArg(value, ps[0].ParameterType) });
				}
			if (!found && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + name + " has no receiver! (object '" + ((object)go == null ? "null" : go.name) + "')");
		}

		static object ConvertArg(object value, Type type)
		{
			if (value == null || !type.IsInstanceOfType(value))
			{
				try { if (value != null) return Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture); }
				catch (Exception) { }
				return type.IsValueType ? Activator.CreateInstance(type) : null;
			}
			return value;
		}

		// ---- destroy ----
		internal static void ScheduleDestroy(Object o, float t)
		{
			if (t > 0f) s_Delayed.Add(new KeyValuePair<Object, float>(o, TimeNow + t));
			else if (!s_DestroyQueue.Contains(o)) s_DestroyQueue.Add(o);
		}

		internal static void DestroyNow(Object o, bool messages)
		{
			if (o.IsDestroyed) return;
			if (o is GameObject go)
			{
				if (messages)
				{
					if (go.activeInHierarchy) DeactivateTree(go, true);
					CallOnDestroy(go);
					if (go.IsDestroyed) return;
				}
				Transform p = go.transform.m_Parent;
				if ((object)p != null) p.m_Children.Remove(go.transform);
				MarkDestroyed(go);
			}
			else if (o is Component c)
			{
				// Destroying a Transform is ignored silently here, while Unity logs an error for
				// it; to remove the object, the GameObject itself has to be destroyed.
				if (c is Transform) return;
				if (c is MonoBehaviour mb && messages)
				{
					StopCoroutines(mb, null);
					if (mb.m_Live) { mb.m_Live = false; Call(mb, "OnDisable"); }
					if (mb.m_Awoken) Call(mb, "OnDestroy");
				}
				c.m_GameObject.m_Components.Remove(c);
				c.m_Destroyed = true;
				if (c is MonoBehaviour b) StopCoroutines(b, null);
			}
			else o.m_Destroyed = true;
		}

		static void CallOnDestroy(GameObject go)
		{
			foreach (Component c in go.m_Components.ToArray()) if (c is MonoBehaviour mb && mb.m_Awoken && !mb.m_Destroyed) Call(mb, "OnDestroy");
			foreach (Transform t in go.transform.m_Children.ToArray()) CallOnDestroy(t.m_GameObject);
		}

		static void MarkDestroyed(GameObject go)
		{
			go.m_Destroyed = true;
			foreach (Component c in go.m_Components)
			{
				c.m_Destroyed = true;
				if (c is MonoBehaviour mb) { mb.m_Live = false; StopCoroutines(mb, null); }
			}
			foreach (Transform t in go.transform.m_Children) MarkDestroyed(t.m_GameObject);
		}

		internal static void Sweep()
		{
			Objects.RemoveAll(g => g.m_Destroyed);
			Behaviours.RemoveAll(b => b.IsDestroyed);
			Coroutines.RemoveAll(c => c.Done);
			Invokes.RemoveAll(i => i.Target.IsDestroyed);
		}

		// ---- scenes ----
		internal static void LoadLevelNow(string name)
		{
			foreach (GameObject go in Objects.ToArray())
				if (!go.m_Destroyed && (object)go.transform.m_Parent == null && !go.m_DontDestroy) DestroyNow(go, true);
			Sweep();
			LoadedLevel = name;
			if (EngineHost.SceneBuilder != null) EngineHost.SceneBuilder(name);
		}

		internal static void Reset()
		{
			foreach (GameObject go in Objects.ToArray()) MarkDestroyed(go);
			Objects.Clear(); Behaviours.Clear(); Coroutines.Clear(); Invokes.Clear(); NextFrame.Clear();
			KeysDown.Clear(); KeysPressed.Clear(); s_DestroyQueue.Clear(); s_Delayed.Clear();
			PendingLevel = null; LoadedLevel = ""; TimeNow = 0f; FrameCount = 0;
		}

		// ---- Instantiate ----
		internal static Object Clone(Object original)
		{
			if (!Object.Alive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			Component comp = original as Component;
			GameObject src = comp != null ? comp.m_GameObject : original as GameObject;
			if ((object)src == null)
			{
				Object copy = original.ShallowCopy();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject root = CopyObjects(src, null, map);
			root.name = src.name + "(Clone)";
			foreach (KeyValuePair<object, object> pair in map)
				if (pair.Key is Component sc && !(sc is Transform)) CopyFields(sc, pair.Value, map);
			if (root.activeInHierarchy) ActivateTree(root);
			return comp != null ? (Object)map[comp] : root;
		}

		static GameObject CopyObjects(GameObject src, Transform parent, Dictionary<object, object> map)
		{
			GameObject go = new GameObject(src.name);
			go.m_ActiveSelf = src.m_ActiveSelf;
			map[src] = go;
			map[src.transform] = go.transform;
			go.transform.localPosition = src.transform.localPosition;
			go.transform.localScale = src.transform.localScale;
			go.transform.localEulerAngles = src.transform.localEulerAngles;
			if ((object)parent != null) { go.transform.m_Parent = parent; parent.m_Children.Add(go.transform); }
			foreach (Component c in src.m_Components)
			{
				if (c is Transform || c.m_Destroyed) continue;
				Component copy;
				try { copy = (Component)Activator.CreateInstance(c.GetType(), true); }
				catch (MissingMethodException) { copy = (Component)System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(c.GetType()); }
				if (copy is Behaviour b) b.m_Enabled = ((Behaviour)c).m_Enabled;
				Attach(go, copy);
				map[c] = copy;
			}
			foreach (Transform child in src.transform.m_Children) CopyObjects(child.m_GameObject, go.transform, map);
			return go;
		}

		static FieldInfo[] CopyableFields(Type type)
		{
			if (s_Fields.TryGetValue(type, out FieldInfo[] fields)) return fields;
			var list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
				list.AddRange(t.GetFields(Declared));
			return s_Fields[type] = list.ToArray();
		}

		static void CopyFields(Component src, object dst, Dictionary<object, object> map)
		{
			foreach (FieldInfo f in CopyableFields(src.GetType()))
			{
				object v = f.GetValue(src);
				// Unity serializes no instance of a plain class (an AnimHandle...): the clone keeps its own.
				if (v != null && !(v is Object) && !(v is string) && !(v is Array) && !(v is Delegate) && !v.GetType().IsValueType
					&& !v.GetType().IsGenericType && !v.GetType().IsSerializable)
					continue;
				f.SetValue(dst, CopyValue(v, map));
			}
		}

		static object Remap(object v, Dictionary<object, object> map)
		{
			return v is Object && map.TryGetValue(v, out object m) ? m : v;
		}

		// Unity copies serialized arrays and lists: give the clone its own, with elements re-pointed into the copy.
		static object CopyValue(object v, Dictionary<object, object> map)
		{
			if (v == null || v is string || v.GetType().IsValueType) return v;
			if (v is Object) return Remap(v, map);
			Type t = v.GetType();
			if (v is Array a && a.Rank == 1)
			{
				Array copy = (Array)a.Clone();
				if (!t.GetElementType().IsValueType)
					for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
				return copy;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList copy = (IList)Activator.CreateInstance(t);
				foreach (object e in (IList)v) copy.Add(Remap(e, map));
				return copy;
			}
			if (t.IsGenericType && (t.GetGenericTypeDefinition() == typeof(Dictionary<,>) || t.GetGenericTypeDefinition() == typeof(HashSet<>)))
				return Activator.CreateInstance(t, v);
			// Each part of the invocation list whose target is a copied Object is re-bound to its
			// counterpart in the clone; Unity does not serialize plain delegate fields, so it
			// makes no such copy.
			if (v is Delegate d)
			{
				Delegate result = null;
				foreach (Delegate part in d.GetInvocationList())
				{
					Delegate p = part;
					if (part.Target is Object && map.TryGetValue(part.Target, out object nt)) p = Delegate.CreateDelegate(part.GetType(), nt, part.Method);
					result = Delegate.Combine(result, p);
				}
				return result;
			}
			return v;
		}
	}
}
