/*
 * Shows the level, experience and a progress bar, along with a statistics panel and a history
 * panel that slide in and out. A PlayerInfoChange event recomputes the progress fraction. A rise
 * is animated by playing AddExpAnim and copying its x position into the slider each frame. A click
 * toggles the statistics panel, which requests the player's log and fills in when the SelfLog
 * event arrives. The panel closes after five seconds or when a spin starts. The history panel's
 * open and close finish in OnHistoryEnd, which can also close a statistics panel waiting on it.
 */
using System;
using UnityEngine;

public class LvExpShow_pre : ViewBase, EventHandler
{
    public UILabel LvNum;
    public UILabel ExpNum;
    public UILabel VipBoostNum;
    public UISlider ExpSlider;
    public TweenPosition AddExpAnim;
    public TweenPosition ShowCountAnim;

    public UILabel BigWin;
    public UILabel RatioWin;
    public UILabel FreeSpin;
    public UILabel BonusWon;
    public UILabel LevelExp;
    public UILabel LevelBonus;
    public UILabel LevelBet;
    public UILabel ContestWin;

    public RaceScenceHistory_pre HistoryInfo;
    public TweenPosition HistoryAnim;

    public UISprite ArrawPre;
    public BoxCollider ArrowBox;
    /// <summary>
    /// The fraction currently on the bar; the next animation starts from it.
    /// </summary>
    private float m_UpLevelPercent;
    private float m_NeedUpInfo;

    void Start()
    {
        RegisterEventHandle(EM_GAMEEVENT.PlayerInfoChange, this);
        RegisterEventHandle(EM_GAMEEVENT.SelfLog, this);
        RegisterEventHandle(EM_GAMEEVENT.StartSpin, this);
        showInfo();
    }

    private bool m_AnimPlay;
    void Update()
    {
        if (m_AnimPlay)
        {
            // AddExpAnim serves only as a value driver here: its local x runs from the old
            // fraction to the new one and is used as the slider value.
            ExpSlider.sliderValue = AddExpAnim.gameObject.transform.localPosition.x;
            if (ExpSlider.sliderValue >= m_NeedUpInfo)
            {
                m_AnimPlay = false;
                m_UpLevelPercent = m_NeedUpInfo;
                AddExpAnim.Reset();
            }
        }

        // The auto-close timer is held while the history panel is open.
        if (m_CountShow && !m_IfShowHistory)
        {
            m_ShowCount += Time.deltaTime;
            // After 5 s the open flag is cleared, so ShowCountInfo takes its closing branch.
            if (m_ShowCount >= m_ShowTime)
            {
                m_CountShow = false;
                this.ShowCountInfo();
            }
        }
    }

    private float m_ShowTime = 5f;
    private float m_ShowCount;
    private bool m_CountShow = false;
    public void HandleEventMsg(EM_GAMEEVENT EventId, object Parameter1, object Parameter2)
    {
        if (EventId == EM_GAMEEVENT.SelfLog)
        {
            this.ShowCountInfo();
        }
        else if (EventId == EM_GAMEEVENT.PlayerInfoChange)
        {
            showInfo();
        }
        else if(EventId == EM_GAMEEVENT.StartSpin && m_CountShow)
        {
            OnClick();
        }
    }

    void showInfo()
    {
        LvNum.text = m_ControlMgr.m_DBMgr.m_LvDB.V_Level.ToString();
        ExpNum.text = m_ControlMgr.m_DBMgr.m_LvDB.V_ExpNum.ToString("n0");
        // The share of the level already earned, capped at 1, so 300 of 1200 gives 0.25.
        m_NeedUpInfo = (float)m_ControlMgr.m_DBMgr.m_LvDB.V_CutExpNum / (float)m_ControlMgr.m_DBMgr.m_LvDB.V_NowNeedExpNum;
        if (m_NeedUpInfo > 1f)
        {
            m_NeedUpInfo = 1f;
        }
        // Only a rise is animated; a drop, such as the reset after levelling up, is set directly.
        if (m_NeedUpInfo > m_UpLevelPercent)
        {
            AddExpAnim.from.x = m_UpLevelPercent;
            AddExpAnim.to.x = m_NeedUpInfo;
            AddExpAnim.Play(true);
            m_AnimPlay = true;
        }
        else
        {
            m_UpLevelPercent = m_NeedUpInfo;
            ExpSlider.sliderValue = m_UpLevelPercent;
        }

        // A VIP exp bonus of "-" is shown as 0%.
        if (m_ControlMgr.m_DBMgr.m_VipDB.V_VipInfo.AddExp == "-")
        {
            VipBoostNum.text = string.Format(m_ControlMgr.m_DBMgr.F_GetStrById(10076), "0%");
        }
        else
        {
            VipBoostNum.text = string.Format(m_ControlMgr.m_DBMgr.F_GetStrById(10076), m_ControlMgr.m_DBMgr.m_VipDB.V_VipInfo.AddExp);
        }


    }

