// Stand-in for MMT's MobileMovieTexture (Mobile Movie Texture plug-in, namespace MMT): nothing is
// drawn; a movie plays for `length` seconds of game time from when the object becomes active (or a
// new Path is set), then raises onFinished once.
using UnityEngine;

namespace MMT
{
	public class MobileMovieTexture : MonoBehaviour
	{
		public delegate void OnFinished(MobileMovieTexture sender);

		public event OnFinished onFinished;

		/// <summary>Seconds of game time a movie plays.</summary>
		public float length = 3f;

		string m_Path = string.Empty;
		float m_Time;
		bool m_Playing;

		public string Path
		{
			get { return m_Path; }
			set
			{
				m_Path = value;
				Play();
			}
		}

		void OnEnable()
		{
			Play();
		}

		void OnDisable()
		{
			m_Playing = false;
		}

		void Update()
		{
			if (!m_Playing)
				return;
			m_Time += Time.deltaTime;
			if (m_Time >= length)
			{
				m_Playing = false;
				Debug.Log("[MMT] finished " + m_Path);
				if (onFinished != null)
					onFinished(this);
			}
		}

		void Play()
		{
			m_Time = 0f;
			m_Playing = true;
		}
	}
}
