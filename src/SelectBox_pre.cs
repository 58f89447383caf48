/*
 * One box in a pick-a-box mini game. It shows a cover image and, when opened, reveals either a
 * score or a fail image with a label. F_InitSelBox must run before Start, because Start uses the
 * stored names, touch size and index to load the cover texture, size the collider and apply
 * CovertImgZoom. A click only sends askOpenOther with this box's index to the parent object. The
 * box opens through F_OpenItem or F_GameEnd, and Update reveals it after a half-second delay. When
 * miniGameEnd arrives, unopened boxes are revealed dimmed and opened empty boxes flash.
 */
using UnityEngine;

/// <summary>
/// 	选择盒子的奖励<br/>
/// </summary>
public class SelectBox_pre : ViewBase,EventHandler
{
	public BoxCollider SelectClickBox;	//盒子的碰撞
	
	public UISprite covertImg;	//覆盖层的图片
	public TweenAlpha m_covertTweenShow;	//覆盖层的渐变
	
	public UISprite ContentImg;	//终止层的图片
	public TweenAlpha	ContentTween;	//终止层的渐变
	
	public UILabel ScoreNum;	//大头数字
	public TweenAlpha	ScoreTween;		//大头 渐变
	
	public UIPanel SelPanel;	//方块
	
	private bool m_IsOpen;		//是否被点击过
	
	private bool m_IsEndOpen;	//翻了别的盒子，要显示暗点奖励
	
	private int m_boxScore;		//盒子里的奖励
	
	private float m_TouchX;		//点击范围
	private float m_TouchY;
	
	private float m_waitCount = 0;	//某段时间内只允许打开一个盒子，计时
	private bool m_IsClickOpen;		//用于翻盒子延迟
	
	AudioClip m_SelScore;	//盒子有钱时的音效
	AudioClip m_SelFails;	//盒子无钱时的音效
	
	
	private string m_showImgName = string.Empty;		//显示图片的名字
	
	//覆盖图片的名字
	private string m_coverImgName = string.Empty;
	//有奖励的图片名字
	private string m_scoreImgName = string.Empty;
	//无奖励的图片名字
	private string m_FailsImgName = string.Empty;
	
	private float m_openWait = 0.5f;//延迟打开时间
	
	
	private bool m_IsNeedFlash;	//每次奖励变化，闪烁一次
	
	private bool m_IsFlashShow = true;
	
	private int m_FlashCount;	//闪烁次数
	
	private int m_FlashMaxCount = 2;	//闪烁最大次数
	
	private float m_FlashTimeCount;		//闪烁时间计时
	
	private float m_FlashShowTime = 0.7f;	//闪烁显示时间
	
	private float m_FlashHideTime = 0.3f;	//闪烁消失时间
	
	private int m_Index;	//序列
	
	// Use this for initialization
	void Start () 
	{
		RegisterEventHandle( EM_GAMEEVENT.miniGameEnd, this );
		SetImg();
		InitAudioRes();
	}
	
	// Update is called once per frame
	void Update () 
	{
		//始终延迟一点时间才翻盒子
		if( m_IsClickOpen )
		{
			// The timer runs only after F_OpenItem sets m_IsClickOpen. With m_openWait at 0.5, the
			// reveal happens on the first frame where accumulated time exceeds 0.5 s, and the
			// counter resets for later use.
			m_waitCount +=Time.deltaTime ;
			if( m_waitCount > m_openWait )
			{
				m_IsClickOpen = false;
				m_waitCount = 0;
				PlayOpenSelectItem();//翻盒子
			}
		}
		
		//有东西可能会显示一下
		if( m_IsNeedFlash )
		{
			// Each flash shows the content for 0.7 s and hides it for 0.3 s, and a flash is
			// counted each time the image reappears. With a maximum of 2, flashing lasts about 2 s
			// and always ends with ContentImg visible.
			m_FlashTimeCount+=Time.deltaTime;
			if( m_IsFlashShow )	//显示过程
			{
				if( m_FlashTimeCount >= m_FlashShowTime )
				{
					m_FlashTimeCount = 0;
					m_IsFlashShow = false;
					ContentImg.enabled = false;
				}
			}
			else	//不显示
			{
				if( m_FlashTimeCount >= m_FlashHideTime )
				{
					m_FlashTimeCount = 0;
					m_IsFlashShow = true;
					ContentImg.enabled = true;
					m_FlashCount+=1;
					if( m_FlashCount >= m_FlashMaxCount )	//闪烁次数到了，就结束
					{
						m_IsNeedFlash = false;
						m_FlashCount = 0;
					}
				}
			}
		}
	}
	
	public void HandleEventMsg( EM_GAMEEVENT EventId, object Parameter1, object Parameter2 )
	{
		// Only miniGameEnd is registered in Start, so every call here is treated as the game
		// ending.
		if( !m_IsOpen )
		{
			//游戏要结束了，还没翻过的盒子奖励要显示暗色
			F_GameEnd();
		}
		else
		{
			// A box that was opened and held no reward flashes to draw attention.
			if( m_boxScore == 0 )
			{
				m_IsNeedFlash = true;
			}
		}
	}
	
