/*
 * Drives what happens on screen after each slot spin: it listens for spin events, runs a
 * prioritized chain of special effects and alerts, then animates the winning lines and decides
 * when the player may spin again. Each special step that starts an alert or animation returns
 * early and passes the name of a method of this class as its callback, and most of those callbacks
 * call SpinEndShowWinRule again, so the chain resumes one step further each time. Timers in Update
 * pace the line animations, the short delay after SpinEnd and the free-spin end alerts, using
 * counters shared by the display methods. Winning-line widgets live in the m_showListNew pool,
 * with special lines first and ordinary lines after them, and are destroyed at every StartSpin.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Registers itself for spin events in Start; HandleEventMsg receives them, and many callbacks here
/// are reached by name from alerts and animations started through m_ControlMgr.
/// </summary>
public class SlotsWinLineMgr : ViewBase , EventHandler
{
    /// <summary>
    /// Prefab instantiated by CreateReward for each winning-line widget; it must contain a
    /// ShowRewardRuleNew_pre in its children or the new object is not added to the pool.
    /// </summary>
    public GameObject showNewRewardPre; //奖励显示预制件
    public SlotsRewardMgr SlotsReward;//Reward脚本
    /// <summary>
    /// Panel shown by ShowAllBoxAnim while it cycles through ordinary lines with a positive bonus,
    /// and hidden again by ResetAllValue at StartSpin.
    /// </summary>
    public GameObject SlotLinePre;//Line预制件
    public UILabel SlotLineIdLab;//Line文本
    public UILabel SlotLineBonusLab;//Bonus文本
    /// <summary>
    /// Index into m_showListNew of the line the box cycle is highlighting; special lines occupy the
    /// lowest indices.
    /// </summary>
    private int m_ShowLineIndex;//遍历显示行索引
    private int m_NeedShowLineNum;//需要显示的Line数量
    /// <summary>
    /// Copied from V_SpeWinNum; these special entries sit at indices 0 to m_NeedShowSpeLine-1 of
    /// the pool.
    /// </summary>
    private int m_NeedShowSpeLine;//需要显示的特殊Line数量
    /// <summary>
    /// Counts completed show/hide blink cycles in ShowAllRewardLine and ShowRewardBox, compared
    /// against m_MaxShowCount.
    /// </summary>
    private int m_showCount;//显示回合次数
    /// <summary>
    /// Widget list read by ShowAllRewardLine and ShowRewardBox, indexed with the same line counts
    /// as m_showListNew.
    /// </summary>
    private List<ShowRewardRule_pre> m_showList = new List<ShowRewardRule_pre>();//显示列表
    /// <summary>
    /// Widgets for the current spin, grown by CheckNeedCreateReward and emptied by CleanAllLine.
    /// </summary>
    private List<ShowRewardRuleNew_pre> m_showListNew = new List<ShowRewardRuleNew_pre>();
    /// <summary>
    /// Number of blink cycles before a blink phase ends.
    /// </summary>
    private int m_MaxShowCount = 4;//最大显示次数
    private bool m_RewardShowState = true;//显示状态
    /// <summary>
    /// Seconds a blinking line stays visible before it switches to hidden.
    /// </summary>
    private float m_ChangeShowCount = 0.7f;//换到显示计数
    private float m_ChangeHideCount = 0.3f;//换到隐含计数
    /// <summary>
    /// Seconds accumulated by Update while a line display phase is active; each phase resets it
    /// when its hold time is up.
    /// </summary>
    private float m_DelayCount = 0;//延时计数
    /// <summary>
    /// Master switch for the line display in Update; m_NeedShowAllLine and m_NeedShowBox choose
    /// which phase runs.
    /// </summary>
    private bool m_IsStartShowReward = false;
    private bool m_NeedShowAllLine = false;
    private bool m_NeedShowBox = false;
    /// <summary>
    /// Delay in seconds after SpinEnd before the post-spin sequence starts, measured with
    /// m_CheckCount.
    /// </summary>
    private float m_WaitMaxCount = 0.2f;
    /// <summary>
    /// Set once a big, mega or super win alert has been shown, so IsPlayWinRewardAnim does not show
    /// it again when the sequence re-enters; cleared at StartSpin.
    /// </summary>
    private bool m_IsShowWinAnim = false;
    /// <summary>
    /// Set by CheckIsSpecWinShowIndex when two or more special lines come with V_IsLeftMiniGame;
    /// the box cycle then leaves for the mini game scene.
    /// </summary>
    private bool m_IsThisWinLineIsMiniGame = false;
    /// <summary>
    /// SpinEnd is ignored until CheckSpecInStart has finished its startup checks and set this.
    /// </summary>
    private bool m_StartCheckFinsh = false;//开始检测结束,用于优化
    /// <summary>
    /// One-shot request consumed by the next Update, which sends CanSpin and runs the post-spin
    /// sequence.
    /// </summary>
    private bool m_IsCanSendFinsh = false;//是否可以开始状态(出现字样等等)
    private bool m_waitIconStop = false;
    private float m_CheckCount = 0;
    /// <summary>
    /// Set by CheckIsEndFreeSpin when the special-event check finds the first free-spin end; it
    /// holds back CanSpin and makes ShowAllAnim wait before ending free spins.
    /// </summary>
    private bool m_WaitFreeSpinBox = false;
    /// <summary>
    /// Seconds Update waits after m_ifFreeSpinEnd is set before it shows the free-spin end alert.
    /// </summary>
    private float m_FreeSpinEndTime = 1;
    private AudioClip m_SmallWinAudio;
    private AudioClip m_MidWinAudio;
    /// <summary>
    /// Sources returned when the small and mid win clips start, kept so StartSpin can stop them.
    /// </summary>
    private AudioSource m_SmallWinSource;
    private AudioSource m_MidWinSource;
    /// <summary>
    /// Limit each win clip to one play per spin; cleared in ResetAllValue.
    /// </summary>
    private bool m_IsPlayedSmallWinEff = false;
    private bool m_IsPlayedMidWinEff = false;
    private bool m_ifFreeSpinEnd = false;
    private float m_FreeSpinEndTimeGo = 0;
    private AudioClip m_MultiWildSound;
    /// <summary>
    /// Limits the MultiWild sound to one play per spin.
    /// </summary>
    private bool m_ifFirstMultiWild = false;
    /// <summary>
    /// Set by CheckIsEndFreeSpin when free spins end on a spin with no reward; Update then waits
    /// m_FreeNoRewardTime (2 s) before the end alert.
    /// </summary>
    private bool m_FreeSpinEndNoReward = false;
    private float m_FreeNoRewardTime = 2;
    private float m_FreeNoRewardTimeGo = 0;
    private AudioClip m_BounsAudio;
    private AudioClip m_ScatterAudio;
    /// <summary>
    /// Hold time of the all-line animation, set from the win audio tier: 4 s for a small win, 10 s
    /// for a mid win.
    /// </summary>
    private float m_freeSpinTime;
    private float m_freeSpinSmallAnimTime = 4;
    private float m_freeSpinMidAnimTime = 10;
    /// <summary>
    /// One-shot guard: the first call of ShowAllAnim or ShowAllBoxAnim in a phase starts the
    /// animations, later frames only count time.
    /// </summary>
    private bool m_once = false;
    /// <summary>
    /// Hold time per box step: 1.5 s per ordinary line, or 6 s when all special lines are shown
    /// together.
    /// </summary>
    private float m_showBoxAnimTime = 1.5f;
    /// <summary>
    /// Marks that this class started the matching effect, so the effect's end callback acts only
    /// once.
    /// </summary>
    private bool m_JackPotOnce = false;
    private bool m_RevealOnce = false;
    private bool m_MiddleBigIconOnce = false;
    /// <summary>
    /// Event handlers are registered before the startup checks run; the sound setup loads clips
    /// from the current mission's resource pack.
    /// </summary>
    void Start()
    {
        safeUseDB();
        RegisterEventHandle(EM_GAMEEVENT.StartSpin, this);
        RegisterEventHandle(EM_GAMEEVENT.SpinEnd, this);
        RegisterEventHandle(EM_GAMEEVENT.AddCoinAnimEnd, this);
        RegisterEventHandle(EM_GAMEEVENT.DiamondPointEnd, this);
        RegisterEventHandle(EM_GAMEEVENT.DiamondBonusEnd, this);
        RegisterEventHandle(EM_GAMEEVENT.MultiWildSound, this);
        RegisterEventHandle(EM_GAMEEVENT.FreeSpinClickSpin, this);
        CheckSpecInStart();
        initSoundEff();
        InitGetAudio();
        initMultiWildSoundEff();
    }

    void Update()
    {
        //FreeSpinEnd计时
        if (m_FreeSpinEndNoReward)
        {
            // Free-spin end with no reward: after 2 s the first-end flag is cleared so the alert
            // is not raised again, then the FreeSpinEnd alert is shown, EndFreeSpinStart is sent
            // and the free-spin animation is removed.
            m_FreeNoRewardTimeGo += Time.deltaTime;
            if (m_FreeNoRewardTimeGo > m_FreeNoRewardTime)
            {
                m_FreeNoRewardTimeGo = 0;
                m_FreeSpinEndNoReward = false;
                m_ifFirstMultiWild = false;
                m_ControlMgr.m_DBMgr.m_slotsDB.V_FirstEndFreeSpin = false;
                m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.FreeSpinEnd, string.Empty, this.gameObject, "CloseGetFreeReward", true);
                m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.EndFreeSpinStart);
                SlotsReward.F_DesFreeSpinAniAnim();               
            }
        }

        //遍历Line
        if (m_IsStartShowReward)
        {
            // Both phases can run in one frame: when ShowAllAnim hands over to box mode, the check
            // below starts ShowAllBoxAnim straight away.
            if (m_NeedShowAllLine)
            {
                ShowAllAnim();
                m_DelayCount += Time.deltaTime;
            }
            if (m_NeedShowBox)
            {
                ShowAllBoxAnim();
                m_DelayCount += Time.deltaTime;
            }

        }

        //检测延时
        if (m_IsCanSendFinsh)
        {
            // Cleared before use so each request runs only once.
            m_IsCanSendFinsh = false;
            m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.CanSpin);
            SpinEndShowWinRule();
        }

        //检测图标状态
        if (m_waitIconStop)
        {
            // Example: with m_WaitMaxCount at 0.2 and 60 frames per second, the sequence starts
            // about twelve frames after SpinEnd.
            m_CheckCount += Time.deltaTime;
            if (m_CheckCount >= m_WaitMaxCount)
            {
                m_waitIconStop = false;
                SpinEndShowWinRule();
            }
        }

        //无中奖的freespinEnd计时
        if (m_ifFreeSpinEnd)
        {
            // Same end steps as the no-reward timer above, but after m_FreeSpinEndTime (1 s) and
            // without sending EndFreeSpinStart.
            m_FreeSpinEndTimeGo += Time.deltaTime;
            if (m_FreeSpinEndTimeGo >= m_FreeSpinEndTime)
            {
                m_FreeSpinEndTimeGo = 0;
                m_ifFreeSpinEnd = false;
                m_ControlMgr.m_DBMgr.m_slotsDB.V_FirstEndFreeSpin = false;
                m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.FreeSpinEnd, string.Empty, this.gameObject, "CloseGetFreeReward", true);
                SlotsReward.F_DesFreeSpinAniAnim();
            }
        }


    }

    #region 事件处理
    //事件处理
    public void HandleEventMsg(EM_GAMEEVENT EventId, object Parameter1, object Parameter2)
    {
        // The two parameters are not used by any of the handled events.
        switch (EventId)
        {
            //开始Spin
            case EM_GAMEEVENT.StartSpin:
                // A new spin clears the per-spin flags, hides and destroys every line widget and
                // stops win clips that are still playing.
                ResetAllValue();
                HideLine();
                CleanAllLine();
                StopSmallWinEff();
                StopMidWinEff();
                break;
            //Spin结束，开始检测显示
            case EM_GAMEEVENT.SpinEnd:
                //如果开始检测结束时，开始检测图标状态
                if (m_StartCheckFinsh)
                {
                    // Starts the short delay in Update instead of running the sequence at once;
                    // before the startup checks finish, SpinEnd is dropped.
                    m_waitIconStop = true;
                    m_CheckCount = 0;
                }
                break;
            case EM_GAMEEVENT.AddCoinAnimEnd:
                AddCoinAnimAlertEnd();
                break;
            //金币增加动画结束时，继续检测显示
            case EM_GAMEEVENT.DiamondPointEnd:
                // The diamond point animation started by CheckSpecEvent has ended: the win sound
                // is stopped when this spin paid something, then the sequence resumes.
                if (m_ControlMgr.m_DBMgr.m_slotsDB.V_RewardStyle != EM_RewardStyle.noReward)
                {
                    m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.StopWinSound);
                }
                
                SpinEndShowWinRule();
                break;
            // Sent after the diamond bonus that CloseDiamondBonus requested; resumes the sequence.
            case EM_GAMEEVENT.DiamondBonusEnd:
                SpinEndShowWinRule();
                break;
            case EM_GAMEEVENT.MultiWildSound:
                // Only the first MultiWild event of a spin plays the clip, and only when V_Effect
                // is nonzero.
                if (!m_ifFirstMultiWild)
                {
                    m_ifFirstMultiWild = true;
                    if (m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect != 0)
                    {
                        m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(m_MultiWildSound, false);
                    }
                }
                break;
            // A click during free spins cuts the line display short and moves on to the next free
            // spin.
            case EM_GAMEEVENT.FreeSpinClickSpin:
                FreeSpinStopWinShow();
                break;
        }
    }
    #endregion

    #region Spin结束后遍历显示中奖信息
    //Spin结束后遍历显示中奖信息
    private void SpinEndShowWinRule()
    {
        //需要显示的Line数量
        m_NeedShowLineNum = m_ControlMgr.m_DBMgr.m_slotsDB.V_WinRuleNum;
        // Central re-entry point: most alert and animation callbacks in this class come back here.
        // It sizes and closes the widgets, then lets CheckSpecEvent start the next pending special
        // effect; only when none is left does it pick a display mode by reward style and fill the
        // widgets. The counts are reread on every call.
        m_NeedShowSpeLine = m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeWinNum;
        //检查是否需要创建Line(需要显示的Line数量大于Line列表的数量，创建Line并添加到列表中去)
        CheckNeedCreateReward();
        //开始检测显示
        m_IsStartShowReward = false;
        // Reset before CheckSpecEvent, so an early return leaves the line display stopped while a
        // special effect plays.
        m_ShowLineIndex = 0;
        if (CheckSpecEvent())
        {
            // Lets the chosen display phase start its animations on its first frame.
            m_once = false;
            switch (m_ControlMgr.m_DBMgr.m_slotsDB.V_RewardStyle)
            {
                case EM_RewardStyle.noReward:
                    // The return value is not used; the call may start the delayed no-reward
                    // free-spin end through m_FreeSpinEndNoReward.
                    if (CheckIsEndFreeSpin(true, false))
                    {
                        //freeSpin当次没有获奖，freeSpin结束
                    }
                    // While the first free-spin end is pending, CanSpin is held back for the end
                    // alert.
                    if (!m_ControlMgr.m_DBMgr.m_slotsDB.V_FirstEndFreeSpin)
                    {
                        //所有Line均没有中奖
                        if (!m_WaitFreeSpinBox)
                        {
                            m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.CanSpin);
                        }
                    }
                    break;
                case EM_RewardStyle.goldReward:
                    m_IsStartShowReward = true;
                    m_NeedShowAllLine = true;
                    // When V_NoviceTips is 0 the player may spin at once while the line animation
                    // still runs.
                    if (m_ControlMgr.m_DBMgr.m_SettingDB.V_NoviceTips == 0)
                    {
                        m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.CanSpin);
                    }
                    else
                    {
                        // At the start of free spins, GoldChangeSpec and FreeSpinShowSpin(true)
                        // are sent instead of CanSpin.
                        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_IsStartFreeSpin)
                        {
                            m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.GoldChangeSpec);
                            m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.FreeSpinShowSpin, true);

                        }
                        else
                        {
                            //无需显示Box
                            if (!m_WaitFreeSpinBox)
                            {
                                m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.CanSpin);
                            }
                        }

                    }
                    break;
                // Handled the same way as goldReward.
                case EM_RewardStyle.multiGoldReward:
                    m_IsStartShowReward = true;
                    m_NeedShowAllLine = true;
                    if (m_ControlMgr.m_DBMgr.m_SettingDB.V_NoviceTips == 0)
                    {
                        m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.CanSpin);
                    }
                    else
                    {
                        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_IsStartFreeSpin)
                        {
                            m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.GoldChangeSpec);
                            m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.FreeSpinShowSpin, true);

                        }
                        else
                        {
                            //无需显示Box
                            if (!m_WaitFreeSpinBox)
                            {
                                m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.CanSpin);
                            }
                        }

                    }

                    break;
                // Special rewards skip the all-line phase and go straight to box mode.
                case EM_RewardStyle.SpecialReward:
                    m_IsStartShowReward = true;
                    m_NeedShowAllLine = false;
                    m_NeedShowBox = true;
                    CheckIsSpecWinShowIndex();
                    break;
                case EM_RewardStyle.goldAndSpecial:
                    m_IsStartShowReward = true;
                    m_NeedShowAllLine = false;
                    m_NeedShowBox = true;
                    //提前换回正常spin
                    m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.GoldChangeSpec);
                    CheckIsSpecWinShowIndex();
                    break;
            }
            // Runs whatever reward style was chosen; the check clears the free-spin position
            // string so the animation plays once.
            CheckFreeFpinAniNeedPlay();
            //显示中奖信息
            ShowWinLineInfo();
            ShowBlockIcon();
        }
    }
    //显示中奖信息
    private void ShowWinLineInfo()
    {
        // Fills the pool in a fixed layout: special lines at 0 to m_NeedShowSpeLine-1, ordinary
        // lines after them. Example: 2 special and 3 ordinary lines use entries 0-1 and 2-4. The
        // pool must already hold that many entries, which CheckNeedCreateReward is called to
        // provide.
        for (int i = 0; i < m_NeedShowSpeLine; i++)
        {
            int lineId = m_ControlMgr.m_DBMgr.m_slotsDB.F_GetSpeWinLineIdByIndex(i);
            string lineBonus = m_ControlMgr.m_DBMgr.m_slotsDB.F_GetSpeWinIconPosByIndex(i);
            int lineIconNum = m_ControlMgr.m_DBMgr.m_slotsDB.F_GetSpeWinIconIdByIndex(i);
            m_showListNew[i].F_InitSpecReward(lineId, lineBonus, lineIconNum);
        }

        for (int i = 0; i < m_NeedShowLineNum; i++)
        {
            int lineId = m_ControlMgr.m_DBMgr.m_slotsDB.F_GetLineIdByIndex(i);
            int lineIconNum = m_ControlMgr.m_DBMgr.m_slotsDB.F_GetWinIconNumByLine(i);
            string lineIdList = m_ControlMgr.m_DBMgr.m_slotsDB.F_GetLineIdListByIndex(i);
            string lineBonus = m_ControlMgr.m_DBMgr.m_slotsDB.F_GetLineBonusByIndex(i);
            // Offset by m_NeedShowSpeLine so ordinary lines follow the special ones.
            m_showListNew[m_NeedShowSpeLine + i].F_InitNewReward(lineId, lineIconNum, lineIdList, lineBonus);
        }
    }
    //检查是否需要创建Line(需要显示的Line数量大于Line列表的数量，创建Line并添加到列表中去)
    private void CheckNeedCreateReward()
    {
        // Grows the pool to the needed size and closes each needed entry; entries beyond the need
        // are left as they are. Example: 5 needed with 2 pooled creates 3. Re-entries during one
        // spin reuse the existing widgets, since the pool is only emptied at StartSpin.
        int needLineNum = m_NeedShowLineNum + m_NeedShowSpeLine;
        if (needLineNum > m_showListNew.Count)
        {
            int needCreateCount = needLineNum - m_showListNew.Count;
            for (int i = 0; i < needCreateCount; i++)
            {
                CreateReward();
            }
        }
        for (int i = 0; i < needLineNum; i++)
        {
            m_showListNew[i].F_Close();
        }
    }
    //创建奖励
    private void CreateReward()
    {
        GameObject showReward = (GameObject)Instantiate(showNewRewardPre);
        // The name uses the count before adding, so widgets are numbered reward_0, reward_1 and so
        // on.
        showReward.name = "reward_" + m_showListNew.Count;
        showReward.transform.parent = this.transform;
        showReward.transform.localPosition = new Vector3(0, 0, -1);
        showReward.transform.localScale = new Vector3(1, 1, 1);
        ShowRewardRuleNew_pre rewardRule = showReward.GetComponentInChildren<ShowRewardRuleNew_pre>();
        // If the prefab lacks the component, nothing is added and the pool stays one short.
        if (rewardRule != null)
        {
            m_showListNew.Add(rewardRule);
        }
    }
    #endregion

    #region 显示动画并播放声音

    //显示动画
    private void ShowAllAnim()
    {
        // All-line phase, called each frame from Update. The first call starts every line's icon
        // animations, the boxes during free spins, and the win clip whose tier sets
        // m_freeSpinTime; later calls only decide when the phase ends.
        int needLineNum = m_NeedShowLineNum + m_NeedShowSpeLine;
        if (!m_once)
        {
            m_once = true;
            // Empties the shared lists of running icon and box animations before the widgets start
            // new ones.
            m_ControlMgr.m_DBMgr.m_slotsDB.V_RewardIconAnim.Clear();
            m_ControlMgr.m_DBMgr.m_slotsDB.V_RewardBoxAnim.Clear();
            for (int index = 0; index < needLineNum; index++)
            {
                //显示中奖线上的所有的icon动画
                m_showListNew[index].F_ShowAllAnim();
                // Boxes are shown together with the icons only when V_NoviceTips is 1 and free
                // spins remain or the free-spin end is pending.
                if (m_ControlMgr.m_DBMgr.m_SettingDB.V_NoviceTips == 1)
                {
                    if (m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinNum > 0 || m_WaitFreeSpinBox)
                    {
                        m_showListNew[index].F_ShowBoxAnim();
                    }
                }
                
            }
            if (m_WaitFreeSpinBox)
            {
                m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.GoldChangeSpec);
            }
            // Tier from V_LastWin against V_PlayCost: with a cost of 100, a win of 149 is small (4
            // s hold) and a win of 150 is mid (10 s hold).
            switch (CheckWinRewardNumUseAudio(m_ControlMgr.m_DBMgr.m_slotsDB.V_LastWin))
            {
                case EM_WinRewardAudioStyle.smallWin:
                    PlaySmallWinEff();
                    m_freeSpinTime = m_freeSpinSmallAnimTime;
                    break;
                case EM_WinRewardAudioStyle.midWin:
                    PlayMidWinEff();
                    //金币飞行计时开始
                    m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.DelayCoinsAdd);
                    m_freeSpinTime = m_freeSpinMidAnimTime;
                    break;
            }
        }
        // During free spins the phase ends after m_freeSpinTime and triggers the next free spin,
        // except for goldAndSpecial.
        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinNum > 0 && m_ControlMgr.m_DBMgr.m_SettingDB.V_NoviceTips == 1)
        {
            if (m_DelayCount >= m_freeSpinTime)
            {
                m_DelayCount = 0;
                m_ShowLineIndex = 0;
                m_NeedShowAllLine = false;
                m_NeedShowBox = false;
                m_once = false;
                if (m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinNum > 0)
                {
                    if (m_ControlMgr.m_DBMgr.m_slotsDB.V_RewardStyle != EM_RewardStyle.goldAndSpecial)
                    {
                        m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.FreeSpin);
                    }
                }
                m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.FreeSpinShowSpin, false);
            }
        }
        else
        {
            // Waiting on the free-spin end: after m_freeSpinTime, CheckIsEndFreeSpin shows the end
            // alert for gold rewards, and when it returns true the display stops.
            if (m_WaitFreeSpinBox)
            {
                if (m_DelayCount >= m_freeSpinTime)
                {
                    if (CheckIsEndFreeSpin(true, false))
                    {
                        m_NeedShowBox = false;
                        m_NeedShowAllLine = false;
                        m_IsStartShowReward = false;
                        m_DelayCount = 0;
                        m_ShowLineIndex = 0;
                        m_once = false;

                    }
                }
            }
            else
            {
                // Otherwise the phase ends at once and hands over to box mode, which Update runs
                // in the same frame.
                m_DelayCount = 0;
                m_ShowLineIndex = 0;
                m_NeedShowAllLine = false;
                m_NeedShowBox = true;
                m_once = false;
            }
            
        }
    }
    /// <summary>
    /// Ends the all-line phase early with the same steps ShowAllAnim takes when its free-spin hold
    /// runs out.
    /// </summary>
    private void FreeSpinStopWinShow()
    {
        m_DelayCount = 0;
        m_ShowLineIndex = 0;
        m_NeedShowAllLine = false;
        m_NeedShowBox = false;
        m_once = false;
        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinNum > 0)
        {
            if (m_ControlMgr.m_DBMgr.m_slotsDB.V_RewardStyle != EM_RewardStyle.goldAndSpecial)
            {
                m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.FreeSpin);
            }
        }
        m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.FreeSpinShowSpin, false);        
    }
    //遍历，右侧显示 
    private void ShowAllBoxAnim()
    {
        // Box phase, called each frame from Update. For special reward styles every line shows
        // icons and boxes together for 6 s; otherwise one line at a time is highlighted for 1.5 s.
        // After each hold it checks for a pending mini game, new free spin or spin bonus, then
        // advances m_ShowLineIndex and wraps to 0, so the cycle repeats until the next spin.
        int needLineNum = m_NeedShowLineNum + m_NeedShowSpeLine;
        if (!m_once)
        {
            m_once = true;
            //改变Spec后一般奖池的下标为0
            if (m_ControlMgr.m_DBMgr.m_slotsDB.V_RewardStyle == EM_RewardStyle.goldAndSpecial || m_ControlMgr.m_DBMgr.m_slotsDB.V_RewardStyle == EM_RewardStyle.SpecialReward)
            {
                m_showBoxAnimTime = 6f;
                m_ControlMgr.m_DBMgr.m_slotsDB.V_RewardIconAnim.Clear();
                m_ControlMgr.m_DBMgr.m_slotsDB.V_RewardBoxAnim.Clear();
                for (int index = 0; index < needLineNum; index++)
                {
                    //显示中奖线上的所有的icon动画
                    m_showListNew[index].F_ShowAllAnim();
                    m_showListNew[index].F_ShowBoxAnim();

                }
            }
            else
            {
                // The bonus string must parse as a float; the line panel appears only for a
                // positive bonus.
                if (float.Parse(m_showListNew[m_ShowLineIndex].F_GetLineBonus()) > 0)
                {
                    SlotLinePre.SetActive(true);
                    SlotLineIdLab.text = m_showListNew[m_ShowLineIndex].F_GetLineId();
                    SlotLineBonusLab.text = m_showListNew[m_ShowLineIndex].F_GetLineBonus();
                }
                m_showBoxAnimTime = 1.5f;
                // Only the box animation list is emptied in this branch; icon animations are left
                // as they are.
                m_ControlMgr.m_DBMgr.m_slotsDB.V_RewardBoxAnim.Clear();
                //隐藏全部线上的BOX动画
                for (int index = 0; index < needLineNum; index++)
                {
                    m_showListNew[index].F_CloseBox();
                }
                //显示当前循环对应的n上的所有的icon动画
                m_showListNew[m_ShowLineIndex].F_ShowBoxAnim();
            }
            
        }
        // Example: three ordinary lines at 1.5 s each make one full pass last 4.5 s.
        if (m_DelayCount >= m_showBoxAnimTime)
        {
            m_DelayCount = 0;
            if (m_ControlMgr.m_DBMgr.m_SettingDB.V_NoviceTips == 1)
            {
                // Leaving for the mini game comes before a new free spin, which comes before a
                // spin bonus; each of these stops the display.
                if (m_IsThisWinLineIsMiniGame || IsNewMiniGameToPlay())
                {
                    //关闭
                    IsNewMiniGameToPlay();
                    m_NeedShowAllLine = false;
                    m_NeedShowBox = false;
                    m_IsStartShowReward = false;
                    CloseMiniGame();
                }
                else if (IsFreeSpinToPlay())
                {
                    //关闭
                    m_NeedShowAllLine = false;
                    m_NeedShowBox = false;
                    m_IsStartShowReward = false;
                    ShowNewFreeSpin();
                }
                else if (m_ControlMgr.m_DBMgr.m_slotsDB.v_SpinBonus.Count >= 1)
                {
                    // A non-empty V_SpinBonus shows one of two alerts picked by v_SpinBonusNum,
                    // and their callback CloseSpinBonus empties the bonus list so this branch does
                    // not fire again; with an empty string only CanSpin is sent.
                    if (m_ControlMgr.m_DBMgr.m_slotsDB.V_SpinBonus != string.Empty)
                    {
                        m_NeedShowAllLine = false;
                        m_NeedShowBox = false;
                        m_IsStartShowReward = false;
                        if (m_ControlMgr.m_DBMgr.m_slotsDB.v_SpinBonusNum != 0)
                        {
                            m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.SpinBonusNew, string.Empty, this.gameObject, "CloseSpinBonus", true);
                        }
                        else
                        {
                            m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.SpinBonus, string.Empty, this.gameObject, "CloseSpinBonus", true);
                        }


                    }
                    else
                    {
                        m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.CanSpin);
                    }
                }
            }
            // Runs even after a branch above stopped the display, so the index still advances.
            m_ShowLineIndex++;
            m_once = false;
            // At the end of a pass the boxes are hidden and the index returns to 0; both branches
            // keep box mode.
            if (m_ShowLineIndex >= needLineNum)
            {
                //隐藏全部线上的BOX动画
                HideLineBox();
                //没有一般中奖线
                if (m_ControlMgr.m_DBMgr.m_slotsDB.V_WinRuleNum == 0 && !m_ControlMgr.m_DBMgr.m_slotsDB.F_IsAllSpeWinLineHasId())
                {
                    m_ShowLineIndex = 0;
                    m_NeedShowBox = true;
                    m_NeedShowAllLine = false;
                }
                else
                {
                    m_ShowLineIndex = 0;
                    m_NeedShowAllLine = false;
                    m_NeedShowBox = true;
                }
            }
        }
    }
    private void ShowAllRewardLine()
    {
        // Blinking all-line display over m_showList: lines are shown for m_ChangeShowCount and
        // hidden for m_ChangeHideCount; after m_MaxShowCount cycles it switches to box mode and
        // either triggers the next free spin or checks for the free-spin end.
        int needLineNum = m_NeedShowLineNum + m_NeedShowSpeLine;
        //所有奖励均显示
        for (int index = 0; index < needLineNum; index++)
        {
            m_showList[index].F_OnlyShowLine(m_RewardShowState);
        }
        //计数
        if (m_RewardShowState)
        {
            //换到隐藏
            if (m_DelayCount >= m_ChangeShowCount)
            {
                m_RewardShowState = false;
                m_DelayCount = 0;
            }
        }
        else
        {
            //换到显示
            if (m_DelayCount >= m_ChangeHideCount)
            {
                m_RewardShowState = true;
                m_DelayCount = 0;
                m_showCount++;
                // Example: with 0.7 s shown, 0.3 s hidden and a maximum of 4, this point is
                // reached after about 4 s.
                if (m_MaxShowCount <= m_showCount)
                {
                    //停止计时,切换到Box显示，并重置
                    m_ShowLineIndex = 0;
                    m_showCount = 0;
                    m_NeedShowAllLine = false;
                    m_NeedShowBox = true;

                    if (m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinNum > 0)
                    {
                        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_RewardStyle != EM_RewardStyle.goldAndSpecial)
                        {
                            m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.FreeSpin);
                        }
                    }
                    else
                    {
                        //当次freeSpin无中奖，停止下次FreeSpin
                        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_RewardStyle != EM_RewardStyle.goldAndSpecial)
                        {
                            if (CheckIsEndFreeSpin(true, false))
                            {
                                m_NeedShowBox = false;
                                m_NeedShowAllLine = false;
                                m_IsStartShowReward = false;
                            }
                        }
                    }
                    


                }

            }
        }
    }
    //遍历，右侧显示 
    private void ShowRewardBox()
    {
        // Blinking detail of one line over m_showList: the entry at m_ShowLineIndex shows its
        // details and the rest close. After m_MaxShowCount cycles it sends EndPlayIconAnim, checks
        // for a mini game, a new free spin or a pending free-spin end, then moves to the next
        // line; past the last line it switches to the all-line phase, or restarts box mode at 0
        // when there are no ordinary lines and F_IsAllSpeWinLineHasId is false.
        int needLineNum = m_NeedShowLineNum + m_NeedShowSpeLine;
        for (int index = 0; index < needLineNum; index++)
        {
            if (index == m_ShowLineIndex)
            {
                m_showList[index].F_ShowDetailedInfo(true);
            }
            else
            {
                m_showList[index].F_Close();
            }
        }
        // Overrides the state just set above with the current blink state.
        m_showList[m_ShowLineIndex].F_ShowDetailedInfo(m_RewardShowState);
        if (m_RewardShowState)
        {
            //换到隐藏
            if (m_DelayCount >= m_ChangeShowCount)
            {
                m_RewardShowState = false;
                m_DelayCount = 0;
            }
        }
        else
        {
            //换到显示
            if (m_DelayCount >= m_ChangeHideCount)
            {
                m_RewardShowState = true;
                m_DelayCount = 0;
                m_showCount++;
                if (m_MaxShowCount <= m_showCount)
                {
                    m_showCount = 0;
                    m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.EndPlayIconAnim);
                    //如果是MiniGame结束后带出的Spec判断，则显示MiniGame
                    if (m_IsThisWinLineIsMiniGame || IsNewMiniGameToPlay())
                    {
                        //关闭
                        IsNewMiniGameToPlay();
                        m_NeedShowAllLine = false;
                        m_NeedShowBox = false;
                        m_IsStartShowReward = false;
                        CloseMiniGame();
                    }
                    else if (IsFreeSpinToPlay())
                    {
                        //关闭
                        m_NeedShowAllLine = false;
                        m_NeedShowBox = false;
                        m_IsStartShowReward = false;
                        ShowNewFreeSpin();
                    }
                    else if (m_WaitFreeSpinBox)
                    {
                        //关闭
                        m_IsStartShowReward = false;
                    }
                    m_ShowLineIndex++;
                    if (m_ShowLineIndex >= needLineNum)
                    {
                        //隐藏全部线上的Box
                        HideLine();
                        //没有一般中奖线
                        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_WinRuleNum == 0 && !m_ControlMgr.m_DBMgr.m_slotsDB.F_IsAllSpeWinLineHasId())
                        {
                            m_ShowLineIndex = 0;
                            m_NeedShowBox =true;
                            m_NeedShowAllLine =false;
                        }
                        else
                        {
                            m_NeedShowAllLine = true;
                            m_NeedShowBox = false;
                        }
                        
                    }
                }

            }
        }
    }
    #endregion

    #region 辅助方法
    private void ResetAllValue()
    {
        // Per-spin reset run at StartSpin; m_ShowLineIndex and the special-line count are set
        // again at the start of SpinEndShowWinRule.
        m_NeedShowLineNum = 0;
        m_IsShowWinAnim = false;
        m_IsStartShowReward = false;
        m_NeedShowAllLine = false;
        m_NeedShowBox = false;
        m_showCount = 0;
        m_DelayCount = 0;
        m_IsPlayedSmallWinEff = false;
        m_IsPlayedMidWinEff = false;
        m_ifFirstMultiWild = false;
        // Hides the line panel shown during the box cycle.
        SlotLinePre.SetActive(false);
    }
    //隐藏线
    private void HideLine()
    {
        // Closes every pooled widget, not only those in use this spin.
        foreach (var item in m_showListNew)
        {
            item.F_Close();
        }
    }
    private void HideLineBox()
    {
        // Closes only the boxes, leaving the rest of each widget as it is.
        foreach (var item in m_showListNew)
        {
            item.F_CloseBox();
        }
    }
    //Spec预判
    private void CheckIsSpecWinShowIndex()
    {
        // With two or more special lines, records whether a mini game is pending; if not, the box
        // cycle starts at index 1, so entry 0 is passed over on the first pass. Example: 3 special
        // lines and no mini game show entry 1, then 2, and so on.
        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeWinNum >= 2)
        {
            m_IsThisWinLineIsMiniGame = IsNewMiniGameToPlay();
            if (!m_IsThisWinLineIsMiniGame)
            {
                m_NeedShowAllLine = false;
                m_NeedShowBox = true;
                m_ShowLineIndex = 1;
            }            
        }
    }
    private void StopSmallWinEff()
    {
        // The null and isPlaying checks cover spins where the clip never played or has already
        // finished.
        if (m_SmallWinSource != null && m_SmallWinSource.isPlaying)
        {
            m_SmallWinSource.Stop();
        }
    }
    private void StopMidWinEff()
    {
        if (m_MidWinSource != null && m_MidWinSource.isPlaying)
        {
            m_MidWinSource.Stop();
        }
    }
    /// <summary>
    /// 清除所有中奖线
    /// </summary>
    private void CleanAllLine()
    {
        // Destroys each widget's GameObject, empties the pool and releases atlas resources tagged
        // "line"; with an empty pool nothing is released.
        if (m_showListNew.Count > 0)
        {
            for (int i = 0; i < m_showListNew.Count; i++ )
            { 
                Destroy(m_showListNew[i].gameObject); 
            }
            m_showListNew.Clear();
            m_ControlMgr.m_AtlasMgr.F_DelResByTagetStr("line");
        }
    }
    /// <summary>
    /// 显示新版FreeSpin信息
    /// </summary>
    private void ShowNewFreeSpin()
    {
        // Its callback CloseFreeSpin clears the last win and sends CanSpin instead of re-entering
        // the sequence.
        m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.NewFreeSpin, string.Empty, this.gameObject, "CloseFreeSpin", true);
    }

    #endregion

    #region 音效与动画
    private void initSoundEff()
    {
        // Clips are looked up by name in the current mission's resource pack.
        string missionName = m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.name;

        // The clip is used as a condition through the bool conversion of UnityEngine.Object, true
        // when it was found; otherwise the generic "Win" clip is used. The lookup is repeated to
        // assign it.
        if (m_ControlMgr.m_ResHelper.F_GetAudioClipInResPack(missionName, "SmallWin"))
        {
            m_SmallWinAudio = m_ControlMgr.m_ResHelper.F_GetAudioClipInResPack(missionName, "SmallWin");
        }
        else
        {
            m_SmallWinAudio = m_ControlMgr.m_ResHelper.F_GetAudioClipInResPack(missionName, "Win");
        }
        if (m_ControlMgr.m_ResHelper.F_GetAudioClipInResPack(missionName, "MidWin"))
        {
            m_MidWinAudio = m_ControlMgr.m_ResHelper.F_GetAudioClipInResPack(missionName, "MidWin");
        }
        else
        {
            m_MidWinAudio = m_ControlMgr.m_ResHelper.F_GetAudioClipInResPack(missionName, "Win");
        }
    }
    private void PlaySmallWinEff()
    {
        // Plays only when V_Effect is nonzero and only once per spin; the returned source is kept
        // for StopSmallWinEff.
        if (m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect != 0)
        {
            if (!m_IsPlayedSmallWinEff)
            {
                m_IsPlayedSmallWinEff = true;
                m_SmallWinSource = m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(m_SmallWinAudio, false);
            }
        }
    }
    private void PlayMidWinEff()
    {
        if (m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect != 0)
        {
            if (!m_IsPlayedMidWinEff)
            {
                m_IsPlayedMidWinEff = true;
                m_MidWinSource = m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(m_MidWinAudio, false);
            }
        }
    }
    #endregion

    #region 特殊处理区
    //播放Spec动画
    private bool CheckSpecEvent()
    {
        //播放中置大图标
        if (CheckMiddleBigIconPlay())
        {
            // Priority chain: true means nothing special is pending and SpinEndShowWinRule may
            // show the lines; false means a step has started an effect or alert, or is waiting,
            // and its callback or follow-up event later calls SpinEndShowWinRule again. Steps that
            // clear their own flag or set m_IsShowWinAnim before returning let that re-entry reach
            // the next step.
            return false;
        }
        //播放揭示
        if (CheckRevealPlay())
        {
            return false;
        }
        if (CheckJackPotPlay())
        {
            return false;
        }
        // When V_NoviceTips is 0, only the middle big icon, reveal and jackpot steps are checked.
        if (m_ControlMgr.m_DBMgr.m_SettingDB.V_NoviceTips == 0)
        {
            return true;
        }
        //替换ICON为Wild
        if (CheckChangeIconToWild())
        {
            return false;
        }
        //播放组合动画
        if (CheckMovieNeedPlay())
        {
            return false;
        }
        //播放大图标
        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_BigIconVideo == 1)
        {
            // Big icon playback is only considered when V_BigIconVideo is 1.
            if (BigIconAdminPlay())
            {                
                return false;
            } 

        }
        //播放立住Icon动画
        if (CheckStandIconNeedPlay())
        {
            return false;
        }
        //播放钻石条Spec出现动画
        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_DiamondBarName != string.Empty)
        {
            if (m_ControlMgr.m_DBMgr.m_slotsDB.V_IfGetDiamond)
            {
                m_ControlMgr.m_DBMgr.m_slotsDB.V_IfGetDiamond = false;
                m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.DiamondPoint);
                return false;
            }
            else if (m_ControlMgr.m_DBMgr.m_slotsDB.V_IfGetDiamondBonus)
            {
                m_ControlMgr.m_DBMgr.m_slotsDB.V_IfGetDiamondBonus = false;
                m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.DiamondBonus, string.Empty, this.gameObject, "CloseDiamondBonus", true);
                return false;
            }
        }
        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_IsMaxIconShow)
        {
            m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.FiveInARow, string.Empty, this.gameObject, "CloseMaxIconShow", false);
            return false;
        }
        // The FreeBet alert needs both a multiply value and V_FreeBet above 1; its callback
        // CloseFreeBet re-enters the sequence.
        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_Mulitiply != string.Empty && m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeBet >1)
        {
            m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.FreeBet, string.Empty, this.gameObject, "CloseFreeBet", true);
            return false;
        }
        // The big-win alert is skipped at the start of free spins and at their first end;
        // m_IsShowWinAnim lets it appear at most once per spin.
        if (!m_ControlMgr.m_DBMgr.m_slotsDB.V_IsStartFreeSpin && !m_ControlMgr.m_DBMgr.m_slotsDB.V_FirstEndFreeSpin && IsPlayWinRewardAnim(m_ControlMgr.m_DBMgr.m_slotsDB.V_LastWin, "CloseWinAnim"))
        {
            return false;
        }      
        //播放右下角增加，并在增加动画结束后播放升级动画
        if (m_ControlMgr.m_DBMgr.m_LvDB.V_IsLvUped)
        {
            m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.PlayerLvUp, string.Empty, this.gameObject, "CloseLvUp", true);
            return false;
        }
        //播放增加动画
        if (m_ControlMgr.m_DBMgr.m_RaceDB.V_HasRankBonus)
        {
            m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.RaceEndIsWin, string.Empty, this.gameObject, "CloseRaceInfoWin", true);
            return false;
        }
        // Stops the sequence without starting anything in this method.
        if (m_ControlMgr.m_DBMgr.m_SettingDB.V_NeedShowRate)
        {
            return false;
        }
        // With isCheckSpec true, this only sets m_WaitFreeSpinBox for the reward styles its switch
        // handles and returns false, so the chain goes on; it returns true only when the first
        // free-spin end is pending with a style the switch does not handle.
        if (CheckIsEndFreeSpin(true, true))
        {
            return false;
        }
        return true;
    }
    /// <summary>
    /// 判断奖励数量决定是什么动画
    /// </summary>
    private EM_WinRewardAnimStyle CheckWinRewardNumUseAnim(float winNum)
    {
        // Tiers by multiples of V_PlayCost: below 4x small, 4x to under 10x big, 10x to under 15x
        // mega, 15x and above super. Example: a cost of 100 and a win of 1200 give megaWin.
        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_PlayCost * 4 <= winNum && m_ControlMgr.m_DBMgr.m_slotsDB.V_PlayCost * 10 > winNum)
        {
            return EM_WinRewardAnimStyle.bigWin;
        }
        else if (m_ControlMgr.m_DBMgr.m_slotsDB.V_PlayCost * 10 <= winNum && m_ControlMgr.m_DBMgr.m_slotsDB.V_PlayCost * 15 > winNum)
        {
            return EM_WinRewardAnimStyle.megaWin;
        }
        else if (m_ControlMgr.m_DBMgr.m_slotsDB.V_PlayCost * 15 <= winNum)
        {
            return EM_WinRewardAnimStyle.surperWin;
        }
        return EM_WinRewardAnimStyle.smallWin;
    }
    private EM_WinRewardAudioStyle CheckWinRewardNumUseAudio(float winNum)
    {
        // Mid tier starts at 1.5 times the cost: with a cost of 100, a win of 150 is mid and 149
        // is small.
        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_PlayCost * 1.5f <= winNum)
        {
            return EM_WinRewardAudioStyle.midWin;
        }
        return EM_WinRewardAudioStyle.smallWin;
    }
    /// <summary>
    /// 是否播放中奖动画
    /// 快照后使用了此功能
    /// </summary>
    private bool IsPlayWinRewardAnim(float WinNum, string CallBack)
    {
        // Shows the alert for a big, mega or super win with the amount as its text and the given
        // callback name, records an achievement and returns true; small wins and any call after
        // the alert was shown this spin return false.
        if (!m_IsShowWinAnim)
        {
            switch (CheckWinRewardNumUseAnim(WinNum))
            {
                case EM_WinRewardAnimStyle.bigWin:
                    m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.BigWinEff, WinNum.ToString(), this.gameObject, CallBack, false);
                    m_IsShowWinAnim = true;
                    m_ControlMgr.m_GoogleServerHelper.F_AddAchievement(GoogleServerHelper.EM_AchievementsId.bigWin5);
                    return true;
                case EM_WinRewardAnimStyle.megaWin:
                    m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.MageWinEff, WinNum.ToString(), this.gameObject, CallBack, false);
                    m_IsShowWinAnim = true;
                    m_ControlMgr.m_GoogleServerHelper.F_AddAchievement(GoogleServerHelper.EM_AchievementsId.megaWin5);
                    return true;
                case EM_WinRewardAnimStyle.surperWin:
                    m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.SurperWinEff, WinNum.ToString(), this.gameObject, CallBack, false);
                    m_IsShowWinAnim = true;
                    m_ControlMgr.m_GoogleServerHelper.F_AddAchievement(GoogleServerHelper.EM_AchievementsId.megaWin5);
                    return true;
            }

        }
        return false;
    }
    private bool CheckIsEndFreeSpin(bool isLineShowEnd, bool isCheckSpec = false)
    {
        // Always clears m_WaitFreeSpinBox first and returns false when V_FirstEndFreeSpin is not
        // set. When it is set: with isCheckSpec it sets m_WaitFreeSpinBox and returns false for
        // the handled styles; without it, it acts on isLineShowEnd and returns true. Gold styles
        // end free spins when the line display has ended, special styles when it has not, and
        // noReward hands off to the timer in Update.
        m_WaitFreeSpinBox = false;
        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_FirstEndFreeSpin)
        {
            switch (m_ControlMgr.m_DBMgr.m_slotsDB.V_RewardStyle)
            {
                case EM_RewardStyle.noReward:
                    if (isCheckSpec)
                    {
                        m_WaitFreeSpinBox = true;
                        return false;
                    }
                    else
                    {
                        if (isLineShowEnd)
                        {
                            // With no reward, the end alert is left to Update, which shows it 2 s
                            // later.
                            m_FreeSpinEndNoReward = true;
                            
                        }                        
                    }  
                    break;
                case EM_RewardStyle.goldReward:
                case EM_RewardStyle.multiGoldReward:
                    if (isCheckSpec)
                    {
                        m_WaitFreeSpinBox = true;
                        return false;
                    }
                    else
                    {
                        if (isLineShowEnd)
                        {
                            // Clearing the flag first keeps later calls from showing the end alert
                            // again.
                            m_ControlMgr.m_DBMgr.m_slotsDB.V_FirstEndFreeSpin = false;
                            m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.FreeSpinEnd, string.Empty, this.gameObject, "CloseGetFreeReward", true);
                            m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.EndFreeSpinStart);
                            SlotsReward.F_DesFreeSpinAniAnim(); 
                        }
                    }  
                    break;
                case EM_RewardStyle.SpecialReward:
                case EM_RewardStyle.goldAndSpecial:
                    if (isCheckSpec)
                    {
                        m_WaitFreeSpinBox = true;
                        return false;
                    }
                    else
                    {
                        // Special styles end free spins only when called with isLineShowEnd false,
                        // as CheckSpecInStart does.
                        if (!isLineShowEnd)
                        {
                            m_ControlMgr.m_DBMgr.m_slotsDB.V_FirstEndFreeSpin = false;
                            m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.FreeSpinEnd, string.Empty, this.gameObject, "CloseGetFreeReward", true);
                            m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.EndFreeSpinStart);
                            SlotsReward.F_DesFreeSpinAniAnim(); 
                        }
                    }
                    break;
            }
            return true;
        }
        return false;

    }
    private void CloseGetFreeReward()
    {
        // Sends SpinEnd, which this class also handles once its startup checks are done, runs the
        // sequence now and asks the next Update to send CanSpin and run it once more.
        m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.SpinEnd);
        SpinEndShowWinRule();
        m_IsCanSendFinsh = true;
    }
    /// <summary>
    /// 播放增加动画
    /// </summary>
    private void PlayLevelAddCoinAnim()
    {
        //LevelUp
        m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.LevelUpAddCoinAinm);
        
    }
    /// <summary>
    /// Sends the race coin animation event.
    /// </summary>
    private void PlayRaceAddCoinAnim()
    {
        //RaceEndIsWin
        m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.RaceEndAddCoinAinm);

    }
    private void AddCoinAnimAlertEnd()
    {
        // Answers the open alert with forgo once the coin animation ends.
        m_ControlMgr.m_AlertMgr.F_AfterSetAlertRetVal(EM_AlertRetVal.forgo);
    }
    private void CloseLvUp()
    {
        // A level-up that opens a mission shows that alert first; its callback CloseOpenNewMission
        // re-enters the sequence.
        if (m_ControlMgr.m_DBMgr.m_LvDB.V_LvUpOpenMission != string.Empty)
        {
            m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.OpenNewMission, string.Empty, this.gameObject, "CloseOpenNewMission", true);
        }
        else
        {
            SpinEndShowWinRule();
        }
    }
    private void CloseOpenNewMission()
    {
        SpinEndShowWinRule();
    }
    private void CloseFreeSpin()
    {
        // Clears the last win before allowing a spin.
        m_ControlMgr.m_DBMgr.m_slotsDB.V_LastWin = 0;
        m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.CanSpin);
    }
    private void CloseMiniGame()
    {
        // Resets the mini game data, then loads the "MiniGame" scene for missions that use it;
        // otherwise GameType 1 to 4 picks the scene, and any other value also loads "MiniGame".
        m_ControlMgr.m_DBMgr.m_RedoubleDB.F_InitMiniGame();
        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.IsUseMiniGame)
        {
            m_ControlMgr.m_DBMgr.F_ChangeScence("MiniGame");
        }
        else
        {
            switch (m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.GameType)
            { 
                case 2:
                    m_ControlMgr.m_DBMgr.F_ChangeScence("SameDouble");
                    break;
                case 1:
                    m_ControlMgr.m_DBMgr.F_ChangeScence("Redouble");
                    break;
                case 3:
                    m_ControlMgr.m_DBMgr.F_ChangeScence("PicksDouble");
                    break;
                case 4:
                    m_ControlMgr.m_DBMgr.F_ChangeScence("PicksMutli");
                    break;
                default:
                    m_ControlMgr.m_DBMgr.F_ChangeScence("MiniGame");
                    break;
            }
        }        
    }
    private void CloseWinAnim()
    {
        // For goldAndSpecial only the sequence is run again, without sending CanSpin first.
        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_RewardStyle != EM_RewardStyle.goldAndSpecial)
        {
            m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.CanSpin);
            SpinEndShowWinRule();
        }
        else
        {
            SpinEndShowWinRule();
        }
    }
    private void CloseMaxIconShow()
    {
        SpinEndShowWinRule();
    }
    private bool IsNewMiniGameToPlay()
    {
        // Reads V_IsLeftMiniGame and changes no state.
        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_IsLeftMiniGame)
        {
            return true;
        }
        return false;
    }
    private bool IsFreeSpinToPlay()
    {
        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_IsNewFreeSpin)
        {
            return true;
        }
        return false;
    }
    private void CloseRaceInfoWin()
    {
        SpinEndShowWinRule();
    }
    private void CloseRateWin()
    {
        SpinEndShowWinRule();
    }
    /// <summary>
    /// Does not re-enter the sequence itself; the DiamondBonusEnd event does that once the bonus
    /// finishes.
    /// </summary>
    private void CloseDiamondBonus()
    {
        //获得大钻石bonus
        m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.DiamondBonus);
    }
    private void CloseFreeBet()
    {
        SpinEndShowWinRule();
    }
    private void CloseSpinBonus()
    {
        // Emptying the list stops the spin bonus branch in ShowAllBoxAnim from firing again.
        m_ControlMgr.m_DBMgr.m_slotsDB.v_SpinBonus.Clear();
        m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.CanSpin);
        SpinEndShowWinRule();
    }
    /// <summary>
    /// 启动时检查
    /// </summary>

    private void CheckSpecInStart()
    {
        // Startup sequence run from Start and again as the callback of the rule image alert, the
        // starting stand-wild animation and the win alert. The && chain stops at the first check
        // that starts something. When V_NoviceTips is 0 every check is skipped and the next Update
        // sends CanSpin and runs the post-spin sequence.
        if (m_ControlMgr.m_DBMgr.m_SettingDB.V_NoviceTips == 0)
        {
            m_IsCanSendFinsh = true;
            m_StartCheckFinsh = true;
            return;
        }
        if (CheckIsSpecRuleNeedShow() && CheckIsFinshLastMiniGame() && CheckIsStandWildInStart())
        {
            if (CheckLastMiniGameCanPlayAnim())
            {
                m_StartCheckFinsh = true;

                // With fewer than two special lines the next Update sends CanSpin and runs the
                // sequence, unless CheckIsEndFreeSpin handles a free-spin end here; with two or
                // more, nothing is requested here.
                if (m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeWinNum < 2)
                {
                    if (!CheckIsEndFreeSpin(false, false))
                    {
                        m_IsCanSendFinsh = true;
                    }
                    
                }
                
            }
        }
        
    }
    /// <summary>
    /// 检查是否结束最近MiniGame
    /// </summary>
    private bool CheckIsFinshLastMiniGame()
    {
        // A positive V_PlayMiniGameGetSpc marks a finished mini game; it is cleared and startup
        // goes on. Otherwise, with V_IsLeftMiniGame set, an error alert is shown whose callback
        // CloseMiniGame loads the mini game scene, and startup stops.
        if (m_ControlMgr.m_DBMgr.m_RedoubleDB.V_PlayMiniGameGetSpc > 0)
        {
            m_ControlMgr.m_DBMgr.m_RedoubleDB.V_PlayMiniGameGetSpc = 0;
            return true;
        }
        else
        {
            //直接掉电，跳转至Game
            if (m_ControlMgr.m_DBMgr.m_slotsDB.V_IsLeftMiniGame)
            {
                m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.errInfo, "20002", this.gameObject, "CloseMiniGame", true);
                return false;
            }
            return true;
        }        
    }
    private bool CheckLastMiniGameCanPlayAnim()
    {
        // Sends EndDiaMondNOtice with 0 for no mini game reward and 1 otherwise, then clears the
        // reward. With free spins left it goes on without a win alert. Otherwise a large enough
        // reward shows the win alert with CheckSpecInStart as callback; example: cost 100 and
        // reward 500 show bigWin, and on re-entry the reward is 0 and m_IsShowWinAnim is set, so
        // the check passes.
        int winAllMoney = m_ControlMgr.m_DBMgr.m_RedoubleDB.V_GetAllReward;
        if (winAllMoney == 0)
        {
            m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.EndDiaMondNOtice, 0);
        }
        else
        {
            m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.EndDiaMondNOtice, 1);
        }
        m_ControlMgr.m_DBMgr.m_RedoubleDB.V_GetAllReward = 0;
        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinNum > 0)
        {
            return true;            
        }
        bool isPlayingWinAnim = IsPlayWinRewardAnim(winAllMoney, "CheckSpecInStart");
        if (isPlayingWinAnim)
        {
            return false;
        }
        return true;
    }    
    /// <summary>
    /// 是否显示Mini介绍图片
    /// </summary>
    private bool CheckIsSpecRuleNeedShow()
    {
        // While V_SpecShowImg is non-empty, the rule image alert is shown and startup waits for
        // its callback.
        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_SpecShowImg != string.Empty)
        {
            m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.SpecRuleShow, string.Empty, this.gameObject, "CheckSpecInStart", true);
            return false;
        }
        return true;
    }
    private bool CheckIsStandWildInStart()
    {
        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_StartStandWildPos != string.Empty)
        {
            // Copies the starting positions into V_StandWildPos for the animation call, then
            // clears both strings so the re-entry through CheckSpecInStart passes this check.
            m_ControlMgr.m_DBMgr.m_slotsDB.V_StandWildPos = m_ControlMgr.m_DBMgr.m_slotsDB.V_StartStandWildPos;
            SlotsReward.F_PlayStandWildAnim(this.gameObject, "CheckSpecInStart");
            m_ControlMgr.m_DBMgr.m_slotsDB.V_StartStandWildPos = string.Empty;
            m_ControlMgr.m_DBMgr.m_slotsDB.V_StandWildPos = string.Empty;
            return false;
        }
        return true;
    }
    /// <summary>
    /// 播放ICON替换为WILD的动画
    /// </summary>
    private bool CheckChangeIconToWild()
    {
        // Its callback PlayEndChangeAnim re-enters the sequence.
        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_IsNeedChangeWild)
        {
            SlotsReward.F_StartChangeWildAnim(this.gameObject, "PlayEndChangeAnim");
            return true;
        }
        return false;
    }
    private void PlayEndChangeAnim()
    {
        SpinEndShowWinRule();
    }
    private void ShowBlockIcon()
    {
        // Starts the block animation for any type other than noBlock.
        EM_IconBlockType blockType = m_ControlMgr.m_DBMgr.m_slotsDB.V_IconBlock;
        if (blockType != EM_IconBlockType.noBlock)
        {
            SlotsReward.F_StartBlockIconAnim(blockType);
        }
    }
    /// <summary>
    /// 大图标管控，引发视频，修改状态
    /// </summary>
    private bool BigIconAdminPlay()
    {
        EM_BigAdminType bigAdminType = m_ControlMgr.m_DBMgr.m_slotsDB.V_BigIconAdminType;
        // Any type other than noLow starts the animation with MoviePlayEnd as its callback.
        if (bigAdminType != EM_BigAdminType.noLow)
        {
            SlotsReward.F_StartBigIconAnim(bigAdminType, this.gameObject, "MoviePlayEnd");
            return true;
        }
        return false;
    }
    private void BigIconAdminEnd()
    {
        // Re-enters the post-spin sequence.
        SpinEndShowWinRule();
    }
    /// <summary>
    /// 播放图标组合无限次动画
    /// </summary>
    private bool CheckMovieNeedPlay()
    {
        // While V_PlayCombMovie is set, the combination movie plays and MoviePlayEnd re-enters the
        // sequence.
        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_PlayCombMovie)
        {
            SlotsReward.F_StartMoviePlay(this.gameObject, "MoviePlayEnd");
            return true;
        }
        return false;
    }
    private void MoviePlayEnd()
    {
        SpinEndShowWinRule();
    }
    private bool CheckStandIconNeedPlay()
    {
        // Clears V_StandWildPos after starting the animation, so the re-entry through
        // PlayEndChangeAnim moves past this step.
        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_StandWildPos != string.Empty)
        {
            SlotsReward.F_PlayStandWildAnim(this.gameObject, "PlayEndChangeAnim");
            m_ControlMgr.m_DBMgr.m_slotsDB.V_StandWildPos = string.Empty;
            return true;
        }
        return false;
    }
    private void StandWildPlayFirstEnd()
    {
        SpinEndShowWinRule();
    }
    private bool CheckJackPotPlay()
    {
        // Clears V_JackPotValue after starting, so the jackpot plays once; m_JackPotOnce lets
        // JackPotEnd act only for this start.
        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_JackPotValue)
        {
            m_JackPotOnce = true;
            SlotsReward.F_PlayJackPot(this.gameObject, "JackPotEnd");
            m_ControlMgr.m_DBMgr.m_slotsDB.V_JackPotValue = false;
            return true;
        }
        return false;
    }
    private void JackPotEnd()
    {
        // Ignores the callback unless this class started the jackpot; stops the win sound when the
        // spin paid something.
        if (m_JackPotOnce)
        {
            m_JackPotOnce = false;
            if (m_ControlMgr.m_DBMgr.m_slotsDB.V_RewardStyle != EM_RewardStyle.noReward)
            {
                m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.StopWinSound);
            }
            
            SpinEndShowWinRule();
        }
    }
    private bool CheckRevealPlay()
    {
        // Needs both a reveal value and V_IfReveal; the flag is cleared so the reveal plays once.
        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_Reveal != string.Empty)
        {
            if (m_ControlMgr.m_DBMgr.m_slotsDB.V_IfReveal)
            {
                m_RevealOnce = true;
                SlotsReward.F_PlayReveal(this.gameObject, "RevealEnd");
                m_ControlMgr.m_DBMgr.m_slotsDB.V_IfReveal = false;
                return true;
            }
            return false;   
        } 
        return false;       
    }
    private void RevealEnd()
    {
        // Same guard and win-sound handling as JackPotEnd.
        if (m_RevealOnce)
        {
            m_RevealOnce = false;
            if (m_ControlMgr.m_DBMgr.m_slotsDB.V_RewardStyle != EM_RewardStyle.noReward)
            {
                m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.StopWinSound);
            }           
            
            SpinEndShowWinRule();
        }
    }
    private bool CheckMiddleBigIconPlay()
    {
        // First step of CheckSpecEvent, with the reveal's pattern: a non-empty value plus a
        // one-shot flag cleared when playback starts.
        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_MiddleBigIcon != string.Empty)
        {
            if (m_ControlMgr.m_DBMgr.m_slotsDB.V_IfMiddleBigIcon)
            {
                m_MiddleBigIconOnce = true;
                SlotsReward.F_PlayMiddleBigIconEff(this.gameObject, "MiddleBigIconEnd");
                m_ControlMgr.m_DBMgr.m_slotsDB.V_IfMiddleBigIcon = false;
                return true;
            }
            return false;
            
        }      
        return false;
    }
    private void MiddleBigIconEnd()
    {
        // Unlike the jackpot and reveal callbacks, this one does not stop the win sound.
        if (m_MiddleBigIconOnce)
        {
            m_MiddleBigIconOnce = false; 
            SpinEndShowWinRule();
        }
    }
    /// <summary>
    /// freeSpin动画检查
    /// </summary>
    private void CheckFreeFpinAniNeedPlay()
    {
        // Starts the free-spin animation without a callback and clears the position string, so
        // each value plays once.
        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinAniPos != string.Empty)
        {
            SlotsReward.F_PlayFreeSpinAniAnim();
            m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinAniPos = string.Empty;
        }
    }
    private void FreeSpinAniPlayFirstEnd()
    {
        SpinEndShowWinRule();
    }
    #endregion


    /// <summary>
    /// 初始化MultiWild音效
    /// </summary>
    private void initMultiWildSoundEff()
    {
        string missionName = m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.name;

        // Clip named "RandWild" from the mission pack, played on the MultiWildSound event.
        m_MultiWildSound = m_ControlMgr.m_ResHelper.F_GetAudioClipInResPack(missionName, "RandWild");
    }
    /// <summary>
    /// 初始化Bonus音效
    /// </summary>
    private void InitGetAudio()
    {
        // Loads the scatter clip, and the bonus clip only when V_NoBonus is empty; the null checks
        // skip clips that are already loaded.
        string missionName = m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.name;
        //Scatter音效
        if (m_ScatterAudio == null)
        {
            m_ScatterAudio = m_ControlMgr.m_ResHelper.F_GetAudioClipInResPack(missionName, "RandScatter");
        }

        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_NoBonus == string.Empty)
        {
            //Bonus音效
            if (m_BounsAudio == null)
            {
                m_BounsAudio = m_ControlMgr.m_ResHelper.F_GetAudioClipInResPack(missionName, "RandBonus");
            }           
        }
    }
    /// <summary>
    /// 播放Bonus音效
    /// </summary>
    public void PlayBonusSound()
    {       
        // Public entry points for other scripts; unlike the win clips, no V_Effect check is made
        // here.
        m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(m_BounsAudio, false);
    }
    /// <summary>
    /// 播放Scatter音效
    /// </summary>
    public void PlayScatterSound()
    {
        
        m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(m_ScatterAudio, false);
    }
    
}
