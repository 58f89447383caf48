/*
 * Shows one jackpot award panel. Init sets the tier label and the formatted amount from the given
 * type and bonus, loads and plays a full-jackpot sound, and remembers the object that created it.
 * On collect, the sound stops, StartObj is hidden, a coin event carries the whole-number bonus,
 * and three seconds later the creator is sent EndJackPotBonus so it can move on to the next tier.
 */
using UnityEngine;
using System.Collections;

public class JackPotBonus_pre :  ViewBase  {

    public  UILabel m_BonusLab;
    public  GameObject StartObj;


    private     GameObject         m_father;
    public      UILabel            m_BonusValue;

    private     int              m_bonus;
    private  AudioClip m_Audio;
    private  AudioSource m_Source;
    void Start()
    {
    }

    void Update()
    {
        
    }
    public void Init(int type, float bonus, GameObject father)
    {
        safeUseDB();
        initSoundEff();
        // A type value outside the four listed tiers leaves the label text as it was.
        switch ((EM_JackPotType) type)
        {
            case EM_JackPotType.Mini:
                m_BonusLab.text = "Mini";
                break;
            case EM_JackPotType.Major:
                m_BonusLab.text = "Major";
                break;
            case EM_JackPotType.Grand:
                m_BonusLab.text = "Grand";
                break;
            case EM_JackPotType.Mega:
                m_BonusLab.text = "Mega";
                break;
        }
        m_father = father;
        m_BonusValue.text = bonus.ToString("n2");
        // The amount sent with the coin event is truncated, not rounded: a bonus of 12.99 is
        // displayed with two decimals but sends 12.
        m_bonus = (int)bonus;
        PlayDiamondStartEff();
    }


    private void OnClickCollect()
    {
        StopDiamondStartEff();
        StartObj.SetActive(false);
        StartCoroutine(FlyCoins());
    }
    IEnumerator FlyCoins()
    {
        m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.OnlyAddCoinAdmin, m_bonus, null);
        // EndJackPotBonus is held back for these three seconds, so the creator checks the next
        // tier only after this delay.
        yield return new WaitForSeconds(3.0f);
        m_father.SendMessage("EndJackPotBonus");
    }

    private void initSoundEff()
    {
        string MachineName = m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.name;
        // If the pack has no such clip, m_Audio stays null and PlayDiamondStartEff still passes it
        // to the sound manager.
        if (m_ControlMgr.m_ResHelper.F_GetAudioClipInResPack(MachineName, "JackPotFull") != null)
        {
            m_Audio = m_ControlMgr.m_ResHelper.F_GetAudioClipInResPack(MachineName, "JackPotFull");
        }
        else
        {
            m_Audio = null;
        }
    }


    private void PlayDiamondStartEff()
    {
        //播放声音
        if (m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect != 0)
        {
            m_Source = m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(m_Audio, false);
        }
    }
    //停止
    private void StopDiamondStartEff()
    {
        if (m_Source != null)
        {
            if (m_Source.isPlaying)
            {
                m_Source.Stop();
            }
        }
    }
}
