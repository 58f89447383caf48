/*
 * Runs a contact panel shown as an alert, with email and Facebook buttons that go through the
 * phone helper. Escape events, the close button and F_ClosedAlert all end in OnClickClose, which
 * plays the close sound when effects are on and returns forgo to the alert manager.
 */
using UnityEngine;

public class ContactUs_pre : ViewBase, AlertHandler, EventHandler
{
    //关闭声音
    public AudioClip CloseSound;
    // Use this for initialization
    private void Start()
    {
        RegisterEventHandle(EM_GAMEEVENT.EscCloseAlert, this);
    }

    public void F_ShowAlert(string Parameter)
    {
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
        // safeUseDB runs before OnClickClose reads the manager fields, and Start in this class
        // never calls it.
        safeUseDB();
        OnClickClose();
    }

    /// <summary>
    /// 按钮
    /// </summary>
    private void OnClickEmail()
    {
        m_ControlMgr.m_PhoneHelper.F_SendEmail();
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

    private void OnClickFB()
    {
        m_ControlMgr.m_PhoneHelper.F_LikeUs();
    }
    
    void OnEnable()
    {
        Debug.Log("查询fb状态");
    }

}
