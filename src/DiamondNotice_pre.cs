/*
 * Shows a themed "Notice" sprite and removes its parent object on whichever trigger comes first: a
 * StartSpin event, an EndDiaMondNOtice event, a click, or becoming visible.
 */
using UnityEngine;
using System;

[AddComponentMenu("Slots/Prefab/DiamondNotice_pre")]
public class DiamondNotice_pre : ViewBase, EventHandler
{
	public UISprite NoticeSprite;
	
	private bool m_ifStartDestory = false;
	
	private float m_DestoryDelayTIme = 6.0f;
	
	void Awake()
	{
		safeUseDB();
		RegisterEventHandle(EM_GAMEEVENT.EndDiaMondNOtice,this);
		RegisterEventHandle(EM_GAMEEVENT.StartSpin,this);
		Init();
	}
	
	void Init()
	{
		string spriteName="Notice";
		string theme_name=m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.name;
		
		Texture2D tex_sprite =  m_ControlMgr.m_ResHelper.F_GetTextureInResPack(theme_name,spriteName);
		
		m_ControlMgr.m_AtlasMgr.F_ChangeImageAtlasFromResPack(NoticeSprite,spriteName,tex_sprite,"AllPngWH",string.Empty);
		
		NoticeSprite.MakePixelPerfect();
	}
	
	void Start()
	{
	}
	
	public void HandleEventMsg(EM_GAMEEVENT EventId,object Parameter1,object Parameter2)
	{
		switch(EventId)
		{
		case EM_GAMEEVENT.EndDiaMondNOtice:
			// Parameter1 must be a boxed int. A value of 0 starts a six-second countdown in
			// Update; any other value removes the notice at once.
			if ((int)Parameter1 == 0)
			{
				m_ifStartDestory = true;
			}
			else
			{
				UnregisterObjEvent(this);
				GameObject.Destroy(transform.parent.gameObject);
			}
			
			break;
		case EM_GAMEEVENT.StartSpin:
			UnregisterObjEvent(this);
			GameObject.Destroy(transform.parent.gameObject);
			break;
		}
	}
	
	void OnClick()
	{
		UnregisterObjEvent(this);
		
		// Unregisters at once, but removes the notice only after six seconds.
		GameObject.Destroy(transform.parent.gameObject,6.0f);
	}
	
	void Update()
	{
		if (m_ifStartDestory)
		{
			m_DestoryDelayTIme -= Time.deltaTime;
			if (m_DestoryDelayTIme <= 0)
			{
				UnregisterObjEvent(this);
				GameObject.Destroy(transform.parent.gameObject);
			}
		}
	}
	
	void OnBecameVisible()
	{	
		// Whenever the notice becomes visible, its parent is scheduled for removal two seconds
		// later.
		Destroy(transform.parent.gameObject,2.0f);
	}
}
