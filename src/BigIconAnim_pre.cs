/*
 * Plays a sprite-atlas animation picked from the slots data and repeats it a fixed number of
 * cycles before sending a message to an object supplied by the caller. Init must run before Start.
 * Init stores the callback, picks the atlas, attaches the sprite and loads the sound. Start begins
 * playback with PlayAnimLastFrame as the notification method, and Update advances the handle each
 * frame. PlayAnimLastFrame and F_PlayAnimEnd count notifications into cycles.
 */
using UnityEngine;

/// <summary>
/// 	大头轮小游戏的开始界面<br/>
/// </summary>
public class BigIconAnim_pre : ViewBase 
{
	public UISprite AnimSprite;
	public System.Collections.Generic.List<UIAtlas> BigIconAnimAtlasList = new System.Collections.Generic.List<UIAtlas>();
	private AnimHandle m_BigIconAnim = new AnimHandle();
	
	private bool m_PlayAnim;
	
	private int m_AnimCount;
	/// <summary>
	/// Number of PlayAnimLastFrame notifications that make up one animation cycle.
	/// </summary>
	private int m_AnimMaxCount=15;
	
	private int m_AnimCountTimes;
	/// <summary>
	/// Number of cycles before playback stops and the callback message is sent, so the callback
	/// comes after 4 × 15 = 60 notifications.
	/// </summary>
	private int m_AnimMaxCountTimes = 4;
	
	GameObject m_BigIconAnimCallBackObj;
	string m_BigIconAnimCallBackFun = string.Empty;
	
	AudioClip m_Audio;
	AudioSource m_Source;
	
	public void Init( EM_BigAdminType Type, GameObject backObj, string backFun )
	{
		safeUseDB();
		m_BigIconAnimCallBackObj = backObj;
		m_BigIconAnimCallBackFun = backFun;
		
		int _Type = int.Parse(m_ControlMgr.m_DBMgr.m_slotsDB.F_GetIconByIndex(m_ControlMgr.m_DBMgr.m_slotsDB.V_BigIconAdminIndex));
		
		// Only the first key is used, because the loop subtracts it and breaks at once. For
		// example, icon value 7 with a first key of 5 selects the atlas at list index 2. With no
		// keys, the raw icon value is the index.
		foreach(int _index in m_ControlMgr.m_DBMgr.m_slotsDB.V_BigIconAdminInfoKeys)
		{
			_Type-=_index;
			break;
		}
		
		m_BigIconAnim.F_AddAnimAtlas(BigIconAnimAtlasList[_Type]);
		
		m_BigIconAnim.F_SetPlayAnimObj(AnimSprite);
		m_BigIconAnim.AnimPlaySpeed = 10;
		AnimSprite.transform.localScale = new Vector3(552, 552, 1);
		
		initSoundEff();
	}
	
	void Start () 
	{
		m_PlayAnim = true;
		AnimSprite.enabled = true;
		
		if( !m_BigIconAnim.IsPlayingAnim )
		{
			// PlayAnimLastFrame on this object is named as the method to notify, and it counts
			// calls toward m_AnimMaxCount.
			m_BigIconAnim.F_StartPlayAnim( true, true, this.gameObject, "PlayAnimLastFrame" );
		}
		PlayEff();
	}
	
	void Update()
	{
		if( m_PlayAnim )
		{
			m_BigIconAnim.F_Update();
		}
	}
	
	//播放最后一帧
	void PlayAnimLastFrame()
	{
		m_AnimCount+=1;
		if( m_AnimCount >= m_AnimMaxCount )
		{
			F_PlayAnimEnd();
		}
	}
	
	//动画播放完成
	public void F_PlayAnimEnd()
	{
		// Each cycle resets the per-cycle count. With a maximum of 4, cycles 1 to 3 restart
		// playback and the fourth stops it and sends the callback. Because this method is public,
		// an outside call also advances a cycle.
		m_AnimCount = 0;
		m_AnimCountTimes+=1;
		//动画播放结束
		if( m_AnimCountTimes < m_AnimMaxCountTimes )
		{
			m_BigIconAnim.F_StopPlayAnim();
			m_BigIconAnim.F_StartPlayAnim( true, true, this.gameObject, "PlayAnimLastFrame" );
		}
		else
		{
			m_BigIconAnim.F_StopPlayAnim();
			if( m_BigIconAnimCallBackObj != null )
			{
				m_BigIconAnimCallBackObj.SendMessage( m_BigIconAnimCallBackFun );
			}
		}
	}
	
	void initSoundEff()
	{
		string curMissionName = m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.name;
		// m_Audio stays unset when the mission's resource pack has no BigSymbol clip.
		if(m_ControlMgr.m_ResHelper.F_GetAudioClipInResPack(curMissionName, "BigSymbol") != null)
		{
			m_Audio = m_ControlMgr.m_ResHelper.F_GetAudioClipInResPack(curMissionName, "BigSymbol");
		}
	}
	
	public void PlayEff()
	{
		if (m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect!=0)
		{
			// If the clip is already playing, the source stored by this instance is stopped before
			// a new one starts, so repeated calls restart the sound instead of layering it.
			if( !m_ControlMgr.m_SoundMgr.F_IsPlayingSoundEff(m_Audio) )
			{
				m_Source = m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip( m_Audio, false );
			}
			else
			{
				if( m_Source )
				{
					m_Source.Stop();
				}
				m_Source = m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip( m_Audio, false );
			}
		}
	}
}
