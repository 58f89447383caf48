/*
 * Shows the daily sign-in bonus. Start displays the current streak through a format string looked
 * up by id, and hides that label when the streak is 0. It also shows the next collect count.
 * Collecting requests the bonus with F_GetUserDayBonusNew(true) and then closes. Every close plays
 * the close sound if effects are on, unregisters the handler, marks the bonus data as signed and
 * returns Cancel.
 */
using System;
using UnityEngine;


public class DayBonus_pre : ViewBase, AlertHandler, EventHandler
{
    public UILabel ContineDayNum;
    public UILabel CollectNumLab;
    public AudioClip CloseSound;

    void Start()
    {
        safeUseDB();
        RegisterEventHandle(EM_GAMEEVENT.EscCloseAlert, this);
        int iHasDay = m_ControlMgr.m_DBMgr.m_LvDB.V_PlayerDayPayBonus.day;
        if (iHasDay > 0)
        {
            ContineDayNum.text = string.Format(m_ControlMgr.m_DBMgr.F_GetStrById(10042), iHasDay);
        }
        else
        {
            ContineDayNum.enabled = false;
        }
        GetCanCollectNum();
    }

    void Update()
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
            m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(CloseSound, false);
        }
        UnregisterObjEvent(this);
        // sign is set on every close, whether the player collected or dismissed.
        m_ControlMgr.m_DBMgr.m_LvDB.V_PlayerDayPayBonus.sign = true;
        m_ControlMgr.m_AlertMgr.F_SetAlertRetVal(EM_AlertRetVal.Cancel, string.Empty, string.Empty);
    }

    void OnClickCollect()
    {
        m_ControlMgr.m_DBMgr.m_LvDB.F_GetUserDayBonusNew(true);
        OnClickClose();
    }

    void GetCanCollectNum()
    {
        // The next count is the day after the streak, capped at 5. A streak of 2 shows 3, and a
        // streak of 7 gives 8, which is capped to 5.
        int iHasDay = m_ControlMgr.m_DBMgr.m_LvDB.V_PlayerDayPayBonus.day + 1;
        if (iHasDay >= 5)
        {
            iHasDay = 5;
        }
        CollectNumLab.text = iHasDay.ToString("n0");
    }
}
