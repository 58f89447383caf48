// Stand-in for HOTween v1's plug-ins (Holoville.HOTween.Plugins): ABSTweenPlugin and PlugVector3Path.
// The path is followed piecewise linearly at constant speed, for Curved paths too.
using UnityEngine;

namespace Holoville.HOTween.Plugins.Core
{
	public abstract class ABSTweenPlugin
	{
		/// <summary>Value of the tweened property at eased time t (0..1).</summary>
		internal abstract object GetValue(float t);
	}
}

namespace Holoville.HOTween.Plugins
{
	using Holoville.HOTween.Plugins.Core;

	public class PlugVector3Path : ABSTweenPlugin
	{
		readonly Vector3[] m_Path;

		public PlugVector3Path(Vector3[] path, PathType pathType)
		{
			m_Path = (Vector3[])path.Clone();
		}

		internal override object GetValue(float t)
		{
			if (m_Path.Length == 1 || t <= 0f)
				return m_Path[0];
			if (t >= 1f)
				return m_Path[m_Path.Length - 1];
			float total = 0f;
			for (int i = 1; i < m_Path.Length; i++)
				total += Distance(m_Path[i - 1], m_Path[i]);
			float left = t * total;
			for (int i = 1; i < m_Path.Length; i++)
			{
				float length = Distance(m_Path[i - 1], m_Path[i]);
				if (left <= length && length > 0f)
				{
					float k = left / length;
					Vector3 a = m_Path[i - 1], b = m_Path[i];
					return new Vector3(a.x + (b.x - a.x) * k, a.y + (b.y - a.y) * k, a.z + (b.z - a.z) * k);
				}
				left -= length;
			}
			return m_Path[m_Path.Length - 1];
		}

		static float Distance(Vector3 a, Vector3 b)
		{
			float x = b.x - a.x, y = b.y - a.y, z = b.z - a.z;
			return (float)System.Math.Sqrt(x * x + y * y + z * z);
		}
	}
}
