/*
 * Runs a quit confirmation alert. Yes asks DBMgr to change to the scene named Quit. The close
 * button, escape and F_ClosedAlert play the close sound when effects are on and return forgo to
 * the alert manager.
 */
using UnityEngine;
using System;

public class QuitConfirm_pre : ViewBase, AlertHandler, EventHandler
{

	/// <summary>
	/// 关闭声音
	/// </summary>
	public AudioClip CloseSound;

    public void F_ShowAlert(string Parameter)
    {

    }

    void Start()
    {
        RegisterEventHandle(EM_GAMEEVENT.EscCloseAlert, this);
    }

    public void HandleEventMsg(EM_GAMEEVENT EventId, object Parameter1, object Parameter2)
    {
        if (EventId == EM_GAMEEVENT.EscCloseAlert)
        {
            OnClickClose();
        }
    }

    public void F_ClosedAlert()
    {
        safeUseDB();
        OnClickClose();
    }
    private void OnClickYes()
    {
        // This path sends no alert result.
        m_ControlMgr.m_DBMgr.F_ChangeScence("Quit");
    }

    private void OnClickClose()
    {
		if (m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect != 0)
		{
			m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(CloseSound,false);
		}
        UnregisterObjEvent(this);
        m_ControlMgr.m_AlertMgr.F_SetAlertRetVal(EM_AlertRetVal.forgo, string.Empty, string.Empty);
    }
}
