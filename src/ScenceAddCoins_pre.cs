using UnityEngine;

/// <summary>
/// The coin "+" animation beside the balance: plays the frames of AnimSprite's atlas once when the
/// balance starts rising. The caller times the rest itself.
/// </summary>
public class ScenceAddCoins_pre : ViewBase
{
	#region Var
	public UISprite AnimSprite;//金币动画
	public GameObject ManObj;//人物, shown with the coins when asked

	private int m_playSpeed = 15;//播放速度
	private bool m_IsStartPlay = false;
	private bool m_IsInit = false;

	AnimHandle m_AddAnim = new AnimHandle();
	#endregion

	#region Event
	void Start()
	{
		safeUseDB();
		InitAnim();
		if (!m_IsStartPlay)
		{
			AnimSprite.enabled = false;
		}
	}

	void Update()
	{
		if (m_IsStartPlay)
		{
			m_AddAnim.F_Update();
			// One pass, then hidden.
			if (!m_AddAnim.IsPlayingAnim)
			{
				StopPlay();
			}
		}
	}
	#endregion

	#region Interface
	/// <summary>
	/// Starts the animation again from the first frame; isShowMan shows the figure with it.
	/// </summary>
	public void F_StartPlay(bool isShowMan)
	{
		InitAnim();
		if (ManObj != null)
		{
			ManObj.SetActive(isShowMan);
		}
		AnimSprite.enabled = true;
		m_AddAnim.F_StopPlayAnim();
		m_AddAnim.F_StartPlayAnim(true, false, null, string.Empty);
		m_IsStartPlay = true;
	}
	#endregion

	#region Private
	// Can be called before Start: the caller may play it on its first frame.
	private void InitAnim()
	{
		if (!m_IsInit)
		{
			m_IsInit = true;
			m_AddAnim.F_AddAnimAtlas(AnimSprite.atlas);
			m_AddAnim.F_SetPlayAnimObj(AnimSprite);
			m_AddAnim.AnimPlaySpeed = m_playSpeed;
		}
	}

	private void StopPlay()
	{
		m_IsStartPlay = false;
		m_AddAnim.F_StopPlayAnim();
		AnimSprite.enabled = false;
		if (ManObj != null)
		{
			ManObj.SetActive(false);
		}
	}
	#endregion
}
