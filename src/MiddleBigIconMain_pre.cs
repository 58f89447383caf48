/*
 * Shows a series of big icons one after another. Init creates one child per name in
 * V_MiddleBigIconList, keeping only those that carry the expected component, and shows the first
 * at once. Each child's OnNextPlayAnim sends PlayAnim back, which hides the previous child and
 * shows the next; after the last one, the father is sent EndMiddleBigIcon. StartEff is a separate
 * step: it triggers the last child's effect and, four seconds later, sends the father
 * EndMiddleBigIconEff.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;



public class MiddleBigIconMain_pre : ViewBase
{
    //预制图
    public  GameObject       IconAdnim;

    private     GameObject   m_Father;
    private List<MiddleBigIconSon_pre> m_MiddleBigIconScpList = new List<MiddleBigIconSon_pre>();
    private int m_index;

    void Start()
    {

    }

    void Update()
    {

    }

    public void Init(GameObject father)
    {
        safeUseDB();
        List<string> BigIconList = m_ControlMgr.m_DBMgr.m_slotsDB.V_MiddleBigIconList;
        foreach (string value in BigIconList)
        {
            CreateMiddleBigIconSon(value);
        }
        m_Father = father;
        // m_Father must be set before this call, because PlayAnim sends to it once the list is
        // used up.
        PlayAnim();
    }

    public void StartEff()
    {
        StartCoroutine("EndEff");
        // Only the final child is used here, and it stays active when V_IfMiddleBigIconEvent is
        // set.
        m_MiddleBigIconScpList[m_MiddleBigIconScpList.Count - 1].StartEff();
    }

    IEnumerator EndEff()
    {
        yield return new WaitForSeconds(4.0f);

        DesTroyEff();
    }
    private void DesTroyEff()
    {
        // The coroutine was started by name, so it is stopped by name.
        StopCoroutine("EndEff");
        m_Father.SendMessage("EndMiddleBigIconEff");
    }

    private void CreateMiddleBigIconSon(string BigIconType)
    {
        GameObject TempGameObject = (GameObject)Object.Instantiate(IconAdnim);
        TempGameObject.name = "MiddleBigIconSon";
        //add father
        TempGameObject.transform.parent = this.transform;
        TempGameObject.transform.localPosition = new Vector3(0, 0, -1);
        TempGameObject.transform.localScale = new Vector3(1, 1, 1);
        MiddleBigIconSon_pre TempMiddleBigIconSon = TempGameObject.GetComponent<MiddleBigIconSon_pre>();
        if (TempMiddleBigIconSon != null)
        {
            TempMiddleBigIconSon.Init(BigIconType, this.gameObject);
            m_MiddleBigIconScpList.Add(TempMiddleBigIconSon);
        }
        else
        {
            Debug.LogError("没有找到standWild动画");
        }
    }

    private void PlayAnim()
    {
        // With three icons, the first three calls show icons 0, 1 and 2, each time hiding the one
        // before; the fourth call hides icon 2 and ends the series.
        if (m_index < m_MiddleBigIconScpList.Count)
        {
            if (m_index > 0)
            {
                m_MiddleBigIconScpList[m_index - 1].SetActiveOff();
            }
            m_MiddleBigIconScpList[m_index].StartAnim();
            m_index++;
        }
        else
        {
            // When the event flag is set, the last icon is left showing for StartEff.
            if (!m_ControlMgr.m_DBMgr.m_slotsDB.V_IfMiddleBigIconEvent)
            {
                m_MiddleBigIconScpList[m_index - 1].SetActiveOff();
            }
            EndMiddleBigIcon();
        }
    }

    private void EndMiddleBigIcon()
    {
        m_Father.SendMessage("EndMiddleBigIcon");
    }
}
