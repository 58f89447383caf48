/*
 * Announces a free-spin award. Start shows either the "more spins" objects or the "start" objects,
 * both with the V_NewFreeSpin count, and plays the sound if effects are on. Esc and F_ClosedAlert
 * both go through OnClickStart, so every close plays the close sound, stops the sound, unregisters
 * the handler and returns OK.
 */
using System;
using UnityEngine;
using System.Security.Cryptography;


public class FreeSpinStart_pre : ViewBase, AlertHandler, EventHandler
{
    public GameObject StartFreeSpinObj;
    public GameObject MoreFreeSpinObj;

    public GameObject StartFreeStr;
    public GameObject MoreFreeStr;

    public UILabel FreeSpinNum;
    public UILabel FreeMoreNum;

    public AudioClip SoundEff;
    AudioSource m_EffSource;

    public AudioClip CloseSound;

    
    void Start()
    {
        safeUseDB();
        RegisterEventHandle(EM_GAMEEVENT.EscCloseAlert, this);
        int iFreeHave = m_ControlMgr.m_DBMgr.m_slotsDB.V_NewFreeSpin;
        int iFreeAll = m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinNum;
        //有新的 free spin 
        if (iFreeAll - iFreeHave > 0)
        {
            // Chosen when the total is above the new count. A total of 15 with 5 new shows the
            // "more" panel with 5. A total of 10 with 10 new gives 0, so the start panel shows 10.
            MoreFreeSpinObj.SetActive(true);
            MoreFreeStr.SetActive(true);
            FreeMoreNum.text = m_ControlMgr.m_DBMgr.m_slotsDB.V_NewFreeSpin.ToString();
            
        }
        else {
            StartFreeSpinObj.SetActive(true);
            StartFreeStr.SetActive(true);
            FreeSpinNum.text = m_ControlMgr.m_DBMgr.m_slotsDB.V_NewFreeSpin.ToString();
        }

        if (m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect != 0)
        {
            m_EffSource = m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(SoundEff, false);
        }
    }

    void Update()
    {

    }

    public void HandleEventMsg(EM_GAMEEVENT EventId, object Parameter1, object Parameter2)
    {
        if (EventId == EM_GAMEEVENT.EscCloseAlert)
        {
            // Esc leads to the same OK result as pressing start, not a cancel.
            OnClickStart();
        }
    }

    void OnClickStart()
    {
        if (m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect != 0)
        {
            m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(CloseSound, false);
        }
        if (m_EffSource != null)
        {
            m_EffSource.Stop();
        }
        UnregisterObjEvent(this);
        m_ControlMgr.m_AlertMgr.F_SetAlertRetVal(EM_AlertRetVal.OK, string.Empty, string.Empty);
    }

    public void F_ShowAlert(string Parameter)
    {

    }

    public void F_ClosedAlert()
    {
        safeUseDB();
        OnClickStart();
    }
}
