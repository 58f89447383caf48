/*
 * Swaps the wild sprite's atlas for the lockWild atlas. It reuses the atlas manager's cached copy
 * when there is one, and otherwise builds it from the mission's WildAnim texture with WildAtlas as
 * the template.
 */
using UnityEngine;

/// <summary>
/// 	中奖后的动画，美术的后缀已经修改成相应的
/// </summary>
public class RewardAnim_pre : ViewBase 
{
	//高级新增的
	public UISprite WildSpr;
	public UIAtlas WildAtlas;	//临时的替换图集
	
	private bool m_ifBoom;	//手动初始化对应的爆炸状态
	public GameObject Boom;
	
	// Use this for initialization
	void Start()
	{
		safeUseDB();
		UIAtlas reAtlas = m_ControlMgr.m_AtlasMgr.F_IsResInResDic("lockWild");
		if( reAtlas == null )
		{
			string bg_curMissionName = m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.name;
			Texture2D topTexture2D = m_ControlMgr.m_ResHelper.F_GetTextureInResPack( bg_curMissionName,
																					 "WildAnim" );
			reAtlas = m_ControlMgr.m_AtlasMgr.F_ChangeAnimFromTexture2d(topTexture2D, "lockWild",
																	   WildAtlas, "lockWild");
		}
		WildSpr.atlas = reAtlas;
		
		// F_InitBoom has to be called before Start runs, or Boom is never activated.
		if( m_ifBoom )
		{
			Boom.SetActive(true);
		}
	}
	
	//高级手动初始化中奖动画爆炸状态
	public void F_InitBoom()
	{
		m_ifBoom = true;
	}
}
