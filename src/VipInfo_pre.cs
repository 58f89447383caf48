using UnityEngine;

/// <summary>
/// The player's VIP level and perks and those of the next level, with the VIP exp still needed.
/// Shows what VIPDB holds at once, then asks the server again (getPlayerRank) and redraws.
/// </summary>
public class VipInfo_pre : ViewBase, AlertHandler, EventHandler
{
	#region Var
	public UILabel VipLvNum;
	public UILabel VipExpNum;
	public UISlider VipExpSlider;
	public UILabel DiscountNum;
	public UILabel AddExpNum;
	public UILabel RaceRewardNum;
	public UILabel NextDiscountNum;
	public UILabel NextAddExpNum;
	public UILabel NextRaceRewardNum;
	public AudioClip CloseSound;
	#endregion

	#region Event
	void Start()
	{
		safeUseDB();
		RegisterEventHandle(EM_GAMEEVENT.EscCloseAlert, this);
		RegisterEventHandle(EM_GAMEEVENT.VipInfoOk, this);
		ShowVipInfo();
		m_ControlMgr.m_DBMgr.m_VipDB.F_GetVipInfo();
	}

	public void HandleEventMsg(EM_GAMEEVENT EventId, object Parameter1, object Parameter2)
	{
		if (EventId == EM_GAMEEVENT.EscCloseAlert)
		{
			OnClickClose();
		}
		else if (EventId == EM_GAMEEVENT.VipInfoOk)
		{
			ShowVipInfo();
		}
	}
	#endregion

	#region Interface
	public void F_ShowAlert(string Parameter)
	{
	}

	public void F_ClosedAlert()
	{
		safeUseDB();
		OnClickClose();
	}
	#endregion

	#region Private
	/// <summary>
	/// A negative level is shown as 0, as the lobby does.
	/// </summary>
	private void ShowVipInfo()
	{
		VIPDB.VIPInfo info = m_ControlMgr.m_DBMgr.m_VipDB.V_VipInfo;
		VipLvNum.text = (info.Lv >= 0 ? info.Lv : 0).ToString();
		VipExpNum.text = string.Format("{0} / {1}", info.NowExp.ToString("n0"), info.NextExp.ToString("n0"));
		VipExpSlider.sliderValue = info.NextExp > 0 ? (float)info.NowExp / (float)info.NextExp : 1f;
		DiscountNum.text = info.Discount;
		AddExpNum.text = info.AddExp;
		RaceRewardNum.text = info.RaceReward;
		NextDiscountNum.text = info.NextDiscount;
		NextAddExpNum.text = info.NextAddExp;
		NextRaceRewardNum.text = info.NextRaceReward;
	}

	void OnClickClose()
	{
		if (m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect != 0)
		{
			m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(CloseSound, false);
		}
		UnregisterObjEvent(this);
		m_ControlMgr.m_AlertMgr.F_SetAlertRetVal(EM_AlertRetVal.Cancel, string.Empty, string.Empty);
	}
	#endregion
}
