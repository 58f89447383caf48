/*
 * Drives one pick tile in a spin-bonus pick game that has no fly-in. The parent stores its index
 * and transform through F_InitBox, a click marks the tile as picked and reports its index upward,
 * and F_SetPicksNum later writes a value on it. A picked tile shows its value in yellow with a
 * sprite effect that restarts itself every 15 callbacks. An unpicked tile shows its value in grey
 * with no effect. F_Disappare fades the cover out by enabling its tween.
 */
using UnityEngine;

public class SpinBonusBtn_pre : ViewBase 
{
	public UISprite CovertImg;

	public UISprite CoverUp;

	public TweenAlpha CovertTween;

	public BoxCollider ClickBox;

	public UISprite ScoreImg;

	public TweenAlpha ScoreTween;

	public UILabel ScoreLab;

	public TweenAlpha LabTween;


	public UIAtlas m_speedUpAtlas;

	public UISprite SpecAnimImg;



	/// <summary>
	/// Index the parent uses to find this tile in its own list. It stays -1 until F_InitBox.
	/// </summary>
	private int m_Index = -1;
	private bool m_PlayAnim = false;
	private string m_PicksNum = string.Empty;
	private string m_MissionName = string.Empty;
	private int m_AnimCount = 0;
	private Transform m_Parent;

	public PicksGameStartType m_BtnStyle = PicksGameStartType.CanSelectPicks;

	private AnimHandle m_SpeedUpAnim = new AnimHandle();

	private int m_AnimMaxCount = 15;
	private void Start()
	{
		ShowState();
		InitWildAnimResSpinBonus();
	}

	private void Update()
	{
		if (m_PlayAnim)
		{
			m_SpeedUpAnim.F_Update();
		}
	}

	public void F_InitBox(int index,Transform Parent)
	{
		safeUseDB();

		m_Index = index;
		m_MissionName = m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.name;
		m_Parent = Parent;
	}
	
	private void OnClick()
	{
		// The style is set before notifying the parent, so a later F_SetPicksNum keeps this tile
		// in PicksNum even though that call carries no click flag.
		m_BtnStyle = PicksGameStartType.PicksNum;

		m_Parent.SendMessage("ClickSpinBonusBtn", m_Index);

	}

	public void F_Disappare()
	{
		CovertTween.enabled = true;
	}

	public void F_SetPicksNum(string num)
	{ 

		// Any tile not clicked becomes NotPicksNum when its value is set, and a clicked tile stays
		// PicksNum.
		if (m_BtnStyle != PicksGameStartType.PicksNum)
		{
			m_BtnStyle = PicksGameStartType.NotPicksNum;
		}

		m_PicksNum = num;

		ShowState();
	}
       
	private void ShowState()
	{
		ScoreLab.text = m_PicksNum; 

		switch(m_BtnStyle)
		{
		case PicksGameStartType.CanSelectPicks:

			// While covered, both the cover and the score sprites use frame "17". The arrow image
			// from the mission pack is put on CoverUp at its native size.
			CovertImg.spriteName = "17";
			ScoreImg.spriteName = "17";

			string picName = "Arrow"; 
			Texture2D IconTexture = m_ControlMgr.m_ResHelper.F_GetTextureInResPack(m_MissionName, picName);
			m_ControlMgr.m_AtlasMgr.F_ChangeImageAtlasFromResPack(CoverUp, picName, IconTexture, "AllPngWH", "line");
			CoverUp.MakePixelPerfect();

			break;
		case PicksGameStartType.PicksNum:

			PlayWildAnimResSpinBonus();
			CovertImg.enabled = false;
			ScoreTween.Play(true);
			LabTween.Play(true);
			ClickBox.enabled = false;
			ScoreImg.color = new Color(1f, 1f, 0.4f);
			ScoreLab.color = new Color(1f, 1f, 0.4f);


			break;
		// Leftover tiles get no effect here, unlike the NotPicksNum state in SpinBonusBtnNew_pre.
		case PicksGameStartType.NotPicksNum:		

			CovertImg.enabled = false;
			ScoreTween.Play(true);
			LabTween.Play(true);
			ClickBox.enabled = false;
			ScoreImg.color = new Color(0.6f, 0.6f, 0.6f);
			ScoreLab.color = new Color(0.6f, 0.6f, 0.6f);


			
			break;
		}
	}

	public enum PicksGameStartType
	{ 
		CanSelectPicks,
		PicksNum,
		NotPicksNum
	}

	#region 数字放大动画

	//------------------------------------------------*SpinBonus特效动画*------------------------------------//

	private void InitWildAnimResSpinBonus()
	{
		SpecAnimImg.atlas = InitWildAnimRes("SpinBonusEff", m_speedUpAtlas);
		SpecAnimImg.spriteName = "01";
		SpecAnimImg.MakePixelPerfect();
		m_SpeedUpAnim.F_AddAnimAtlas(SpecAnimImg.atlas);
		m_SpeedUpAnim.F_SetPlayAnimObj(SpecAnimImg);
		m_SpeedUpAnim.AnimPlaySpeed = 15;
		
	}

	private void PlayWildAnimResSpinBonus()
	{
		m_PlayAnim = true;

		SpecAnimImg.enabled = true;
		if (!m_SpeedUpAnim.IsPlayingAnim)
		{
			m_SpeedUpAnim.F_StartPlayAnim(true,true,gameObject,"PlayAnimLastFrame");
			
		}
	}

	/// <summary>
	/// Reuses an atlas already registered under resName. Otherwise it builds one from the mission
	/// texture, using modelAtlas as the template.
	/// </summary>
	private UIAtlas InitWildAnimRes(string resName,UIAtlas modelAtlas)
	{
		UIAtlas iconAtlas = m_ControlMgr.m_AtlasMgr.F_IsResInResDic(resName);

		if(iconAtlas == null)
		{
			string missionName = m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.name;

			Texture2D IconTexture = m_ControlMgr.m_ResHelper.F_GetTextureInResPack(missionName, resName);

			iconAtlas = m_ControlMgr.m_AtlasMgr.F_ChangeAnimFromTexture2d(IconTexture, resName, modelAtlas, "line");
		}

		return iconAtlas;

	}

	/// <summary>
	/// Counts effect callbacks. On the 15th callback F_PlayAnimEnd resets the count and restarts
	/// the animation.
	/// </summary>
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
		// Stopping and immediately restarting with the same callback makes the effect loop again
		// and again, and SpecAnimImg stays visible. m_AnimCount then counts from zero once more.
		m_SpeedUpAnim.F_StopPlayAnim();
		
		m_SpeedUpAnim.F_StartPlayAnim(true, true, gameObject, "PlayAnimLastFrame");


	}

	#endregion

}
