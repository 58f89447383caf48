/*
 * Shows three jackpot tiers (Mini, Major, Grand), each with a value label and two counters, and
 * animates the values after each spin. The animation borrows TweenPosition: each tween moves its
 * transform's x from the shown value to the new one, and Update copies that x into the label every
 * frame while moving. InitJackPot fills the labels first. After that, slotsResultOk refetches the
 * tier data and starts the tweens, JackPotEnd refreshes the counters, and slotsInfoChange shows or
 * hides the Grand minimum-bet notice.
 */
using System;
using System.Security.Cryptography;
using System.Xml.Serialization;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;

using UnityEngine;

[AddComponentMenu("Slots/Prefab/JackPotBar_pre")]

public class JackPotBar_pre : ViewBase ,EventHandler
{
	public UILabel MiniValue;
	public UILabel MiniGo;
	public UILabel MiniAll;
	public TweenPosition MiniMove;
	
	public UILabel MajorValue;
	public UILabel MajorGo;
	public UILabel MajorAll;
	public TweenPosition MajorMove;
	
	public UILabel GrandValue;
	public UILabel GrandGo;
	public UILabel GrandAll;
	public TweenPosition GrandMove;

    public UILabel GrandMinBetLab;
    public GameObject GrandMinBet;

    private MissionDB.MissionInfo m_myMission;

    private SlotsMachineDB.JackPotData m_JackPotDataMini;
    private SlotsMachineDB.JackPotData m_JackPotDataMajor;
    private SlotsMachineDB.JackPotData m_JackPotDataGrand;

    private bool m_IfStartMove = false;
	
    // Use this for initialization
    void Start()
    {
        RegisterEventHandle(EM_GAMEEVENT.slotsResultOk,this);
        RegisterEventHandle(EM_GAMEEVENT.JackPotEnd,this);
        RegisterEventHandle(EM_GAMEEVENT.slotsInfoChange,this);
    }

    /// <summary>
    /// While moving, the labels show the tween's current x with two decimals; for example, 1234.5
    /// shows as 1,234.50 in an English culture.
    /// </summary>
    void Update()
    {
        if (m_IfStartMove)
        {
            MiniValue.text = MiniMove.transform.localPosition.x.ToString("n2"); ;
            MajorValue.text = MajorMove.transform.localPosition.x.ToString("n2"); ;
            GrandValue.text = GrandMove.transform.localPosition.x.ToString("n2"); ;
        }
    }

    public void HandleEventMsg(EM_GAMEEVENT EventId,object Parameter1,object Parameter2)
    {
    	switch(EventId)
        {
    		case EM_GAMEEVENT.slotsResultOk:
    			StartMove();
    			break;
            case EM_GAMEEVENT.slotsInfoChange:
                ChangeBetStatus();
                break;
    		case EM_GAMEEVENT.JackPotEnd:
    			ChangeStatus();
    			break;
        }
    }

