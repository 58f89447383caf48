using UnityEngine;

/// <summary>
/// The tutorial's tap pointer: a 300x300 frame animation that loops the frames of AnimSprite's
/// atlas until its object is hidden.
/// </summary>
public class Anim_300x300_pre : ViewBase
{
	#region Var
	public UISprite AnimSprite;

	private int m_playSpeed = 10;//播放速度
	private bool m_IsInit = false;

	AnimHandle m_Anim = new AnimHandle();
	#endregion

	#region Event
	void Start()
	{
		safeUseDB();
	}

	void Update()
	{
		m_Anim.F_Update();
	}
	#endregion

	#region Interface
	/// <summary>
	/// Starts looping; a second call while it plays does not restart it.
	/// </summary>
	public void F_StartPlay()
	{
		if (!m_IsInit)
		{
			m_IsInit = true;
			m_Anim.F_AddAnimAtlas(AnimSprite.atlas);
			m_Anim.F_SetPlayAnimObj(AnimSprite);
			m_Anim.AnimPlaySpeed = m_playSpeed;
		}
		AnimSprite.enabled = true;
		if (!m_Anim.IsPlayingAnim)
		{
			m_Anim.F_StartPlayAnim(true, true, null, string.Empty);
		}
	}
	#endregion
}
