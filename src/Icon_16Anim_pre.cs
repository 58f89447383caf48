/*
 * Plays a looping frame animation over one board position and counts its last-frame callbacks.
 * After 27 of them, it tells the parent DiamondBar_pre to start its point rounds and destroys
 * itself.
 */
using UnityEngine;

[AddComponentMenu("Slots/Prefab/Icon_16Anim_pre")]
public class Icon_16Anim_pre : ViewBase
{
	public UIAtlas m_Icon_16Atlas;
	public UISprite Icon_16Img;
	private AnimHandle m_Icon_16Anim=new AnimHandle();
	private bool m_PlayAnim = false;
	private int m_AnimMaxCount = 27;
	private int m_AnimCount = 0;
	
	void Start()
	{
		SatrtPlayIcon_16Anim();
	}
	
	void Update()
	{
		if(m_PlayAnim)
		m_Icon_16Anim.F_Update();	
	}
	
	public void F_Init(float PosX, float PosY)
	{
		safeUseDB();
		
		string resName="icon_16_Anim";
		// F_IsResInResDic returns the atlas when it already exists; otherwise one is built from
		// the theme pack and reused on later calls.
		Icon_16Img.atlas=InitWildAnimRes(resName,m_Icon_16Atlas);
		Icon_16Img.spriteName="01";
		Icon_16Img.MakePixelPerfect();
		
		m_Icon_16Anim.F_AddAnimAtlas(Icon_16Img.atlas);
		m_Icon_16Anim.F_SetPlayAnimObj(Icon_16Img);
		m_Icon_16Anim.AnimPlaySpeed=15;

		transform.localPosition = new Vector3(transform.position.x - PosX, transform.position.y - PosY, -20);

	}
	
	private void SatrtPlayIcon_16Anim()
	{
		m_PlayAnim = true;
		Icon_16Img.enabled=true;
		if(!m_Icon_16Anim.IsPlayingAnim)
		{
			// Each time the loop reaches its last frame, PlayAnimLastFrame is invoked by name on
			// this object.
			m_Icon_16Anim.F_StartPlayAnim(true,true,gameObject,"PlayAnimLastFrame");
		}
	}
	
	private UIAtlas InitWildAnimRes(string resName,UIAtlas modelAtlas)
	{
		UIAtlas iconAtlas=m_ControlMgr.m_AtlasMgr.F_IsResInResDic(resName);
		if(iconAtlas == null)
		{
			string theme_name=m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.name;
			
			Texture2D tex_icon =  m_ControlMgr.m_ResHelper.F_GetTextureInResPack(theme_name,resName);
			
			iconAtlas=m_ControlMgr.m_AtlasMgr.F_ChangeAnimFromTexture2d(tex_icon,resName,modelAtlas,"line");
		}
		return iconAtlas;
	}
	
	private void PlayAnimLastFrame()
	{
		 m_AnimCount++;
        if (m_AnimCount >= m_AnimMaxCount)
        {
            F_PlayAnimEnd();
        }
	}
	
	public void F_PlayAnimEnd()
	{
		m_AnimCount = 0;
		Icon_16Img.enabled = false;
		m_Icon_16Anim.F_StopPlayAnim();
		// The parent must carry DiamondBar_pre, which holds because CreateIcon_16Point parents
		// each icon to the bar.
		transform.parent.GetComponent<DiamondBar_pre>().EndIcon16_Anim();
		Destroy(gameObject);
	}
}
