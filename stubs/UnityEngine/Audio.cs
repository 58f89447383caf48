// Stand-in for UnityEngine's AudioSource, Animator, Collider and BoxCollider (no Unity here): silent playback that
// lasts the clip's length in game time, an Animator to switch on and off, colliders as NGUI hit areas.
namespace UnityEngine
{
	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1f;
		bool m_Playing;
		float m_StartTime;

		public void Play() { m_Playing = Object.Alive(clip); m_StartTime = Time.time; }
		public void Stop() { m_Playing = false; }

		public bool isPlaying
		{
			get
			{
				if (!m_Playing) return false;
				if (!loop && Object.Alive(clip) && clip.length > 0f && Time.time >= m_StartTime + clip.length) m_Playing = false;
				return m_Playing;
			}
		}
	}

	public sealed class Animator : Behaviour { }

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
	}

	public sealed class BoxCollider : Collider
	{
		public Vector3 size { get; set; } = Vector3.one;
		public Vector3 center { get; set; } = Vector3.zero;
	}
}