    void ShowCountInfo()
    {
        // Opening plays the panel in with the stored log values, and these are shown again when
        // SelfLog delivers the requested log.
        if (m_CountShow)
        {
            ShowCountAnim.Play(true);
            ShowCountNum();
            ArrowBox.enabled = false;
        }
        else if (m_IfShowHistory)
        {
            HistoryAnim.Play(false);
            HistoryInfo.CleamAllHistoryObj();
            m_CloseAfterHistory = true;
            m_IfHistoryCloseCall = true;
        }
        else
        {
            ShowCountAnim.Play(false);    
            m_ShowCount = 0;
            ArrowBox.enabled = false;
        }
    }

    void CountInfoMoveEnd()
    {
        ArrowBox.enabled = true;
    }

    void OnClick()
    {
        m_CountShow = !m_CountShow;
        ShowCountInfo();
        if (m_CountShow)
        {
            // The log request goes out after the panel opens, and its answer comes back as the
            // SelfLog event.
            m_ControlMgr.m_DBMgr.m_SettingDB.F_GetSelfLog();
        }
    }

    void ShowCountNum()
    {
        SettingDB.WinsLog log = m_ControlMgr.m_DBMgr.m_SettingDB.V_SelfLog;
        BigWin.text = log.HightWin;
        RatioWin.text = log.Hightration;
        FreeSpin.text = log.FreeSpin;
        BonusWon.text = log.MiniGame;
        LevelExp.text = log.NextLevelExp;
        LevelBonus.text = log.NextLevelBonus;
        LevelBet.text = log.NextLevelBet;
        ContestWin.text = log.RaceHighWin;
    }

    private bool m_IfShowHistory;
    private string arrowLeft = "arrowLeft";
    private string arrowRight = "arrowRight";
    void OnClickHistory()
    {
        // The arrow collider stays off until OnHistoryEnd turns it back on.
        ArrowBox.enabled = false;
        if (m_IfShowHistory)
        {
            OnClickHistoryEnd();
        }
        else
        {
            m_IfShowHistory = true;
            m_IfHistoryCloseCall = false;
            HistoryInfo.gameObject.SetActive(true);
            HistoryAnim.Play(true);
        }
    }

    private bool m_IfHistoryCloseCall;
    private bool m_CloseAfterHistory;
    void OnClickHistoryEnd()
    {
        HistoryAnim.Play(false);
        HistoryInfo.CleamAllHistoryObj();
        m_IfHistoryCloseCall = true;
    }

    void OnHistoryEnd()
    {
        ArrowBox.enabled = true;
        // m_IfHistoryCloseCall tells whether the finished animation was a close or an open.
        if (m_IfHistoryCloseCall)
        {
            m_IfHistoryCloseCall = false;
            HistoryInfo.gameObject.SetActive(false);
            m_IfShowHistory = false;
            // Restarts the auto-close timer at 3 s of 5, so an open statistics panel closes 2 s
            // later.
            m_ShowCount = 3f;
            ArrawPre.spriteName = arrowRight;
            if (m_CloseAfterHistory)
            {
                m_CloseAfterHistory = false;
                ShowCountAnim.Play(false);
                ArrowBox.enabled = false;
                m_ShowCount = 0;
            }
        }
        else
        {
            ArrawPre.spriteName = arrowLeft;
            HistoryInfo.F_InitAllHistory();
        }
    }

}