	private void SetImg()
	{
		string curMissionName = m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.name;
		Texture2D covTexture2D = m_ControlMgr.m_ResHelper.F_GetTextureInResPack( curMissionName, m_coverImgName);
		m_ControlMgr.m_AtlasMgr.F_ChangeImageAtlasFromResPack(covertImg,m_coverImgName,covTexture2D,"AllPngWH",string.Empty);
		
		// The touch sizes come from F_InitSelBox, so that call has to come first.
		SelectClickBox.size = new Vector3(m_TouchX, m_TouchY, 1);
		
		ScoreNum.transform.localPosition = new Vector3( m_ControlMgr.m_DBMgr.m_RedoubleDB.V_GetGamePos.UpLabPos.x,
														m_ControlMgr.m_DBMgr.m_RedoubleDB.V_GetGamePos.UpLabPos.y,
														-1);
		ScoreNum.transform.localScale = new Vector3(m_ControlMgr.m_DBMgr.m_RedoubleDB.V_GetGamePos.UpLabSize.x,
													m_ControlMgr.m_DBMgr.m_RedoubleDB.V_GetGamePos.UpLabSize.y,
													1);
		
		// The per-index zoom multiplies the current scale; for example, a factor of 0.8 on scale
		// 100 gives 80. m_Index must be a valid index into CovertImgZoom.
		float x = m_ControlMgr.m_DBMgr.m_RedoubleDB.V_GetGamePos.CovertImgZoom[m_Index] * covertImg.transform.localScale.x;
		float y = m_ControlMgr.m_DBMgr.m_RedoubleDB.V_GetGamePos.CovertImgZoom[m_Index] * covertImg.transform.localScale.y;
		
		covertImg.transform.localScale = new Vector3(x, y, 1);
	}
	
	public void F_InitSelBox( string CovImgName, string scoreName, string failsName, float touchX, float touchY, int Index )
	{
		m_scoreImgName 		= scoreName;
		m_FailsImgName 		= failsName;
		m_coverImgName 		= CovImgName;
		m_TouchX 	= touchX;
		m_TouchY 	= touchY;
		m_Index 	= Index;
	}
	
	private void InitAudioRes()
	{
		string curMissionName = m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.name;
		m_SelScore = m_ControlMgr.m_ResHelper.F_GetAudioClipInResPack(curMissionName, "MiniGameHitScore");
		m_SelFails = m_ControlMgr.m_ResHelper.F_GetAudioClipInResPack(curMissionName, "MiniGameHitFails");
	}
	
	//点击翻盒子
	void OnClick()
	{
		if( !m_IsOpen )
		{
			// The box does not open itself here; the request goes to the parent with this box's
			// index.
			transform.parent.gameObject.SendMessage("askOpenOther", m_Index);
		}
	}
	
	//游戏结束，显示暗色的奖励
	public void F_GameEnd()
	{
		m_IsEndOpen = true;
		// m_IsEndOpen is set before opening, so the delayed reveal applies NotSelColor and plays
		// no sound.
		F_OpenItem();
	}
	
	public bool V_IsOpen
	{
		get{return m_IsOpen;}
	}
	
	//翻盒子
	public void F_OpenItem()
	{
		m_IsOpen = true;
		m_IsClickOpen = true;
		// The score is fixed when the box opens. A value above zero shows the score image and
		// number, and zero or less shows the fail image and LabFails text.
		m_boxScore = m_ControlMgr.m_DBMgr.m_RedoubleDB.F_GetShowScore();
	}
	
	private void SetScoreLab()
	{
		ScoreNum.color = m_ControlMgr.m_DBMgr.m_RedoubleDB.V_GetGamePos.ScoreColor;
	}
	
	
	void PlayAudio()
	{
		if( m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect != 0 )
		{
			if( m_boxScore > 0 )	//有奖励就发出奖励的声音
			{
				m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(m_SelScore, false);
			}
			else	//没有就发出失败的声音
			{
				m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(m_SelFails, false);
			}
		}
	}
	
	//翻盒子表现
	void PlayOpenSelectItem()
	{
		
		if( m_boxScore>0 )
		{
			SetScoreLab();
			ScoreNum.text = m_boxScore.ToString("n0");
			// The image name is built by appending the score or fail image name to m_showImgName,
			// which starts empty.
			m_showImgName += m_scoreImgName;
		}
		else
		{
			ScoreNum.text = m_ControlMgr.m_DBMgr.m_RedoubleDB.V_GetGamePos.LabFails;
			m_showImgName += m_FailsImgName;
		}
		
		string curMissionName = m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.name;
		
		
		
		Texture2D topTexture2D = m_ControlMgr.m_ResHelper.F_GetTextureInResPack( curMissionName, m_showImgName);
		m_ControlMgr.m_AtlasMgr.F_ChangeImageAtlasFromResPack(ContentImg,m_showImgName,topTexture2D,"AllPngWH",string.Empty);
		
		// The content image gets the same per-index zoom as the cover, so both layers match in
		// size.
		float x = m_ControlMgr.m_DBMgr.m_RedoubleDB.V_GetGamePos.CovertImgZoom[m_Index] * ContentImg.transform.localScale.x;
		float y = m_ControlMgr.m_DBMgr.m_RedoubleDB.V_GetGamePos.CovertImgZoom[m_Index] * ContentImg.transform.localScale.y;
		
		ContentImg.transform.localScale = new Vector3(x, y, 1);
		
		//启用动画
		ContentTween.enabled = true;
		ScoreTween.enabled = true;
		// Plays the cover's alpha tween in reverse, uncovering the content whose tweens were just
		// enabled.
		m_covertTweenShow.Play(false);
		
		// Boxes revealed at game end are dimmed and silent, while boxes the player opened play the
		// score or fail sound.
		if( m_IsEndOpen )
		{
			ContentImg.color = m_ControlMgr.m_DBMgr.m_RedoubleDB.V_GetGamePos.NotSelColor;
			ScoreNum.color = m_ControlMgr.m_DBMgr.m_RedoubleDB.V_GetGamePos.NotSelColor;
		}
		else
		{
			PlayAudio();
		}
	}
}
