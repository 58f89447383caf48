/*
 * Drives the main scene. Start registers for five game events, picks the background from the theme
 * number and begins a chain of popups through CheckNeedShowOtherWin: novice tips, then the
 * first-login alert, then the daily bonus. Each popup is shown with the name of a close callback
 * on this object, and those callbacks call CheckNeedShowOtherWin again, so the chain resumes one
 * step at a time. Update polls for Escape and re-requests mission and pay data every 60 seconds
 * and activity data every 180. When activity data arrives, missing images are downloaded and, on
 * the first arrival only, the activity alerts are shown one after another through StartShowActive
 * and CloseActive.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ScenceView : ViewBase, EventHandler
{
	public GameObject	SettingPanel;
	public GameObject	ControlPanel;
	public UISprite		SetNewImg;
	public TweenScale	NewMsgAnim;
	public UILabel		vipLvNum;
	public GameObject	waitAnim;
	public GameObject	NoviceTips;
	public GameObject	SnowDown;
	public UISprite		BackGround;
	public GameObject	BuyEffect;

	private bool	m_ShowSetting;
	private bool	m_NeedShowDayBonus;
	private bool	m_checkBagFirst;
	private bool	m_checkFBInviteFirst;
	private bool	m_checkStartGameBagFirst;
	private float	m_PassTime;
	/// <summary>
	/// Set by CheckStartGameBag so that only a GetBagOK arriving after a bag offer is acted on; one
	/// success clears it.
	/// </summary>
	private bool	ifBag;
	/// <summary>
	/// Start-game bag count captured in Start; CheckStartGameBag stops offering bags once numGoing
	/// reaches it.
	/// </summary>
	private int		startGameBagNum;
	/// <summary>
	/// Bags already processed, with successes and failures counted alike: each GetBagOK or
	/// GetBagNotOK handled here adds one.
	/// </summary>
	private int		numGoing;
	private bool	m_ifDayActive;
	private bool	m_ifCheckActive;
	private SettingDB.ActivityInfo m_activityTemp;
	private int		m_ActivityNum;
	/// <summary>
	/// Marks that StartShowActive skipped an activity on its random roll without showing an alert,
	/// so CloseActive moves on to the next activity instead of stopping.
	/// </summary>
	private bool	m_ActiveSkipped;

	private string	m_BigBg			= "big_bg";
	private string	m_BigBgSnow		= "big_bg_snow";
	private string	m_BigBgNewYear	= "big_bg_newyear";
	private string	m_BigBgLove		= "big_bg_Love";
	private float	m_ReUpdate				= 60f;
	/// <summary>
	/// Starts equal to the 180-second interval, so the first Update already requests activity data
	/// instead of waiting three minutes.
	/// </summary>
	private float	m_ActivityPassTime		= 180f;
	private float	m_ActivityReUpdate		= 180f;
	private string	m_BackImg	= string.Empty;
	private string	m_GoToImg	= string.Empty;
	private string	m_CloseImg	= string.Empty;
	/// <summary>
	/// Lets only the first ActiveOk start the alert sequence; later ActiveOk events still download
	/// missing images.
	/// </summary>
	private bool	m_JustShowActivityOnce = true;

	void Start()
	{
		safeUseDB();
		RegisterEventHandle(EM_GAMEEVENT.CheckDayBonus, this);
		RegisterEventHandle(EM_GAMEEVENT.VipInfoOk, this);
		RegisterEventHandle(EM_GAMEEVENT.GetBagOK, this);
		RegisterEventHandle(EM_GAMEEVENT.GetBagNotOK, this);
		RegisterEventHandle(EM_GAMEEVENT.ActiveOk, this);
		startGameBagNum = m_ControlMgr.m_DBMgr.m_BagDB.V_StartGameBagNum;
		numGoing = 0;
		ShowSetIsNew();
		// A day bonus is due when the stored sign flag is false.
		m_NeedShowDayBonus = !m_ControlMgr.m_DBMgr.m_LvDB.V_PlayerDayPayBonus.sign;
		m_ifCheckActive = true;
		// Must run after m_NeedShowDayBonus is set, because the chain reads it to decide whether
		// to show the bonus popup.
		CheckNeedShowOtherWin();
		SyncMissionAndPay();
		ShowVipInfo();

		// Themes 1 and 2 also turn on snowfall; any value outside 0 to 3 falls back to the plain
		// background.
		int theme = m_ControlMgr.m_PhoneHelper.m_Theme;
		if (theme == 0) {
			BackGround.spriteName = m_BigBg;
		} else if (theme == 1) {
			BackGround.spriteName = m_BigBgSnow;
			SnowDown.SetActive(true);
		} else if (theme == 2) {
			BackGround.spriteName = m_BigBgNewYear;
			SnowDown.SetActive(true);
		} else if (theme == 3) {
			BackGround.spriteName = m_BigBgLove;
		} else {
			BackGround.spriteName = m_BigBg;
		}

		// Only the exact string "1" shows the effect; any other value, including empty, leaves it
		// hidden.
		if (m_ControlMgr.m_DBMgr.m_ShopDB.V_BuyEffect == "1") {
			BuyEffect.SetActive(true);
		}
	}

	void Update()
	{
		// Escape first closes an open alert through the event system; the quit prompt appears only
		// when no alert is open.
		if (Input.GetKeyDown(KeyCode.Escape)) {
			if (m_ControlMgr.m_AlertMgr.F_IsHasAlert()) {
				m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.EscCloseAlert, null, null);
			} else {
				m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.Quit, string.Empty, null, string.Empty, true);
			}
		}

		m_PassTime += Time.deltaTime;
		// The timer is reset to zero rather than reduced by the interval, so a long frame delays
		// the next sync instead of causing extra ones.
		if (m_PassTime >= m_ReUpdate) {
			m_PassTime = 0f;
			SyncMissionAndPay();
		}

		m_ActivityPassTime += Time.deltaTime;
		if (m_ActivityPassTime >= m_ActivityReUpdate) {
			m_ActivityPassTime = 0f;
			ActivitySyncMissionAndPay();
		}
	}

	public void HandleEventMsg(EM_GAMEEVENT EventId, object Parameter1, object Parameter2)
	{
		if (EventId == EM_GAMEEVENT.CheckDayBonus) {
			// The sign flag is re-read before the chain re-runs, so a day-bonus state that changed
			// later can still bring up the popup.
			m_NeedShowDayBonus = !m_ControlMgr.m_DBMgr.m_LvDB.V_PlayerDayPayBonus.sign;
			CheckNeedShowOtherWin();
		} else if (EventId == EM_GAMEEVENT.VipInfoOk) {
			ShowVipInfo();
		} else if (EventId == EM_GAMEEVENT.GetBagOK) {
			if (ifBag) {
				getStartGameBag();
				ifBag = false;
			}
		} else if (EventId == EM_GAMEEVENT.GetBagNotOK) {
			getRewardNotSuccess();
		} else if (EventId == EM_GAMEEVENT.ActiveOk) {
			// For each activity, the presence of the back image alone decides whether all three
			// images are downloaded; paths come from the Id, so Id 7 gives active/7_back.png,
			// active/7_goto.png and active/7_close.png.
			m_ActivityNum = m_ControlMgr.m_DBMgr.m_SettingDB.V_ActivityInfoNum;
			if (m_ActivityNum > 0) {
				for (int i = 0; i < m_ActivityNum; i++) {
					m_activityTemp = m_ControlMgr.m_DBMgr.m_SettingDB.F_GetActiveByIndex(i);
					m_BackImg	= "active/" + m_activityTemp.Id + "_back.png";
					m_GoToImg	= "active/" + m_activityTemp.Id + "_goto.png";
					m_CloseImg	= "active/" + m_activityTemp.Id + "_close.png";
					if (!m_ControlMgr.m_ResHelper.F_IsExitsFileInRes(m_BackImg)) {
						m_ControlMgr.m_ResHelper.F_DownLoadFile(m_activityTemp.ActiveImgAdd, m_BackImg, null);
						m_ControlMgr.m_ResHelper.F_DownLoadFile(m_activityTemp.GotoImgAdd, m_GoToImg, null);
						m_ControlMgr.m_ResHelper.F_DownLoadFile(m_activityTemp.CloseImgAdd, m_CloseImg, null);
					}
				}
			}
			if (m_JustShowActivityOnce) {
				m_JustShowActivityOnce = false;
				// The shared show index is reset to 0 so the alert sequence begins with the first
				// activity.
				m_ControlMgr.m_DBMgr.m_SettingDB.V_ShowActiveIndex = 0;
				StartShowActive();
			}
		}
	}

	void OnClickGetMoreGold()
	{
		m_ControlMgr.m_DBMgr.m_LvDB.F_ChangePlayerPoint(2000L);
	}

	void OnClickAbout()
	{
		m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.ContactUs, string.Empty, null, string.Empty, true);
	}

	void OnClickSetting()
	{
		m_ShowSetting = !m_ShowSetting;
		if (m_ShowSetting) {
			SettingPanel.SetActive(true);
		} else {
			SettingPanel.SetActive(false);
		}
	}

	void OnClickRank()
	{
		m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.topRankInfo, string.Empty, null, string.Empty, true);
	}

	void OnClickQuit()
	{
		m_ControlMgr.m_DBMgr.F_ChangeScence("Quit");
	}

	void OnClickOpenVip()
	{
		m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.VipInfo, string.Empty, null, string.Empty, true);
	}

	/// <summary>
	/// Shows the activity at V_ShowActiveIndex with a chance equal to its Rate: a roll in 0 to 1
	/// below Rate shows the alert, whose close callback is CloseActive. Rate 0.25 shows it about
	/// one time in four, and Rate 0 never does. A failed roll calls CloseActive directly, which
	/// advances and calls back here, so skipped activities recurse until one shows or the list
	/// ends. Returns true only when the index is already past the end.
	/// </summary>
	bool StartShowActive()
	{
		SettingDB settingDB = m_ControlMgr.m_DBMgr.m_SettingDB;
		if (settingDB.V_ShowActiveIndex < settingDB.V_ActivityInfoNum) {
			float roll = UnityEngine.Random.Range(0f, 1f);
			if (roll < settingDB.F_GetActiveByIndex(settingDB.V_ShowActiveIndex).Rate) {
				m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.ActiveInfo, settingDB.V_ShowActiveIndex.ToString(), gameObject, "CloseActive", true);
				return false;
			}
			m_ActiveSkipped = true;
			CloseActive();
			return false;
		}
		return true;
	}

	void CloseActive()
	{
		SettingDB settingDB = m_ControlMgr.m_DBMgr.m_SettingDB;
		// Cancel, or a skipped activity that showed no alert, moves on to the next activity. Any
		// other result skips all the rest by setting the index to the count.
		if (m_ActiveSkipped || m_ControlMgr.m_AlertMgr.V_getLastAlertRetVal == EM_AlertRetVal.Cancel) {
			m_ActiveSkipped = false;
			settingDB.V_ShowActiveIndex++;
			if (settingDB.V_ShowActiveIndex < settingDB.V_ActivityInfoNum) {
				StartShowActive();
			} else {
				CloseOtherWin();
			}
		} else {
			settingDB.V_ShowActiveIndex = settingDB.V_ActivityInfoNum;
			CloseOtherWin();
		}
	}

	void ShowSetIsNew()
	{
		// V_NewsTime holds underscore-separated integers read as year, month, day, hour, minute
		// and second. A first field of "0" means nothing has been read yet, so the marker shows
		// without any parsing.
		if (m_ControlMgr.m_DBMgr.m_SettingDB.V_NewInfoNum > 0) {
			List<int> parts = new List<int>();
			string[] fields = m_ControlMgr.m_DBMgr.m_SettingDB.V_NewsTime.Split('_');
			if (fields[0] == "0") {
				SetNewImg.enabled = true;
				NewMsgAnim.enabled = true;
				return;
			}
			foreach (string field in fields) {
				parts.Add(int.Parse(field));
			}
			// Needs at least six fields, each accepted by int.Parse; otherwise parsing or indexing
			// throws.
			DateTime readTime = new DateTime(parts[0], parts[1], parts[2], parts[3], parts[4], parts[5]);

			// Only the first news entry's time is compared; the marker shows when the read time is
			// earlier than it.
			fields = m_ControlMgr.m_DBMgr.m_SettingDB.F_GetNewByIndex(0).NewsTime.Split('_');
			parts.Clear();
			foreach (string field in fields) {
				parts.Add(int.Parse(field));
			}
			DateTime newsTime = new DateTime(parts[0], parts[1], parts[2], parts[3], parts[4], parts[5]);

			if (DateTime.Compare(readTime, newsTime) < 0) {
				SetNewImg.enabled = true;
				NewMsgAnim.enabled = true;
			} else {
				SetNewImg.enabled = false;
				NewMsgAnim.enabled = false;
			}
		}
	}

	public void SetOff()
	{
		SetNewImg.enabled = false;
		NewMsgAnim.enabled = false;
	}

	bool CheckNoviceTips()
	{
		// A stored value of 0 shows the tips panel, and returning false stops
		// CheckNeedShowOtherWin before any later popup.
		if (m_ControlMgr.m_DBMgr.m_SettingDB.V_NoviceTips == 0) {
			NoviceTips.SetActive(true);
			return false;
		}
		return true;
	}

	bool CheckFBNewPlayer()
	{
		if (m_ControlMgr.m_DBMgr.m_LvDB.V_IsFBFirstLogin) {
			// The alert's close callback, CloseOtherWin, restarts the chain.
			m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.errInfo, "99998", gameObject, "CloseOtherWin", true);
			return false;
		}
		return true;
	}

	bool CheckHasFBInviteBonus()
	{
		// The flag is set before testing, so this alert appears at most once per view and the
		// check passes when the chain re-runs.
		if (!m_checkFBInviteFirst) {
			m_checkFBInviteFirst = true;
			if (m_ControlMgr.m_DBMgr.m_FriendGiftDB.V_IsFBFriendInvited) {
				m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.errInfo, "100000", gameObject, "CloseFBInviteBonus", true);
				return false;
			}
		}
		return true;
	}

	bool CheckHasBagBonus()
	{
		if (!m_checkBagFirst) {
			m_checkBagFirst = true;
			if (m_ControlMgr.m_DBMgr.m_BagDB.V_BagBonusList.Count > 0) {
				m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.errInfo, "99995", gameObject, "CloseBagBonus", true);
				return false;
			}
		}
		return true;
	}

	bool CheckStartGameBag()
	{
		// Once numGoing reaches the count taken at Start, for example 2 of 2 bags processed, the
		// check is done. Until then, a bag alert is offered while BagDB still reports bags, and
		// its callback CloseStartGameBag requests the gift.
		if (numGoing >= startGameBagNum) {
			m_checkStartGameBagFirst = true;
		}
		ifBag = true;
		if (!m_checkStartGameBagFirst) {
			if (m_ControlMgr.m_DBMgr.m_BagDB.V_StartGameBagNum > 0) {
				m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.errInfo, "100001", gameObject, "CloseStartGameBag", true);
				return false;
			}
			m_checkStartGameBagFirst = true;
		}
		return true;
	}

	void ShowPlayerDayBonus()
	{
		m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.DayBouns, string.Empty, gameObject, "CloseDayBonus", true);
	}

	/// <summary>
	/// Runs the popup chain from the top each time. A step that shows a popup returns early and
	/// relies on that popup's close callback to call back in. Novice tips and the first-login alert
	/// come first and block the news fetch and the day bonus.
	/// </summary>
	void CheckNeedShowOtherWin()
	{
		if (!CheckNoviceTips()) return;
		if (!CheckFBNewPlayer()) return;

		m_ControlMgr.m_DBMgr.m_SettingDB.F_GetAllNews();
		if (m_NeedShowDayBonus) {
			// Cleared before showing, so when CloseDayBonus re-runs the chain it takes the else
			// branch instead of showing the bonus again.
			m_NeedShowDayBonus = false;
			ShowPlayerDayBonus();
			m_ifDayActive = true;
		} else {
			bool hasNewBonus = m_ControlMgr.m_DBMgr.m_LvDB.F_GetUserDayBonusNew(false);
			// With no new day bonus, both activity flags end up cleared.
			if (!hasNewBonus) {
				if (m_ifDayActive) {
					m_ifDayActive = false;
					m_ifCheckActive = false;
				} else if (m_ifCheckActive) {
					m_ifCheckActive = false;
				}
			}
		}
	}

	void DayBonusAddCoinAnim()
	{
		StartCoroutine(WaitForDayBonus());
	}

	void CloseDayBonus()
	{
		CheckNeedShowOtherWin();
	}

	IEnumerator WaitForDayBonus()
	{
		// Two seconds after DayBonusAddCoinAnim starts it, the alert result is set to forgo.
		yield return new WaitForSeconds(2f);
		m_ControlMgr.m_AlertMgr.F_AfterSetAlertRetVal(EM_AlertRetVal.forgo);
	}

	void CloseOtherWin()
	{
		CheckNeedShowOtherWin();
	}

	void CloseFBInviteBonus()
	{
		CheckNeedShowOtherWin();
	}

	void CloseStartGameBag()
	{
		// Requests the start-game gift by id and shows the wait animation until GetBagOK or
		// GetBagNotOK arrives.
		m_ControlMgr.m_DBMgr.m_BagDB.F_GetGiftById(m_ControlMgr.m_DBMgr.m_BagDB.V_StartGameBagID, 0);
		waitAnim.SetActive(true);
	}

	void getStartGameBag()
	{
		numGoing++;
		waitAnim.SetActive(false);
		// On success the first bag is removed from the list. getRewardNotSuccess counts the bag
		// but keeps the list, and both re-run the chain.
		m_ControlMgr.m_DBMgr.m_BagDB.V_StartGameBagList.RemoveAt(0);
		CheckNeedShowOtherWin();
	}

	void getRewardNotSuccess()
	{
		numGoing++;
		waitAnim.SetActive(false);
		CheckNeedShowOtherWin();
	}

	void CloseBagBonus()
	{
		// The list is cleared before the chain re-runs, so CheckHasBagBonus cannot see the same
		// bonuses again.
		m_ControlMgr.m_DBMgr.m_BagDB.V_BagBonusList.Clear();
		CheckNeedShowOtherWin();
	}

	void SyncMissionAndPay()
	{
		// The result goes to MissionAndPay_CallBack, which hands the same xml string to LvDB and
		// then MissionDB.
		m_ControlMgr.m_WebHelper.F_PostInfoGetResult("getSlotDynamicInfo", null, new NetManager.RequestCallbackStringTable(MissionAndPay_CallBack), false);
	}

	void ActivitySyncMissionAndPay()
	{
		m_ControlMgr.m_DBMgr.m_SettingDB.F_GetAllPreferential();
	}

	void MissionAndPay_CallBack(string xml)
	{
		m_ControlMgr.m_DBMgr.m_LvDB.UserCollect_CallBack(xml);
		m_ControlMgr.m_DBMgr.m_MissionDB.SlotsInfo_CallBack(xml);
	}

	void ShowVipInfo()
	{
		int vipLv = m_ControlMgr.m_DBMgr.m_VipDB.V_VipInfo.Lv;
		// A negative level is shown as 0.
		if (vipLv >= 0) {
			vipLvNum.enabled = true;
			vipLvNum.text = vipLv.ToString();
		} else {
			vipLvNum.text = "0";
			vipLvNum.enabled = true;
		}
	}
}
