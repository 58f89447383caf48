using UnityEngine;

/// <summary>
/// The flashing of the spin button while a spin may be started. Both calls come repeatedly, so
/// each only acts on a change.
/// </summary>
public class WaitSpin_pre : ViewBase
{
	#region Var
	public UISprite FlashSprite;//闪光
	public TweenAlpha FlashTween;//闪动, a ping-pong tween in the prefab

	private bool m_IsPlay = false;
	#endregion

	#region Event
	void Start()
	{
		safeUseDB();
		if (!m_IsPlay)
		{
			FlashSprite.enabled = false;
			FlashTween.enabled = false;
		}
	}
	#endregion

	#region Interface
	/// <summary>
	/// 按钮闪动效果开始
	/// </summary>
	public void F_StartPlay()
	{
		if (!m_IsPlay)
		{
			m_IsPlay = true;
			FlashSprite.enabled = true;
			FlashTween.Reset();
			FlashTween.enabled = true;
		}
	}

	/// <summary>
	/// 按钮闪动效果停止
	/// </summary>
	public void F_StopPlay()
	{
		if (m_IsPlay)
		{
			m_IsPlay = false;
			FlashTween.enabled = false;
			FlashTween.Reset();
			FlashSprite.enabled = false;
		}
	}
	#endregion
}
