using UnityEngine;

/// <summary>
/// The five-of-a-kind effect (FiveInARow alert, opened without the backdrop by SlotsWinLineMgr):
/// shows for a few seconds, or until tapped or the back key, then closes so the win display goes
/// on (CloseMaxIconShow).
/// </summary>
public class FiveInARow_pre : ViewBase, AlertHandler, EventHandler
{
	#region Var
	public UISprite FiveImg;//五连图片
	public AudioClip SoundEff;

	float m_ShowTime = 3f;//显示时间
	float m_TimeGo = 0f;
	bool m_IsClosed = false;
	#endregion

	#region Event
	void Start()
	{
		safeUseDB();
		RegisterEventHandle(EM_GAMEEVENT.EscCloseAlert, this);
		FiveImg.enabled = true;
		if (m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect != 0)
		{
			m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(SoundEff, false);
		}
	}

	void Update()
	{
		m_TimeGo += Time.deltaTime;
		if (m_TimeGo >= m_ShowTime)
		{
			OnClickClose();
		}
	}

	void OnClick()
	{
		OnClickClose();
	}

	public void HandleEventMsg(EM_GAMEEVENT EventId, object Parameter1, object Parameter2)
	{
		if (EventId == EM_GAMEEVENT.EscCloseAlert)
		{
			OnClickClose();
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

	void OnClickClose()
	{
		if (m_IsClosed)
		{
			return;
		}
		m_IsClosed = true;
		UnregisterObjEvent(this);
		m_ControlMgr.m_AlertMgr.F_SetAlertRetVal(EM_AlertRetVal.forgo, string.Empty, string.Empty);
	}
}