    /// <summary>
    /// Shows the Grand minimum-bet notice and sets the DB flag whenever the current play cost is
    /// below the jackpot minimum bet. Unlike InitJackPot, it leaves the minimum-bet label text
    /// alone.
    /// </summary>
    private void ChangeBetStatus()
    {
        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_PlayCost < m_ControlMgr.m_DBMgr.m_slotsDB.V_JackPotMinBet)
        {
            GrandMinBet.SetActive(true);
            m_ControlMgr.m_DBMgr.m_slotsDB.V_IfJackPotMinBetStart = true;
        }
        else
        {
            GrandMinBet.SetActive(false);
            m_ControlMgr.m_DBMgr.m_slotsDB.V_IfJackPotMinBetStart = false;
        }
    }

    /// <summary>
    /// Uses the tier data stored by StartMove or InitJackPot, so it must run after one of them.
    /// </summary>
    private void ChangeStatus()
    {
        MiniGo.text = m_JackPotDataMini.JackPotGo.ToString();
        MiniAll.text = m_JackPotDataMini.JackPotAll.ToString();
        MajorGo.text = m_JackPotDataMajor.JackPotGo.ToString();
        MajorAll.text = m_JackPotDataMajor.JackPotAll.ToString();
        GrandGo.text = m_JackPotDataGrand.JackPotGo.ToString();
        GrandAll.text = m_JackPotDataGrand.JackPotAll.ToString();
    }

    /// <summary>
    /// Stops the per-frame copy and writes the exact stored values with two decimals.
    /// </summary>
    private void OnEndMove()
    {
        m_IfStartMove = false;
        MiniValue.text = m_JackPotDataMini.JackPotValue.ToString("n2");
        MajorValue.text = m_JackPotDataMajor.JackPotValue.ToString("n2");
        GrandValue.text = m_JackPotDataGrand.JackPotValue.ToString("n2");
    }

    private void StartMove()
    {
        m_IfStartMove = true;

        m_JackPotDataMini = m_ControlMgr.m_DBMgr.m_slotsDB.F_GetJackPotDataByIndex((int)EM_JackPotType.Mini);
        m_JackPotDataMajor = m_ControlMgr.m_DBMgr.m_slotsDB.F_GetJackPotDataByIndex((int)EM_JackPotType.Major);
        m_JackPotDataGrand = m_ControlMgr.m_DBMgr.m_slotsDB.F_GetJackPotDataByIndex((int)EM_JackPotType.Grand);

        // The tweens are reset before from and to change, so each runs the new path from its
        // start.
        MiniMove.Reset();
        MajorMove.Reset();
        GrandMove.Reset();

        // The start value is read back from the label text, so each label must hold a parseable
        // number from InitJackPot or the previous move.
        MiniMove.from.x = float.Parse(MiniValue.text);
        MiniMove.to.x = m_JackPotDataMini.JackPotValue;
        MajorMove.from.x = float.Parse(MajorValue.text);
        MajorMove.to.x = m_JackPotDataMajor.JackPotValue;
        GrandMove.from.x = float.Parse(GrandValue.text);
        GrandMove.to.x = m_JackPotDataGrand.JackPotValue;

        MiniMove.enabled = true;
        MajorMove.enabled = true;
        GrandMove.enabled = true;
    }

    /// <summary>
    /// Sets the mission's jackpot in the slots DB, then fills the labels only for the "JackPotBar"
    /// variant with exactly three tiers. With a null mission, nothing happens.
    /// </summary>
    public void InitJackPot()
    {
    	
    	safeUseDB();
    	
    	m_myMission = m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission;

        if (m_myMission != null)
        {
            m_ControlMgr.m_DBMgr.m_slotsDB.F_SetJackPotMission(m_myMission.JackPot);

            if (m_ControlMgr.m_DBMgr.m_slotsDB.V_JackPotBarName == "JackPotBar")
            {
                if (m_ControlMgr.m_DBMgr.m_slotsDB.F_GetJackPotCount() == 3)
                {
                    m_JackPotDataMini = m_ControlMgr.m_DBMgr.m_slotsDB.F_GetJackPotDataByIndex((int)EM_JackPotType.Mini);
                    MiniValue.text = m_JackPotDataMini.JackPotValue.ToString("n2");
                    MiniGo.text = m_JackPotDataMini.JackPotGo.ToString();
                    MiniAll.text = m_JackPotDataMini.JackPotAll.ToString();

                    m_JackPotDataMajor = m_ControlMgr.m_DBMgr.m_slotsDB.F_GetJackPotDataByIndex((int)EM_JackPotType.Major);
                    MajorValue.text = m_JackPotDataMajor.JackPotValue.ToString("n2");
                    MajorGo.text = m_JackPotDataMajor.JackPotGo.ToString();
                    MajorAll.text = m_JackPotDataMajor.JackPotAll.ToString();

                    m_JackPotDataGrand = m_ControlMgr.m_DBMgr.m_slotsDB.F_GetJackPotDataByIndex((int)EM_JackPotType.Grand);
                    GrandValue.text = m_JackPotDataGrand.JackPotValue.ToString("n2");
                    GrandGo.text = m_JackPotDataGrand.JackPotGo.ToString();
                    GrandAll.text = m_JackPotDataGrand.JackPotAll.ToString();
                }

                // Only the initial state is set here; ChangeBetStatus hides the notice later when
                // the cost reaches the minimum.
                if (m_ControlMgr.m_DBMgr.m_slotsDB.V_PlayCost < m_ControlMgr.m_DBMgr.m_slotsDB.V_JackPotMinBet)
                {
                    GrandMinBet.SetActive(true);
                    m_ControlMgr.m_DBMgr.m_slotsDB.V_IfJackPotMinBetStart = true;
                    GrandMinBetLab.text = m_ControlMgr.m_DBMgr.m_slotsDB.V_JackPotMinBet.ToString("n2");
                }
            }
        }
    }
    
}
