/*
 * Plays the reward effects layered over a 5x3 slot grid and reports the end of each one by sending
 * a named message to a GameObject the caller supplies. Cells are numbered 0–14 in groups of three
 * (cell = group*3 + k). Every effect is instantiated as a child of this object, at a local
 * position looked up by cell index from the reward config. Game events drive the per-spin
 * lifecycle: StartSpin clears spin-scoped effects and may swap the background, SpinEnd places
 * locked wilds, and EndFreeSpin restores the background. The timed sequences (row sweep, shoot
 * delay, end delay, movie wait) are flags and counters that Update advances with Time.deltaTime,
 * so they only progress while this component is active.
 */
using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// Implements EventHandler so that HandleEventMsg receives the three events registered in Start.
/// Most of the public F_ methods store a callback target and method name before spawning their
/// effect, and later send that method name to the target.
/// </summary>
public class SlotsRewardMgr : ViewBase, EventHandler
{
    /// <summary>
    /// Prefabs assigned in the Inspector. RewardAnim_pre is reused for sweep wilds, landed flying
    /// wilds and locked wilds, and it must carry a RewardAnim_pre component when the boom option is
    /// used.
    /// </summary>
    public GameObject RewardAnim_pre;
    public GameObject ChangeingAnim_pre;
    public GameObject ShootingAnim_pre;
    public GameObject ChangeIconAnim_pre;
    public GameObject CombBoxAnim_pre;
    public GameObject BigIconAnim_pre;
    /// <summary>
    /// Background sprite whose texture is swapped for free spins; after each swap the next three
    /// sprites are only marked changed so they redraw.
    /// </summary>
    public UISprite BackGroundImg;
    public UISprite FontGroundImg;
    public UISprite UpFontImg;
    public UISprite DownFontImg;
    public Slots_5_3Pre Slot5_3Obj;

    /// <summary>
    ///  变图音效
    /// </summary>
    private AudioClip m_ChangeIconAudio;
    /// <summary>
    ///  Source
    /// </summary>
    private AudioSource m_ChangeIconSource;
    /// <summary>
    /// wild动画数组
    /// </summary>
    private List<GameObject> m_ChangeWildList = new List<GameObject>();
    /// <summary>
    /// shootWild动画数组
    /// </summary>
    private List<ShootWild_pre> m_ShootWildList = new List<ShootWild_pre>();
    /// <summary>
    /// 是否结束延时
    /// </summary>
    private bool m_IfEndDelay;
    /// <summary>
    /// 结束延时间
    /// </summary>
    private float m_EndDelayTime = 3.0f;
    /// <summary>
    /// 结束延时
    /// </summary>
    private float m_EndDelayTimeGo;
    /// <summary>
    /// 结束后事件调用对象
    /// </summary>
    private GameObject m_CallBackObj;
    /// <summary>
    /// 结束后调用事件
    /// </summary>
    private string m_CallBackFun = string.Empty;
    /// <summary>
    /// 是否启动ChangeWild动画
    /// </summary>
    private bool m_IsStartChangeWild;
    /// <summary>
    /// 触发计时
    /// </summary>
    private float m_TimeCount;
    /// <summary>
    /// 触发间距
    /// </summary>
    private float m_TimeDaly = 0.4f;
    /// <summary>
    /// 当前行
    /// </summary>
    private int m_NowRow = 4;
    /// <summary>
    /// 是否启动ShootWild动画
    /// </summary>
    private bool m_IsStartShootWild;
    /// <summary>
    /// 触发计时
    /// </summary>
    private float m_ShootTimeCount;
    /// <summary>
    /// 触发间距
    /// </summary>
    private float m_ShootTimeDaly = 2.0f;
    /// <summary>
    /// Cell the flying wilds start from. CreateChangeWildAnim sets it, and in shootThree mode it
    /// steps down by one per shot.
    /// </summary>
    private int m_StartShootIcon;
    /// <summary>
    /// Number of flying wilds that have landed so far; it is compared with m_ShootNum to detect the
    /// last landing.
    /// </summary>
    private int m_ShootNumGo;
    /// <summary>
    /// Expected number of landings, taken from V_ChangeWildIndex.Count when the shoot flow starts.
    /// </summary>
    private int m_ShootNum;

    /// <summary>
    /// Passed unchanged to the CombBlockAnim_pre instance.
    /// </summary>
    private EM_IconBlockType m_BlockType;
    /// <summary>
    /// Block frame created last; StartSpin destroys it through CleanBlockAnim.
    /// </summary>
    private GameObject m_BlockAnim;

    private EM_BigAdminType m_BigIconAnimType;
    private GameObject m_BigIconAnim;
    /// <summary>
    /// Caller to notify, sent from playBigIconAnimEnd.
    /// </summary>
    private GameObject m_BigIconAnimCallBackObj;
    private string m_BigIconAnimCallBackFun = string.Empty;

    /// <summary>
    /// Caller to notify, sent from playMovieEnd; that method name is what the alert receives as its
    /// return target.
    /// </summary>
    private GameObject m_MovieCallBackObj;
    private string m_MovieCallBackFun = string.Empty;
    /// <summary>
    /// Set by F_StartMoviePlay. CheckCanPlayMovie counts m_WaitCount up to m_WaitMax (1 s) before
    /// deciding whether to show the movie.
    /// </summary>
    private bool m_IsWaitPlay;
    private float m_WaitCount;
    private float m_WaitMax = 1.0f;

