using UnityEngine;

/// <summary>
/// Error popup (errInfo): the parameter is a text id; OK closes it, so the opener's callback runs.
/// </summary>
public class ErrInfo_pre : ViewBase, AlertHandler, EventHandler
{
    public UILabel InfoLab;

    public UILabel OkBtnLab;

    public AudioClip CloseSound;

    private int m_TextId = 0;

    public void F_ShowAlert(string Parameter)
    {
        int.TryParse(Parameter, out m_TextId);
    }

    void Start()
    {
        safeUseDB();
        RegisterEventHandle(EM_GAMEEVENT.EscCloseAlert, this);

        InfoLab.text = m_ControlMgr.m_DBMgr.F_GetStrById(m_TextId);
        OkBtnLab.text = "OK";

        // The bet a machine needs, which MissionBox_pre keeps in V_HighRoller.
        if (m_TextId == (int)EM_ErrType.LevelBetErr)
        {
            InfoLab.text = string.Format(InfoLab.text, m_ControlMgr.m_DBMgr.m_LvDB.V_HighRoller.ToString("n0"));
        }

        // For maintenance the version check keeps the server's own text and button.
        if (m_TextId == (int)EM_ErrType.NetConnectAgain && m_ControlMgr.m_PhoneHelper.V_MaintainText != string.Empty)
        {
            InfoLab.text = m_ControlMgr.m_PhoneHelper.V_MaintainText;
            OkBtnLab.text = m_ControlMgr.m_PhoneHelper.V_ManitainBtn;
        }
    }

    public void HandleEventMsg(EM_GAMEEVENT EventId, object Parameter1, object Parameter2)
    {
        if (EventId == EM_GAMEEVENT.EscCloseAlert)
        {
            OnClickOK();
        }
    }

    public void F_ClosedAlert()
    {
        safeUseDB();
        OnClickOK();
    }

    void OnClickOK()
    {
        if (m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect != 0)
        {
            m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(CloseSound, false);
        }
        UnregisterObjEvent(this);
        m_ControlMgr.m_AlertMgr.F_SetAlertRetVal(EM_AlertRetVal.OK, string.Empty, string.Empty);
    }
}
