/*
 * Dialog asking the player to update, shown in one of two text modes chosen by the alert
 * parameter. Start registers for Esc and fills the labels for the chosen mode. Yes opens the
 * update link when PhoneHelper has one and otherwise calls the payment function, leaving the
 * dialog open. No, Esc and F_ClosedAlert all close through OnClickClose. OnClickClose plays the
 * close sound if effects are on, unregisters, sends CheckVerOk and reports forgo.
 */
using UnityEngine;

public class NeedUpdateVer_pre : ViewBase, AlertHandler, EventHandler
{
    #region/*Publec Member Fields (13)   */
    public UILabel TitleLab;

    public UILabel InfoLab;

    public UILabel YesBtnLab;

    public UILabel NoBtnLab;

    public AudioClip CloseSound;
    #endregion/*Publec Member Fields (13)   */

    #region/*Publec Event Member Functions   */
    /// <summary>
    /// Yes does not close the dialog; only No, Esc and F_ClosedAlert do.
    /// </summary>
    void OnClickYes()
    {
        // A non-empty m_UpdateUrl opens the new version through F_GotoNewPlayLike; an empty one
        // falls back to F_GooglePlayPay.
        if (m_ControlMgr.m_PhoneHelper.m_UpdateUrl != string.Empty)
        {
            m_ControlMgr.m_PhoneHelper.F_GotoNewPlayLike();
        }
        else
        {
            m_ControlMgr.m_PhoneHelper.F_GooglePlayPay();
        }
    }

    void OnClickClose()
    {
        if (m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect != 0)
        {
            m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(CloseSound, false);
        }

        UnregisterObjEvent(this);

        // CheckVerOk is sent on every close, whichever button or key caused it.
        m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.CheckVerOk, null, null);
        m_ControlMgr.m_AlertMgr.F_SetAlertRetVal(EM_AlertRetVal.forgo, string.Empty, string.Empty);
    }

    void OnClickNo()
    {
        OnClickClose();
    }

    public void F_ShowAlert(string Parameter)
    {
        // int.Parse throws on non-numeric text. "1" selects the mission-needs-update text, and any
        // other number selects the plain version-change text.
        m_IsPlayNewMission = (int.Parse(Parameter) == 1) ? true : false;
    }

    public void F_ClosedAlert()
    {
        safeUseDB();
        OnClickClose();
    }

    // Use this for initialization
    void Start()
    {
        safeUseDB();

        RegisterEventHandle(EM_GAMEEVENT.EscCloseAlert, this);

        if (m_IsPlayNewMission)
        {
            ShowWantPlayNeedUpdate();
        }
        else
        {
            ShowVerChange();
        }

    }
    #endregion/*Publec Event Member Functions   */

    #region/*Event Handler*/
    public void HandleEventMsg(EM_GAMEEVENT EventId, object Parameter1, object Parameter2)
    {
        if (EventId == EM_GAMEEVENT.EscCloseAlert)
        {
            OnClickClose();
        }
    }
    #endregion/*Event Handler*/


    #region/*Publec Member Functions   */
    #endregion/*Publec Member Functions   */


    #region/*Privte Member Functions   */

    private void ShowVerChange()
    {
        // Prefers the message held by PhoneHelper and falls back to string 10011 when it is empty.
        if (m_ControlMgr.m_PhoneHelper.m_UpdateMsg != string.Empty)
        {
            InfoLab.text = m_ControlMgr.m_PhoneHelper.m_UpdateMsg;
        }
        else
        {
            InfoLab.text = m_ControlMgr.m_DBMgr.F_GetStrById(10011);
        }


        YesBtnLab.text = m_ControlMgr.m_DBMgr.F_GetStrById(30013);
        NoBtnLab.text = m_ControlMgr.m_DBMgr.F_GetStrById(30018);
    }

    /// <summary>
    /// Used when the alert is raised with "1", as UnLockNewMission does when a mission needs a
    /// newer game version.
    /// </summary>
    private void ShowWantPlayNeedUpdate()
    {
        InfoLab.text = m_ControlMgr.m_DBMgr.F_GetStrById(10058);
        YesBtnLab.text = m_ControlMgr.m_DBMgr.F_GetStrById(30013);
        NoBtnLab.text = m_ControlMgr.m_DBMgr.F_GetStrById(10059);
    }
    #endregion/*Privte Member Functions   */
    #region/*Privte Member Fields (13)   */
    private bool m_IsPlayNewMission;
    #endregion/*Privte Member Fields (13)   */
}
