/*
 * Shows a collection bonus for the current slot mission. F_ShowAlert selects the collect sound,
 * writes the icon count and the collected amount, and picks the title text and one TitleEff
 * object. That choice comes from V_DiamondBonusName, or from V_DiamondBarName together with the
 * mission name. Start registers for Esc. Update waits 0.8 s and then plays the collect sound if
 * effects are on. Closing plays the close sound, stops the collect sound and returns Cancel.
 */
using System;
using UnityEngine;


public class DiamondBonus_Pre : ViewBase, AlertHandler, EventHandler
{
    public UILabel DiamondLab;
    public UILabel BonusLab;
    public UILabel BonusTex;
    public AudioClip CollectBonus;
    AudioClip m_CollectBonus;
    AudioSource m_EffSource;
    public GameObject[] TitleEff;

    bool m_IfSound = false;
    /// <summary>
    /// Countdown in seconds before the collect sound plays. It decreases by Time.deltaTime until it
    /// drops below 0.
    /// </summary>
    float m_SoundTime = 0.8f;

    public AudioClip CloseSound;

    public void F_ShowAlert(string Parameter)
    {
        safeUseDB();
        initSoundEff();
        DiamondLab.text = m_ControlMgr.m_DBMgr.m_slotsDB.V_IconFullNumOld.ToString();
        BonusLab.text = m_ControlMgr.m_DBMgr.m_slotsDB.V_IconColl.ToString();

        // A non-empty bonus name takes priority over the bar name. If neither a name nor a known
        // bar matches, BonusTex keeps its existing text and no title effect is enabled.
        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_DiamondBonusName != string.Empty)
        {
            BonusTex.text = m_ControlMgr.m_DBMgr.m_slotsDB.V_DiamondBonusName;
            if (m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.name == "AlohaBeach")
            {
                TitleEff[1].SetActive(true);
            }

        }
        else if (m_ControlMgr.m_DBMgr.m_slotsDB.V_DiamondBarName == "DiamondBar")
        {
            // TitleEff must hold at least 5 objects, because indices up to 4 are used.
            BonusTex.text = "Diamonds collected:";
            if (m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.name == "CupidsDay")
            {
                TitleEff[4].SetActive(true);
            }
            else
            {
                TitleEff[2].SetActive(true);
            }
        }
        else if (m_ControlMgr.m_DBMgr.m_slotsDB.V_DiamondBarName == "ArcticBar")
        {
            BonusTex.text = "Icicles collected:";
            TitleEff[3].SetActive(true);
        }
        else if (m_ControlMgr.m_DBMgr.m_slotsDB.V_DiamondBarName == "TellersBar")
        {
            BonusTex.text = "Lucky charms collected:";
            TitleEff[0].SetActive(true);
        }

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
            safeUseDB();
            OnClickClose();
        }
    }

    void OnClickClose()
    {
        if (m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect != 0)
        {
            m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(CloseSound, false);
        }
        if (m_EffSource != null)
        {
            m_EffSource.Stop();
        }
        m_ControlMgr.m_AlertMgr.F_SetAlertRetVal(EM_AlertRetVal.Cancel, string.Empty, string.Empty);
    }

    void Start()
    {
        RegisterEventHandle(EM_GAMEEVENT.EscCloseAlert, this);
    }

    void Update()
    {
        if (!m_IfSound)
        {
            m_SoundTime -= Time.deltaTime;
            if (m_SoundTime < 0)
            {
                m_IfSound = true;
                if (m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect != 0)
                {
                    m_EffSource = m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(m_CollectBonus, false);
                }
            }
        }
    }

    void initSoundEff()
    {
        string iResName = m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.name;
        // The returned clip is tested through UnityEngine.Object's implicit bool conversion, which
        // is false for null or destroyed objects. A found clip from the mission's resource pack
        // replaces the clip assigned in the inspector.
        if (m_ControlMgr.m_ResHelper.F_GetAudioClipInResPack(iResName, "CollectBonus"))
        {
            m_CollectBonus = m_ControlMgr.m_ResHelper.F_GetAudioClipInResPack(iResName, "CollectBonus");
        }
        else
        {
            m_CollectBonus = CollectBonus;
        }
    }
}
