// Stand-in for HOTween v1's Tweener (Holoville.HOTween): one running tween, stepped by the runner.
using System.Reflection;

namespace Holoville.HOTween
{
	/// <summary>
	/// Unlike HOTween's Tweener, this one has no public members (no Kill, Play or Pause), so a
	/// tween runs until it finishes or its target is destroyed.
	/// </summary>
	public class Tweener
	{
		readonly object m_Target;
		readonly float m_Duration;
		readonly TweenParms m_Parms;
		float m_Elapsed;

		internal Tweener(object target, float duration, TweenParms parms)
		{
			m_Target = target;
			m_Duration = duration;
			m_Parms = parms;
		}

		/// <summary>Advances by dt; false when the tween is over (finished or its target destroyed).</summary>
		internal bool Step(float dt)
		{
			UnityEngine.Object unityTarget = m_Target as UnityEngine.Object;
			if (m_Target == null || (!ReferenceEquals(unityTarget, null) && unityTarget == null))
				return false;
			m_Elapsed += dt;
			float t = m_Duration <= 0f ? 1f : System.Math.Min(1f, m_Elapsed / m_Duration);
			float eased = Ease(m_Parms.m_EaseType, t);
			foreach (TweenParms.PropInfo prop in m_Parms.m_Props)
				SetValue(prop.m_Name, prop.m_Plugin.GetValue(eased));
			if (t < 1f)
				return true;
			if (m_Parms.m_OnStepComplete != null)
				m_Parms.m_OnStepComplete();
			return false;
		}

		void SetValue(string name, object value)
		{
			PropertyInfo property = m_Target.GetType().GetProperty(name, BindingFlags.Public | BindingFlags.Instance);
			if (property != null)
			{
				property.SetValue(m_Target, value, null);
				return;
			}
			FieldInfo field = m_Target.GetType().GetField(name, BindingFlags.Public | BindingFlags.Instance);
			if (field != null)
				field.SetValue(m_Target, value);
		}

		static float Ease(EaseType ease, float t)
		{
			switch (ease)
			{
			case EaseType.EaseInSine: return 1f - (float)System.Math.Cos(t * System.Math.PI / 2);
			case EaseType.EaseOutSine: return (float)System.Math.Sin(t * System.Math.PI / 2);
			case EaseType.EaseInOutSine: return (float)(1 - System.Math.Cos(t * System.Math.PI)) / 2f;
			case EaseType.EaseInQuad: return t * t;
			case EaseType.EaseOutQuad: return t * (2f - t);
			case EaseType.EaseInOutQuad: return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
			default: return t;
			}
		}
	}
}
