// Stand-in for HOTween v1 (Holoville.HOTween): HOTween.To tweens a property of the target over
// game time; a hidden runner object advances the tweens every frame.
using System.Collections.Generic;
using UnityEngine;

namespace Holoville.HOTween
{
	public class HOTween
	{
		public static Tweener To(object target, float duration, TweenParms parms)
		{
			Tweener tweener = new Tweener(target, duration, parms);
			HOTweenRunner.Add(tweener);
			return tweener;
		}
	}

	/// <summary>Hidden object that advances the running tweens with Time.deltaTime.</summary>
	internal class HOTweenRunner : MonoBehaviour
	{
		static HOTweenRunner s_Instance;
		static readonly List<Tweener> s_Tweens = new List<Tweener>();

		internal static void Add(Tweener tweener)
		{
			// Unity null: a runner destroyed by a reset compares equal to null; its tweens go with it.
			if (s_Instance == null)
			{
				s_Tweens.Clear();
				GameObject go = new GameObject("HOTween");
				UnityEngine.Object.DontDestroyOnLoad(go);
				s_Instance = go.AddComponent<HOTweenRunner>();
			}
			s_Tweens.Add(tweener);
		}

		void Update()
		{
			float dt = Time.deltaTime;
			foreach (Tweener tweener in s_Tweens.ToArray())
			{
				if (!tweener.Step(dt))
					s_Tweens.Remove(tweener);
			}
		}
	}
}
