/*
 * Runs an end-of-race alert that starts an effect sound on open when effects are on, and keeps its
 * AudioSource so closing can stop it. Back-game, escape and F_ClosedAlert all close with forgo.
 * OnClickOther closes the same way and then switches to the scene named Scence.
 */
using UnityEngine;
using System;
public class OnlyEndRace_pre : ViewBase, AlertHandler, EventHandler
{

    public AudioClip SoundEff;
    /// <summary>
    /// Stays null when effects were off at Start, and OnClickClose checks for that before stopping
    /// it.
    /// </summary>
    private AudioSource m_EffSource;
    public AudioClip CloseSound;

    void Start()
    {
        safeUseDB();
        RegisterEventHandle(EM_GAMEEVENT.EscCloseAlert, this);
        if (m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect != 0)
        {
            m_EffSource = m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(SoundEff, false);
        }
        setInfo();
    }

    public void HandleEventMsg(EM_GAMEEVENT EventId, object Parameter1, object Parameter2)
    {
        if (EventId == EM_GAMEEVENT.EscCloseAlert)
        {
            OnClickClose();
        }
    }

    /// <summary>
    /// The body is empty, so the alert shows only its fixed content.
    /// </summary>
    private void setInfo()
    {
    }

    public void F_ShowAlert(string Parameter)
    {

    }
    public void F_ClosedAlert()
    {
        safeUseDB();
        OnClickClose();
    }

    void OnClickBackGame()
    {
        OnClickClose();
    }

    private void OnClickClose()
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
        m_ControlMgr.m_AlertMgr.F_SetAlertRetVal(EM_AlertRetVal.forgo, string.Empty, string.Empty);
    }

    void OnClickOther()
    {
        OnClickClose();
        m_ControlMgr.m_DBMgr.F_ChangeScence("Scence");
    }
}
