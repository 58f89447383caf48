// Stand-in for UnityEngine.Component, Behaviour and MonoBehaviour (no Unity here): the scripts' base classes,
// with coroutines, Invoke and the enabled switch; the engine loop in Engine.cs calls their message methods.
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject m_GameObject;

		public GameObject gameObject { get { return m_GameObject; } }
		public Transform transform { get { return (object)m_GameObject == null ? null : m_GameObject.transform; } }

		public override string name
		{
			get { return (object)m_GameObject == null ? base.name : m_GameObject.name; }
			set { if ((object)m_GameObject != null) m_GameObject.name = value; else base.name = value; }
		}

		internal override bool IsDestroyed { get { return m_Destroyed || (object)m_GameObject == null || m_GameObject.m_Destroyed; } }

		public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return m_GameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return m_GameObject.GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return m_GameObject.GetComponentsInChildren<T>(includeInactive); }

		public void SendMessage(string methodName) { m_GameObject.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { m_GameObject.SendMessage(methodName, value); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { m_GameObject.SendMessage(methodName, value, options); }
	}

	public class Behaviour : Component
	{
		internal bool m_Enabled = true;

		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (value == m_Enabled) return;
				m_Enabled = value;
				if (this is MonoBehaviour mb) Engine.EnabledChanged(mb);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool m_Awoken, m_Started, m_Live;

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }

		public Coroutine StartCoroutine(string methodName)
		{
			MethodInfo m = Engine.FindMethod(GetType(), methodName, 0);
			// When no zero-parameter method has that name, this stub logs and returns a Coroutine
			// that is already done, so a coroutine yielding it resumes on its next check; Unity
			// returns null here instead.
			if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started: no such method on " + GetType().Name); return Engine.StartCoroutine(this, null, methodName); }
			return Engine.StartCoroutine(this, m.Invoke(this, null) as IEnumerator, methodName);
		}

		public void StopCoroutine(string methodName) { Engine.StopCoroutines(this, methodName); }
		public void StopAllCoroutines() { Engine.StopCoroutines(this, null); }

		public void Invoke(string methodName, float time) { Engine.Invokes.Add(new Engine.Invocation { Target = this, Method = methodName, Due = Time.time + time }); }
		public void CancelInvoke() { Engine.Invokes.RemoveAll(i => ReferenceEquals(i.Target, this)); }
		public void CancelInvoke(string methodName) { Engine.Invokes.RemoveAll(i => ReferenceEquals(i.Target, this) && i.Method == methodName); }
	}
}
