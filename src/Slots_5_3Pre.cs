/*
 * Drives a five-reel, three-row slot board. At startup it builds one rolling strip per reel, then
 * reacts to game events by starting and stopping the reels and playing the near-win speed-up
 * sounds and highlights. Starting is timed in Update, which starts one reel every m_DelayTime
 * seconds through StartRollRow. Stopping is a chain: StopRowRunCommon stops the first reel, and
 * each RowStartEnd call bumps m_RecvCount and stops the next. Before stopping each reel,
 * StopRollRow judges the bonus and scatter counts of the reel that has just stopped. Clone
 * overlays, hidden cells and highlight objects are per-spin state, and Update raises SpinEnd after
 * RowInEnd has seen five stops.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Implements EventHandler so that HandleEventMsg receives the events registered in Start. The row
/// strips it creates are handed this GameObject as recvObj.
/// </summary>
public class Slots_5_3Pre : ViewBase, EventHandler {

    /// <summary>
    /// Each instance needs a Slots_RowPre component; without one, CreateRowImg logs an error and
    /// leaves the new strip uninitialised under its panel.
    /// </summary>
    public GameObject RowImgPreObj; //启动时创建的滚轮行预制体
    /// <summary>
    /// Plays the middle big icon before the reels stop, when the slots data lists one. It is handed
    /// this GameObject and the name MiddleBigIconShowEnd, and the stop chain starts only from that
    /// callback.
    /// </summary>
    public SlotsRewardMgr SlotsReward;
    /// <summary>
    /// The five reel panels, left to right. Every helper that takes a reel number maps 0..4 onto
    /// Row_1..Row_5 in order, and cell indices 0..14 map onto them three at a time.
    /// </summary>
    public Transform Row_1;
    public Transform Row_2;
    public Transform Row_3;
    public Transform Row_4;
    public Transform Row_5;

	/// <summary>
	/// Bounds the reel-start counter in Update and the per-reel counting loops in
	/// initScatterBonusCount and initClone.
	/// </summary>
	const int MAX_ROW = 5;	// 共有5列
	const int MAX_COLUMN = 3;	//每列有3个格子

    //元素最大行数 - 默认5
    public int RowCount = 5;
    //每行显示元素个数
    public int IconInRowCount = 3;


    /// <summary>
    /// Index of the next reel to set rolling. Update advances it after each start and wraps it to 0
    /// after the fifth, so every spin starts from Row_1.
    /// </summary>
    private int m_StartRow;
    /// <summary>
    /// Number of reel stops counted this spin, and the value StopRollRow switches on: 0 stops
    /// Row_1, 4 stops Row_5, and 5 only finishes the spin. It returns to 0 only where SpinEnd is
    /// sent.
    /// </summary>
    private int m_RecvCount;
    /// <summary>
    /// Shared by both timers in Update: it is the gap between successive reel starts and also the
    /// delay before the first SpinEnd after the reels are built.
    /// </summary>
    private float m_DelayTime = 0.05f;	// 每个逆行出现的动画间隔
    private Slots_RowPre m_RowPre_1;
    /// <summary>
    /// Prefab for the clone overlay laid over a whole reel. It needs a Slots_Clone component;
    /// otherwise CreateClone leaves the object uninitialised and untracked, so CleanAllCloneObj
    /// never destroys it.
    /// </summary>
    public GameObject SlotClone;
    /// <summary>
    /// Set by RowInEnd once five stops are counted and consumed on the next Update, which sends
    /// SpinEnd there instead of inside the callback.
    /// </summary>
    private bool m_IsSendEndMsg = false;
    /// <summary>
    /// One-shot trigger set by the wait timer. Update clears it in the same frame as it starts the
    /// reel at m_StartRow.
    /// </summary>
    private bool m_IsStartRollRow = false;
    /// <summary>
    /// Set once, after the startup delay, so that Update sends a single SpinEnd after the reels are
    /// first built.
    /// </summary>
    private bool m_IsFirstOk = false;
    /// <summary>
    /// True while a result came in without enough money. StopAllRowRun has then stopped every reel
    /// at once, and RowStartEnd stops chaining StopRollRow.
    /// </summary>
    private bool m_IsMoneyNotSpin = false;
    /// <summary>
    /// Keeps the reel-start timer running until the fifth reel has been started.
    /// </summary>
    private bool m_IfWait = false;
    /// <summary>
    /// Runs the one-time startup timer that initAllRow arms.
    /// </summary>
    private bool m_IfFirst = false;
    private float m_WaitGo = 0f;
    private float m_FirstGo = 0f;

    /// <summary>
    /// Bonus-symbol count per reel, indexed 0..4 and counting icon_bonus and icon_SpinBonus. The
    /// highlight helpers set an entry to 0 once that reel has been highlighted, so it cannot be
    /// highlighted twice.
    /// </summary>
    private List<int> m_bonusList = new List<int>();
    /// <summary>
    /// Scatter-symbol count per reel, handled the same way as m_bonusList by counting and
    /// highlighting.
    /// </summary>
    private List<int> m_scatterList = new List<int>();
    /// <summary>
    /// Number of judged reels so far that held at least one bonus, as accumulated by
    /// EveryRowBonusScatterCount.
    /// </summary>
    private int m_bounsGOing = 0;
    /// <summary>
    /// Number of judged reels so far that held at least one scatter.
    /// </summary>
    private int m_scatterGOing = 0;
    /// <summary>
    /// Total scatter symbols on judged reels. It grows only while V_SpeedScattarNum is set and is
    /// compared against that number.
    /// </summary>
    private int m_scatterNumGOing = 0;

    /// <summary>
    /// Near-win flag. The next reel stopped through StopRowRun normally receives it in F_RecvEnd.
    /// StopRollRow raises it once two bonus reels or a reachable scatter target appear, and lowers
    /// it once the near-win is settled.
    /// </summary>
    private bool m_ifStartBounsScatterEvent = false;
    /// <summary>
    /// Latch so that the highlight of earlier bonus reels, with its sound, happens at most once per
    /// spin.
    /// </summary>
    private bool m_ifStartBounsEvent = false;
    /// <summary>
    /// Same once-per-spin latch for the scatter highlight of earlier reels.
    /// </summary>
    private bool m_ifStartScatterEvent = false;

    /// <summary>
    /// Latches that keep each speed-sound cue from repeating within a spin. initScatterBonusCount
    /// and CleanAllBounsScatterValue reset all of them to false.
    /// </summary>
    private bool m_ifStartBounsSoundEvent = false;
    private bool m_ifStartScatterSoundEvent = false;
    private bool m_ifStartScatterSoundEvent2 = false;
    private bool m_ifStartScatterAdminEvent = false;
    /// <summary>
    /// Mark that the third bonus reel, or the scatter target, has been reached. That settles the
    /// near-win and stops its end sound from repeating.
    /// </summary>
    private bool m_ifEndBounsSoundEvent = false;
    private bool m_ifEndScatterSoundEvent = false;

    //螺行减速
    private AudioClip m_BonusScatterDelayAudio;
    /// <summary>
    /// Source returned by the last speed-up play, kept so that a new play can stop it first.
    /// </summary>
    private AudioSource m_BonusScatterDelaySource;
    /// <summary>
    /// Fallback clip used when the mission resource pack holds no clip named SpcSpeedUp.
    /// </summary>
    public AudioClip SpeedSoundDelayDef;
    private AudioClip m_NewSpeedAudio;
    private AudioSource m_NewSpeedSource;
    /// <summary>
    /// Fallback clip used when the mission resource pack holds no clip named SpcStop.
    /// </summary>
    public AudioClip SpeedSoundStopDef;


    #region 克隆
    /// <summary>
    /// One-shot flag: the next StopRowRun ends the first strip of its panel with F_RecvEndDelay,
    /// because that reel's result has a change icon.
    /// </summary>
    private bool m_CloneDelayStop = false;
    /// <summary>
    /// Set together with m_AfterClone when IconStopChangeClone arrives. The next stopped strip
    /// receives F_EndChangeIcon with m_CloneChangeIconID, the id carried by that event.
    /// </summary>
    private bool m_CloneChangeIcon = false;
    private int m_CloneChangeIconID = 0;
    /// <summary>
    /// Set when the fifth reel holds a change icon. The IconStopChangeClone handler then sends
    /// SpinEnd, and Update skips it.
    /// </summary>
    private bool m_Clone5To4 = false;
    /// <summary>
    /// Pending clone as a 1-based reel number (1..5), or 0 for none. RowInEnd matches it against
    /// rowNum + 1 and clears it after creating the clone.
    /// </summary>
    private int m_CloneHide = 0;
    /// <summary>
    /// Clone components created this spin; CleanAllCloneObj destroys them together and empties the
    /// list.
    /// </summary>
    private List<Slots_Clone> m_CloneScr = new List<Slots_Clone>();
    private AudioClip m_LockWildAudio;
    private AudioClip m_FreeSpinWildAudio;

    /// <summary>
    /// One-shot flag: the next stopped strip gets F_RecvEnd(false) whatever the near-win flag says.
    /// </summary>
    private bool m_AfterClone = false;
    /// <summary>
    /// Records that reel three already played the five-reel speed sound for three scatter reels, so
    /// that reel four does not play it again.
    /// </summary>
    private bool m_SpeedFiveSound2 = false;
    /// <summary>
    /// Delayed clone cleanup. Update destroys the clones once m_CloneDelayGo passes
    /// m_CloneDelayTime, 0.35 seconds after the fifth stop.
    /// </summary>
    private bool m_CleanAllCloneObjDelay = false;
    private float m_CloneDelayTime = 0.35f; //延时隐藏克隆物体
    private float m_CloneDelayGo = 0f;
    #endregion


    /// <summary>
    /// Highlight prefab that CreateFreeSpinAniObj places for one reel; it needs a SpeedUpAnim_pre
    /// component.
    /// </summary>
    public GameObject speedUpAnim_pre;//多行提速动画
    /// <summary>
    /// Bonus and scatter highlights are kept in separate lists so that CleanAllScatterSpeedUpObj
    /// can remove the scatter ones alone.
    /// </summary>
    private List<GameObject> BonusspeedUpList = new List<GameObject>();
    private List<GameObject> ScatterspeedUpList = new List<GameObject>();


    /// <summary>
    /// Registers the events this board handles, builds the five strips, and loads sound clips only
    /// for the features the slots data names.
    /// </summary>
    void Start ()
    {

        RegisterEventHandle (EM_GAMEEVENT.StartSpin, this);
        RegisterEventHandle (EM_GAMEEVENT.slotsResultOk, this);
        RegisterEventHandle (EM_GAMEEVENT.StartPlayIconAnim, this);
        RegisterEventHandle (EM_GAMEEVENT.EndPlayIconAnim, this);
        RegisterEventHandle(EM_GAMEEVENT.EndFreeSpin, this);
        RegisterEventHandle(EM_GAMEEVENT.SpinEnd, this);
        RegisterEventHandle (EM_GAMEEVENT.IconStopChangeClone, this);
        RegisterEventHandle (EM_GAMEEVENT.StartClone, this);
        RegisterEventHandle (EM_GAMEEVENT.ChangeIconPic, this);

        // Builds the strips at their starting position and arms the startup timer that later sends
        // the first SpinEnd.
        initAllRow ();

        //多行加速提示音 
        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedUpAnimName != string.Empty||m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedUpSoundName != string.Empty)
        {
            // Both speed-up clips are loaded when either a speed-up animation or a speed-up sound
            // is configured, because StopRollRow uses both names to gate its cues.
            initSoundEff();
            initNewSpeedSoundEff();
        }

        //锁定WIld 
        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_LockWildSound != string.Empty)
        {
            // The lock-wild clip is loaded only when a name is set; PlayLockWildEff otherwise
            // plays a null clip field.
            InitLockWildSoundEff();
        }
        //FreeSpinWild
        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_FreespinWildSound != string.Empty)
        {
            InitFreeSpinWildSoundEff();
        }

    }

    /// <summary>
    /// Dispatches the registered events. Parameters are boxed ints where they are used, and the
    /// casts throw for any other type.
    /// </summary>
    public void HandleEventMsg(EM_GAMEEVENT EventId, object Parameter1, object Parameter2)
    {

        // For the goldAndSpecial and SpecialReward styles, last spin's highlights stay until the
        // next spin starts. For other styles they are destroyed at SpinEnd or EndFreeSpin instead.
        if (EventId == EM_GAMEEVENT.StartSpin)
        {
            //如果有加速动画 就删除加速节点
            if (m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedUpAnimName != string.Empty)
            {
                if (m_ControlMgr.m_DBMgr.m_slotsDB.V_RewardStyle == EM_RewardStyle.goldAndSpecial || m_ControlMgr.m_DBMgr.m_slotsDB.V_RewardStyle == EM_RewardStyle.SpecialReward)
                {
                    F_DesSpeedUpAnim();
                }
            }

            // Shows all cells again and lets Update start the reels one by one.
            StartRun();
        }
        else if (EventId == EM_GAMEEVENT.slotsResultOk)
        {
            // Not enough money: every reel stops at once, and the flag stops RowStartEnd from
            // stopping reels one by one.
            if (m_ControlMgr.m_DBMgr.m_slotsDB.V_NotEnoughMoney)
            {
                m_IsMoneyNotSpin = true;
                StopAllRowRun();
            }
            else
            {
                m_IsMoneyNotSpin = false;
                // With a middle big icon named and listed, stopping waits for SlotsReward to call
                // back MiddleBigIconShowEnd. In every other case the stop chain starts now.
                if (m_ControlMgr.m_DBMgr.m_slotsDB.V_MiddleBigIcon != string.Empty)
                {
                    if (m_ControlMgr.m_DBMgr.m_slotsDB.V_MiddleBigIconListCount > 0)
                    {
                        SlotsReward.F_PlayMiddleBigIcon(gameObject, "MiddleBigIconShowEnd");
                    }
                    else
                    {
                        StopRowRunCommon();
                    }
                }
                else
                {
                    StopRowRunCommon();
                }
            }
        }
        //播放图片动画事件
        else if (EventId == EM_GAMEEVENT.StartPlayIconAnim)
        {
            // Parameter1 is a cell index 0..14, mapped to a reel and a row by
            // GetRowBySlotsIconIndex.
            HideIcon((int)Parameter1);
        }
        else if (EventId == EM_GAMEEVENT.EndPlayIconAnim)
        {
            // Shows every cell hidden by a previous StartPlayIconAnim.
            ShowIcon();
        }
        //多行加速删除节点
        else if (EventId == EM_GAMEEVENT.EndFreeSpin || EventId == EM_GAMEEVENT.SpinEnd)
        {
            // Per-spin counts and latches are cleared only when a speed-up animation or sound is
            // configured. initScatterBonusCount relies on this, because it appends to the lists.
            if (m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedUpAnimName != string.Empty)
            {
                CleanAllBounsScatterValue();
                if (m_ControlMgr.m_DBMgr.m_slotsDB.V_RewardStyle != EM_RewardStyle.goldAndSpecial && m_ControlMgr.m_DBMgr.m_slotsDB.V_RewardStyle != EM_RewardStyle.SpecialReward)
                {
                    F_DesSpeedUpAnim();
                }
            }
            else if (m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedUpSoundName != string.Empty)
            {
                CleanAllBounsScatterValue();
            }
        }
        else if (EventId == EM_GAMEEVENT.IconStopChangeClone)
        {
            // Parameter1 is the icon id that the change turns the reel into.
            m_CloneChangeIconID = (int)Parameter1;
            // Fifth-reel clone: RowStartEnd advances the stop count, and Row_4's strip finishes
            // the change with F_RealEndChangeIcon. The handler then resets the count and sends
            // SpinEnd itself.
            if (m_Clone5To4)
            {
                RowStartEnd();
                StopRow_4Run();
                m_RecvCount = 0;
                m_Clone5To4 = false;
                m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.SpinEnd,null,null);
            } else {
                // Any other clone: the stop chain resumes, and the next reel ends with
                // F_EndChangeIcon and F_RecvEnd(false).
                m_AfterClone = true;
                m_CloneChangeIcon = true;
                RowStartEnd();
            }
        }
        else if (EventId == EM_GAMEEVENT.StartClone)
        {
            // Recounts bonus and scatter per reel from the current result before clones appear.
            initClone();
        }
        else if (EventId == EM_GAMEEVENT.ChangeIconPic)
        {
            // Parameter1 is the cell index 0..14 and Parameter2 the result passed to the strip
            // that owns the cell.
            ChangeIcon((int)Parameter1, (int)Parameter2);
        }

    }

	/// <summary>
	/// Timers run first and the pending flags are handled after them, so a flag raised by a timer
	/// takes effect in the same frame.
	/// </summary>
	void Update ()
    {

        if (m_IfWait)
        {
            m_WaitGo += Time.deltaTime;
            // Example: with the 0.05 s delay and frames of about 0.0167 s, a reel starts every
            // third frame. Any time beyond 0.05 is dropped by resetting to 0.
            if (m_WaitGo >= m_DelayTime)
            {
                m_WaitGo = 0;
                m_IsStartRollRow = true;
            }
        }

        if (m_IfFirst)
        {
            m_FirstGo += Time.deltaTime;
            if (m_FirstGo >= m_DelayTime)
            {
                m_FirstGo = 0;
                m_IfFirst = false;
                m_IsFirstOk = true;
            }
        }

        // Uses a strict comparison, so the clones are destroyed on the first frame after 0.35 s
        // has passed.
        if (m_CleanAllCloneObjDelay)
        {
            m_CloneDelayGo += Time.deltaTime;
            if (m_CloneDelayGo > m_CloneDelayTime)
            {
                m_CloneDelayGo = 0f;
                m_CleanAllCloneObjDelay = false;
                CleanAllCloneObj();
            }
        }

        if (m_IsSendEndMsg)
        {
            m_IsSendEndMsg = false;
            // While a fifth-reel clone is pending, SpinEnd is left to the IconStopChangeClone
            // handler, and the stop count is not reset here.
            if(!m_Clone5To4)
            {
                m_RecvCount = 0;
                m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.SpinEnd, null, null);
            }
        }
        // Startup SpinEnd, sent once; m_IfFirst is already false, so it cannot fire again.
        if (m_IsFirstOk)
        {
            m_IsFirstOk = false;
            m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.SpinEnd, null, null);
        }

        // Starts the reel at m_StartRow. The switch in StartRollRow starts nothing for values
        // outside 0..4.
        if (m_IsStartRollRow)
        {
            m_IsStartRollRow = false;
            StartRollRow();
            m_StartRow ++;
            // After Row_5 has started, the timer stops and the index wraps, so the next StartSpin
            // begins at Row_1.
            if(m_StartRow == MAX_ROW)
            {
                m_IfWait = false;
                m_StartRow = 0;
            }
        }

    }

    /// <summary>
    /// Callback named in the slotsResultOk handler; it resumes the normal stop path after the
    /// middle big icon has played.
    /// </summary>
    private void MiddleBigIconShowEnd()
    {
        StopRowRunCommon();
    }

    /// <summary>
    /// Resets the near-win latches and counts the bonus and scatter cells of each reel from the
    /// result, reading cell reel * 3 + row. For example, reel 2 (i = 1) reads cells 3, 4 and 5.
    /// </summary>
    private void initScatterBonusCount()
    {

        m_ifStartBounsScatterEvent = false;
        m_ifStartBounsEvent = false;
        m_ifStartScatterEvent = false;

        m_ifStartBounsSoundEvent = false;
        m_ifStartScatterSoundEvent = false;
        m_ifStartScatterSoundEvent2 = false;
        m_ifStartScatterAdminEvent = false;
        m_ifEndBounsSoundEvent = false;
        m_ifEndScatterSoundEvent = false;

        // Entries are appended, so indices 0..4 refer to this spin only when the lists were
        // emptied beforehand, as CleanAllBounsScatterValue does at spin end.
        for (int i = 0; i < MAX_ROW; i++)
        {
            m_bonusList.Add(0);
            m_scatterList.Add(0);

			for (int j = 0; j < MAX_COLUMN; j++)
            {
                // A cell counts as bonus for either icon_bonus or icon_SpinBonus, and a reel with
                // two such cells stores 2.
                if (m_ControlMgr.m_DBMgr.m_slotsDB.F_GetIconIntByIndex(i * 3 + j) == (int)EM_SoltsIconInfo.icon_bonus || m_ControlMgr.m_DBMgr.m_slotsDB.F_GetIconIntByIndex(i * 3 + j) == (int)EM_SoltsIconInfo.icon_SpinBonus)
                {
					m_bonusList[i]++;
                }
                if (m_ControlMgr.m_DBMgr.m_slotsDB.F_GetIconIntByIndex(i * 3 + j) == (int)EM_SoltsIconInfo.icon_scattee)
                {
					m_scatterList[i]++;
                }
            }
        }

    }

    /// <summary>
    /// Same per-reel count as initScatterBonusCount, but it clears the lists first and leaves the
    /// latches and running totals untouched.
    /// </summary>
    private void initClone()
    {

        m_bonusList.Clear();
        m_scatterList.Clear();
        for (int i = 0; i < MAX_ROW; i++)
        {
            m_bonusList.Add(0);
            m_scatterList.Add(0);

            for (int j = 0; j < MAX_COLUMN; j++)
            {
                if (m_ControlMgr.m_DBMgr.m_slotsDB.F_GetIconIntByIndex(i * 3 + j) == (int)EM_SoltsIconInfo.icon_bonus || m_ControlMgr.m_DBMgr.m_slotsDB.F_GetIconIntByIndex(i * 3 + j) == (int)EM_SoltsIconInfo.icon_SpinBonus)
                {
                    m_bonusList[i]++;
                }
                if (m_ControlMgr.m_DBMgr.m_slotsDB.F_GetIconIntByIndex(i * 3 + j) == (int)EM_SoltsIconInfo.icon_scattee)
                {
                    m_scatterList[i]++;
                }
            }
        }
    }

    /// <summary>
    /// Returns every near-win latch, per-reel list and running total to its start-of-spin state, so
    /// the next StopRowRunCommon begins counting from zero.
    /// </summary>
    private void CleanAllBounsScatterValue()
    {
        m_ifStartBounsScatterEvent = false;
        m_ifStartBounsEvent = false;
        m_ifStartScatterEvent = false;
        m_ifStartBounsSoundEvent = false;
        m_ifStartScatterSoundEvent = false;
        m_ifStartScatterSoundEvent2 = false;
        m_ifStartScatterAdminEvent = false;
        m_ifEndBounsSoundEvent = false;
        m_ifEndScatterSoundEvent = false;
        m_bonusList.Clear();
        m_scatterList.Clear();
        m_bounsGOing = 0;
        m_scatterGOing = 0;
        m_scatterNumGOing = 0;
        m_SpeedFiveSound2 = false;
    }

    /// <summary>
    /// Builds one strip per reel in panel order with reel numbers 0..4, marked as first.
    /// </summary>
    private void initAllRow()
    {
        CreateRowImg(Row_1 , 0 , true);
        CreateRowImg(Row_2 , 1 , true);
        CreateRowImg(Row_3 , 2 , true);
        CreateRowImg(Row_4 , 3 , true);
        CreateRowImg(Row_5 , 4 , true);
        m_IfFirst = true;
    }

    /// <summary>
    /// Instantiates one strip under a reel panel. First strips sit at local y -184, later ones at y
    /// 736, both at z -1.
    /// </summary>
    private void CreateRowImg(Transform PanelObj , int rowNum , bool isFirst = false)
    {
        float targetY = -184;

        if (false == isFirst)
        {
            targetY = 736;
        }

		GameObject targetObj = Instantiate(RowImgPreObj) as GameObject;
        targetObj.name = "rowImg_" + rowNum;
        // The parent is set before the local position and scale, so both are relative to the reel
        // panel.
        targetObj.transform.parent = PanelObj;
        targetObj.transform.localPosition = new Vector3(0 , targetY , -1);
        targetObj.transform.localScale = new Vector3(1, 1, 1);

        Slots_RowPre targetS = targetObj.GetComponent<Slots_RowPre >();

        if (targetS != null)
        {
            // The strip is handed this GameObject as recvObj before F_InitImg receives its reel
            // number and whether it is a first strip.
            targetS.recvObj = this.gameObject;
            targetS.F_InitImg(rowNum , isFirst);
        }
        else
        {
            Debug.LogError("创建单行图标元素时无法找到指定脚本！");
        }
    }

    /// <summary>
    /// The reels do not start here; the wait timer in Update starts the first reel after one
    /// m_DelayTime.
    /// </summary>
    private void StartRun()
    {
        ShowAllRowIcon();
        m_IfWait = true;    
    }

    /// <summary>
    /// Maps m_StartRow 0..4 to Row_1..Row_5.
    /// </summary>
    private void StartRollRow()
    {
        switch (m_StartRow)
        {
            case 0 :
                RunRowImg(Row_1);
                break;
            case 1:
                RunRowImg(Row_2);
                break;
            case 2:
                RunRowImg(Row_3);
                break;
            case 3:
                RunRowImg(Row_4);
                break;
            case 4:
                RunRowImg(Row_5);
                break;
        }
    }

    /// <summary>
    /// Runs out every strip under the panel. The argument is true only during free spins
    /// (V_FreeSpinNum above 0) with the novice-tips setting equal to 1.
    /// </summary>
    private void RunRowImg(Transform PanelObj)
    {
        Slots_RowPre[] curList = PanelObj.GetComponentsInChildren<Slots_RowPre>();
        for (int i = 0; i < curList.Length; i++)
        {
            if(m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinNum > 0 && m_ControlMgr.m_DBMgr.m_SettingDB.V_NoviceTips == 1)
            {
                curList[i].F_RunOut(true);
            }
            else
            {
                curList[i].F_RunOut(false);               
            }
        }
    }

    /// <summary>
    /// Places a clone overlay at the reel panel's local position under this transform and
    /// initialises it from V_ChangeIcon for that reel. Reels 0..3 pass 184 and the reel number
    /// 1..4; reel 4 passes -184 and 3.
    /// </summary>
    private void CreateClone(int index)
    {
        GameObject cloneObj = Instantiate(SlotClone) as GameObject;
        cloneObj.name = "Clone_" + index;
        cloneObj.transform.parent = this.transform;
        cloneObj.transform.localScale = new Vector3(1,1,1);
        switch (index)
        {
            case 0:
                cloneObj.transform.localPosition = Row_1.localPosition;
                Slots_Clone cloneScr1 = cloneObj.GetComponent<Slots_Clone>();
                if (cloneScr1 != null)
                {
                    // RowInEnd calls this only for reels whose key StopRollRow found in
                    // V_ChangeIcon.
                    cloneScr1.F_Init(184, m_ControlMgr.m_DBMgr.m_slotsDB.V_ChangeIcon[0].ToString(),1);
                    m_CloneScr.Add(cloneScr1);
                }
                break;
            case 1:
                cloneObj.transform.localPosition = Row_2.localPosition;
                Slots_Clone cloneScr2 = cloneObj.GetComponent<Slots_Clone>();
                if (cloneScr2 != null)
                {
                    cloneScr2.F_Init(184, m_ControlMgr.m_DBMgr.m_slotsDB.V_ChangeIcon[1].ToString(),2);
                    m_CloneScr.Add(cloneScr2);
                }
                break;
            case 2:
                cloneObj.transform.localPosition = Row_3.localPosition;
                Slots_Clone cloneScr3 = cloneObj.GetComponent<Slots_Clone>();
                if (cloneScr3 != null)
                {
                    cloneScr3.F_Init(184, m_ControlMgr.m_DBMgr.m_slotsDB.V_ChangeIcon[2].ToString(),3);
                    m_CloneScr.Add(cloneScr3);
                }
                break;
            case 3:
                cloneObj.transform.localPosition = Row_4.localPosition;
                Slots_Clone cloneScr4 = cloneObj.GetComponent<Slots_Clone>();
                if (cloneScr4 != null)
                {
                    cloneScr4.F_Init(184, m_ControlMgr.m_DBMgr.m_slotsDB.V_ChangeIcon[3].ToString(),4);
                    m_CloneScr.Add(cloneScr4);
                }
                break;
            case 4:
                cloneObj.transform.localPosition = Row_5.localPosition;
                Slots_Clone cloneScr5 = cloneObj.GetComponent<Slots_Clone>();
                if (cloneScr5 != null)
                {
                    cloneScr5.F_Init(-184, m_ControlMgr.m_DBMgr.m_slotsDB.V_ChangeIcon[4].ToString(), 3);
                    m_CloneScr.Add(cloneScr5);
                }
                break;
            default:
                break;
        }

    }

    /// <summary>
    /// Destroys every tracked clone GameObject and empties the list so the next spin starts with
    /// none.
    /// </summary>
    private void CleanAllCloneObj()
    {
        foreach (Slots_Clone cloneScr in m_CloneScr)
        {
            Destroy(cloneScr.gameObject);
        }
        m_CloneScr.Clear();
    }

    /// <summary>
    /// Runs once per reel stop with m_RecvCount 0..5. Each case first judges the reel that has just
    /// stopped (index m_RecvCount - 1), then stops reel m_RecvCount. Case 5 only finishes the spin.
    /// </summary>
    private void StopRollRow()
    {
        switch (m_RecvCount)
        {
            case 0:
                // A change icon on reel 0 delays its stop and queues its clone. m_CloneHide is
                // 1-based, so reel 0 stores 1.
                if (m_ControlMgr.m_DBMgr.m_slotsDB.V_Clone != string.Empty )
                {
                    if (m_ControlMgr.m_DBMgr.m_slotsDB.V_ChangeIcon.ContainsKey(0))
                    {
                        m_CloneDelayStop = true;
                        m_CloneHide = 1;
                    }
                }
                StopRowRun(Row_1);
                break;
            case 1:
                if (m_ControlMgr.m_DBMgr.m_slotsDB.V_Clone != string.Empty)
                {
                    if (m_ControlMgr.m_DBMgr.m_slotsDB.V_ChangeIcon.ContainsKey(1))
                    {
                        m_CloneDelayStop = true;
                        m_CloneHide = 2;
                    }
                }

                // Reel 0 has stopped. A bonus or scatter on it plays the speed sound on Row_1
                // once, before Row_2 stops.
                if (m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedUpAnimName != string.Empty || m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedUpSoundName != string.Empty)
                {
                    EveryRowBonusScatterCount(0);


                    if (m_bounsGOing > 0 && false == m_ifStartBounsSoundEvent)
                    {
                        m_ifStartBounsSoundEvent = true;
                        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedUpAnimName != string.Empty|| m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedFiveSoundName != string.Empty)
                        {
                            StopRowRunSound(Row_1);
                        }
                    }
                    // With a scatter target set, the number of scatter symbols decides; without
                    // one, the number of scatter reels decides.
                    if (m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedScattarNum != string.Empty)
                    {
                        if (m_scatterNumGOing > 0 && false == m_ifStartScatterSoundEvent)
                        {
                            m_ifStartScatterSoundEvent = true;
                            if (m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedUpAnimName != string.Empty || m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedFiveSoundName != string.Empty)
                            {
                                StopRowRunSound(Row_1);
                            }
                        }
                    }
                    else
                    {
                        if (m_scatterGOing > 0 && false == m_ifStartScatterSoundEvent)
                        {
                            m_ifStartScatterSoundEvent = true;
                            if (m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedUpAnimName != string.Empty || m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedFiveSoundName != string.Empty)
                            {
                                StopRowRunSound(Row_1);
                            }
                        }
                    }
                }

                // Row_2 stops with whatever near-win flag is current, false at this point unless a
                // clone flag overrides it.
                StopRowRun(Row_2);
                break;
            case 2:
                if (m_ControlMgr.m_DBMgr.m_slotsDB.V_Clone != string.Empty )
                {
                    if (m_ControlMgr.m_DBMgr.m_slotsDB.V_ChangeIcon.ContainsKey(2))
                    {
                        m_CloneDelayStop = true;
                        m_CloneHide = 3;
                    }
                }

                if (m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedUpAnimName != string.Empty || m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedUpSoundName != string.Empty)
                {
                    // Reel 1 has stopped. Two bonus reels, or a reachable scatter target, now make
                    // Row_3 a near-win reel.
                    EveryRowBonusScatterCount(1);

                    if (m_bounsGOing > 0 && false == m_ifStartBounsSoundEvent)
                    {
                        m_ifStartBounsSoundEvent = true;
                        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedUpAnimName != string.Empty|| m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedFiveSoundName != string.Empty)
                        {
                            StopRowRunSound(Row_2);
                        }
                    }
                    if (m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedScattarNum != string.Empty)
                    {
                        if (m_scatterNumGOing > 0 && false == m_ifStartScatterSoundEvent)
                        {
                            m_ifStartScatterSoundEvent = true;
                            if (m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedFiveSoundName != string.Empty)
                            {
                                StopRowRunSound(Row_2);
                            }
                        }

                        // A second scatter reel plays the five-reel sound once, tracked by its own
                        // latch.
                        if (m_scatterGOing > 1 && false == m_ifStartScatterSoundEvent2)
                        {
                            m_ifStartScatterSoundEvent2 = true;
                            if (m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedFiveSoundName != string.Empty)
                            {
                                StopRowRunSound(Row_2);
                            }
                        }
                    }
                    else
                    {
                        if (m_scatterGOing > 0 && false == m_ifStartScatterSoundEvent)
                        {
                            m_ifStartScatterSoundEvent = true;
                            if (m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedUpAnimName != string.Empty)
                            {
                                StopRowRunSound(Row_2);
                            }
                        }

                    }
                    
                    // Two bonus reels among the first two: the near-win flag goes up so that Row_3
                    // stops with it, and reels 0..1 are highlighted once.
                    if (m_bounsGOing > 1)
                    {
                        
                        if (false == m_ifStartBounsScatterEvent)
                        {
                            if (m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedUpAnimName != string.Empty|| m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedFiveSoundName != string.Empty)
                            {
                                StopRowRunSound(Row_2);
                            }
                            m_ifStartBounsScatterEvent = true;
                        }
                        
                        if (false == m_ifStartBounsEvent)
                        {
                            m_ifStartBounsEvent = true;
                            if (m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedUpAnimName != string.Empty)
                            {
                                StartAllBeforeBounsAnim(1);
                            }

                        }

                    }

                    if (m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedScattarNum != string.Empty)
                    {
                        // The target still counts as reachable if one more reel full of scatters
                        // could arrive. Example: target 5 with 2 scatters so far gives 2 + 3 = 5,
                        // which meets it. V_SpeedScattarNum must be integer text, or int.Parse
                        // throws.
                        if (m_scatterNumGOing + IconInRowCount >= int.Parse(m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedScattarNum))
                        {
                            if (false == m_ifStartBounsScatterEvent)
                            {
                                if (m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedUpAnimName != string.Empty|| m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedFiveSoundName != string.Empty)
                                {
                                    StopRowRunSound(Row_2);
                                }
                                m_ifStartBounsScatterEvent = true;
                            }
                            if (false == m_ifStartScatterEvent)
                            {
                                m_ifStartScatterEvent = true;
                                if (m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedUpAnimName != string.Empty)
                                {
                                    StartAllBeforeScatterAnim(1);                          
                                }
                            }
                        }
                    }
                    else
                    {
                        // Without a target, two scatter reels are enough to raise the near-win.
                        if (m_scatterGOing > 1 )
                        {
                            if (false == m_ifStartBounsScatterEvent)
                            {
                                if (m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedUpAnimName != string.Empty|| m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedFiveSoundName != string.Empty)
                                {
                                    StopRowRunSound(Row_2);
                                }
                                m_ifStartBounsScatterEvent = true;
                            }
                            if (false == m_ifStartScatterEvent)
                            {
                                m_ifStartScatterEvent = true;
                                if (m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedUpAnimName != string.Empty)
                                {
                                    StartAllBeforeScatterAnim(1);
                                }
                            }
                        }
                    }                      
                }
                // Row_3 stops with the near-win flag set above when either condition held.
                StopRowRun(Row_3);
                break;
            case 3:
                if (m_ControlMgr.m_DBMgr.m_slotsDB.V_Clone != string.Empty )
                {
                    if (m_ControlMgr.m_DBMgr.m_slotsDB.V_ChangeIcon.ContainsKey(3))
                    {
                        m_CloneDelayStop = true;
                        m_CloneHide = 4;
                    }
                }
                if (m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedUpAnimName != string.Empty || m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedUpSoundName != string.Empty)
                {
                    // Reel 2 has stopped. The running totals now cover reels 0..2.
                    EveryRowBonusScatterCount(2);

                    if (m_bounsGOing > 0 && false == m_ifStartBounsSoundEvent)
                    {
                        m_ifStartBounsSoundEvent = true;
                        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedUpAnimName != string.Empty|| m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedFiveSoundName != string.Empty)
                        {
                            StopRowRunSound(Row_3);
                        }
                    }
                    if (m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedScattarNum != string.Empty)
                    {
                        // (RowCount - 3) * IconInRowCount is 6 with the defaults, which is what
                        // two more full reels could add. Example: 1 scatter with target 7 gives 1
                        // + 6 = 7, so the sound plays.
                        if (m_scatterNumGOing > 0 && (m_scatterNumGOing + (RowCount - 3) * IconInRowCount) >= int.Parse(m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedScattarNum) && false == m_ifStartScatterSoundEvent)
                        {
                            m_ifStartScatterSoundEvent = true;
                            if (m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedFiveSoundName != string.Empty)
                            {
                                StopRowRunSound(Row_3);
                            }
                        }

                        // Three scatter reels play the sound every time this case runs; two play
                        // it only once, through m_ifStartScatterSoundEvent2.
                        if (m_scatterGOing > 2 )
                        {
                            if (m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedFiveSoundName != string.Empty)
                            {
                                StopRowRunSound(Row_3);
                            }
                        }
                        else if (m_scatterGOing > 1 && false == m_ifStartScatterSoundEvent2)
                        {
                            m_ifStartScatterSoundEvent2 = true;
                            if (m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedFiveSoundName != string.Empty)
                            {
                                StopRowRunSound(Row_3);
                            }
                        }
                    }
                    else { 
                        if (m_scatterGOing > 0 && false == m_ifStartScatterSoundEvent)
                        {
                            m_ifStartScatterSoundEvent = true;
                            if (m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedUpAnimName != string.Empty)
                            {
                                StopRowRunSound(Row_3);
                            }
                        }
                    }
                    // Same rule as in case 2 but with reels 0..2 counted, so the highlight covers
                    // reels 0..2 that still hold a bonus.
                    if (m_bounsGOing > 1)
                    {
                        if (false == m_ifStartBounsScatterEvent)
                        {
                            m_ifStartBounsScatterEvent = true;

                        }

                        if (false == m_ifStartBounsEvent)
                        {
                            m_ifStartBounsEvent = true;
                            if (m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedUpAnimName != string.Empty|| m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedFiveSoundName != string.Empty)
                            {
                                StopRowRunSound(Row_3);
                            }
                            if (m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedUpAnimName != string.Empty)
                            {
                                StartAllBeforeBounsAnim(2);
                            }

                        }

                    }
                    if (m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedScattarNum != string.Empty)
                    {
                        // These scatter near-win checks apply only when no speed-up sound name is
                        // set.
                        if ((m_scatterNumGOing + IconInRowCount) >= int.Parse(m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedScattarNum) && m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedUpSoundName == string.Empty)
                        {
                            if (false == m_ifStartBounsScatterEvent)
                            {
                                m_ifStartBounsScatterEvent = true;
                            }
                            if (false == m_ifStartScatterEvent)
                            {
                                m_ifStartScatterEvent = true;
                                if (m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedFiveSoundName != string.Empty)
                                {
                                    StopRowRunSound(Row_3);
                                }
                                if (m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedUpAnimName != string.Empty)
                                {
                                    StartAllBeforeScatterAnim(2);           
                                }
                            }
                        }
                    }
                    else
                    {
                        if (m_scatterGOing > 1 && m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedUpSoundName == string.Empty)
                        {
                            if (false == m_ifStartBounsScatterEvent)
                            {
                                m_ifStartBounsScatterEvent = true;

                            }
                            if (false == m_ifStartScatterEvent)
                            {
                                m_ifStartScatterEvent = true;

                                if (m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedUpAnimName != string.Empty)
                                {
                                    StopRowRunSound(Row_3);
                                }
                                if (m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedUpAnimName != string.Empty)
                                {
                                    StartAllBeforeScatterAnim(2);
                                }
                            }
                        }
                    }

                    // A near-win in progress is settled by a third bonus reel, a met scatter
                    // target, or (without a target) a third scatter reel. Each of these highlights
                    // reel 2 and lowers the flag so that Row_4 stops normally. Three scatter reels
                    // short of the target keep the flag and set m_SpeedFiveSound2.
                    if (m_ifStartBounsScatterEvent)
                    {
                        if (m_bounsGOing > 2)
                        {                        
                            m_ifEndBounsSoundEvent = true;
                            if (m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedUpAnimName != string.Empty|| m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedFiveSoundName != string.Empty)
                            {
                                StopRowRunSound(Row_3);
                            }
                            m_ifStartBounsScatterEvent = false;
                            if (m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedUpAnimName != string.Empty)
                            {
                                StartBeforeBounsScatterAnim(2);
                            }
                        }
                        else if(m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedScattarNum != string.Empty)
                        {
                            // Example: target 4 with scatters {1,2,1} on reels 0..2 gives a total
                            // of 4, so the near-win ends here.
                            if (m_scatterNumGOing >= int.Parse(m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedScattarNum))
                            {
                                m_ifEndScatterSoundEvent = true;
                                if (m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedUpAnimName != string.Empty|| m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedFiveSoundName != string.Empty)
                                {
                                    StopRowRunSound(Row_3);
                                }
                                m_ifStartBounsScatterEvent = false;
                                if (m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedUpAnimName != string.Empty)
                                {
                                    StartBeforeBounsScatterAnim(2);
                                }
                            }
                            else if(m_scatterGOing > 2)
                            {
                                if (false == m_ifStartScatterAdminEvent)
                                {
                                    m_ifStartScatterAdminEvent = true;
                                    if (m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedUpAnimName != string.Empty)
                                    {
                                        StartBeforeBounsScatterAnim(2);
                                    }
                                    m_SpeedFiveSound2 = true;
                                    if (m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedFiveSoundName != string.Empty)
                                    {
                                        StopRowRunSound(Row_3);
                                    }
                                }
                            }
                        }
                        else
                        {
                            if (m_scatterGOing > 2)
                            {
                                m_ifEndScatterSoundEvent = true;
                                if (m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedUpAnimName != string.Empty|| m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedFiveSoundName != string.Empty)
                                {
                                    StopRowRunSound(Row_3);
                                }
                                m_ifStartBounsScatterEvent = false;
                                if (m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedUpAnimName != string.Empty)
                                {
                                    StartBeforeBounsScatterAnim(2);
                                }
                            }
                        }
                        
                    }

                        //妖王的行为
                    if(m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedUpSoundName != string.Empty && m_ControlMgr.m_DBMgr.m_slotsDB.V_NoBonus != string.Empty)
                    {
                        // With both a speed-up sound and V_NoBonus set, Row_4 stops without the
                        // flag, and scatter highlights from a near-win that has not finished are
                        // removed.
                        m_ifStartBounsScatterEvent = false;
                        if (m_ifStartScatterEvent && false == m_ifEndScatterSoundEvent)
                        {
                            CleanAllScatterSpeedUpObj();
                        }
                    }
                    else if(m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedUpSoundName != string.Empty)
                    {
                        // With only a speed-up sound, an unfinished scatter near-win is dropped
                        // along with its highlights, while an unfinished bonus near-win keeps the
                        // flag up.
                        if (m_ifStartScatterEvent)
                        {
                            m_ifStartBounsScatterEvent = false;
                        }
                        if (m_ifStartScatterEvent && false == m_ifEndScatterSoundEvent)
                        {
                            CleanAllScatterSpeedUpObj();
                        }
                        if (m_ifStartBounsEvent && false == m_ifEndBounsSoundEvent)
                        {
                            m_ifStartBounsScatterEvent = true;
                        }

                    }

                }

                // Row_4 stops with the flag as it stands after the checks above.
                StopRowRun(Row_4);
                break;
            // Reel 3 has stopped. This case settles the near-win before the last reel and may
            // count reel 4 in advance.
            case 4:
                if (m_ControlMgr.m_DBMgr.m_slotsDB.V_Clone != string.Empty)
                {
                    if (m_ControlMgr.m_DBMgr.m_slotsDB.V_ChangeIcon.ContainsKey(4))
                    {
                        m_CloneDelayStop = true;
                        // A clone on the last reel also sets m_Clone5To4, so that the
                        // IconStopChangeClone handler ends the spin.
                        m_Clone5To4 = true;
                        m_CloneHide = 5;
                    }
                }
                if (m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedUpAnimName != string.Empty || m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedUpSoundName != string.Empty)
                {
                    EveryRowBonusScatterCount(3);

                    // V_NoBonus together with a speed-up sound: the last reel stops plainly, and
                    // the rest of this case, including the final highlights, is skipped.
                    if (m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedUpSoundName != string.Empty&&m_ControlMgr.m_DBMgr.m_slotsDB.V_NoBonus != string.Empty)
                    {
                        m_ifStartBounsScatterEvent = false;
                        StopRowRun(Row_5);
                        return;
                    }

                    // Two bonus reels first seen on reels 0..3 raise the flag for Row_5 and
                    // highlight reels 0..3 once.
                    if (m_bounsGOing > 1)
                    {
                        
                        if (false == m_ifStartBounsScatterEvent)
                        {
                            m_ifStartBounsScatterEvent = true;
                        }

                        if (false == m_ifStartBounsEvent)
                        {
                            m_ifStartBounsEvent = true;
                            
                            if (m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedUpAnimName != string.Empty|| m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedFiveSoundName != string.Empty)
                            {
                                StopRowRunSound(Row_4);
                            }
                            if (m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedUpAnimName != string.Empty)
                            {
                                StartAllBeforeBounsAnim(3);
                            }
                        }

                    }

                    if (m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedScattarNum != string.Empty)
                    {
                        // Same reachability test as in case 2, with one reel left: total scatters
                        // plus IconInRowCount against the target.
                        if ((m_scatterNumGOing +IconInRowCount )>= int.Parse(m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedScattarNum) && m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedUpSoundName == string.Empty)
                        {
                            if (false == m_ifStartBounsScatterEvent)
                            {
                                m_ifStartBounsScatterEvent = true;
                            }
                            if (false == m_ifStartScatterEvent)
                            {
                                m_ifStartScatterEvent = true;
                                if (m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedFiveSoundName != string.Empty)
                                {
                                    StopRowRunSound(Row_4);
                                }
                                if (m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedUpAnimName != string.Empty)
                                {
                                    StartAllBeforeScatterAnim(3);
                                }
                            }
                        }
                    }
                    else{
                        if (m_scatterGOing > 1 && m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedUpSoundName == string.Empty)
                        {
                            if (false == m_ifStartBounsScatterEvent)
                            {
                                m_ifStartBounsScatterEvent = true;
                            }
                            if (false == m_ifStartScatterEvent)
                            {
                                m_ifStartScatterEvent = true;
                                if (m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedUpAnimName != string.Empty)
                                {
                                    StopRowRunSound(Row_4);
                                }
                                if (m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedUpAnimName != string.Empty)
                                {
                                    StartAllBeforeScatterAnim(3);
                                }
                            }
                        }
                    }

                    // Judges reel 3 while the flag is up, deciding whether Row_5 still stops as a
                    // near-win reel.
                    if (m_ifStartBounsScatterEvent)
                    {
                        // Third bonus reel: the sound plays once, the flag drops, and reel 3 gets
                        // its bonus highlight.
                        if (m_bounsGOing > 2)
                        {
                            if (false == m_ifEndBounsSoundEvent)
                            {
                                m_ifEndBounsSoundEvent = true;
                                if (m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedUpAnimName != string.Empty|| m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedFiveSoundName != string.Empty)
                                {
                                    StopRowRunSound(Row_4);
                                }
                            }
                            m_ifStartBounsScatterEvent = false;
                            if (m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedUpAnimName != string.Empty)
                            {
                                EndBeforeBounsAnim(3);
                            }
                        }
                        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedUpSoundName == string.Empty)
                        {
                            if (m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedScattarNum != string.Empty)
                            {
                                // Scatter target met with reel 3: the sound plays once, the flag
                                // drops, and reel 3 gets its scatter highlight.
                                if (m_scatterNumGOing >= int.Parse(m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedScattarNum))
                                {
                                    if (false == m_ifEndScatterSoundEvent)
                                    {
                                        m_ifEndScatterSoundEvent = true;
                                        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedFiveSoundName != string.Empty)
                                        {
                                            StopRowRunSound(Row_4);
                                        }
                                    }
                                    m_ifStartBounsScatterEvent = false;
                                    if (m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedUpAnimName != string.Empty)
                                    {
                                        EndBeforeScatterAnim(3);
                                    }
                                }
                                else if(m_scatterGOing > 3)
                                {
                                    if(m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedUpAnimName != string.Empty)
                                    {
                                        StartBeforeBounsScatterAnim(3);
                                    }
                                    if (m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedFiveSoundName != string.Empty)
                                    {
                                        StopRowRunSound(Row_4);
                                    }
                                }
                                else if (m_scatterGOing > 2)
                                {
                                    if (false == m_ifStartScatterAdminEvent)
                                    {
                                        m_ifStartScatterAdminEvent = true;
                                        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedUpAnimName != string.Empty)
                                        {
                                            StartBeforeBounsScatterAnim(3);
                                        }
                                    }
                                    // The sound is skipped if reel three already played it for
                                    // three scatter reels.
                                    if (false == m_SpeedFiveSound2)
                                    {
                                        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedFiveSoundName != string.Empty)
                                        {
                                            StopRowRunSound(Row_4);
                                        }
                                    }
                                }
                            }
                            else
                            {
                                if (m_scatterGOing > 2)
                                {
                                    if (false == m_ifEndScatterSoundEvent)
                                    {
                                        m_ifEndScatterSoundEvent = true;
                                        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedUpAnimName != string.Empty)
                                        {
                                            StopRowRunSound(Row_4);
                                        }
                                    }
                                    m_ifStartBounsScatterEvent = false;
                                    if (m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedUpAnimName != string.Empty)
                                    {
                                        EndBeforeScatterAnim(3);
                                    }
                                }

                            }
                           
                        }
                    }

                    // With the flag down, Row_5 stops normally. Reel 3's highlight is finished
                    // here, and reel 4 is counted and highlighted from the result data now,
                    // because case 5 counts it only when the flag is up. Each reel is therefore
                    // counted once.
                    if (false == m_ifStartBounsScatterEvent)
                    {

                        if (m_bounsGOing > 2 && m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedUpAnimName != string.Empty)
                        {
                            EndBeforeBounsAnim(3);
                        }
                        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedUpSoundName == string.Empty)
                        {                         
                            if (m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedScattarNum != string.Empty)
                            {
                                if (m_scatterNumGOing >= int.Parse(m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedScattarNum) && m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedUpAnimName != string.Empty)
                                {
                                    EndBeforeScatterAnim(3);
                                }
                            }
                            else
                            {
                                if (m_scatterGOing > 2 && m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedUpAnimName != string.Empty)
                                {
                                    EndBeforeScatterAnim(3);
                                }
                            }
                        }
                           

                        EveryRowBonusScatterCount(4);

                        if (m_bounsGOing > 3 && m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedUpAnimName != string.Empty)
                        {
                            EndBeforeBounsAnim(4);
                        }

                        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedUpSoundName == string.Empty)
                        {
                            
                            if (m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedScattarNum != string.Empty)
                            {
                                if (m_scatterNumGOing >= int.Parse(m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedScattarNum) && m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedUpAnimName != string.Empty)
                                {
                                    EndBeforeScatterAnim(4);
                                }

                            }
                            else
                            {
                                if (m_scatterGOing > 3 && m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedUpAnimName != string.Empty)
                                {
                                    EndBeforeScatterAnim(4);
                                }
                               
                            }
                        }
                      


                    }

                }

                // Row_5 stops with the final near-win flag.
                StopRowRun(Row_5);
                break;
            // All five reels have stopped. Nothing more is stopped; clones are scheduled for
            // cleanup, and any pending near-win is judged on reel 4.
            case 5:
                if (m_ControlMgr.m_DBMgr.m_slotsDB.V_Clone != string.Empty)
                {
                    if (m_ControlMgr.m_DBMgr.m_slotsDB.V_ChangeIcon.Count > 0)
                    {
                        m_CloneHide = 0;
                        // The clones are destroyed by Update after 0.35 s, not at once, and the
                        // cells hidden under them are shown again now.
                        m_CleanAllCloneObjDelay = true;
                        ShowIcon();
                    }
                }

                if (m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedUpAnimName != string.Empty || m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedUpSoundName != string.Empty)
                {
                    // Same early exit as case 4 when both a speed-up sound and V_NoBonus are set.
                    if (m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedUpSoundName != string.Empty&&m_ControlMgr.m_DBMgr.m_slotsDB.V_NoBonus != string.Empty)
                    {
                        m_ifStartBounsScatterEvent = false;
                        return;
                    }

                    //bonus和scatter都出现2个
                    if (m_ifStartBounsScatterEvent)
                    {
                        // Reel 4 is counted here only because the flag is up; case 4 counted it
                        // when the flag was down.
                        EveryRowBonusScatterCount(4);
                        if (m_bounsGOing > 2)
                        {
                            if (m_bounsGOing > 2 && false == m_ifEndBounsSoundEvent)
                            {
                                m_ifEndBounsSoundEvent = true;
                                if (m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedUpAnimName != string.Empty|| m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedFiveSoundName != string.Empty)
                                {
                                    StopRowRunSound(Row_5);
                                }
                            }
                            m_ifStartBounsScatterEvent = false;
                            if (m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedUpAnimName != string.Empty && m_ControlMgr.m_DBMgr.m_slotsDB.V_NoBonus == string.Empty)
                            {
                                StartBeforeBounsScatterAnim(4);
                            }
                        }
                        else if (m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedScattarNum != string.Empty)
                        {
                            if (m_scatterNumGOing >= int.Parse(m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedScattarNum))
                            {
                                if (false == m_ifEndScatterSoundEvent)
                                {
                                    m_ifEndScatterSoundEvent = true;
                                    if (m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedFiveSoundName != string.Empty)
                                    {
                                        StopRowRunSound(Row_5);
                                    }
                                }
                                m_ifStartBounsScatterEvent = false;
                                if (m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedUpAnimName != string.Empty && m_ControlMgr.m_DBMgr.m_slotsDB.V_NoBonus == string.Empty)
                                {
                                    StartBeforeBounsScatterAnim(4);
                                }
                            }

                        }
                        else
                        {
                            if (m_scatterGOing > 2)
                            {
                                if (false == m_ifEndScatterSoundEvent)
                                {
                                    m_ifEndScatterSoundEvent = true;
                                    if (m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedUpAnimName != string.Empty)
                                    {
                                        StopRowRunSound(Row_5);
                                    }
                                }
                                m_ifStartBounsScatterEvent = false;
                                // Reel 4 is highlighted whenever a speed-up animation is named;
                                // V_NoBonus does not change the outcome in this branch.
                                if (m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedUpAnimName != string.Empty && m_ControlMgr.m_DBMgr.m_slotsDB.V_NoBonus == string.Empty)
                                {
                                    StartBeforeBounsScatterAnim(4);
                                }
                                else if (m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedUpAnimName != string.Empty)
                                {
                                    StartBeforeBounsScatterAnim(4);
                                }
                            }
                        }
                        
                    }

                }
                break;       
            default:
                break;
        }
    }

    /// <summary>
    /// Adds one reel to the running totals. Example: bonus counts {1,0,2} and scatter counts
    /// {0,3,1} over reels 0..2 give m_bounsGOing 2, m_scatterGOing 2 and, with a target set,
    /// m_scatterNumGOing 4.
    /// </summary>
    private void EveryRowBonusScatterCount(int index)
    {
        // With V_NoBonusSpeed set, bonus reels are not counted, so m_bounsGOing stays 0 and no
        // bonus branch in StopRollRow fires.
        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_NoBonusSpeed!= string.Empty)
        {
        }
        else
        {
            if (m_bonusList[index] > 0)
            {
                m_bounsGOing++;
            }
        }
        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedScattarNum !=string.Empty)
        {
            m_scatterNumGOing += m_scatterList[index];
            if(m_scatterList[index] > 0)
            {
                m_scatterGOing++;
            }
        }
        else
        {
            if (m_scatterList[index] > 0)
            {
                m_scatterGOing++;
            }
        }

    }

    /// <summary>
    /// Tells every strip on Row_4 to finish the change to m_CloneChangeIconID; used only on the
    /// fifth-reel clone path.
    /// </summary>
    private void StopRow_4Run()
    {
        Slots_RowPre[] curList = Row_4.GetComponentsInChildren<Slots_RowPre>();
        for (int i = 0; i < curList.Length; i++)
        {
            curList[i].F_RealEndChangeIcon(m_CloneChangeIconID);
        }
       
    }

    /// <summary>
    /// With NoConnect, every strip stops with F_RecvEnd(false) and the clone flags are ignored.
    /// Otherwise each one-shot clone flag is consumed by the first strip under the panel, and the
    /// others stop with the near-win flag.
    /// </summary>
    private void StopRowRun(Transform PanelObj, bool NoConnect = false)
    {
        Slots_RowPre[] curList = PanelObj.GetComponentsInChildren<Slots_RowPre>();

        if(NoConnect)
        {
            for (int i = 0; i < curList.Length; i++)
            {
                curList[i].F_RecvEnd(false);
            }
            return;
        }
        for (int i = 0; i < curList.Length; i++)
        {
            if(m_CloneDelayStop)
            {
                m_CloneDelayStop = false;
                curList[i].F_RecvEndDelay();
            }

            if(m_CloneChangeIcon)
            {
                m_CloneChangeIcon = false;
                curList[i].F_EndChangeIcon(m_CloneChangeIconID);
            }

            // F_RecvEnd runs for every strip in the panel. Only the strip that consumes
            // m_AfterClone gets false; the rest get the near-win flag.
            if(m_AfterClone)
            {
                m_AfterClone = false;
                curList[i].F_RecvEnd(false);
            }
            else{
                curList[i].F_RecvEnd(m_ifStartBounsScatterEvent);
            }

        }
    }

    /// <summary>
    /// Asks every strip on the panel to switch to its speed sound, the single cue used for all
    /// near-win sounds above.
    /// </summary>
    private void StopRowRunSound(Transform PanelObj)
    {
        Slots_RowPre[] curList = PanelObj.GetComponentsInChildren<Slots_RowPre>();
        for (int i = 0; i < curList.Length; i++)
        {
            curList[i].F_ChangeSpeedSound();
        }
    }
    

    /// <summary>
    /// After a reel has arrived, a fresh non-first strip is added to the same panel at the upper
    /// start position. Reel numbers outside 0..4 add nothing.
    /// </summary>
    private void RowLevelOutEnd(int rowNum)
    {
        switch (rowNum)
        {
            case 0:
                CreateRowImg(Row_1 , rowNum);
                break;
            case 1:
                CreateRowImg(Row_2, rowNum);
                break;
            case 2:
                CreateRowImg(Row_3, rowNum);
                break;
            case 3:
                CreateRowImg(Row_4, rowNum);
                break;
            case 4:
                CreateRowImg(Row_5, rowNum);
                break;
        }
    }

    /// <summary>
    /// Highlights every reel 0..index that holds a bonus and zeroes its count so that later calls
    /// skip it. Example: index 1 with counts {1,0,...} highlights reel 0 only.
    /// </summary>
    private void StartAllBeforeBounsAnim(int index)
    {
        for (int i = 0; i <= index; i++)
        {
            if (m_bonusList[i] > 0 )
            {
                m_bonusList[i] = 0;
                CreateFreeSpinAniObj(i);
            }
        }
    }

    /// <summary>
    /// Scatter counterpart of StartAllBeforeBounsAnim, tracking its objects in the scatter list.
    /// </summary>
    private void StartAllBeforeScatterAnim(int index)
    {
        for (int i = 0; i <= index; i++)
        {
            if ( m_scatterList[i] > 0)
            {
                m_scatterList[i] = 0;
                CreateFreeSpinAniObj(i,true);
            }
        }
    }

    /// <summary>
    /// Highlights a single reel for bonus and scatter separately, so a reel holding both gets two
    /// highlight objects.
    /// </summary>
    private void StartBeforeBounsScatterAnim(int index)
    {
        if (m_bonusList[index] > 0)
        {
            m_bonusList[index] = 0;
            CreateFreeSpinAniObj(index);
        }
        if ( m_scatterList[index] > 0)
        {
            m_scatterList[index] = 0;
            CreateFreeSpinAniObj(index,true);
        }
    }

    /// <summary>
    /// Like the others it zeroes the count, so a second call for the same reel adds no highlight.
    /// </summary>
    private void EndBeforeBounsAnim(int index)
    {
        if (m_bonusList[index] > 0)
        {
            m_bonusList[index] = 0;
            CreateFreeSpinAniObj(index);
        }
    }

    /// <summary>
    /// Highlights a single reel for scatter and zeroes its count, so a repeat call for that reel
    /// adds nothing.
    /// </summary>
    private void EndBeforeScatterAnim(int index)
    {
        if ( m_scatterList[index] > 0)
        {
            m_scatterList[index] = 0;
            CreateFreeSpinAniObj(index,true);
        }
    }

    /// <summary>
    /// Public entry that removes every bonus and scatter highlight; HandleEventMsg calls it at spin
    /// start or spin end depending on the reward style.
    /// </summary>
    public void F_DesSpeedUpAnim()
    {
        CleanAllSpeedUpObj();
    }

    /// <summary>
    /// Places the highlight at this transform's origin; the reel number goes to its own F_Init. It
    /// is tracked even if the component is missing, so cleanup still destroys it.
    /// </summary>
    private void CreateFreeSpinAniObj(int rowNum , bool ifScatter = false)
    {
        GameObject freeSpinAni = Instantiate(speedUpAnim_pre) as GameObject;
        freeSpinAni.name = "speedUp" + rowNum;
        freeSpinAni.transform.parent = this.transform;
        freeSpinAni.transform.localPosition = new Vector3(0 , 0 , 0);
        freeSpinAni.transform.localScale = new Vector3(1f, 1f, 1f);
        SpeedUpAnim_pre freeSpinAniPreS = freeSpinAni.GetComponent<SpeedUpAnim_pre>();

        if (freeSpinAniPreS != null)
        {
            freeSpinAniPreS.F_Init(rowNum);
        }
        else
        {
            Debug.LogError("没有找到FreeSpinAni动画");
        }
        if (ifScatter)
        {
            ScatterspeedUpList.Add(freeSpinAni);
        }
        else
        {
            BonusspeedUpList.Add(freeSpinAni);
        }
        
    }

    /// <summary>
    /// Removes only the scatter highlights, leaving any bonus ones in place.
    /// </summary>
    private void CleanAllScatterSpeedUpObj()
    {
        if (ScatterspeedUpList.Count > 0)
        {
            for (int index = 0; index < ScatterspeedUpList.Count; index++)
            {
                Destroy(ScatterspeedUpList[index]);
            }
            ScatterspeedUpList.Clear();
        }
    }
    /// <summary>
    /// Destroys every highlight of both kinds and empties both lists.
    /// </summary>
    private void CleanAllSpeedUpObj()
    {
        if (ScatterspeedUpList.Count > 0)
        {
            for (int index = 0; index < ScatterspeedUpList.Count; index++)
            {
                Destroy(ScatterspeedUpList[index]);
            }
            ScatterspeedUpList.Clear();
        }
        if (BonusspeedUpList.Count > 0)
        {
            for (int index = 0; index < BonusspeedUpList.Count; index++)
            {
                Destroy(BonusspeedUpList[index]);
            }
            BonusspeedUpList.Clear();
        }
    }

    #region 停止滚动方法

    /// <summary>
    /// Starts the stop chain at m_RecvCount, which is 0 after the last SpinEnd. The counts are
    /// rebuilt first when speed-up cues are configured, because StopRollRow reads them from case 1
    /// on.
    /// </summary>
    private void StopRowRunCommon()
    {
        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedUpAnimName != string.Empty || m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedUpSoundName != string.Empty)
        {
            initScatterBonusCount();
        }

        StopRollRow();

    }

    /// <summary>
    /// Stops all five reels at once through the NoConnect path of StopRowRun; used when there is
    /// not enough money.
    /// </summary>
    private void StopAllRowRun()
    {
        StopRowRun(Row_1, true);
        StopRowRun(Row_2, true);
        StopRowRun(Row_3, true);
        StopRowRun(Row_4, true);
        StopRowRun(Row_5, true);
    }
    #endregion

    #region 出现消息回调函数

    /// <summary>
    /// Handles a reel's arrival for rowNum 0..4. It adds a pending clone and hides the three cells
    /// under it, replaces the strip, and flags the spin end once five stops are counted.
    /// </summary>
    private void RowInEnd(int rowNum)
    {
        // m_CloneHide is 1-based, so reel rowNum matches when it equals rowNum + 1. Example:
        // m_CloneHide 3 matches rowNum 2 and hides cells 6, 7 and 8.
        if(m_CloneHide == (1 + rowNum) && m_CloneHide != 0)
        {
            if(m_CloneHide == 1)
            {
                CreateClone(0);
                HideIconSpec(0);
                HideIconSpec(1);
                HideIconSpec(2);
            }
            else if(m_CloneHide == 2)
            {
                CreateClone(1);
                HideIconSpec(3);
                HideIconSpec(4);
                HideIconSpec(5);
            }
            else if(m_CloneHide == 3)
            {
                // A clone on reel 2 with a five-reel speed sound drops the near-win flag and
                // removes any scatter highlights.
                if (m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedFiveSoundName != string.Empty)
                {
                    m_ifStartBounsScatterEvent = false;
                    if (m_ifStartScatterEvent)
                    {
                        CleanAllScatterSpeedUpObj();
                    }
                }
                CreateClone(2);
                HideIconSpec(6);
                HideIconSpec(7);
                HideIconSpec(8);
            }
            else if(m_CloneHide == 4)
            {
                CreateClone(3);
                HideIconSpec(9);
                HideIconSpec(10);
                HideIconSpec(11);
            }
            else if(m_CloneHide == 5)
            {
                CreateClone(4);
                HideIconSpec(12);
                HideIconSpec(13);
                HideIconSpec(14);
            }

            m_CloneHide = 0;
        }

        RowLevelOutEnd(rowNum);
        // The spin end is flagged once five stops are counted, whichever reel reports last; Update
        // sends it on the next frame.
        if (m_RecvCount >= 5 && rowNum == 4)
        {
            m_IsSendEndMsg = true;
        }
        else if(m_RecvCount >= 5)
        {
            m_IsSendEndMsg = true;
        }
    }

    /// <summary>
    /// Counts one reel stop and, unless the money stop is in effect, stops the next reel. This call
    /// links the reel stops into one chain; after the fifth, StopRollRow case 5 only finishes the
    /// spin.
    /// </summary>
    private void RowStartEnd()
    {
        m_RecvCount ++;

        if (!m_IsMoneyNotSpin)
        {
            StopRollRow();
        }

    }
    #endregion

    #region 通用调用方法
    /// <summary>
    /// Asks every strip on all five reels to refresh its icons.
    /// </summary>
    public void F_RefrushAllIcon()
    {
        RefrushIcon(Row_1);
        RefrushIcon(Row_2);
        RefrushIcon(Row_3);
        RefrushIcon(Row_4);
        RefrushIcon(Row_5);
    }

    private void RefrushIcon(Transform PanelObj)
    {
        Slots_RowPre[] curList = PanelObj.GetComponentsInChildren<Slots_RowPre>();
        for (int i = 0; i < curList.Length; i++)
        {
            curList[i].F_RefrushIcon();
        }
    }
    /// <summary>
    /// Hides one cell with the clone-specific call; the cell index 0..14 is split into reel and row
    /// first.
    /// </summary>
    private void HideIconSpec(int IconIndex)
    {
        int rowIconIndex = 0;
        Transform curRowObj = GetRowBySlotsIconIndex(IconIndex, out rowIconIndex);

        SetSlotsIconStateSpec(curRowObj, rowIconIndex);
    }

    /// <summary>
    /// Hides one cell for an icon animation; ShowIcon later shows every cell again.
    /// </summary>
    private void HideIcon(int IconIndex)
    {
        int rowIconIndex = 0;
        Transform curRowObj = GetRowBySlotsIconIndex(IconIndex, out rowIconIndex);
        
        SetSlotsIconState(curRowObj , rowIconIndex);
    }
    private void ChangeIcon(int IconIndex, int Result)
    {
        int rowIconIndex = 0;
        Transform curRowObj = GetRowBySlotsIconIndex(IconIndex, out rowIconIndex);

        ChangeSlotsIconPic(curRowObj, rowIconIndex, Result);
    }

    /// <summary>
    /// Shows every hidden cell on all reels; it is used after icon animations and once all five
    /// reels have stopped in a clone spin.
    /// </summary>
    private void ShowIcon()
    {
        ShowAllRowIcon();
    }

    /// <summary>
    /// An index of -1 tells SetSlotsIconState to show hidden cells instead of hiding one.
    /// </summary>
    private void ShowAllRowIcon()
    {
        SetSlotsIconState(Row_1 , -1);
        SetSlotsIconState(Row_2 , -1);
        SetSlotsIconState(Row_3 , -1);
        SetSlotsIconState(Row_4 , -1);
        SetSlotsIconState(Row_5 , -1);
    }

    /// <summary>
    /// Same as SetSlotsIconState but hides through F_HideIconByIndexSpec, the call used for cells
    /// covered by a clone.
    /// </summary>
    private void SetSlotsIconStateSpec(Transform PanelObj , int IconIndex)
    {
        Slots_RowPre[] curList = PanelObj.GetComponentsInChildren<Slots_RowPre>();
        for (int i = 0; i < curList.Length; i++)
        {
            if (IconIndex != -1)
            {
                curList[i].F_HideIconByIndexSpec( IconIndex );
            }
            else
            {
                curList[i].F_ShowHideIcon();
            }
        }
    }

    private void SetSlotsIconState(Transform PanelObj , int IconIndex)
    {
        Slots_RowPre[] curList = PanelObj.GetComponentsInChildren<Slots_RowPre>();
        for (int i = 0; i < curList.Length; i++)
        {
            if (IconIndex != -1)
            {
                curList[i].F_HideIconByIndex(IconIndex);
            }
            else
            {
                curList[i].F_ShowHideIcon();
            }
        }
    }

    /// <summary>
    /// Unlike the hide helpers, an index of -1 does nothing here.
    /// </summary>
    private void ChangeSlotsIconPic(Transform PanelObj, int IconIndex, int Result)
    {
        Slots_RowPre[] curList = PanelObj.GetComponentsInChildren<Slots_RowPre>();
        for (int i = 0; i < curList.Length; i++)
        {
            if (IconIndex != -1)
            {
                curList[i].F_ChangeIconPicByIndex(IconIndex, Result);
            }
        }
    }

    /// <summary>
    /// Splits a cell index into a reel and a row. Example: 7 fails the tests against 11 and 8, but
    /// 7 - 5 = 2 &gt; 0, so it returns Row_3 with row 1. Indices above 14 still return Row_5, and
    /// negative ones return Row_1.
    /// </summary>
    private Transform GetRowBySlotsIconIndex(int iconIndex , out int rowIconIndex)
    {
        if (iconIndex - 11 > 0)
        {
            rowIconIndex = iconIndex - 12;
            return Row_5;
        }
        if (iconIndex - 8 > 0)
        {
            rowIconIndex = iconIndex - 9;
            return Row_4; 
        }
        if (iconIndex - 5 > 0)
        {
            rowIconIndex = iconIndex - 6;
            return Row_3;
        }
        if (iconIndex - 2 > 0)
        {
            rowIconIndex = iconIndex - 3;
            return Row_2;
        }
        rowIconIndex = iconIndex;
        return Row_1;
    }
    #endregion

   
    //锁定WIld 声音
    private void InitLockWildSoundEff()
    {
        // The clip is looked up by name in the resource pack named after the current mission.
        string resPackName = m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.name;
        m_LockWildAudio = m_ControlMgr.m_ResHelper.F_GetAudioClipInResPack(resPackName, m_ControlMgr.m_DBMgr.m_slotsDB.V_LockWildSound);
    }

    //FreeSpin Wild 声音
    private void InitFreeSpinWildSoundEff()
    {
        // Loaded the same way as the lock-wild clip, from the current mission's pack, and only
        // when a name is set.
        string resPackName = m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.name;
        m_FreeSpinWildAudio = m_ControlMgr.m_ResHelper.F_GetAudioClipInResPack(resPackName, m_ControlMgr.m_DBMgr.m_slotsDB.V_FreespinWildSound);
    }

    //LockWild json声音
    public void PlayLockWildEff()
    {
        // A V_Effect setting of 0 mutes sound effects; any other value plays the clip once without
        // looping.
        if (m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect != 0)
        {
            m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(m_LockWildAudio, false);
        }
    }

    //FreeSpin Wild json声音
    public void PlayFreeSpinWildEff()
    {
        // Same gate as PlayLockWildEff, playing the free-spin wild clip.
        if (m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect != 0)
        {
            m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(m_FreeSpinWildAudio, false);
        }
    }

    //多行加速必备声音
    private void initSoundEff()
    {
        // Looks the clip up twice, first only to test for null, then to store it; the inspector
        // clip is used otherwise.
        string resPackName = m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.name;
        if (m_ControlMgr.m_ResHelper.F_GetAudioClipInResPack(resPackName, "SpcSpeedUp") != null)
        {
            m_BonusScatterDelayAudio = m_ControlMgr.m_ResHelper.F_GetAudioClipInResPack(resPackName, "SpcSpeedUp");
        }
        else
        {
            m_BonusScatterDelayAudio = SpeedSoundDelayDef;
        }

    }

    //多行加速必备声音播放
    public void PlayBonusScatterEff()
    {
        if (m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect != 0)
        {
            // If the clip is already playing, the remembered source is stopped and the clip
            // started anew, so repeated calls restart it instead of layering it. Unity's bool test
            // skips a source that is null or destroyed.
            if (!m_ControlMgr.m_SoundMgr.F_IsPlayingSoundEff(m_BonusScatterDelayAudio))
            {
                m_BonusScatterDelaySource = m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(m_BonusScatterDelayAudio, false);
            }
            else
            {
                if(m_BonusScatterDelaySource)
                {
                    m_BonusScatterDelaySource.Stop();
                }
                m_BonusScatterDelaySource = m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(m_BonusScatterDelayAudio, false);

            }


        }
    }

    //新的减速音效
    private void initNewSpeedSoundEff()
    {
        // Same lookup-and-fallback as initSoundEff, for the SpcStop clip.
        string resPackName = m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.name;
        if(m_ControlMgr.m_ResHelper.F_GetAudioClipInResPack(resPackName, "SpcStop")!=null)
        {
            m_NewSpeedAudio = m_ControlMgr.m_ResHelper.F_GetAudioClipInResPack(resPackName, "SpcStop");
        }
        else
        {
            m_NewSpeedAudio = SpeedSoundStopDef;
        }
    }

    //新的减速声音播放
    public void PlayNewSpeedEff()
    {
        // Same restart-instead-of-layer behaviour as PlayBonusScatterEff, using its own remembered
        // source.
        if (m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect != 0)
        {
            if (!m_ControlMgr.m_SoundMgr.F_IsPlayingSoundEff(m_NewSpeedAudio))
            {
                m_NewSpeedSource = m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(m_NewSpeedAudio, false);
            }
            else
            {
                if(m_NewSpeedSource)
                {
                    m_NewSpeedSource.Stop();
                }
                m_NewSpeedSource = m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(m_NewSpeedAudio, false);
            }
        }
    }
}
