/*
 * Runs an about panel shown as an alert. Start fills CopyInfo from string resource 10037,
 * formatted with the game version, and the button handlers hand off to the phone helper and the
 * Google service helper. The close button, an EscCloseAlert event and F_ClosedAlert all end in
 * OnClickClose, which returns Cancel to the alert manager.
 */
using UnityEngine;

using System;

public class AboutUs_pre : ViewBase, AlertHandler, EventHandler
{
    public UILabel CopyInfo;
    //关闭声音
    public AudioClip CloseSound;

    public void F_ShowAlert(string Parameter)
    {
    }

    public void F_ClosedAlert()
    {
        safeUseDB();
        OnClickClose();
    }

    public void HandleEventMsg(EM_GAMEEVENT EventId, object Parameter1, object Parameter2)
    {
        if (EventId == EM_GAMEEVENT.EscCloseAlert)
        {
            OnClickClose();
        }
    }

    // Use this for initialization
    private void Start()
    {
        safeUseDB();
        RegisterEventHandle(EM_GAMEEVENT.EscCloseAlert, this);
        // String 10037 is used as a format string, and the game version fills its {0} placeholder.
        CopyInfo.text = string.Format(m_ControlMgr.m_DBMgr.F_GetStrById(10037), m_ControlMgr.m_PhoneHelper.V_GameVer);
    }

    /// <summary>
    /// 关闭按钮
    /// </summary>
    private void OnClickClose()
    {
        // The close sound plays only while the effect setting is non-zero.
        if (m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect != 0)
        {
            m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(CloseSound, false);
        }
        UnregisterObjEvent(this);
        m_ControlMgr.m_AlertMgr.F_SetAlertRetVal(EM_AlertRetVal.Cancel, string.Empty, string.Empty);
    }

    /// <summary>
    /// 图片按鈕
    /// </summary>
    private void OnClickFBLike()
    {
        m_ControlMgr.m_PhoneHelper.F_LikeUs();
    }

    private void OnClickSupport()
    {
        m_ControlMgr.m_PhoneHelper.F_SupportUser();
    }

    private void OnClickEmail()
    {
        m_ControlMgr.m_PhoneHelper.F_SendEmail();
    }

    private void OnClickLead()
    {
        m_ControlMgr.m_GoogleServerHelper.GoogleShowLeaderboardUI();
    }

    private void OnClickAche()
    {
        m_ControlMgr.m_GoogleServerHelper.GoogleShowAchievementsUI();
    }
}
