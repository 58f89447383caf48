/*
 * Builds a horizontally scrolling ring of PlayTableSon_pre pages under ChildRoot, one per
 * comma-separated background name, spaced m_infoWidth apart. F_InitPlayTable sends PlayTableInfo
 * false, creates the pages and starts the background fade. When the background reports the end of
 * a fade, OnEndPlayTableStart shows the pages, and OnEndPlayTableEnd destroys them and sends
 * PlayTableInfo true. On each MissionGroupMove event the handler hides a page behind, shows one
 * ahead, and moves the page at one end to the other end, keeping m_MinPosX and m_MaxPosX as the
 * occupied span.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

public class PlayTablePanel_pre : ViewBase, EventHandler
{
    public GameObject PlayTablePre;
    public Transform ChildRoot;
    /// <summary>
    /// Distance between page slots, and the step by which the span shifts when a page wraps.
    /// </summary>
    public int m_infoWidth = 920;
    private List<PlayTableSon_pre> m_PlayTableLists = new List<PlayTableSon_pre>();
    /// <summary>
    /// x of the leftmost page (m_MinPosX) and of the rightmost page (m_MaxPosX). They start at 0
    /// and (N-1)*width, and both move by one width whenever a page is carried across.
    /// </summary>
    private float m_MinPosX;
    private float m_MaxPosX;
    /// <summary>
    /// Page count; one or two names are padded to 3 or 4 pages so the ring always has a page on
    /// each side of the centre.
    /// </summary>
    private int m_NeedGroupNum;
    private string m_BackGround;
    private int m_indexTemp;
    private bool m_IfScenceTouchStartDelay;
    private float m_ScenceTouchStartDelay = 2f;
    private float m_ScenceTouchStartDelayGo;
    private string[] m_PlayTableName;
    private string m_PlayTableEnd = string.Empty;
    private string m_PlayTableLeft = string.Empty;
    private string m_PlayTableRight = string.Empty;
    private PlayTableSonBG_pre m_scenceBG;

    public void F_InitPlayTable(GameObject BG, string BackGround)
    {
        this.safeUseDB();
        this.m_BackGround = BackGround;
        this.m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.PlayTableInfo, false, null);
        this.InitAllPlayTable();
        this.m_scenceBG = BG.GetComponent<PlayTableSonBG_pre>();
        // Starts the forward fade. OnEndPlayTableStart runs later, when the background's
        // OnEndPlayTable is called.
        this.m_scenceBG.OnClickPlayTable();
    }

    private void OnClickPlayTable()
    {
        this.m_scenceBG.OnClickPlayTable();
    }

    private void OnClickBackToGame()
    {
        this.ChildRoot.gameObject.SetActive(false);
        // Resets centring to group 0 so the next opening starts from the first page.
        this.ChildRoot.GetComponent<UICenterOnChild>().F_SetShowGroupIndex(0, true);
        this.m_scenceBG.OnClickBackToGame();
    }

    private void Start()
    {
        this.RegisterEventHandle(EM_GAMEEVENT.MissionGroupMove, this);
        this.RegisterEventHandle(EM_GAMEEVENT.ScenceTouchStop, this);
    }

    public void HandleEventMsg(EM_GAMEEVENT EventId, object Parameter1, object Parameter2)
    {
        if (EventId == EM_GAMEEVENT.MissionGroupMove)
        {
            int index = 0;
            // Example with 4 pages after ShowLastGroup, placed at page3 -920, page0 0, page1 920,
            // page2 1840. With Parameter2 = 1, page 0 is hidden and page 3 is shown. Page 2 sits
            // at max 1840, so page 3 moves to 2760, the span becomes 0..2760 and page 2 gets its
            // arrows.
            if ((int)Parameter1 == 1)
            {
                this.m_indexTemp = (int)Parameter2 - 1;
                if (this.m_indexTemp < 0)
                    this.m_indexTemp += this.m_NeedGroupNum;
                this.m_PlayTableLists[this.m_indexTemp].HideGroupMission();
                this.m_indexTemp = (int)Parameter2 + 2;
                this.m_indexTemp %= this.m_NeedGroupNum;
                this.m_PlayTableLists[this.m_indexTemp].ShowGroupMission();
                this.m_indexTemp--;
                if (this.m_indexTemp < 0)
                    this.m_indexTemp += this.m_NeedGroupNum;
                Transform entry = this.m_PlayTableLists[this.m_indexTemp].transform;
                // Exact float comparison works because positions are only ever set to integer
                // multiples of m_infoWidth.
                if (entry.localPosition.x == this.m_MaxPosX)
                {
                    this.m_indexTemp++;
                    this.m_indexTemp %= this.m_NeedGroupNum;
                    this.m_PlayTableLists[this.m_indexTemp].transform.localPosition = new Vector3(this.m_MaxPosX + (float)this.m_infoWidth, 0.0f, -1f);
                    this.m_MinPosX += (float)this.m_infoWidth;
                    this.m_MaxPosX += (float)this.m_infoWidth;
                }
                index = (int)Parameter2 + 1;
                index %= this.m_NeedGroupNum;
                this.ScenceTouchStart(index);
            }
            else if ((int)Parameter1 == -1)
            {
                // Mirror of the case above: hide the page after Parameter2, show the one two
                // before, and carry a page to the left end when the page just before sits at
                // m_MinPosX.
                this.m_indexTemp = (int)Parameter2 + 1;
                this.m_indexTemp %= this.m_NeedGroupNum;
                this.m_PlayTableLists[this.m_indexTemp].HideGroupMission();
                this.m_indexTemp = (int)Parameter2 - 2;
                if (this.m_indexTemp < 0)
                    this.m_indexTemp += this.m_NeedGroupNum;
                this.m_PlayTableLists[this.m_indexTemp].ShowGroupMission();
                this.m_indexTemp++;
                this.m_indexTemp %= this.m_NeedGroupNum;
                Transform entry = this.m_PlayTableLists[this.m_indexTemp].transform;
                if (entry.localPosition.x == this.m_MinPosX)
                {
                    this.m_indexTemp--;
                    if (this.m_indexTemp < 0)
                        this.m_indexTemp += this.m_NeedGroupNum;
                    this.m_PlayTableLists[this.m_indexTemp].transform.localPosition = new Vector3(this.m_MinPosX - (float)this.m_infoWidth, 0.0f, -1f);
                    this.m_MinPosX -= (float)this.m_infoWidth;
                    this.m_MaxPosX -= (float)this.m_infoWidth;
                }
                index = (int)Parameter2 - 1;
                if (index < 0)
                    index += this.m_NeedGroupNum;
                this.ScenceTouchStart(index);
            }
            // Sent after either direction, including any other Parameter1 value.
            this.m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.ScenceTouchStart, null, null);
        }
        else
        {
            if (EventId != EM_GAMEEVENT.ScenceTouchStop)
                return;
            this.ScenceTouchStop();
        }
    }

    private void ScenceTouchStop()
    {
        // Hides the end and arrow objects on every page.
        for (int index = 0; index < this.m_NeedGroupNum; ++index)
            this.m_PlayTableLists[index].ScenceTouchStop();
    }

    private void ScenceTouchStart(int index)
    {
        this.m_PlayTableLists[index].ScenceTouchStart();
    }

    public void OnEndPlayTableStart()
    {
        this.ShowLastGroup();
        this.ChildRoot.gameObject.SetActive(true);
    }

    public void OnEndPlayTableEnd()
    {
        this.DestroyAllPlayTable();
        this.m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.PlayTableInfo, true, null);
    }

    private void Update()
    {
        if (!this.m_IfScenceTouchStartDelay)
            return;
        this.m_ScenceTouchStartDelayGo += Time.deltaTime;
        // Fires once the accumulated time exceeds 2 seconds, then restarts the count from zero.
        if (this.m_ScenceTouchStartDelayGo <= this.m_ScenceTouchStartDelay)
            return;
        this.m_ScenceTouchStartDelayGo = 0.0f;
        this.m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.ScenceTouchStart, null, null);
    }

    private void DestroyAllPlayTable()
    {
        // Releases atlas resources tagged with the background name before the pages are destroyed.
        this.m_ControlMgr.m_AtlasMgr.F_DelResByTagetStr(this.m_BackGround);
        using (List<PlayTableSon_pre>.Enumerator enumerator = this.m_PlayTableLists.GetEnumerator())
        {
            while (enumerator.MoveNext())
                UnityEngine.Object.Destroy(enumerator.Current.gameObject);
        }
        this.m_PlayTableLists.Clear();
        // Also destroys the background object passed to F_InitPlayTable, so a new opening needs a
        // new one.
        UnityEngine.Object.Destroy(this.m_scenceBG.gameObject);
    }

    private void InitAllPlayTable()
    {
        // For example, "a,b" gives two names, which the padding below turns into 4 pages.
        this.m_PlayTableName = this.m_ControlMgr.m_DBMgr.m_slotsDB.V_PlayerTable.BG.Split(',');
        this.m_PlayTableEnd = this.m_ControlMgr.m_DBMgr.m_slotsDB.V_PlayerTable.End;
        this.m_PlayTableLeft = this.m_ControlMgr.m_DBMgr.m_slotsDB.V_PlayerTable.Left;
        this.m_PlayTableRight = this.m_ControlMgr.m_DBMgr.m_slotsDB.V_PlayerTable.Right;
        this.m_NeedGroupNum = this.m_PlayTableName.Length;
        if (this.m_NeedGroupNum == 1)
            this.m_NeedGroupNum = 3;
        if (this.m_NeedGroupNum == 2)
            this.m_NeedGroupNum = 4;
        // Clears the list so that indices 0..N-1 refer to the pages created in this pass.
        this.m_PlayTableLists.Clear();
        for (int index = 0; index < this.m_NeedGroupNum; ++index)
            this.InitPlayTable(index);
        this.m_MinPosX = 0.0f;
        // For example, 4 pages at width 920 span 0..2760.
        this.m_MaxPosX = (float)((this.m_NeedGroupNum - 1) * this.m_infoWidth);
    }

    private void InitPlayTable(int index)
    {
        GameObject obj = (GameObject)UnityEngine.Object.Instantiate((UnityEngine.Object)this.PlayTablePre);
        PlayTableSon_pre component = obj.GetComponent<PlayTableSon_pre>();
        if (component != null)
        {
            // One name is used for every page, two names alternate by index parity (0,1,0,1), and
            // otherwise page i uses name i.
            if (this.m_PlayTableName.Length == 1)
                component.F_InitPlayTable(this.m_PlayTableName[0], this.m_PlayTableEnd, this.m_PlayTableLeft, this.m_PlayTableRight, this.m_BackGround);
            else if (this.m_PlayTableName.Length == 2)
                component.F_InitPlayTable(this.m_PlayTableName[index % 2], this.m_PlayTableEnd, this.m_PlayTableLeft, this.m_PlayTableRight, this.m_BackGround);
            else
                component.F_InitPlayTable(this.m_PlayTableName[index], this.m_PlayTableEnd, this.m_PlayTableLeft, this.m_PlayTableRight, this.m_BackGround);
            this.m_PlayTableLists.Add(component);
        }
        else
            Debug.LogError("PlayTable序号为：" + index);
        // Naming, parenting and placement happen even when the component is missing; only the list
        // skips that page.
        obj.name = "MissionGroup_" + index;
        obj.transform.parent = this.ChildRoot;
        // Page i starts at x = i*width; for example, index 2 sits at 1840.
        obj.transform.localPosition = new Vector3((float)(this.m_infoWidth * index), 0.0f, -1f);
        obj.transform.localScale = new Vector3(1f, 1f, 1f);
    }

    private void ShowLastGroup()
    {
        int index = 0;
        UICenterOnChild component = this.ChildRoot.GetComponent<UICenterOnChild>();
        // Acts only while page 0 is still at m_MinPosX, that is, before any page has been carried
        // across.
        if (component == null || this.m_PlayTableLists[index].transform.localPosition.x != this.m_MinPosX)
            return;
        // Puts the last page one width left of page 0, giving the centred page a neighbour on each
        // side.
        this.m_PlayTableLists[this.m_NeedGroupNum - 1].transform.localPosition = new Vector3((float)-this.m_infoWidth, 0.0f, -1f);
        this.m_MinPosX -= (float)this.m_infoWidth;
        this.m_MaxPosX -= (float)this.m_infoWidth;
        this.m_PlayTableLists[this.m_NeedGroupNum - 1].ShowGroupMission();
        this.m_PlayTableLists[index].ShowGroupMission();
        this.m_PlayTableLists[index + 1].ShowGroupMission();
        // Only page 0 gets its end and arrow objects shown at first.
        this.m_PlayTableLists[index].ScenceTouchStart();
    }
}
