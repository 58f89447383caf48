// Stand-in for HOTween v1's enums and delegates (Holoville.HOTween): EaseType, PathType, TweenDelegate.
namespace Holoville.HOTween
{
	public enum EaseType
	{
		Linear,
		EaseInSine,
		EaseOutSine,
		EaseInOutSine,
		EaseInQuad,
		EaseOutQuad,
		EaseInOutQuad
	}

	public enum PathType
	{
		Linear,
		Curved
	}

	public class TweenDelegate
	{
		public delegate void TweenCallback();
	}
}
