// Stand-in for UnityEngine.Coroutine and WaitForSeconds (no Unity here): what StartCoroutine returns and
// what coroutines yield; Engine.cs steps them each frame after Update.
using System.Collections;

namespace UnityEngine
{
	public sealed class Coroutine
	{
		internal MonoBehaviour Owner;
		internal string Name;
		internal IEnumerator Routine;
		internal object Wait;
		internal int WaitFrame;
		internal float ResumeAt;
		internal bool Done;
		internal Coroutine Waiter;

		internal Coroutine() { }
	}

	public sealed class WaitForSeconds
	{
		internal readonly float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}
}
