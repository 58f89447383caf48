// Stand-in for UnityEngine.Object (no Unity here): names, Unity's null semantics for destroyed objects,
// Destroy deferred to the end of the frame, Instantiate copying a whole GameObject hierarchy, DontDestroyOnLoad.
namespace UnityEngine
{
	public class Object
	{
		string m_Name = "";
		internal bool m_Destroyed;

		public virtual string name { get { return m_Name; } set { m_Name = value; } }

		internal virtual bool IsDestroyed { get { return m_Destroyed; } }

		internal static bool Alive(Object o) { return (object)o != null && !o.IsDestroyed; }

		public static bool operator ==(Object a, Object b)
		{
			bool la = Alive(a), lb = Alive(b);
			if (!la || !lb) return !la && !lb;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static implicit operator bool(Object o) { return Alive(o); }

		public override bool Equals(object other)
		{
			if (other == null) return !Alive(this);
			Object o = other as Object;
			return (object)o != null && this == o;
		}

		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }

		/// <summary>
		/// This writes the type name without its namespace, as in "Cube (GameObject)". Unity's
		/// Object.ToString writes the full name, "Cube (UnityEngine.GameObject)".
		/// </summary>
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }

		public static void Destroy(Object obj, float t)
		{
			if (!Alive(obj)) return;
			Engine.ScheduleDestroy(obj, t);
		}

		public static Object Instantiate(Object original) { return Engine.Clone(original); }

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			if ((object)go == null && target is Component c) go = c.gameObject;
			if ((object)go != null) go.transform.root.gameObject.m_DontDestroy = true;
		}

		internal Object ShallowCopy() { return (Object)MemberwiseClone(); }
	}
}
