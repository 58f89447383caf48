/*
 * Shows a scrolling list of bag entries, one row per entry that the bag store reports, and lets
 * the player claim the entry picked by BagOnlyID. Start registers three events and asks the bag
 * store for all gifts. BagListSortOK then rebuilds the rows. GetBouns clears the rows and asks for
 * one gift by id. The GetBagOK reply triggers a fresh full request, which leads back to
 * BagListSortOK and a redraw.
 */
using UnityEngine;
using System.Collections.Generic;

public class CheckBag_pre : ViewBase,AlertHandler,EventHandler
{
	#region public
	public GameObject BagRoot;
	public GameObject BagInfoPre;
	public GameObject WaitAnimObj;
	public GameObject WaitAnimObj2;
	public GameObject CheckBagObj;
	public UIDraggablePanel ScrollBar;
	/// <summary>
	/// Id passed to the bag store by GetBouns.
	/// </summary>
	public int BagOnlyID = 0;
	#endregion
	
	#region private
	/// <summary>
	/// Up to this many rows the list is not draggable.
	/// </summary>
	private int m_countSize = 3;
	/// <summary>
	/// Vertical spacing between rows, in local units.
	/// </summary>
	private float m_topHeight = 165f;
	private float m_ListTopY = 136f;
	/// <summary>
	/// Set by ShowCheckBagInfo before any row is created, so CreateOneBag reads the value for the
	/// current list size.
	/// </summary>
	private bool ifCountLess = true;
	private List<BagInfo_pre> m_BagInfoList = new List<BagInfo_pre>();
	#endregion
	
	#region  systemcallback
	// Use this for initialization
	void Start ()
	{
		RegisterEventHandle(EM_GAMEEVENT.BagListSortOK, this);
		RegisterEventHandle(EM_GAMEEVENT.GetBagOK, this);
		RegisterEventHandle(EM_GAMEEVENT.EscCloseAlert, this);
		
		m_ControlMgr.m_DBMgr.m_BagDB.F_GetALLGift();
	}
	#endregion
	
	#region interface
	#endregion
	public void F_ShowAlert(string Parameter)
	{
	}

	public void F_ClosedAlert()
	{
		safeUseDB();
		OnClickClose();
	}

	public void GetBouns()
	{
		CleanAllObjAndRes();
		Transform[] objs = BagRoot.GetComponentsInChildren<Transform>();
		// Index 0 is BagRoot's own Transform, so starting at 1 keeps the root and destroys only
		// what lies under it.
		for (int i = 1; i < objs.Length; i++)
		{
			Destroy(objs[i].gameObject);
		}
		m_ControlMgr.m_DBMgr.m_BagDB.F_GetGiftById(BagOnlyID, 0);
		WaitAnimObj2.SetActive(true);
	}

	public void HandleEventMsg(EM_GAMEEVENT EventId,object Parameter1,object Parameter2)
	{
		if(EventId == EM_GAMEEVENT.BagListSortOK)
		{
			WaitAnimObj.SetActive(false);
			WaitAnimObj2.SetActive(false);
			ShowCheckBagInfo();
		}
		else if(EventId == EM_GAMEEVENT.GetBagOK)
		{
			m_ControlMgr.m_DBMgr.m_BagDB.F_GetALLGift();
		}
		else if(EventId == EM_GAMEEVENT.EscCloseAlert)
		{
			OnClickClose();
		}
	}

	#region private
	private void OnClickClose()
	{
        UnregisterObjEvent(this);
        m_ControlMgr.m_AlertMgr.F_SetAlertRetVal(EM_AlertRetVal.Cancel, string.Empty, string.Empty);
		m_ControlMgr.m_AtlasMgr.F_DelResByTagetStr("FBHead");
	}
	
	private void CreateOneBag(int index)
	{
		GameObject tmpBag = (GameObject)Instantiate(BagInfoPre);
		tmpBag.name = "bag_" + index;
		tmpBag.transform.parent = BagRoot.transform;
		tmpBag.transform.localScale = new Vector3(1f, 1f, 1f);
		// Rows stack downward from m_ListTopY: index 2 gives y = 136 - 165 * 2 = -194.
		tmpBag.transform.localPosition = new Vector3(0f, m_ListTopY - (m_topHeight * index), -1f);
		BagInfo_pre tmpBagInfo = tmpBag.GetComponent<BagInfo_pre>();
		if (tmpBagInfo != null)
		{
			tmpBagInfo.F_initBagInfo(index, this.gameObject);
			tmpBagInfo.F_StartGetIcon();
			m_BagInfoList.Add(tmpBagInfo);
		}
		// With few rows, switching off the drag component keeps the short list from being dragged.
		if (ifCountLess)
		{
			tmpBag.GetComponent<UIDragPanelContents>().enabled = false;
		}
	}
	
	private void ShowCheckBagInfo()
	{
		CleanAllObjAndRes();
		int _bagSize = m_ControlMgr.m_DBMgr.m_BagDB.V_BagInfoNum;
		// Example: 3 entries give true (no dragging), 4 give false.
		if (_bagSize <= m_countSize)
		{
			ifCountLess = true;
		}
		else
		{
			ifCountLess = false;
		}
		for (int i = 0; i < _bagSize; i++)
		{
			CreateOneBag(i);
		}
		// Resets the scroll to its start after the rebuild.
		ScrollBar.verticalScrollBar.scrollValue = 0;
	}
	
	private void CleanAllObjAndRes()
	{
		for (int i = 0, maxList = m_BagInfoList.Count; i < maxList; i++)
		{
			Destroy(m_BagInfoList[i].gameObject);
		}
		m_BagInfoList.Clear();
		m_ControlMgr.m_AtlasMgr.F_DelResByTagetStr("FBHead");
	}
	#endregion
}
