/*
 * Plays a frame animation on AnimSprite from an atlas that is either cached or built from a
 * texture in streaming or resource files. F_InitAtlasFromStream or F_InitAtlasFromRes must run
 * before F_StartPlay, because they give the atlas, sprite and speed to the AnimHandle. While
 * playing, Update advances the handle every frame. The handle calls PlayingCallBack by name on
 * this object, which stops playback after m_AllMaxPic loops of m_PlayMaxPic frames.
 */
using UnityEngine;
using System.Timers;

public class MissionAnim_pre : ViewBase
{
	public UIAtlas AnimAtlas;
	public UISprite AnimSprite;

	/// <summary>
	/// Gates Update, so the handle only advances between F_StartPlay and StopPlay.
	/// </summary>
	private bool m_IsStartPlay = false;
	/// <summary>
	/// Counts finished loops; StopPlay resets it so the next play starts from zero.
	/// </summary>
	private int m_countMax = 0;

	private int m_PlayMaxPic = 18;//单次播放总帧数
	private int m_playSpeed = 10;//播放速度
	private int m_AllMaxPic = 1;//总播放次数

	AnimHandle m_AddAnim = new AnimHandle();
	void Start ()
	{
		safeUseDB();
	}

	void Update ()
	{
		if (m_IsStartPlay)
		{
			m_AddAnim.F_Update();
		}
	}

	public void StopPlay()
	{
		m_IsStartPlay = false;
		m_countMax = 0;
		AnimSprite.enabled = false;
		m_AddAnim.F_StopPlayAnim();
	}

	/// <summary>
	/// Reuses an atlas already cached under resName; only on a miss does it load the texture from
	/// streaming files and build an atlas, with modelAtlas as the template.
	/// </summary>
	private UIAtlas InitWildAnimStream(string resName, UIAtlas modelAtlas)
	{	
		UIAtlas atlas = m_ControlMgr.m_AtlasMgr.F_IsResInResDic(resName);
		
		if (atlas == null)
	  	{
			Texture2D tempTexture = m_ControlMgr.m_ResHelper.F_LoadImgFromStreamFile(resName);
			atlas = m_ControlMgr.m_AtlasMgr.F_ChangeAnimFromTexture2d(tempTexture, resName, modelAtlas, "line");
		}

		return atlas;
	}

	/// <summary>
	/// Same as InitWildAnimStream, but a cache miss loads the texture from resource files.
	/// </summary>
	private UIAtlas InitWildAnimRes(string resName, UIAtlas modelAtlas)
	{
		UIAtlas atlas = m_ControlMgr.m_AtlasMgr.F_IsResInResDic(resName);
		
		if (atlas == null)
	  	{
			Texture2D tempTexture = m_ControlMgr.m_ResHelper.F_LoadImgFromResFile(resName);
			atlas = m_ControlMgr.m_AtlasMgr.F_ChangeAnimFromTexture2d(tempTexture, resName, modelAtlas, "line");
		}

		return atlas;
	}

	public void F_StartPlay()
	{
		// Skips the call while the handle is already playing, so repeated calls don't restart the
		// animation.
		if (!m_AddAnim.IsPlayingAnim)
		{
			m_AddAnim.F_StartPlayAnim(true, true, this.gameObject, "PlayingCallBack");
			AnimSprite.enabled = true;
			m_IsStartPlay = true;
		}
	}

	public void F_InitAtlasFromStream (string animSpriteName)
	{	
		safeUseDB();
		AnimSprite.atlas = InitWildAnimStream(animSpriteName, AnimAtlas);
		// Every init resets the sprite to frame "01" and resizes it to match that frame.
		AnimSprite.spriteName = "01";
		AnimSprite.MakePixelPerfect();
		m_AddAnim.F_AddAnimAtlas(AnimSprite.atlas);
		m_AddAnim.F_SetPlayAnimObj(AnimSprite);
		m_AddAnim.AnimPlaySpeed = m_playSpeed;
	}

	public void F_InitAtlasFromRes (string animSpriteName)
	{	
		safeUseDB();

		AnimSprite.atlas = InitWildAnimRes(animSpriteName, AnimAtlas);
		AnimSprite.spriteName = "01";
		AnimSprite.MakePixelPerfect();
		m_AddAnim.F_AddAnimAtlas(AnimSprite.atlas);
		m_AddAnim.F_SetPlayAnimObj(AnimSprite);
		m_AddAnim.AnimPlaySpeed = m_playSpeed;
	}

	void PlayingCallBack()
	{
		// With 18 frames per loop and one loop in all, the first time the index reaches 18 it
		// wraps to 0, m_countMax becomes 1, and StopPlay hides the sprite.
		if (m_AddAnim.AnimPlayIndex >= m_PlayMaxPic)
		{
			m_AddAnim.AnimPlayIndex = 0;
			m_countMax ++;
			if (m_countMax >= m_AllMaxPic)
			{
				StopPlay();
			}
		}
	}

}
