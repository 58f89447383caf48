/*
 * Builds the jackpot overlay. Init loads a collect sound, then turns each jackpot position index
 * from the slots data into a local position and instantiates one child from IconAdnim at each of
 * them, but only when the bar name is "JackPotBar". The children call back by message:
 * PlayDiamondStartEff plays the collect sound, and EndJackPot forwards to the stored father.
 * m_Father is assigned only after all children are created.
 */
using UnityEngine;
using System.Collections.Generic;

public class JackPotMain_pre : ViewBase
{
    //预制图
    public  GameObject       IconAdnim;

    private     GameObject   m_Father;
    private  AudioClip m_Audio;
    private  AudioSource m_Source;
    private bool m_IsPlayingMusic;

    void Start()
    {

    }

    void Update()
    {

    }

    public void Init(GameObject father)
    {
        safeUseDB();
        initSoundEff();
        List<int> m_JackPotPosList = m_ControlMgr.m_DBMgr.m_slotsDB.F_GetJackPotPosData();
        foreach (int value in m_JackPotPosList)
        {
            Vector3 Pos = m_ControlMgr.m_DBMgr.m_RewardConfig.F_GetPosByIconIndex(value);
            CreateJackPotSon(Pos);
        }
        m_Father = father;
    }

    private void CreateJackPotSon(Vector3 pos)
    {
        // With any other bar name, no child is made for that position and nothing is logged.
        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_JackPotBarName == "JackPotBar")
        {
            GameObject TempGameObject = (GameObject)Object.Instantiate(IconAdnim);
            TempGameObject.name = "JackPotSon";
            //add father
            TempGameObject.transform.parent = this.transform;
            // Each child sits at this object's origin, one unit forward on z, and its own Init
            // moves the inner AdminObj to the icon position.
            TempGameObject.transform.localPosition = new Vector3(0, 0, -1);
            TempGameObject.transform.localScale = new Vector3(1, 1, 1);
            JackPotSon_pre TempJackPotSon = TempGameObject.GetComponent<JackPotSon_pre>();
            if (TempJackPotSon != null)
            {
                TempJackPotSon.Init(pos, this.gameObject);
            }
            else
            {
                Debug.LogError("没有找到standWild动画");
            }
        }

    }


    private void EndJackPot()
    {
        m_Father.SendMessage("EndJackPot");
    }

    private void initSoundEff()
    {
        string MachineName = m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.name;
        if (m_ControlMgr.m_ResHelper.F_GetAudioClipInResPack(MachineName, "JackPotCollect") != null)
        {
            m_Audio = m_ControlMgr.m_ResHelper.F_GetAudioClipInResPack(MachineName, "JackPotCollect");
        }
        else
        {
            m_Audio = null;
        }
    }

    public void PlayDiamondStartEff()
    {
        //播放声音
        if (m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect != 0 && !m_IsPlayingMusic)
        {
            m_IsPlayingMusic = true;
            m_Source = m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(m_Audio, false);
        }
    }
    //停止
    public void StopDiamondStartEff()
    {
        // Stop is called only when the source exists and is still playing.
        if (m_Source != null)
        {
            if (m_Source.isPlaying)
            {
                m_Source.Stop();
            }
        }
    }
}
