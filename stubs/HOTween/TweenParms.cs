// Stand-in for HOTween v1's TweenParms (Holoville.HOTween): the chained tween settings.
using System.Collections.Generic;
using Holoville.HOTween.Plugins.Core;

namespace Holoville.HOTween
{
	public class TweenParms
	{
		internal struct PropInfo
		{
			public string m_Name;
			public ABSTweenPlugin m_Plugin;
		}

		internal readonly List<PropInfo> m_Props = new List<PropInfo>();
		/// <summary>
		/// Linear by default in this stub, unlike HOTween, whose default ease (HOTween.defEaseType)
		/// is EaseOutExpo.
		/// </summary>
		internal EaseType m_EaseType = EaseType.Linear;
		internal TweenDelegate.TweenCallback m_OnStepComplete;

		public TweenParms Prop(string propName, ABSTweenPlugin plugin)
		{
			m_Props.Add(new PropInfo { m_Name = propName, m_Plugin = plugin });
			return this;
		}

		public TweenParms Ease(EaseType easeType)
		{
			m_EaseType = easeType;
			return this;
		}

		public TweenParms OnStepComplete(TweenDelegate.TweenCallback function)
		{
			m_OnStepComplete = function;
			return this;
		}
	}
}
