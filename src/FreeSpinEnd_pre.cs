/*
 * Shows the result of a finished free-spin round. Start registers for Esc, plays the sound if
 * effects are on, and ShowInfo copies the spin count and total win into the labels before zeroing
 * both in slotsDB. Every close path plays the close sound, stops the sound, unregisters the
 * handler, sends EndFreeSpin and returns forgo.
 */
using System;
using UnityEngine;

//自由旋转結束
public class FreeSpinEnd_pre : ViewBase, AlertHandler, EventHandler
{
    public UILabel FreeTime;
    public UILabel WinGold;
    public AudioClip SoundEff;
    public AudioClip CloseSound;
    AudioSource m_EffSource;

    void Start()
    {
        safeUseDB();
        RegisterEventHandle(EM_GAMEEVENT.EscCloseAlert, this);
        if (m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect != 0)
        {
            m_EffSource = m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(SoundEff, false);
        }
        ShowInfo();
    }

    public void HandleEventMsg(EM_GAMEEVENT EventId, object Parameter1, object Parameter2)
    {
        if (EventId == EM_GAMEEVENT.EscCloseAlert)
        {
            OnClickClose();
        }
    }

    public void F_ShowAlert(string Parameter)
    {

    }

    public void F_ClosedAlert()
    {
        safeUseDB();
        OnClickClose();
    }

    void OnClickBack()
    {
        OnClickClose();
    }

    void OnClickClose()
    {
        if (m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect != 0)
        {
            m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(CloseSound, false);
        }

        if (m_EffSource != null)
        {
            m_EffSource.Stop();
        }

        UnregisterObjEvent(this);
        // EndFreeSpin is sent before the alert result is set.
        m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.EndFreeSpin, null, null);
        m_ControlMgr.m_AlertMgr.F_SetAlertRetVal(EM_AlertRetVal.forgo, string.Empty, string.Empty);
    }

    void ShowInfo()
    {
        FreeTime.text = m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinAll.ToString("n0");
        WinGold.text = m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinBonusAll.ToString("n0");
        // The totals are zeroed right after they are shown, so the next round starts from 0.
        m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinAll = 0;
        m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinBonusAll = 0.0f;
    }

}
