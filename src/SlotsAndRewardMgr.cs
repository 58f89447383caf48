/*
 * Builds the bars above the reels and slides the panel when a race opens or closes. Start picks
 * the bar prefab by the name strings in the slots data, instantiates it under DiamondPlane with a
 * fixed local position, and calls the matching init on its DiamondBar_pre or JackPotBar_pre. It
 * then listens for RaceOpenValue, which moves the panel through MovePanelTween unless the race
 * delay flag is set.
 */
using System;
using UnityEngine;

public class SlotsAndRewardMgr : ViewBase, EventHandler
{
    #region Var
    public TweenPosition MovePanelTween;
    public GameObject DiamondPlane;
    public GameObject DiamondPre;

    public GameObject TellersPre;

    public GameObject JackPotPre;
    #endregion

    #region Event

    void Start()
    {
        safeUseDB();

        // Unknown names create no diamond bar. "TellersBar" and "ArcticBar" share the tellers
        // prefab and InitTellers, while the jackpot bar is chosen on its own.
        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_DiamondBarName == "DiamondBar")
        {
            InitDiamondBar();
        }
        else if (m_ControlMgr.m_DBMgr.m_slotsDB.V_DiamondBarName == "TellersBar" || m_ControlMgr.m_DBMgr.m_slotsDB.V_DiamondBarName == "ArcticBar")
        {
            InitTellersBar();
        }

        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_JackPotBarName == "JackPotBar")
        {
            InitJackPotBar();
        }

        RegisterEventHandle(EM_GAMEEVENT.RaceOpenValue, this);
    }

    //延迟处理比赛推送数据
    bool m_ifDelayRace = false;
    float m_DelayRaceTimeGo = 0;
    float m_DelayRaceTime = 1;

    //延迟处理比赛积分框推送数据
    bool m_ifDelayRacePanel = false;
    float m_DelayRacePanelTimeGo = 0;
    float m_DelayRacePanelTime = 0.6f;

    void Update()
    {
        //延迟处理比赛推送数据
        if (m_ifDelayRace)
        {
            m_DelayRaceTimeGo += Time.deltaTime;
            if (m_DelayRaceTimeGo > m_DelayRaceTime)
            {
                m_ifDelayRace = false;
                m_DelayRaceTimeGo = 0;
            }
        }

        //延迟处理比赛积分框推送数据
        if (m_ifDelayRacePanel)
        {
            m_DelayRaceTimeGo += Time.deltaTime;
            if (m_DelayRacePanelTimeGo > m_DelayRacePanelTime)
            {
                m_ifDelayRacePanel = false;
                m_DelayRacePanelTimeGo = 0;
                ChangeSlotsPanel();
            }
        }
    }

    #region Init

    void InitDiamondBar()
    {
        GameObject obj = null;

        obj = (GameObject)GameObject.Instantiate(DiamondPre);
        obj.name = "DiamondBar";
        // Parenting comes before the local position and scale are set, so those values are
        // relative to DiamondPlane.
        obj.transform.parent = DiamondPlane.transform;
        obj.transform.localPosition = new Vector3(0f, -235f, -20f);
        obj.transform.localScale = new Vector3(1, 1, 1);

        DiamondBar_pre bar = obj.GetComponent<DiamondBar_pre>();
        if (bar != null)
        {
            bar.InitDiamond();
        }
    }

    void InitTellersBar()
    {
        GameObject obj = null;

        obj = (GameObject)GameObject.Instantiate(TellersPre);
        obj.name = "TellersBar";
        obj.transform.parent = DiamondPlane.transform;
        obj.transform.localPosition = new Vector3(508f, -100f, -20f);
        obj.transform.localScale = new Vector3(1, 1, 1);

        DiamondBar_pre bar = obj.GetComponent<DiamondBar_pre>();
        if (bar != null)
        {
            bar.InitTellers();
        }
    }

    void InitJackPotBar()
    {
        GameObject obj = null;

        obj = (GameObject)GameObject.Instantiate(JackPotPre);
        obj.name = "JackPotBar";
        obj.transform.parent = DiamondPlane.transform;
        obj.transform.localPosition = new Vector3(0, -569, 0);
        obj.transform.localScale = new Vector3(1, 1, 1);

        JackPotBar_pre bar = obj.GetComponent<JackPotBar_pre>();
        if (bar != null)
        {
            bar.InitJackPot();
        }
    }
    #endregion

    public void HandleEventMsg(EM_GAMEEVENT EventId, object Parameter1, object Parameter2)
    {
        if (EventId == EM_GAMEEVENT.RaceOpenValue)
        {
            // While the race delay is active the change is not applied here; only
            // m_ifDelayRacePanel is raised.
            if (!m_ifDelayRace)
            {
                ChangeSlotsPanel();
            }
            else
            {
                m_ifDelayRacePanel = true;
            }
        }
    }

    void ChangeSlotsPanel()
    {
        // The tween plays forward when V_IsOpenRace is true and in reverse otherwise, so one tween
        // covers both opening and closing.
        if (m_ControlMgr.m_DBMgr.m_RaceDB.V_IsOpenRace)
        {
            MovePanelTween.Play(true);
        }
        else
        {
            MovePanelTween.Play(false);
        }
    }
    #endregion
}
