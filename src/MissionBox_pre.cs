/*
 * Runs one mission tile on the mission selection screen. F_InitMission must be called first: it
 * registers for events and fetches m_missionInfo, which Start and most other methods read. Update
 * polls several states: a delayed scene change after the resource pack loads, a race countdown
 * once per second, auto-closing of the lock tip, download progress, and icon loading retried every
 * 2 seconds. A click goes through these checks in order: lock, game version, whether the resource
 * pack is present, then minimum bet. If all pass, EnterGame loads the pack, and its callback arms
 * the delayed switch to the "Game" scene. Download results come in through callbacks or events and
 * are acted on in the next Update.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class MissionBox_pre : ViewBase ,EventHandler 
{
	public UISprite MissionIcon;

	//锁定信息
	public GameObject LockObj;
	public TweenPosition ShowLockAnim;
	public UILabel UnLockInfo;

	//比赛信息
	public GameObject RacePanel;
	public UILabel PoolNum;
	public UILabel PlayerNum;
	public UILabel CloseTime;
	public UISlider CloseSlider;
	public UISprite SliderFontImg;
	/// <summary>
	/// Sprite names for the race timer label, which CountRace picks by how much of the race time
	/// has passed.
	/// </summary>
	private string m_FullTime = "RaceTimeFont";
	private string m_LittleTime = "RaceTimeYello";
	private string m_LessTime = "RaceTimeRed";

	//点击
	public BoxCollider TouchBox;

	//下载信息
	public GameObject DownObj;
	public UISprite NeedDownImg;
	public UISlider DownLoadSlider;

	//特殊图标
	public UISprite FeatureGameIcon;
	public UISprite NewGameIcon;
	public UISprite HighRollerIcon;
	public UISprite HotIcon;
	public UISprite VipIcon;

	//特效
	public MissionAnim_pre MissionAnim;

	//声音
	public AudioClip EnterSound;
	public AudioClip NotEnterSound;

	//数据
	private bool m_IslockShow = false;
	/// <summary>
	/// m_IsDownFinsh and m_IsDownAbort are set by DownLoadFinsh_CallBack and handled in Update, so
	/// a download result is acted on in the frame loop.
	/// </summary>
	private bool m_IsDownFinsh = false;
	private bool m_IsDownAbort = false;
	/// <summary>
	/// Set by ShowMissionDownLoad; OnClick uses it to choose between offering a download and
	/// entering the game.
	/// </summary>
	private bool m_IsResPackExits = false;
	private MissionDB.MissionInfo m_missionInfo = null;
	private string m_MissionIconPath = string.Empty;
	private string m_MissionIconAniPath = string.Empty;
	private string m_MissionResPackPath = string.Empty;

	private float m_Refresh = 0;
	private float m_CloseCount = 0;
	private float m_CloseNeed = 2;
	private int m_Index;
	private int m_GroupIndex;
	private Texture2D m_MissionTexture = null;

	/// <summary>
	/// Start adds 0.2 seconds per mission index, so index 3 gives 10.6.
	/// </summary>
	private float m_IconAniStartTime = 10;
	/// <summary>
	/// Becomes true only after IsExitsMissionIconAniTexture has set up the animation atlas;
	/// MissionPlayAnim needs it before playing.
	/// </summary>
	private bool m_DownLoadedLevelAni = false;

	/// <summary>
	/// Armed by LoadResFinsh_CallBack; Update waits m_delayEnterTime seconds before switching
	/// scenes.
	/// </summary>
	private bool m_delayEnter = false;
	private float m_delayEnterTime = 0.1f;
	private float m_delayEnterTimeGo = 0;

	private bool m_IfShowIcon = false;
	private bool m_IfIconShowed = false;
	private float m_CheckIconTime = 2;
	/// <summary>
	/// Starts equal to m_CheckIconTime, so the first icon check runs on the first frame that
	/// m_IfShowIcon is set.
	/// </summary>
	private float m_checkIconTimeGo = 2;

	private string m_IconId = string.Empty;

	public GameObject IconEffPre;
	private GameObject m_IconEff;


	/// <summary>
	/// The index picks this tile's chapter info; the group index is stored for EnterGame.
	/// </summary>
	public void F_InitMission(int index, int groupIndex)
	{	
		RegisterEventHandle(EM_GAMEEVENT.missionInfoOk, this);
		RegisterEventHandle(EM_GAMEEVENT.DownLoadComplete, this);
		m_Index = index;
		m_GroupIndex = groupIndex;
		m_missionInfo = m_ControlMgr.m_DBMgr.m_MissionDB.F_GetChapterInfoByIndex(index);
	}

	int m_PlayAnimCount = 0;
	/// <summary>
	/// Counts every request, but plays only once the animation atlas is ready, so a request made
	/// before then does nothing.
	/// </summary>
	public void MissionPlayAnim()
	{
		if (m_missionInfo != null)
		{
			m_PlayAnimCount++;
			if (m_DownLoadedLevelAni == true)
			{
				MissionAnim.F_StartPlay();
			}
		}
	}

	public void MissionStopAnim()
	{
		MissionAnim.StopPlay();
	}

	void Start()
	{
		// Each tile resets the shared MissionDB.V_IconIndex to 0 when it starts.
		m_ControlMgr.m_DBMgr.m_MissionDB.V_IconIndex = 0;
		if (m_missionInfo != null)
		{
			// A coming-soon mission, or one with no info, has touch and its panels turned off. The
			// coming-soon case still refreshes so its "Come" icon loads.
			if (m_missionInfo.IsCome == true)
			{
				MissionComingSoon();
			}

			ReFreshAllMissionInfo();
		}
		else
		{
			MissionComingSoon();
		}

		if (m_missionInfo != null)
		{
			// For example, mission index 5 gives 10 + 5 * 0.2 = 11 seconds.
			m_IconAniStartTime = m_IconAniStartTime + (m_missionInfo.Index) * 0.2f;
			// When V_NoviceTips is 0, the tile is moved to z -70. This happens for index 0 if its
			// isNew is 0, or for index 1 if mission 0's isNew is not 0.
			if (m_ControlMgr.m_DBMgr.m_SettingDB.V_NoviceTips == 0)
			{
				if (m_missionInfo.Index == 0)
				{
					if (m_missionInfo.isNew == 0)
					{
						this.gameObject.transform.localPosition = new Vector3(gameObject.transform.localPosition.x,gameObject.transform.localPosition.y, -70);
					}
				}
				else if(m_missionInfo.Index == 1)
				{
					if (m_ControlMgr.m_DBMgr.m_MissionDB.F_GetChapterInfoByIndex(0).isNew != 0)
					{
						this.gameObject.transform.localPosition = new Vector3(gameObject.transform.localPosition.x,gameObject.transform.localPosition.y, -70);
					}
				}
			}
		}

	}
	
	void Update ()
	{
		//进入上次场景延迟初始化
		if (m_delayEnter == true)
		{
			m_delayEnterTimeGo += Time.deltaTime;
			if (m_delayEnterTimeGo > m_delayEnterTime)
			{
				m_delayEnter = false;
				m_delayEnterTimeGo = 0;
				List<int> timeList = new List<int>();
				// Saves the current date list under the mission id before setting up the slots and
				// loading the "Game" scene.
				timeList = m_ControlMgr.m_ResHelper.F_GetDateTime();
				m_ControlMgr.m_DBMgr.m_SettingDB.F_SaveMissionRes(m_missionInfo.Id, timeList);

				m_ControlMgr.m_DBMgr.m_slotsDB.F_InitSlots(m_missionInfo);
				m_ControlMgr.m_DBMgr.F_ChangeScence("Game");
			}
		}

		//比赛倒计时
		if (m_missionInfo != null && m_missionInfo.isRace == true)
		{
			// Subtracts one second instead of resetting, so the remainder carries over. For
			// example, frames of 0.6 and 0.6 reach 1.2, one tick happens, and 0.2 is kept. When
			// CloseTime reaches 0, isRace becomes false and ShowMissionInfo hides the race panel.
			m_Refresh += Time.deltaTime;
			if (m_Refresh >= 1)
			{
				m_Refresh -= 1;
				m_missionInfo.CloseTime --;
				if (m_missionInfo.CloseTime <= 0)
				{
					m_missionInfo.isRace = false;
				}
				ShowMissionInfo();
			}
		}

		//消息框关闭判断

		if (m_IslockShow == true)
		{
			m_CloseCount += Time.deltaTime;
			if (m_CloseCount >= m_CloseNeed && m_IslockShow == true)
			{
				// CheckLockState toggles the tip off and resets the counter.
				CheckLockState();
			}
		}

		//下载状态显示
		CheckIsDownShow();

		if (m_IsDownFinsh == true)
		{
			m_IsDownFinsh = false;
			// An interrupted download shows an error alert first; in either case the download UI
			// is refreshed from the files now on disk.
			if (m_IsDownAbort == true)
			{
				m_IsDownAbort = false;
				m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.errInfo, 99999.ToString(), null, string.Empty, true);
			}
			ShowMissionDownLoad();
			Debug.Log("下载成功后更新信息");

		}

		if (m_IfShowIcon == true)
		{
			// When a check fails, the timer goes back to 0, so the icon load is tried again every
			// 2 seconds until it succeeds or HideMissionIcon clears the flag.
			if (m_checkIconTimeGo >= m_CheckIconTime)
			{
				m_IfIconShowed = ShowIconTexture();
				if (m_IfIconShowed == true)
				{
					m_IfShowIcon = false;
				}else{
					m_checkIconTimeGo = 0;
				}
			}
			else
			{
				m_checkIconTimeGo += Time.deltaTime;
			}
		}
	}

	public void HandleEventMsg(EM_GAMEEVENT EventId, object  Parameter1, object Parameter2)
	{
		//数据已修改，更新本地数据
		if (EventId == EM_GAMEEVENT.missionInfoOk)
		{
			// Fetches the info again by the stored index, because the mission data has changed.
			m_missionInfo = m_ControlMgr.m_DBMgr.m_MissionDB.F_GetChapterInfoByIndex(m_Index);
			if (m_missionInfo != null)
			{
				ReFreshAllMissionInfo();
			}
		}

		if (EventId == EM_GAMEEVENT.DownLoadComplete)
		{
			// A DownLoadComplete event is handled the same way as a callback that reports success
			// ("1").
			DownLoadFinsh_CallBack("1");
		}

	}

	void OnClick()
	{
		// No null check is needed here, because MissionComingSoon turns off TouchBox when there is
		// no info, and SetBox only turns it back on when info exists.
		if (m_missionInfo.islcok == true)
		{
			CheckLockState();
			if (m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect != 0)
			{
				m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(NotEnterSound, false);
			}
		}
		else if (m_missionInfo.NeedVer > m_ControlMgr.m_PhoneHelper.V_GameVer)
		{
			m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.NewVersionUpdate, "1", null, string.Empty, true);
			if (m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect != 0)
			{
				m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(NotEnterSound, false);
			}
		}
		else if (m_IsResPackExits == false)
		{
			//判断是否开始下载资源
			if (m_ControlMgr.m_ResHelper.V_IsDownFile)
			{
				// Only one download runs at a time. The alert gets "1" when the running download
				// is this mission and "0" when it is another one; no new download is started.
				if (m_ControlMgr.m_ResHelper.V_DownLoadName == m_missionInfo.name)
				{
					m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.DownLoadInfo, "1", null, string.Empty, true);
				}
				else
				{
					m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.DownLoadInfo, "0", null, string.Empty, true);
				}
			}
			else
			{
				// Besides checking space, this stores the file size in ResHelper.V_DownFileSize,
				// which CheckIsDownShow uses as the progress denominator.
				if (IsEnoughFreeSpace())
				{
					ShowConfirmDown();
				}
				else
				{
					m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.errInfo, 30002.ToString(), null, string.Empty, true);
				}
			}
			if (m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect != 0)
			{
				m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(NotEnterSound, false);
			}
		}
		else
		{
			if (m_ControlMgr.m_DBMgr.m_LvDB.V_MaxBet < m_missionInfo.MinBet)
			{
				// Stores MinBet * OpenRule as the required bet, truncated by the int cast; for
				// example, 1000 * 1.5 gives 1500. An alert is shown and the game is not entered.
				m_ControlMgr.m_DBMgr.m_LvDB.V_HighRoller = (int)((m_missionInfo.MinBet) * (m_missionInfo.OpenRule));
				if (m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect != 0)
				{
					m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(NotEnterSound, false);
				}
				m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.errInfo, "30005", null, string.Empty, true);
				return;
			}
			CastMgr.ShowNoCast(EnterGame);
		}
	}

	void CheckLockState()
	{
		// Each call flips the tip; the close counter is only reset when the tip hides, so Update's
		// timer restarts for the next showing.
		m_IslockShow = !m_IslockShow;
		ShowLockAnim.Play(m_IslockShow);
		if (m_IslockShow == false)
		{
			m_CloseCount = 0.0f;
		}
	}
	
	void ReFreshAllMissionInfo()
	{

		if (m_missionInfo.IsCome == true)
		{
			string temppath = "icon/" + m_missionInfo.name + "Come" + ".png";
			// Comparing with the current path means the icon is only fetched when the name or
			// coming-soon state changes, not on every event.
			if (temppath != m_MissionIconPath)
			{
				m_MissionIconPath = temppath;
				ShowMissionIcon();
			}
		}
		else
		{
			string temppath = "icon/" + m_missionInfo.name + ".png";
			if (temppath != m_MissionIconPath)
			{
				m_MissionIconPath = temppath;
				ShowMissionIcon();
			}
			// Non-coming-soon missions also set the resource pack path that EnterGame and
			// Confirm_CallBack use.
			m_MissionResPackPath = "ms/" + m_missionInfo.name + ".assetbundle";
			ShowMissionInfo();

			ShowMissionDownLoad();

		}


	}

	void ReFreshAllMissionAniInfo()
	{
		// Like the main icon, the animation icon is only fetched again when its path changes.
		string temppath = "icon/" + m_missionInfo.name + "Ani" + ".png";
		if (temppath != m_MissionIconAniPath)
		{
			m_MissionIconAniPath = temppath;
			ShowMissionIconAni();
		}
	}
	
	void ShowMissionIcon()
	{
		if (m_missionInfo.IsCome == true)
		{
			if (IsExitsMissionIconTexture() == false)
			{
				// When the download finishes, LoadIconFinsh_CallBack calls this method again. The
				// file then exists, so the download is not repeated.
				m_ControlMgr.m_ResHelper.F_DownLoadFile(m_missionInfo.ComeIcon, m_MissionIconPath, LoadIconFinsh_CallBack);
			}
		}
		else
		{			
			if (IsExitsMissionIconTexture() == false)
			{
				m_ControlMgr.m_ResHelper.F_DownLoadFile(m_missionInfo.IconUrl, m_MissionIconPath, LoadIconFinsh_CallBack);
			}
			if (m_missionInfo != null)
			{
				// isNew picks one badge: 1 feature, 2 new, 4 high roller, 5 hot; any other value
				// clears all four. The others are cleared first, so one badge shows at a time.
				FeatureGameIcon.enabled = false;
				NewGameIcon.enabled = false;
				HighRollerIcon.enabled = false;
				HotIcon.enabled = false;
				if (m_missionInfo.isNew == 1)
				{
					FeatureGameIcon.enabled = true;
				}
				else if(m_missionInfo.isNew == 2)
				{
					NewGameIcon.enabled = true;
				}
				else if(m_missionInfo.isNew == 4)
				{
					HighRollerIcon.enabled = true;
				}
				else if(m_missionInfo.isNew == 5)
				{
					HotIcon.enabled = true;
				}
				else
				{
					FeatureGameIcon.enabled = false;
					NewGameIcon.enabled = false;
					HighRollerIcon.enabled = false;
					HotIcon.enabled = false;
				}

				if (m_missionInfo.askType == (int)LvSys.ELvSys.vipLv)
				{
					VipIcon.enabled = true;
				}
				else
				{
					VipIcon.enabled = false;
				}
			}
		}
	}

	void ShowMissionIconAni()
	{
		if (IsExitsMissionIconAniTexture() == false)
		{
			// If the file is already present, the existence check has already set up the animation
			// atlas as a side effect.
			m_ControlMgr.m_ResHelper.F_DownLoadFile(m_missionInfo.IconAniUrl, m_MissionIconAniPath, LoadIconAniFinsh_CallBack);
		}
	}

	void ShowMissionInfo()
	{
		// The race panel follows isRace and the lock object follows islcok, so both hide again
		// once their flags clear.
		RacePanel.SetActive(m_missionInfo.isRace);
		if (m_missionInfo.isRace == true)
		{
			ShowRaceInfo();
		}
		LockObj.SetActive(m_missionInfo.islcok);
		ShowUnLockInfo();


	}
	
	void ShowRaceInfo()
	{
		CountRace();
		PlayerNum.text =  m_missionInfo.popleNum.ToString("n0");
		PoolNum.text = m_missionInfo.RacePool;
	}

	void CountRace()
	{
		// TimeSpan.Hours leaves out whole days, so 90000 seconds displays as 1:00:00.
		TimeSpan closeTime = new TimeSpan(0,0,
		                                  m_missionInfo.CloseTime);
		CloseTime.text = string.
			Format("{0:0}:{1:00}:{2:00}", closeTime.Hours,
			       closeTime.Minutes, closeTime.Seconds);

		// Shows the fraction of race time that has passed. For example, 5400 left of 7200 gives
		// 0.25 and the m_FullTime sprite; above 0.7 it uses m_LittleTime, and above 0.9
		// m_LessTime.
		float closeValue = 1- ((float)(m_missionInfo.CloseTime)/ (float)(m_missionInfo.AllTime));

		CloseSlider.sliderValue = closeValue;
		if (closeValue <= 0.7f)
		{
			SliderFontImg.spriteName = m_FullTime;
		}
		else if (closeValue > 0.7f && closeValue <= 0.9f)
		{
			SliderFontImg.spriteName = m_LittleTime;
		}
		else
		{
			SliderFontImg.spriteName = m_LessTime;
		}
	}

	void ShowUnLockInfo()
	{
			// Any other askType leaves the unlock text as it was.
			if (m_missionInfo.askType == (int)LvSys.ELvSys.level)
			{
				UnLockInfo.text = string.Format(m_ControlMgr.m_DBMgr.F_GetStrById(10005), m_missionInfo.askValue);
			}
			else if (m_missionInfo.askType == (int)LvSys.ELvSys.fb)
			{
				UnLockInfo.text = m_ControlMgr.m_DBMgr.F_GetStrById(10007);
			}
			else if (m_missionInfo.askType == (int)LvSys.ELvSys.vipLv)
			{
				UnLockInfo.text = string.Format(m_ControlMgr.m_DBMgr.F_GetStrById(60035), m_missionInfo.askValue);
			}
	}


	void MissionComingSoon()
	{
		// Turning off TouchBox is what keeps clicks away from tiles with no info or a coming-soon
		// mission.
		TouchBox.enabled = false;
		LockObj.SetActive(false);
		RacePanel.SetActive(false);
		DownObj.SetActive(false);
	}

	/// <summary>
	/// Tries streaming files before resource files. m_IconId tags the atlas entry, and the group
	/// later deletes entries by that same id. Returns false until the file exists, which drives
	/// Update's retry.
	/// </summary>
	public bool ShowIconTexture()
	{
		if (m_missionInfo != null)
		{
			if (m_ControlMgr.m_ResHelper.F_IsExitsFileInStream(m_MissionIconPath) == true)
			{
				m_MissionTexture = m_ControlMgr.m_ResHelper.F_LoadImgFromStreamFile(m_MissionIconPath);
				m_ControlMgr.m_AtlasMgr.F_ChangeImageAtlasFromResPack(MissionIcon,m_MissionIconPath, m_MissionTexture, "AllPngWH", m_IconId);
				return true;
			}
			else
			{
				if (m_ControlMgr.m_ResHelper.F_IsExitsFileInRes(m_MissionIconPath) == true)
				{
					m_MissionTexture = m_ControlMgr.m_ResHelper.F_LoadImgFromResFile(m_MissionIconPath);
					m_ControlMgr.m_AtlasMgr.F_ChangeImageAtlasFromResPack(MissionIcon,m_MissionIconPath, m_MissionTexture, "AllPngWH", m_IconId);
					return true;
				}
			}
		}

		return false;
	}

	bool IsExitsMissionIconTexture()
	{
		if (m_ControlMgr.m_ResHelper.F_IsExitsFileInStream(m_MissionIconPath) == true)
		{
			return true;
		}
		else
		{
			if (m_ControlMgr.m_ResHelper.F_IsExitsFileInRes(m_MissionIconPath) == true)
			{
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Besides checking, this sets up the animation atlas from whichever location has the file and
	/// marks the animation as ready.
	/// </summary>
	bool IsExitsMissionIconAniTexture()
	{
		if (m_ControlMgr.m_ResHelper.F_IsExitsFileInStream(m_MissionIconAniPath) == true)
		{
			MissionAnim.F_InitAtlasFromStream(m_MissionIconAniPath);
			m_DownLoadedLevelAni = true;
			return true;
		}
		else
		{
			if (m_ControlMgr.m_ResHelper.F_IsExitsFileInRes(m_MissionIconAniPath) == true)
			{
				MissionAnim.F_InitAtlasFromRes(m_MissionIconAniPath);
				m_DownLoadedLevelAni = true;
				return true;
			}
		}

		return false;
	}

	void LoadResFinsh_CallBack(string xml)
	{
		// Only arms the flag; Update does the scene change 0.1 seconds later.
		m_delayEnter = true;
	}

	void EnterGame()
	{
		m_ControlMgr.m_DBMgr.m_MissionDB.V_GroupScoreIndex = m_GroupIndex;
		m_ControlMgr.m_DBMgr.m_MissionDB.V_NeedIndexVal = m_GroupIndex;
		// A value of -1 lets this tile start the load. Storing this index blocks repeat loads from
		// any tile until something resets the value; the enter sound still plays.
		if (m_ControlMgr.m_DBMgr.m_MissionDB.V_WantEnterMission == -1)
		{
			m_ControlMgr.m_DBMgr.m_MissionDB.V_WantEnterMission = m_missionInfo.Index;
			m_ControlMgr.m_ResHelper.F_LoadResPack(m_missionInfo.name, m_MissionResPackPath, this.gameObject,"LoadResFinsh_CallBack", false);
		}
		if (m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect != 0)
		{
			m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(EnterSound, false);
		}
	}

	void LoadIconFinsh_CallBack(string xml)
	{
		ShowMissionIcon();
	}

	void LoadIconAniFinsh_CallBack(string xml)
	{
		ShowMissionIconAni();
	}

	bool IsNeedDownLoadResPack()
	{
		if (m_ControlMgr.m_ResHelper.F_IsLoadResPack(m_missionInfo.name) == true)
		{
			return false;
		}
		return true;
	}

	void ShowMissionDownLoad()
	{
		
		if (m_missionInfo != null)
		{
			if (m_missionInfo.islcok == false)
			{
				// The pack counts as present when either ResHelper check succeeds. Otherwise the
				// download area shows the slider if any download is running, or the download
				// prompt image if none is.
				if (m_ControlMgr.m_ResHelper.F_IsHasMissionRes(m_missionInfo.name) == true)
				{
					DownObj.SetActive(false);
					m_IsResPackExits = true;
				}
				else
				{
					if (m_ControlMgr.m_ResHelper.F_IsExitsResPackFile(m_missionInfo.name) == true)
					{
						DownObj.SetActive(false);
						m_IsResPackExits = true;
					}
					else
					{
						DownObj.SetActive(true);
						m_IsResPackExits = false;
						if (m_ControlMgr.m_ResHelper.V_IsDownFile)
						{
							NeedDownImg.gameObject.SetActive(false);
							DownLoadSlider.gameObject.SetActive(true);
						}
						else
						{
							NeedDownImg.gameObject.SetActive(true);
							DownLoadSlider.gameObject.SetActive(false);
						}
					}


				}

			}
			else
			{
				DownObj.SetActive(false);
			}
		}


	}

	void ShowConfirmDown()
	{
		m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.DownLoadConfirm, m_missionInfo.name, this.gameObject, "Confirm_CallBack", true);
	}

	void Confirm_CallBack()
	{
		// Only an alert result of 0 starts the download; the pack is saved to m_MissionResPackPath
		// and DownLoadFinsh_CallBack receives the result.
		if (m_ControlMgr.m_AlertMgr.V_getLastAlertRetVal == 0)
		{
			m_ControlMgr.m_ResHelper.F_StartDownLoadResPack(m_missionInfo.DownUrl, m_MissionResPackPath, m_missionInfo.name, DownLoadFinsh_CallBack);
		}
	}

	bool IsEnoughFreeSpace()
	{
		long m_sysSpace = m_ControlMgr.m_PhoneHelper.F_GetCanUseSpace();
		if (m_sysSpace < m_missionInfo.FileSize)
		{
			return false;
		}
		else
		{
			m_ControlMgr.m_ResHelper.V_DownFileSize = m_missionInfo.FileSize;
			return true;
		}

	}

	void CheckIsDownShow()
	{
		if (m_missionInfo != null)
		{
			if (m_ControlMgr.m_ResHelper.V_IsDownFile == true)
			{
				if (m_ControlMgr.m_ResHelper.V_DownLoadName == m_missionInfo.name)
				{
					NeedDownImg.gameObject.SetActive(false);
					DownLoadSlider.gameObject.SetActive(true);
					// The completion callback is set again every frame while this mission
					// downloads, so this tile receives the result.
					m_ControlMgr.m_ResHelper.DownFinsh_CallBack = DownLoadFinsh_CallBack;
					// For example, 3 MB done of 12 MB gives 0.25. A ratio above 1 is shown as 0.1.
					float xVal = (float)(m_ControlMgr.m_ResHelper.V_FinshFileSize) / (float)(m_ControlMgr.m_ResHelper.V_DownFileSize);
					if (xVal > 1)
					{
						xVal = 0.1f;
					}
					DownLoadSlider.sliderValue = xVal;
				}
				else
				{
					NeedDownImg.gameObject.SetActive(true);
					DownLoadSlider.gameObject.SetActive(false);
				}
			}

		}


	}

	void DownLoadFinsh_CallBack(string xml)
	{
		// "0" means interrupted and "1" means complete; other numbers are ignored. Text that is
		// not a number makes int.Parse throw.
		int iType = int.Parse(xml);
		switch (iType)
		{
		case 0:
			Debug.Log("下载中断");
			m_IsDownAbort = true;
			m_IsDownFinsh = true;
			break;
		case 1:
			Debug.Log("下载完成");
			m_IsDownFinsh = true;
			m_IsDownAbort = false;
			break;
		}
	}

	public void ShowMissonIcon(string IconId)
	{
		// Timer set to the full interval, so Update tries the icon right away, then retries under
		// the new atlas tag.
		m_IfShowIcon = true;
		m_checkIconTimeGo = m_CheckIconTime;
		m_IconId = IconId;
	}

	public void HideMissionIcon()
	{
		m_IfShowIcon = false;
	}

	public void SetBox(bool ENABLE)
	{
		if (m_missionInfo != null)
		{
			TouchBox.enabled = ENABLE;
		}
	}

	public void DeleteEff()
	{
		if (m_missionInfo != null)
		{
			if (m_missionInfo.IsCome == false)
			{
				if (m_IconEff != null)
				{
					// Only the last created effect is tracked, so only that one is destroyed here.
					Destroy(m_IconEff);
				}
			}
		}

	}

	public void CreateEff()
	{
		if (m_missionInfo != null)
		{
			if (m_missionInfo.IsCome == false)
			{
				// Each call creates a new effect child at the tile's origin and replaces the
				// stored reference.
				m_IconEff = Instantiate(IconEffPre) as GameObject;
				m_IconEff.name = "MissionEff";
				m_IconEff.transform.parent = this.transform;
				m_IconEff.transform.localPosition = Vector3.zero;
				m_IconEff.transform.localScale = new Vector3(1,1,1);
			}
		}
	}
}
