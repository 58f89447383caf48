/*
 * Opens the play table on click. It instantiates the background prefab under the background plane,
 * activates the table panel, initializes both with the same "PlayTable" name, and then links the
 * background to the panel. Start hides the info object when the table data has no BG.
 */
using UnityEngine;
using EasyFramework.Components;

public class PlayTableMgr : ViewBase
{
    #region Var
    public GameObject InfoPre;
    public GameObject PlayTableBGPre;
    public Transform PlayTableBGPlane;

    PlayTablePanel_pre m_PlayTableScr;
    PlayTableSonBG_pre m_scenceBG;

    public GameObject PlayTable;
    string m_BackGround = "PlayTable";
    #endregion

    #region Event
    void Start()
    {
        safeUseDB();

        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_PlayerTable.BG == string.Empty)
        {
            InfoPre.SetActive(false);
        }
    }

    void OnClickPlayTable()
    {
        // Order matters: InitPlayTable reads m_scenceBG, and the final link needs both scripts
        // set.
        InitPlayTableBG();
        InitPlayTable();
        m_scenceBG.F_InitPlayTableFather(m_PlayTableScr.gameObject);
    }

    void InitPlayTableBG()
    {
        GameObject obj = null;

        //初始化场景
        obj = (GameObject)GameObject.Instantiate(PlayTableBGPre);
        m_scenceBG = obj.GetComponent<PlayTableSonBG_pre>();
        if (m_scenceBG != null)
        {
            m_scenceBG.F_InitPlayTable(m_ControlMgr.m_DBMgr.m_slotsDB.V_PlayerTable.BackGround, m_BackGround);
        }

        obj.name = "MissionGroup_BG";
        // Each click creates another background instance under the plane, reset to zero position
        // and unit scale after parenting.
        obj.transform.parent = PlayTableBGPlane;
        obj.transform.localPosition = new Vector3(0, 0, 0);
        obj.transform.localScale = new Vector3(1, 1, 1);
    }

    void InitPlayTable()
    {
        PlayTable.SetActive(true);

        m_PlayTableScr = PlayTable.GetComponent<PlayTablePanel_pre>();
        if (m_PlayTableScr != null)
        {
            m_PlayTableScr.F_InitPlayTable(m_scenceBG.gameObject, m_BackGround);
        }
    }

    #endregion
}
