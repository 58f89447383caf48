/*
 * Shows one background line effect at a time. On ShowLineBackGroundEff it destroys any current
 * effect and instantiates the EffList entry chosen by the slots data, and StartSpin removes it.
 */
using System;
using EasyFramework.Components;
using UnityEngine;

public class SlotsPanelMgr : ViewBase, EventHandler
{
    #region Var
    public GameObject[] EffList;
    public GameObject Father;

    GameObject m_BGEff;
    #endregion

    #region Event

    void Start()
    {
        safeUseDB();

        RegisterEventHandle(EM_GAMEEVENT.ShowLineBackGroundEff, this);
        RegisterEventHandle(EM_GAMEEVENT.StartSpin, this);
    }

    public void HandleEventMsg(EM_GAMEEVENT EventId, object Parameter1, object Parameter2)
    {
        if (EventId == EM_GAMEEVENT.ShowLineBackGroundEff)
        {
            //判断是否之前有其他的背景线特效，如果有那么就删掉
            if (m_BGEff)
            {
                Destroy(m_BGEff);
            }

            // V_WildAnim must hold an integer within EffList's range, e.g. "2" picks EffList[2];
            // other text makes int.Parse throw.
            int Index = int.Parse(m_ControlMgr.m_DBMgr.m_slotsDB.V_WildAnim);

            CreatEff(Index);
        }
        else if (EventId == EM_GAMEEVENT.StartSpin)
        {
            if (m_BGEff)
            {
                Destroy(m_BGEff);
            }
        }
    }

    void CreatEff(int Index)
    {
        m_BGEff = (GameObject)GameObject.Instantiate(EffList[Index]);
        m_BGEff.name = "BGEff";
        m_BGEff.transform.parent = Father.transform;
        m_BGEff.transform.localPosition = new Vector3(0, 0, -1);
        m_BGEff.transform.localScale = new Vector3(1, 1, 1);
    }

    void OnClickBackChapter()
    {
        // Leaving for the "Scence" scene is blocked while the novice tips setting is 0.
        if (m_ControlMgr.m_DBMgr.m_SettingDB.V_NoviceTips == 0) return;

        m_ControlMgr.m_DBMgr.F_ChangeScence("Scence");
    }

    #endregion
}