    /// <summary>
    /// 保存lockWild图标的位置
    /// </summary>
    private Dictionary<int, GameObject> m_LockWildObj = new Dictionary<int, GameObject>();

    #region 变图相关
    /// <summary>
    /// standWild
    /// </summary>
    public GameObject StandWildAnim_pre;
    /// <summary>
    /// Stand wild instances, destroyed on every StartSpin.
    /// </summary>
    private List<GameObject> StandWildList = new List<GameObject>();
    #endregion

    #region JackPot相关
    /// <summary>
    /// JackPot
    /// </summary>
    public GameObject JackPotMainPre;
    /// <summary>
    /// Set when the JackPot prefab is spawned; EndJackPot destroys its GameObject.
    /// </summary>
    private JackPotMain_pre JackPotScp;
    private GameObject m_JackPotCallBackObj;
    private string m_JackPotCallBackFun = string.Empty;
    #endregion

    #region 揭露相关
    /// <summary>
    /// 揭示动画
    /// </summary>
    public GameObject RevealMainPre;
    /// <summary>
    /// Assigned on each reveal. EndReveal destroys its GameObject, so F_PlayReveal must have run
    /// first.
    /// </summary>
    private RevealMain_pre RevealScp;
    private GameObject m_RevealCallBackObj;
    private string m_RevealCallBackFun = string.Empty;
    #endregion

    #region 中间大图标相关
    /// <summary>
    /// 中间大图标动画
    /// </summary>
    public GameObject MiddleBigIconMainPre;
    private MiddleBigIconMain_pre MiddleBigIconScp;
    /// <summary>
    /// This pair is sent when the middle icon animation ends; the Event pair below is sent when the
    /// follow-up effect ends.
    /// </summary>
    private GameObject m_MiddleBigIconCallBackObj;
    private string m_MiddleBigIconCallBackFun = string.Empty;
    private GameObject m_MiddleBigIconEventCallBackObj;
    private string m_MiddleBigIconEventCallBackFun = string.Empty;

    #endregion

    #region 免费游戏开始动画
    /// <summary>
    /// 免费游戏开始动画
    /// </summary>
    public GameObject FreeSpinAniAnim_pre;
    /// <summary>
    /// Free-spin intro instances, cleared on StartSpin or by F_DesFreeSpinAniAnim.
    /// </summary>
    private List<GameObject> freeSpinAniList = new List<GameObject>();
    #endregion

    /// <summary>
    /// Registers for the three spin events this class handles, then loads the change-icon sound
    /// before any effect can play it.
    /// </summary>
    void Start()
    {
        RegisterEventHandle(EM_GAMEEVENT.SpinEnd, this);
        RegisterEventHandle(EM_GAMEEVENT.StartSpin, this);
        RegisterEventHandle(EM_GAMEEVENT.EndFreeSpin, this);
        InitScenceSpinEff();
    }

    /// <summary>
    /// Advances the timed sequences once per frame in a fixed order: the post-shoot end delay
    /// first, then the row sweep, the shoot delay and the movie wait.
    /// </summary>
    void Update()
    {
        // Active only in shootThree mode after the last flying wild lands. The callback fires once
        // elapsed time exceeds m_EndDelayTime (3 s), and the change-icon sound is stopped after
        // it.
        if (m_IfEndDelay)
        {
            m_EndDelayTimeGo += Time.deltaTime;
            if (m_EndDelayTimeGo > m_EndDelayTime)
            {
                m_EndDelayTimeGo = 0;
                m_IfEndDelay = false;
                if (m_CallBackObj != null)
                {
                    m_CallBackObj.SendMessage(m_CallBackFun);
                }
                StopChangeIconEff();
            }
        }
        CheckChangeWildAnim();
        CheckShootWildAnim();
        CheckCanPlayMovie();
    }

    /// <summary>
    /// 接收事件消息入口
    /// </summary>
    /// <param name="EventId"></param>
    /// <param name="Parameter1"></param>
    /// <param name="Parameter2"></param>
    public void HandleEventMsg(EM_GAMEEVENT EventId, object Parameter1, object Parameter2)
    {
        // Parameter1 and Parameter2 are ignored; only the event id selects the action.
        switch (EventId)
        {
            // Clears spin-scoped effects before the reels move. Locked wilds are not cleared here,
            // so they persist across spins until CheckLockWild removes them.
            case EM_GAMEEVENT.StartSpin:
                CleanWildObj();
                CleanBlockAnim();
                CleanAllStandAnimObj();
                CleanAllFreeSpinAniObj();
                CheckNeedChangeBG();
                break;
            // Adds locked wilds for the cells reported after the reels stop.
            case EM_GAMEEVENT.SpinEnd:
                CheckLockWild();
                break;
            // Restores the normal background once free spins have run out.
            case EM_GAMEEVENT.EndFreeSpin:
                ResetSlotRes();
                break;
        }
    }

