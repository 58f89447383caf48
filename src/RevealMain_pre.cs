/*
 * Runs the reveal step. Init loads and plays a reveal sound and creates one child animation at
 * each position in V_RevealList. Each child sends EndReveal when it finishes, and these calls are
 * counted against V_RevealListCount. Once that count is reached, every revealed position is
 * switched to the single icon index in V_RevealIconIndex, both on screen through a ChangeIconPic
 * event and in the slots data. The children are then destroyed and the father is sent EndReveal.
 */
using UnityEngine;
using System.Collections.Generic;

public class RevealMain_pre : ViewBase
{
    //预制图
    public  GameObject       IconAdnim;

    private     GameObject   m_Father;
    private int m_RevealScpListCount;
    private  AudioClip m_Audio;
    private  AudioSource m_Source;

    /// <summary>
    /// Entries are matched to V_RevealList by index later, so the orders line up only when every
    /// child had its component.
    /// </summary>
    private List<RevealSon_pre> m_RevealScpList = new List<RevealSon_pre>();

   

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
        List<int> m_RevealPosList = m_ControlMgr.m_DBMgr.m_slotsDB.V_RevealList;
        foreach (int value in m_RevealPosList)
        {
            Vector3 Pos = m_ControlMgr.m_DBMgr.m_RewardConfig.F_GetPosByIconIndex(value);
            CreateRevealSon(Pos);
        }
        m_Father = father;
        PlayDiamondStartEff();
    }

    private void CreateRevealSon(Vector3 pos)
    {
       
            GameObject TempGameObject = (GameObject)Object.Instantiate(IconAdnim);
            TempGameObject.name = "RevealSon";
            //add father
            TempGameObject.transform.parent = this.transform;
            TempGameObject.transform.localPosition = new Vector3(0, 0, -1);
            TempGameObject.transform.localScale = new Vector3(1, 1, 1);
            RevealSon_pre TempRevealSon = TempGameObject.GetComponent<RevealSon_pre>();
            if (TempRevealSon != null)
            {
                TempRevealSon.Init(pos, this.gameObject);
                m_RevealScpList.Add(TempRevealSon);
            }
            else
            {
                Debug.LogError("没有找到standWild动画");
            }

    }


    private void EndReveal()
    {
        // This counts calls, not distinct children. With three positions and a count of 3, the
        // third call triggers the swap.
        m_RevealScpListCount++;
        if (m_RevealScpListCount >= m_ControlMgr.m_DBMgr.m_slotsDB.V_RevealListCount)
        {
            // V_RevealIconIndex is stored as text; int.Parse throws a FormatException if it is not
            // a number.
            int Index = int.Parse(m_ControlMgr.m_DBMgr.m_slotsDB.V_RevealIconIndex);
            List<int> m_RevealPosList = m_ControlMgr.m_DBMgr.m_slotsDB.V_RevealList;
            // The loop runs to V_RevealListCount, not to either list's Count, so both lists need
            // at least that many entries.
            for (int i = 0; i < m_ControlMgr.m_DBMgr.m_slotsDB.V_RevealListCount; i ++ )
            {
                // The event updates the shown icon, and the next line stores the same index in the
                // slots data.
                m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.ChangeIconPic, m_RevealPosList[i], Index);
                m_ControlMgr.m_DBMgr.m_slotsDB.F_SetIconIntByIndex(m_RevealPosList[i], Index);
                Destroy(m_RevealScpList[i].gameObject);
            }
            // Cleared after the objects are destroyed, so the list holds no destroyed components.
            m_RevealScpList.Clear();
            m_Father.SendMessage("EndReveal");
        }
    }

    private void initSoundEff()
    {
        string MachineName = m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.name;
        if (m_ControlMgr.m_ResHelper.F_GetAudioClipInResPack(MachineName, "RevealSound") != null)
        {
            m_Audio = m_ControlMgr.m_ResHelper.F_GetAudioClipInResPack(MachineName, "RevealSound");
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
