/*
 * An alert whose label shows string 70004. Esc, F_ClosedAlert and the close button end it as
 * Cancel; OK ends it as OK and then starts the gift send. Every path reports through CloseAlert to
 * the alert manager.
 */
using UnityEngine;

/// <summary>
/// Sends free coins to Facebook friends: OK asks PhoneHelper.F_FBSendGift to choose them, which the
/// phone (Android) leaves switched off.
/// </summary>
public class SendGift_pre : ViewBase, AlertHandler, EventHandler
{
	#region Var
	public UILabel InfoLab;
	public AudioClip CloseSound;

	private string m_Param = string.Empty;
	#endregion

	#region Event
	void Start()
	{
		safeUseDB();
		RegisterEventHandle(EM_GAMEEVENT.EscCloseAlert, this);
		InfoLab.text = m_ControlMgr.m_DBMgr.F_GetStrById(70004);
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
		m_Param = Parameter;
	}

	public void F_ClosedAlert()
	{
		safeUseDB();
		OnClickClose();
	}
	#endregion

	#region Private
	void OnClickOK()
	{
		CloseAlert(EM_AlertRetVal.OK);
		m_ControlMgr.m_PhoneHelper.F_FBSendGift();
	}

	void OnClickClose()
	{
		CloseAlert(EM_AlertRetVal.Cancel);
	}

	private void CloseAlert(EM_AlertRetVal ret)
	{
		// V_Effect is nonzero when sound effects are on; at 0 the alert closes silently.
		if (m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect != 0)
		{
			m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(CloseSound, false);
		}
		// Once unregistered, a later Esc event no longer reaches this alert.
		UnregisterObjEvent(this);
		m_ControlMgr.m_AlertMgr.F_SetAlertRetVal(ret, string.Empty, string.Empty);
	}
	#endregion
}
