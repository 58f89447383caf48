/*
 * Keeps a free-spin panel in step with the slots data. It listens for five game events. While
 * V_NoviceTips is 1, the spin and free-spin events open the panel when free spins remain, refresh
 * the used and total counts, and close the panel when none are left. EndFreeSpinStart updates the
 * win total whatever that setting is. The m_ fields cache the last values shown, so labels are
 * rewritten only when the data changes.
 */
using UnityEngine;

public class ShowFreeSpin_pre : ViewBase, EventHandler
{
    public  TweenPosition MoveTOShowAnim;
    public  UILabel       FreeNumLab;
    public  UILabel       FreeNumAllLab;
    public  UILabel       FreeBonusAllLab;
    private bool          m_isPanelShow = false;
    /// <summary>
    /// The value -1 means nothing has been shown yet, so the first comparison always rewrites the
    /// label.
    /// </summary>
    private int           m_CanFreeNum   = -1;
    private int           m_FreeNumAll   = -1;
    private float         m_FreeBonusAll = -1;
    void Start()
    {
        RegisterEventHandle(EM_GAMEEVENT.CanSpin, this);
        RegisterEventHandle(EM_GAMEEVENT.SpinEnd, this);
        RegisterEventHandle(EM_GAMEEVENT.FreeSpin, this);
        RegisterEventHandle(EM_GAMEEVENT.EndFreeSpin, this);
        RegisterEventHandle(EM_GAMEEVENT.EndFreeSpinStart, this);
        // This check runs at startup, so free spins that are already pending show the panel right
        // away.
        if(m_ControlMgr.m_DBMgr.m_SettingDB.V_NoviceTips == 1)
        {
            CheckNeedShow();
        }
    }

    public void HandleEventMsg(EM_GAMEEVENT EventId, object Parameter1, object Parameter2)
    {
        if(EventId == EM_GAMEEVENT.CanSpin)
        {
            if (m_ControlMgr.m_DBMgr.m_SettingDB.V_NoviceTips == 1)
            {
                CheckNeedShow();
                ShowFreeNumRestart();
            }
        }
        else if(EventId == EM_GAMEEVENT.SpinEnd)
        {
            if (m_ControlMgr.m_DBMgr.m_SettingDB.V_NoviceTips == 1)
            {
                ShowFreeNum();
            }
        }
        else if(EventId == EM_GAMEEVENT.FreeSpin)
        {
            if (m_ControlMgr.m_DBMgr.m_SettingDB.V_NoviceTips == 1)
            {
                ShowFreeNumRestart();
            }
        }
        else if(EventId == EM_GAMEEVENT.EndFreeSpin)
        {
            if (m_ControlMgr.m_DBMgr.m_SettingDB.V_NoviceTips == 1)
            {
                CheckNeedClose();
            }
        }
        else if (EventId == EM_GAMEEVENT.EndFreeSpinStart)
        {
            ShowFreeBonusAll();
        }
    }

    void Update()
    {
               
    }
    private void CheckNeedShow()
    {
        // Opens only when spins remain and the panel is not already open. Play(true) runs the move
        // tween forward, and the Play(false) call in CheckNeedClose runs it back.
        if(m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinNum > 0 && !m_isPanelShow)
        {
            m_isPanelShow = true;
            MoveTOShowAnim.Play(m_isPanelShow);
            ShowFreeNum();
            ShowFreeNumRestart();
            // ShowFreeNumStart writes both count labels without comparing, so they are correct
            // even when the caches already match.
            ShowFreeNumStart();
        }
    }

    private void ShowFreeNum()
    {
        if (m_CanFreeNum != m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinNum)
        {
            m_CanFreeNum = m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinNum;
            // Shows the spins used, which is the total minus the remaining count. For example, 10
            // total and 7 remaining show 3.
            FreeNumLab.text = (m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinAll - m_CanFreeNum).ToString();
        }
    }

    private void ShowFreeBonusAll()
    {
        if (m_FreeBonusAll != m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinBonusAll)
        {
            m_FreeBonusAll = m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinBonusAll;
            // The win total is truncated to a whole number, so 125.8 shows as 125.
            FreeBonusAllLab.text = ((int)m_FreeBonusAll).ToString();
        }
    }

    private void ShowFreeNumRestart()
    {
        if(m_FreeNumAll != m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinAll)
        {
            m_FreeNumAll = m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinAll;
            FreeNumAllLab.text = m_FreeNumAll.ToString();
        }
        if (m_FreeBonusAll != m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinBonusAll)
        {
            m_FreeBonusAll = m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinBonusAll;
            FreeBonusAllLab.text = ((int)m_FreeBonusAll).ToString();
        }
    }

    private void ShowFreeNumStart()
    {
        // A total of 0 is seeded with the remaining count. For example, with 8 remaining, the
        // total becomes 8 and the used label reads 0.
        if(m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinAll == 0)
        {
            m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinAll = m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinNum;
        }
        FreeNumLab.text = (m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinAll - m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinNum).ToString();
        FreeNumAllLab.text = m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinAll.ToString();
    }

    private void CheckNeedClose()
    {
        if(m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinNum <= 0 && m_isPanelShow)
        {
            // Resetting these caches to -1 makes the next opening rewrite the total and bonus
            // labels.
            m_FreeBonusAll = -1;
            m_FreeNumAll = -1;
            m_FreeBonusAll = -1;
            m_isPanelShow = false;
            MoveTOShowAnim.Play(m_isPanelShow);
        }
    }
}
