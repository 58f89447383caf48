// Stand-in for UnityEngine.Transform (no Unity here): parent/children links and local position, scale and
// euler angles; world position is the parent chain (scaled local positions summed). Setting parent keeps local values.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform m_Parent;
		internal readonly List<Transform> m_Children = new List<Transform>();

		Vector3 m_LocalPosition = Vector3.zero, m_LocalScale = Vector3.one, m_LocalEulerAngles = Vector3.zero;

		public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
		public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }
		public Vector3 localEulerAngles { get { return m_LocalEulerAngles; } set { m_LocalEulerAngles = value; } }

		internal Transform() { }

		public Transform parent
		{
			get { return m_Parent; }
			set
			{
				if (ReferenceEquals(value, m_Parent) || ReferenceEquals(value, this)) return;
				bool was = m_GameObject.activeInHierarchy;
				if ((object)m_Parent != null) m_Parent.m_Children.Remove(this);
				// Local values stay unchanged, so the world position moves with the new parent.
				// Unity's parent setter keeps world position, rotation and scale and changes the
				// local values instead.
				m_Parent = value;
				if ((object)value != null) value.m_Children.Add(this);
				Engine.ActiveChanged(m_GameObject, was);
			}
		}

		public Transform root { get { Transform t = this; while ((object)t.m_Parent != null) t = t.m_Parent; return t; } }

		Vector3 lossyScale
		{
			get
			{
				Vector3 s = localScale;
				for (Transform p = m_Parent; (object)p != null; p = p.m_Parent) s = new Vector3(s.x * p.localScale.x, s.y * p.localScale.y, s.z * p.localScale.z);
				return s;
			}
		}

		public Vector3 position
		{
			get
			{
				if ((object)m_Parent == null) return localPosition;
				Vector3 ps = m_Parent.lossyScale;
				// Parent rotation (localEulerAngles) plays no part here, so a rotated parent gives
				// the same world position as an unrotated one. Unity rotates the child offset by
				// it.
				return m_Parent.position + new Vector3(localPosition.x * ps.x, localPosition.y * ps.y, localPosition.z * ps.z);
			}
			set
			{
				if ((object)m_Parent == null) { localPosition = value; return; }
				Vector3 ps = m_Parent.lossyScale, d = value - m_Parent.position;
				localPosition = new Vector3(Div(d.x, ps.x), Div(d.y, ps.y), Div(d.z, ps.z));
			}
		}

		static float Div(float a, float b) { return b == 0f ? 0f : a / b; }

		public int childCount { get { return m_Children.Count; } }
		public Transform GetChild(int index) { return m_Children[index]; }

		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				Transform next = null;
				foreach (Transform c in t.m_Children) if (c.m_GameObject.name == part) { next = c; break; }
				if ((object)next == null) return null;
				t = next;
			}
			return t;
		}

		public IEnumerator GetEnumerator() { return m_Children.ToArray().GetEnumerator(); }
	}
}
