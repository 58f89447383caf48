using UnityEngine;

/// <summary>
/// The free-spin trigger animation on one cell, looped until SlotsRewardMgr destroys it (next
/// spin, or the end of the free spins).
/// </summary>
public class FreeSpinAniAnim_pre : ViewBase
{
	#region Var
	public UISprite AnimImg;
	public UIAtlas AnimAtlas;//帧动画

	AnimHandle m_Anim = new AnimHandle();
	#endregion

	#region Event
	void Update()
	{
		m_Anim.F_Update();
	}
	#endregion

	#region Interface
	/// <summary>
	/// cell: reel*3 + row, where the animation is placed.
	/// </summary>
	public void F_Init(int cell)
	{
		safeUseDB();
		Vector3 pos = m_ControlMgr.m_DBMgr.m_RewardConfig.F_GetPosByIconIndex(cell);
		AnimImg.transform.localPosition = new Vector3(pos.x, pos.y, -2f);
		AnimImg.atlas = AnimAtlas;
		AnimImg.enabled = true;
		m_Anim.F_AddAnimAtlas(AnimAtlas);
		m_Anim.F_SetPlayAnimObj(AnimImg);
		m_Anim.AnimPlaySpeed = 10;
		m_Anim.F_StartPlayAnim(true, true, null, string.Empty);
	}
	#endregion
}