    #region 初始化脚本逻辑
    /// <summary>
    /// 初始化
    /// </summary>
    private void InitScenceSpinEff()
    {
        // Resources are looked up by the current mission name.
        string missionName =  m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.name;
        // The sound is loaded only for missions with the WildChange style; otherwise
        // m_ChangeIconAudio stays null and is passed as null to the sound calls.
        if (m_ControlMgr.m_DBMgr.m_slotsDB.F_IsExitsSlotsType(EM_SlotsGameStyle.WildChange))
        {
            m_ChangeIconAudio = m_ControlMgr.m_ResHelper.F_GetAudioClipInResPack(missionName, "Cracker");
        }
    }
    #endregion

    /// <summary>
    /// 图片变化动画开始
    /// </summary>
    public void F_StartChangeWildAnim(GameObject backObj, string backFun)
    {
        // Static change icons are always spawned first. The config then decides the follow-up: a
        // non-empty active string starts the row sweep plus the full-grid changing animation.
        // Otherwise, a non-empty shoot or shootThree string arms the flying-wild flow. If neither
        // is set, nothing else follows from here.
        safeUseDB();
        m_CallBackObj = backObj;
        m_CallBackFun = backFun;
        CreateChangeWildAnim();

        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_ChangeWildConfig.active != string.Empty)
        {
            m_IsStartChangeWild = true;
            CreateChangingAnim();
        }
        else if (m_ControlMgr.m_DBMgr.m_slotsDB.V_ChangeWildConfig.shoot != string.Empty
            || m_ControlMgr.m_DBMgr.m_slotsDB.V_ChangeWildConfig.shootThree != string.Empty)
        {
            m_IsStartShootWild = true;
            m_ShootNumGo = 0;
            // Each entry of V_ChangeWildIndex becomes one flying wild, so this count decides when
            // CleanShootWildObjAndCreatWild treats the flow as finished.
            m_ShootNum = m_ControlMgr.m_DBMgr.m_slotsDB.V_ChangeWildIndex.Count;
        }

    }

    /// <summary>
    /// 检测实际播放状态
    /// </summary>
    private void CheckChangeWildAnim()
    {
        // Every m_TimeDaly (0.4 s), one group of cells is revealed, from 4 down to 0. After the
        // fifth step, about 2 s in, m_NowRow resets to 4 and the callback is sent.
        if (m_IsStartChangeWild)
        {
            m_TimeCount += Time.deltaTime;
            if (m_TimeCount >= m_TimeDaly)
            {
                m_TimeCount = 0;
                CreateWildAnimInRow(m_NowRow);
                m_NowRow--;

                if (m_NowRow < 0)
                {
                    m_IsStartChangeWild = false;
                    m_NowRow = 4;
                    if (m_CallBackObj != null)
                    {
                        m_CallBackObj.SendMessage(m_CallBackFun);
                    }
                }
            }
        }
    }

    /// <summary>
    /// 检测是否启动飞行特效
    /// </summary>
    private void CheckShootWildAnim()
    {
        if (m_IsStartShootWild)
        {
            m_ShootTimeCount += Time.deltaTime;
            // The wait must strictly exceed m_ShootTimeDaly (2 s). The flag is cleared before
            // creating, so the flying wilds are created exactly once per arming.
            if(m_ShootTimeCount > m_ShootTimeDaly)
            {
                m_ShootTimeCount = 0;
                m_IsStartShootWild = false;
                CreateShootgingAnim();
            }
        }
    }
    /// <summary>
    /// 创建变化图标
    /// </summary>
    private void CreateChangeWildAnim()
    {
        // Reset so that, in the Wild scan, the start cell is 0 when no Wild is found and otherwise
        // the last Wild cell, since later matches overwrite it.
        m_StartShootIcon = 0;
        bool ifActivre = false;
        // Loops over the 15 cells of a 5x3 grid. In shootThree mode the listed rows are created
        // once and the loop ends; m_StartShootIcon ends on the last cell of the last listed row.
        for (int i = 0; i < 15; i++)
        {
            // Example: V_ChangeWildRow [1, 3] creates cells 3, 4, 5 and 9, 10, 11, leaving
            // m_StartShootIcon at 11.
            if (m_ControlMgr.m_DBMgr.m_slotsDB.V_ChangeWildConfig.shootThree != string.Empty)
            {
                for (int j = 0 ; j< m_ControlMgr.m_DBMgr.m_slotsDB.V_ChangeWildRow.Count;j++)
                {
                    m_StartShootIcon = m_ControlMgr.m_DBMgr.m_slotsDB.V_ChangeWildRow[j];
                    m_StartShootIcon *= 3;
                    CreatWildObj(m_StartShootIcon, ChangeIconAnim_pre);
                    m_StartShootIcon += 1;
                    CreatWildObj(m_StartShootIcon, ChangeIconAnim_pre);
                    m_StartShootIcon += 1;
                    CreatWildObj(m_StartShootIcon, ChangeIconAnim_pre);
                }
                ifActivre = true;
                break;
            }
            else if (m_ControlMgr.m_DBMgr.m_slotsDB.F_GetIconByIndex(i) == EM_WildIconType.Wild.ToString())
            {
                m_StartShootIcon = i;
                CreatWildObj(m_StartShootIcon, ChangeIconAnim_pre);
                ifActivre = true;
            }
        }
        // The change sound starts only if at least one icon was created, and PlayChangeIconEff
        // does not restart it while it is still playing.
        if (ifActivre) 
        {
            PlayChangeIconEff();
        }
    }
    /// <summary>
    /// 按行创建变化图标
    /// </summary>
    private void CreateWildAnimInRow(int row)
    {
        // A group covers cells row*3 to row*3+2. For row 2 that is 6, 7 and 8, and only those
        // listed in V_ChangeWildIndex get a reward wild.
        int begin = row * 3;
        int end = begin + 3;
        int cell = 0;
        List<int> wildCells = m_ControlMgr.m_DBMgr.m_slotsDB.V_ChangeWildIndex;
        for (int i = 0 ; i< wildCells.Count;i++)
        {
            cell = wildCells[i];
            if (cell >= begin && cell < end)
            {
                CreatWildObj(cell, RewardAnim_pre);
            }
        }
        
    }
    /// <summary>
    /// 创建wild动画
    /// </summary>
    private void CreatWildObj(int index, GameObject preObj,bool ifBoom = false)
    {
        // Positions are local to this object, taken from the reward config lookup by cell index.
        Vector3 newPos = m_ControlMgr.m_DBMgr.m_RewardConfig.F_GetPosByIconIndex(index);
        GameObject newObj = (GameObject)GameObject.Instantiate(preObj);
        newObj.name = "wildAnim_" + index;
        newObj.transform.parent = transform;
        newObj.transform.localPosition = newPos;
        newObj.transform.localScale = new Vector3(1, 1, 1);
        // Every wild made here goes into m_ChangeWildList, whatever the prefab, so StartSpin can
        // destroy them all together.
        m_ChangeWildList.Add(newObj);

        // The boom variant is set up only when the caller passes ifBoom true and the config's
        // shootBoom string is non-empty.
        if (ifBoom && m_ControlMgr.m_DBMgr.m_slotsDB.V_ChangeWildConfig.shootBoom != string.Empty)
        {
            newObj.GetComponent<RewardAnim_pre>().F_InitBoom();
        }
    }

    /// <summary>
    /// 创建飞行特效的动画
    /// </summary>
    private void CreatShootWildObj(int index, GameObject preObj)
    {
        // Each flying wild starts at m_StartShootIcon and receives its target cell plus the target
        // x and y. In shootThree mode the start cell steps down once per shot and stops at 0: with
        // row [1], shots start from 5, 4, 3, then 2, 1, 0, and stay at 0. In the other mode every
        // shot starts from the same cell.
        Vector3 fromPos = Vector3.zero  ;

        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_ChangeWildConfig.shootThree != string.Empty)
        {
            fromPos = m_ControlMgr.m_DBMgr.m_RewardConfig.F_GetPosByIconIndex(m_StartShootIcon);
            m_StartShootIcon--;
            if (m_StartShootIcon < 0)
                m_StartShootIcon = 0;
        }
        else
        {
            fromPos = m_ControlMgr.m_DBMgr.m_RewardConfig.F_GetPosByIconIndex(m_StartShootIcon);
        }
        Vector3 toPos = m_ControlMgr.m_DBMgr.m_RewardConfig.F_GetPosByIconIndex(index);

        GameObject newObj = (GameObject)GameObject.Instantiate(preObj);
        newObj.name = "wildAnimShoot_" + index;
        newObj.transform.parent = transform;
        newObj.transform.localPosition = fromPos;
        newObj.transform.localScale = new Vector3(1, 1, 1);

        ShootWild_pre newScp = newObj.GetComponent<ShootWild_pre>();
        // Only instances carrying ShootWild_pre are initialised and added to m_ShootWildList.
        if (newScp)
        {
            newScp.F_Init(index,toPos.x,toPos.y);
            m_ShootWildList.Add(newScp);
        }

    }
    private void CreateChangingAnim()
    {
        // Placed at the local origin; it is not kept in any list or field here.
        GameObject newObj = (GameObject)GameObject.Instantiate(ChangeingAnim_pre);
        newObj.name = "ChangingAnim";
        newObj.transform.parent = transform;
        newObj.transform.localPosition = new Vector3(0, 0, 0);
        newObj.transform.localScale = new Vector3(1, 1, 1);

    }

    private void CreateShootgingAnim()
    {
        // Creates one flying wild per V_ChangeWildIndex entry, in list order. This is also the
        // order in which the shootThree start cell steps down.
        int cell = 0;
        List<int> wildCells = m_ControlMgr.m_DBMgr.m_slotsDB.V_ChangeWildIndex;
        for (int i = 0; i < wildCells.Count; i++)
        {
            cell = wildCells[i];
            CreatShootWildObj(cell, ShootingAnim_pre);
        }
    }


    /// <summary>
    /// 清除飘飞的wild 创建固定wild
    /// </summary>
    /// <param name="index"></param>
    private void CleanShootWildObjAndCreatWild(int index)
    {
        // Counts one landing per call and places a permanent wild at the given cell with the boom
        // option. On the last landing, when m_ShootNumGo reaches m_ShootNum, it resets the counter
        // and destroys all tracked flying objects. In shootThree mode the callback then waits for
        // the 3 s end delay; otherwise it is sent at once and the sound is stopped.
        m_ShootNumGo++;
        CreatWildObj(index, RewardAnim_pre,true);
        if (m_ShootNumGo >= m_ShootNum)
        {
            m_ShootNumGo = 0;
            if (m_ShootWildList.Count > 0)
            {
                for (int i = 0; i < m_ShootWildList.Count; i++)
                {
                    Destroy(m_ShootWildList[i].gameObject);
                }
                m_ShootWildList.Clear();
            }

            if (m_ControlMgr.m_DBMgr.m_slotsDB.V_ChangeWildConfig.shootThree != string.Empty)
            {
                m_IfEndDelay = true;
            }
            else
            {
                if (m_CallBackObj != null)
                {
                    m_CallBackObj.SendMessage(m_CallBackFun);
                }
                StopChangeIconEff();
            }
        }

    }

    /// <summary>
    /// Destroys every sweep, change and landed wild. Locked wilds live in m_LockWildObj and are
    /// untouched.
    /// </summary>
    private void CleanWildObj()
    {
        if (m_ChangeWildList.Count > 0)
        {
            for (int i = 0; i < m_ChangeWildList.Count; i++)
            {
                Destroy(m_ChangeWildList[i]);
            }
            m_ChangeWildList.Clear();
        }
    }

    /// <summary>
    /// Does not start a second copy while the clip is already playing, so m_ChangeIconSource keeps
    /// pointing at the running source.
    /// </summary>
    private void PlayChangeIconEff()
    {
        if (!m_ControlMgr.m_SoundMgr.F_IsPlayingSoundEff(m_ChangeIconAudio))
        {
            m_ChangeIconSource = m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(m_ChangeIconAudio, false);
        }
    }

    /// <summary>
    /// 停止播放变化wild
    /// </summary>
    private void StopChangeIconEff()
    {
        // Stops only the source this class started, and only while the clip is still reported as
        // playing.
        if (m_ControlMgr.m_SoundMgr.F_IsPlayingSoundEff(m_ChangeIconAudio) && m_ChangeIconSource != null)
        {
            m_ChangeIconSource.Stop();
        }
    }

    /// <summary>
    /// 开启拼块动画
    /// </summary>
    public void F_StartBlockIconAnim(EM_IconBlockType NowType)
    {
        // Stores the block type, then spawns the frame immediately; no callback is involved.
        m_BlockType = NowType;
        ShowCombBox();
    }

    private void ShowCombBox()
    {
        // The frame is anchored at the block's start cell, shifted 92 units left and 92 up, with z
        // fixed at -21.
        Vector3 combPos = m_ControlMgr.m_DBMgr.m_RewardConfig.F_GetPosByIconIndex(m_ControlMgr.m_DBMgr.m_slotsDB.V_BlockStartIconIndex);
        combPos.x -= 92;
        combPos.y += 92;
        Vector3 pos = new Vector3(combPos.x, combPos.y, -21);
        m_BlockAnim = (GameObject)GameObject.Instantiate(CombBoxAnim_pre);
        m_BlockAnim.name = "block";
        m_BlockAnim.transform.parent = transform;
        m_BlockAnim.transform.localPosition = pos;
        m_BlockAnim.transform.localScale = new Vector3(1, 1, 1);

        CombBlockAnim_pre scp = m_BlockAnim.GetComponent<CombBlockAnim_pre>();
        if (scp != null)
        {
            scp.Init(m_BlockType);
        }
    }

    private void CleanBlockAnim()
    {
        if (m_BlockAnim != null)
        {
            Destroy(m_BlockAnim);
            m_BlockAnim = null;
        }
    }

    public void F_StartBigIconAnim(EM_BigAdminType NowType, GameObject backObj, string backFun)
    {
        m_BigIconAnimCallBackObj = backObj;
        m_BigIconAnimCallBackFun = backFun;
        m_BigIconAnimType = NowType;
        ShowBigIconAnim();
    }

    private void ShowBigIconAnim()
    {
        // Anchored the same way as the block frame, using the big icon's start cell instead.
        Vector3 BigIconPos = m_ControlMgr.m_DBMgr.m_RewardConfig.F_GetPosByIconIndex(m_ControlMgr.m_DBMgr.m_slotsDB.V_BigIconAdminIndex);
        BigIconPos.x -= 92;
        BigIconPos.y += 92;
        Vector3 pos = new Vector3(BigIconPos.x, BigIconPos.y, -21);
        m_BigIconAnim = (GameObject)GameObject.Instantiate(BigIconAnim_pre);
        m_BigIconAnim.name = "BigIconAnim";
        m_BigIconAnim.transform.parent = transform;
        m_BigIconAnim.transform.localPosition = pos;
        m_BigIconAnim.transform.localScale = new Vector3(1, 1, 1);

        BigIconAnim_pre scp = m_BigIconAnim.GetComponent<BigIconAnim_pre>();
        if (scp != null)
        {
            // The animation receives this object and the name playBigIconAnimEnd as its callback.
            scp.Init(m_BigIconAnimType,gameObject,"playBigIconAnimEnd");
        }
    }

    /// <summary>
    /// Forwards the end to the stored caller, then destroys the big icon animation.
    /// </summary>
    void playBigIconAnimEnd()
    {
        if (m_BigIconAnimCallBackObj != null)
        {
            m_BigIconAnimCallBackObj.SendMessage(m_BigIconAnimCallBackFun);
        }
        CleanBigIconAnim();
    }
    private void CleanBigIconAnim()
    {
        if (m_BigIconAnim != null)
        {
            Destroy(m_BigIconAnim);
            m_BigIconAnim = null;
        }
    }

    public void F_StartMoviePlay(GameObject backObj, string backFun)
    {
        m_MovieCallBackObj = backObj;
        m_MovieCallBackFun = backFun;
        m_IsWaitPlay = true;
    }

    private void CheckCanPlayMovie()
    {
        if (m_IsWaitPlay)
        {
            m_WaitCount += Time.deltaTime;
            if (m_WaitCount >= m_WaitMax)
            {
                m_WaitCount = 0;
                m_IsWaitPlay = false;
                CheckPlayMovieInfo();
            }
        }
    }

    private void CheckPlayMovieInfo()
    {
        // The movie is shown only when the current mission lists CombBlock in requireMovie;
        // otherwise neither the alert nor the stored callback is triggered from here.
        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.requireMovie.Contains(EM_PlayMovieTrigger.CombBlock))
        {
            string movieName = m_ControlMgr.m_DBMgr.m_slotsDB.V_CombBlockInfo.Same3x3;
            // The movie name comes from the Same3x3 entry of the block info, and playMovieEnd is
            // the method named for the alert's return.
            m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.PlayGameMovie, movieName, gameObject, "playMovieEnd",true);
        }
    }

    void playMovieEnd()
    {
        if (m_MovieCallBackObj != null)
        {
            m_MovieCallBackObj.SendMessage(m_MovieCallBackFun);
        }
    }


    /// <summary>
    /// 锁定wild
    /// </summary>
    private void CheckLockWild()
    {
        // Applies only to missions with freeLockWild. A non-empty V_LockWildIndex adds wilds for
        // cells that have none yet, while an empty list clears all locked wilds.
        if (m_ControlMgr.m_DBMgr.m_slotsDB.F_IsExitsSlotsType(EM_SlotsGameStyle.freeLockWild))
        {
            int sum = m_ControlMgr.m_DBMgr.m_slotsDB.V_LockWildIndex.Count;
            if (sum > 0)
            {
                for (int i = 0; i < sum; i++)
                {
                    CreatLockWildObj(m_ControlMgr.m_DBMgr.m_slotsDB.V_LockWildIndex[i], RewardAnim_pre);
                }
            }
            else
            {
                CleanAllLockWild();
            }
        }
    }

    private void CreatLockWildObj(int index, GameObject preObj)
    {
        // Duplicate indexes are ignored, so the same cell reported on several spins keeps a single
        // instance.
        if (!m_LockWildObj.ContainsKey(index))
        {
            Vector3 newPos = m_ControlMgr.m_DBMgr.m_RewardConfig.F_GetPosByIconIndex(index);
            GameObject newObj = (GameObject)GameObject.Instantiate(preObj);
            newObj.name = "wildAnim_" + index;
            newObj.transform.parent = transform;
            newObj.transform.localPosition = newPos;
            newObj.transform.localScale = new Vector3(1, 1, 1);
            m_LockWildObj.Add(index, newObj);
        }
    }

    /// <summary>
    /// 清除所有
    /// </summary>
    private void CleanAllLockWild()
    {
        if (m_LockWildObj.Count > 0)
        {
            foreach (KeyValuePair<int, GameObject> pair in m_LockWildObj)
            {
                Destroy(pair.Value);
            }
            m_LockWildObj.Clear();
            // Atlas resources tagged lockWild are released only when there were locked wilds to
            // remove.
            m_ControlMgr.m_AtlasMgr.F_DelResByTagetStr("lockWild");
        }
    }
    /// <summary>
    /// 检测是否需要更改背景 需要放在settoplayer之前
    /// </summary>
    private void CheckNeedChangeBG()
    {
        // Runs on every StartSpin, so while V_FreeSpinNum stays above 0 the free-spin texture is
        // set again on each spin.
        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinResName != string.Empty)
        {
            if (m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinNum > 0)
            {
                string missionName = m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.name;
                Texture2D tur = m_ControlMgr.m_ResHelper.F_GetTextureInResPack(missionName, m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinResName);
                m_ControlMgr.m_AtlasMgr.F_ChangeImageTexture(BackGroundImg, tur);
                RefrushOtherImg();
            }
        }
    }

    /// <summary>
    /// 检测是否需要恢复背景
    /// </summary>
    private void ResetSlotRes()
    {
        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinResName != string.Empty)
        {
            // Restores the texture named slots from the mission pack once no free spins remain; a
            // positive count keeps the free-spin background.
            if (m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinNum <= 0)
            {
                string missionName = m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.name;
                Texture2D tur = m_ControlMgr.m_ResHelper.F_GetTextureInResPack(missionName, "slots");
                m_ControlMgr.m_AtlasMgr.F_ChangeImageTexture(BackGroundImg, tur);
                RefrushOtherImg();
            }
        }
    }

    private void RefrushOtherImg()
    {
        // Refreshes the icons and the three overlay sprites after each texture swap;
        // MarkAsChangedLite flags each sprite for NGUI to rebuild.
        Slot5_3Obj.F_RefrushAllIcon();
        FontGroundImg.MarkAsChangedLite();
        UpFontImg.MarkAsChangedLite();
        DownFontImg.MarkAsChangedLite();
    }

    /// <summary>
    /// 开启standwild动画
    /// </summary>
    public void F_PlayStandWildAnim(GameObject backObj, string backFun)
    {
        // Shares m_CallBackObj with the change-wild flow and sets m_IsStartChangeWild, so the row
        // sweep also runs. Over the next 2 s, reward wilds appear group by group for the cells in
        // V_ChangeWildIndex, and the callback is sent at the end.
        m_CallBackObj = backObj;
        m_CallBackFun = backFun; 
        m_IsStartChangeWild = true;
        CreateStandWildAnim();
    }

    private void CreateStandWildAnim()
    {
        // V_StandWildPos is a comma-separated list of cell indexes; every entry must parse as an
        // int, or int.Parse throws.
        string[] posArray = m_ControlMgr.m_DBMgr.m_slotsDB.V_StandWildPos.Split(',');
        for (int i = 0; i < posArray.Length; i++)
        {
            CreateStandWildObj(int.Parse(posArray[i]));
        }
        
    }

    private void CreateStandWildObj(int pos)
    {
        Vector3 newPos = m_ControlMgr.m_DBMgr.m_RewardConfig.F_GetPosByIconIndex(pos);
        int iconId = m_ControlMgr.m_DBMgr.m_slotsDB.F_GetIconIntByIndex(pos);
        int rowIndex = 0;
        int indexRow = 0;
        // Example: pos 7 gives group 2 and offset 1. It adds cells 6, 7 and 8 to
        // V_StandWildIconIndex and places the animation at cell 7's x, with y fixed at 57.
        rowIndex = pos / 3;
        indexRow = pos % 3;
        for (int i = 0; i < 3; i++)
        {
            m_ControlMgr.m_DBMgr.m_slotsDB.V_StandWildIconIndex.Add(rowIndex * 3 + i);
        }

        GameObject newObj = (GameObject)GameObject.Instantiate(StandWildAnim_pre);
        newObj.name = "StandWild_" + pos;
        newObj.transform.parent = transform;
        newObj.transform.localPosition = new Vector3(newPos.x,57, -1);
        newObj.transform.localScale = new Vector3(1, 1, 1);

        StandWildAnim_pre newScp = newObj.GetComponent<StandWildAnim_pre>();
        if (newScp != null)
        {
            // Passes the offset within the group and the icon id read at that cell.
            newScp.F_Init(indexRow,iconId);
        }
        else
        {
            Debug.LogError("没有找到standWild动画");
        }
        StandWildList.Add(newObj);
    }

    private void CleanAllStandAnimObj()
    {
        for (int i = 0; i < StandWildList.Count; i++)
        {
            Destroy(StandWildList[i]);
        }
        StandWildList.Clear();
    }

    /// <summary>
    /// 播放JackPot
    /// </summary>
    public void F_PlayJackPot(GameObject backObj, string backFun)
    {
        m_JackPotCallBackObj = backObj;
        m_JackPotCallBackFun = backFun;
        CreateJackPotMain();
    }

    private void CreateJackPotMain()
    {
        // The prefab is spawned only when the bar name is exactly JackPotBar. Otherwise nothing is
        // created, and EndJackPot finds no script to finish.
        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_JackPotBarName == "JackPotBar")
        {
            GameObject newObj = (GameObject)GameObject.Instantiate(JackPotMainPre);
            newObj.name = "JackPot";
            newObj.transform.parent = transform;
            newObj.transform.localPosition = new Vector3(0, 0, -1);
            newObj.transform.localScale = new Vector3(1, 1, 1);

            JackPotScp = newObj.GetComponent<JackPotMain_pre>();
            if (JackPotScp != null)
            {
                JackPotScp.Init(gameObject);
            }
            else
            {
                Debug.LogError("没有找到JackPot动画");
            }
        }
    }

    /// <summary>
    /// Sends the stored callback before destroying the JackPot object.
    /// </summary>
    void EndJackPot()
    {
        if (JackPotScp != null)
        {
            if (m_JackPotCallBackObj != null)
            {
                m_JackPotCallBackObj.SendMessage(m_JackPotCallBackFun);
            }
            Destroy(JackPotScp.gameObject);
        }
    }



    /// <summary>
    /// 播放揭示
    /// </summary>
    public void F_PlayReveal(GameObject backObj, string backFun)
    {
        m_RevealCallBackObj = backObj;
        m_RevealCallBackFun = backFun;
        CreateRevealMain();
    }

    private void CreateRevealMain()
    {
        GameObject newObj = (GameObject)GameObject.Instantiate(RevealMainPre);
        newObj.name = "Reveal";
        newObj.transform.parent = transform;
        newObj.transform.localPosition = new Vector3(0, 0, -1);
        newObj.transform.localScale = new Vector3(1, 1, 1);

        RevealScp = newObj.GetComponent<RevealMain_pre>();
        if (RevealScp != null)
        {
            RevealScp.Init(gameObject);
        }
        else
        {
            Debug.LogError("没有找到JackPot动画");
        }
    }

    /// <summary>
    /// Sends the callback first, then destroys the reveal object.
    /// </summary>
    void EndReveal()
    {
        if (m_RevealCallBackObj != null)
        {
            m_RevealCallBackObj.SendMessage(m_RevealCallBackFun);
        }
        Destroy(RevealScp.gameObject);
    }


    /// <summary>
    /// 中间大图标
    /// </summary>
    public void F_PlayMiddleBigIcon(GameObject backObj, string backFun)
    {
        m_MiddleBigIconCallBackObj = backObj;
        m_MiddleBigIconCallBackFun = backFun;
        CreateMiddleBigIconMain();
    }

    private void CreateMiddleBigIconMain()
    {
        GameObject newObj = (GameObject)GameObject.Instantiate(MiddleBigIconMainPre);
        newObj.name = "MiddleBigIcon";
        newObj.transform.parent = transform;
        newObj.transform.localPosition = new Vector3(0, 0, -1);
        newObj.transform.localScale = new Vector3(1, 1, 1);

        MiddleBigIconScp = newObj.GetComponent<MiddleBigIconMain_pre>();
        if (MiddleBigIconScp != null)
        {
            MiddleBigIconScp.Init(gameObject);
        }
        else
        {
            Debug.LogError("没有找到JackPot动画");
        }
    }

    /// <summary>
    /// Sends the first callback. When V_IfMiddleBigIconEvent is false, the object is only hidden
    /// here; F_PlayMiddleBigIconEff destroys it later.
    /// </summary>
    void EndMiddleBigIcon()
    {
        if (m_MiddleBigIconCallBackObj != null)
        {
            m_MiddleBigIconCallBackObj.SendMessage(m_MiddleBigIconCallBackFun);
        }
        if (!m_ControlMgr.m_DBMgr.m_slotsDB.V_IfMiddleBigIconEvent)
        {
            MiddleBigIconScp.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Requires F_PlayMiddleBigIcon to have run. Without the event flag, the callback is sent and
    /// the object destroyed at once. With the flag, the effect starts and the callback waits for
    /// EndMiddleBigIconEff.
    /// </summary>
    public void F_PlayMiddleBigIconEff(GameObject backObj, string backFun)
    {
        if (!m_ControlMgr.m_DBMgr.m_slotsDB.V_IfMiddleBigIconEvent)
        {
            if (backObj != null)
            {
                backObj.SendMessage(backFun);
            }
            Destroy(MiddleBigIconScp.gameObject);
        }
        else
        {
            MiddleBigIconScp.StartEff();
            m_MiddleBigIconEventCallBackObj = backObj;
            m_MiddleBigIconEventCallBackFun = backFun;
        }
    }

    /// <summary>
    /// Finishes the event path: sends the stored callback, then destroys the middle icon object.
    /// </summary>
    void EndMiddleBigIconEff()
    {
        if (m_MiddleBigIconEventCallBackObj != null)
        {
            m_MiddleBigIconEventCallBackObj.SendMessage(m_MiddleBigIconEventCallBackFun);
        }
        Destroy(MiddleBigIconScp.gameObject);
    }

    #region 免费游戏动画
    /// <summary>
    /// 播放动画
    /// </summary>
    public void F_PlayFreeSpinAniAnim()
    {
        CreateFreeSpinAniAnim();
    }

    /// <summary>
    /// 停止播放动画
    /// </summary>
    public void F_DesFreeSpinAniAnim()
    {
        CleanAllFreeSpinAniObj();
    }


    private void CreateFreeSpinAniAnim()
    {
        // V_FreeSpinAniPos is a comma-separated list; each entry is parsed as an int and creates
        // one instance.
        safeUseDB();
        string[] posArray = m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinAniPos.Split(',');
        for (int i = 0; i < posArray.Length; i++)
        {
            CreateFreeSpinAniObj(int.Parse(posArray[i]));
        }

    }

    private void CreateFreeSpinAniObj(int pos)
    {
        GameObject newObj = (GameObject)GameObject.Instantiate(FreeSpinAniAnim_pre);
        newObj.name = "FreeSpinAni" + pos;
        newObj.transform.parent = transform;
        // Every instance sits at the local origin with z -2; only the index passed to F_Init
        // differs.
        newObj.transform.localPosition = new Vector3(0, 0, -2);
        newObj.transform.localScale = new Vector3(1, 1, 1);

        FreeSpinAniAnim_pre newScp = newObj.GetComponent<FreeSpinAniAnim_pre>();
        if (newScp != null)
        {
            newScp.F_Init(pos);
        }
        else
        {
            Debug.LogError("没有找到FreeSpinAni动画");
        }
        freeSpinAniList.Add(newObj);
    }

    private void CleanAllFreeSpinAniObj()
    {
        // Destroys every intro instance and empties the list; does nothing when the list is
        // already empty.
        if (freeSpinAniList.Count > 0)
        {
            for (int i = 0; i < freeSpinAniList.Count; i++)
            {
                Destroy(freeSpinAniList[i]);
            }
            freeSpinAniList.Clear();
        }
    }
    #endregion
}
