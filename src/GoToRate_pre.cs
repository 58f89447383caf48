/*
 * Runs a rate-the-game prompt. OK marks V_IsVistPlay, opens the store page through the phone
 * helper and then closes. Escape, the close button and F_ClosedAlert close without setting that
 * mark. Closing plays the close sound when effects are on and returns forgo.
 */
using UnityEngine;

public class GoToRate_pre : ViewBase,AlertHandler,EventHandler
{
    public AudioClip CloseSound;

    // Use this for initialization
    void Start()
    {
        RegisterEventHandle(EM_GAMEEVENT.EscCloseAlert, this);
    }

    void OnClickOk()
    {
        // This flag is set only on the OK path and never on a plain close.
        m_ControlMgr.m_DBMgr.m_SettingDB.V_IsVistPlay = true;
        m_ControlMgr.m_PhoneHelper.F_GotoPlayLike();
        OnClickClose();
    }

    public void HandleEventMsg(EM_GAMEEVENT EventId, object Parameter1, object Parameter2)
    {
        if (EventId == EM_GAMEEVENT.EscCloseAlert)
        {
            OnClickClose();
        }
    }

    void OnClickClose()
    {
        if (m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect != 0)
        {
            m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(CloseSound,false);
        }
        UnregisterObjEvent(this);
        m_ControlMgr.m_AlertMgr.F_SetAlertRetVal(EM_AlertRetVal.forgo, string.Empty, string.Empty);
    }

    public void F_ShowAlert(string Parameter)
    {
    }

    public void F_ClosedAlert()
    {
        safeUseDB();
        OnClickClose();
    }
}
