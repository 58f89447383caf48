/*
 * Builds and runs a horizontally scrolling, wrap-around carousel of mission groups, each holding
 * up to six missions and spaced 1070 units apart, plus a row of page points. Start rebuilds the
 * coming-soon entries, creates one group and one background point per group, then centres on a
 * saved group through ShowLastGroup. m_MinPosX and m_MaxPosX track the x of the leftmost and
 * rightmost groups. When a MissionGroupMove event reaches an end, the group on the far side is
 * moved across and both bounds shift by 1070. The string from the last MissionGroupDelName event
 * is passed to ShowGroupMission for each newly revealed group.
 */
using System.Collections.Generic;
using UnityEngine;

public class SelScenceMgr : ViewBase, EventHandler
{
	public GameObject			MissionGroupPre;
	public Transform			ChildRoot;
	public ScenceSelectBGMgr	ScenceSelectScr;
	public GameObject			ScenceSelectPre;

	/// <summary>
	/// X of the leftmost and rightmost groups; a group is moved past one of these to extend the
	/// carousel on that side.
	/// </summary>
	private float	m_MinPosX;
	private float	m_MaxPosX;
	private int		m_NeedGroupNum;
	private int		m_indexTemp;
	private bool	m_IfScenceTouchStartDelay;
	private float	m_ScenceTouchStartDelayGo;
	private float	m_PointWidth = 42f;
	private int		m_infoWidth = 1070;
	/// <summary>
	/// Missions per group, kept as a float so the division in InitAllMissionBox keeps its fraction.
	/// </summary>
	private float	m_GroupShowMisssionNum = 6f;
	private List<MissionGroup_pre> m_MissionGroupList = new List<MissionGroup_pre>();
	private string	m_Left		= "AHLeft";
	private string	m_Middle	= "AHMiddle";
	private string	m_AHRight	= "AHRight";
	/// <summary>
	/// Empty until a MissionGroupDelName event sets it.
	/// </summary>
	private string	m_AHTemp	= string.Empty;
	private float	m_ScenceTouchStartDelay = 2f;

	void Start()
	{
		safeUseDB();
		RegisterEventHandle(EM_GAMEEVENT.MissionGroupMove, this);
		RegisterEventHandle(EM_GAMEEVENT.MissionGroupDelName, this);
		RegisterEventHandle(EM_GAMEEVENT.ScenceTouchStop, this);
		m_ControlMgr.m_DBMgr.m_MissionDB.ClearComingSoon();
		m_ControlMgr.m_DBMgr.m_MissionDB.AddComingSoon();
		InitAllMissionBox();
	}

	void Update()
	{
		// While the delay flag is set, ScenceTouchStart is broadcast each time more than 2 seconds
		// accumulate.
		if (m_IfScenceTouchStartDelay) {
			m_ScenceTouchStartDelayGo += Time.deltaTime;
			if (m_ScenceTouchStartDelayGo > m_ScenceTouchStartDelay) {
				m_ScenceTouchStartDelayGo = 0f;
				m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.ScenceTouchStart, null, null);
			}
		}
	}

	public void HandleEventMsg(EM_GAMEEVENT EventId, object Parameter1, object Parameter2)
	{
		if (EventId == EM_GAMEEVENT.MissionGroupMove) {
			// Parameter1 is the direction and Parameter2 the current group index; a direction
			// other than 1 or -1 only triggers the broadcast at the end.
			int direction = (int)Parameter1;
			int current = (int)Parameter2;
			int nextIndex = 0;
			// Moving right with 4 groups and current 3: group 2 is hidden, group (3+2)%4=1 is
			// shown and group 0 is checked. If 0 sits at m_MaxPosX, group 1 is placed 1070 to its
			// right and both bounds shift right. Group 0 becomes the new centre.
			if (direction == 1) {
				m_indexTemp = current - 1;
				if (m_indexTemp < 0) m_indexTemp += m_NeedGroupNum;
				m_MissionGroupList[m_indexTemp].HideGroupMission();

				m_indexTemp = current + 2;
				m_indexTemp %= m_NeedGroupNum;
				m_MissionGroupList[m_indexTemp].ShowGroupMission(m_AHTemp);

				m_indexTemp--;
				if (m_indexTemp < 0) m_indexTemp += m_NeedGroupNum;
				if (m_MissionGroupList[m_indexTemp].transform.localPosition.x == m_MaxPosX) {
					m_indexTemp++;
					m_indexTemp %= m_NeedGroupNum;
					m_MissionGroupList[m_indexTemp].transform.localPosition = new Vector3(m_MaxPosX + m_infoWidth, 0f, -1f);
					m_MinPosX += m_infoWidth;
					m_MaxPosX += m_infoWidth;
				}

				nextIndex = current + 1;
				nextIndex %= m_NeedGroupNum;
				ScenceTouchStart(nextIndex);
			} else if (direction == -1) {
				m_indexTemp = current + 1;
				m_indexTemp %= m_NeedGroupNum;
				m_MissionGroupList[m_indexTemp].HideGroupMission();

				m_indexTemp = current - 2;
				if (m_indexTemp < 0) m_indexTemp += m_NeedGroupNum;
				m_MissionGroupList[m_indexTemp].ShowGroupMission(m_AHTemp);

				m_indexTemp++;
				m_indexTemp %= m_NeedGroupNum;
				if (m_MissionGroupList[m_indexTemp].transform.localPosition.x == m_MinPosX) {
					m_indexTemp--;
					if (m_indexTemp < 0) m_indexTemp += m_NeedGroupNum;
					m_MissionGroupList[m_indexTemp].transform.localPosition = new Vector3(m_MinPosX - m_infoWidth, 0f, -1f);
					m_MinPosX -= m_infoWidth;
					m_MaxPosX -= m_infoWidth;
				}

				nextIndex = current - 1;
				if (nextIndex < 0) nextIndex += m_NeedGroupNum;
				ScenceTouchStart(nextIndex);
			}
			m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.ScenceTouchStart, null, null);
		} else if (EventId == EM_GAMEEVENT.MissionGroupDelName) {
			m_AHTemp = (string)Parameter1;
		} else if (EventId == EM_GAMEEVENT.ScenceTouchStop) {
			ScenceTouchStop();
		}
	}

	void ScenceTouchStop()
	{
		// Stops touch on every created group.
		for (int i = 0; i < m_NeedGroupNum; i++) {
			m_MissionGroupList[i].ScenceTouchStop();
		}
	}

	void ScenceTouchStart(int index)
	{
		m_MissionGroupList[index].ScenceTouchStart();
	}

	void InitAllMissionBox()
	{
		// For example, 13 missions give 13/6 = 2.17 and so 3 groups; 0 missions give no groups and
		// no selected point.
		float groupCount = m_ControlMgr.m_DBMgr.m_MissionDB.V_MissionNum / m_GroupShowMisssionNum;
		m_NeedGroupNum = Mathf.CeilToInt(groupCount);
		for (int i = 0; i < m_NeedGroupNum; i++) {
			InitScencePanel(i);
			InitScencePointBg(i, "SelectBg");
		}
		if (m_NeedGroupNum > 0) {
			InitScencePoint(0, "Select");
		}
		m_MinPosX = 0f;
		// Groups start at 0, 1070, 2140 and so on, so with 3 groups the right bound is 2140.
		m_MaxPosX = (m_NeedGroupNum - 1) * m_infoWidth;
		ShowLastGroup();
	}

	/// <summary>
	/// Places the selected marker at z -2, in front of the background points at z -1. It also
	/// shifts the whole point row right by (N-1)*21 to centre it: with 4 groups, points at 0 to
	/// -126 end up at 63 to -63. It is called only once, so the shift is applied only once.
	/// </summary>
	void InitScencePoint(int index, string SprieName)
	{
		GameObject point = (GameObject)Object.Instantiate(ScenceSelectPre);
		point.name = "Point_" + index;
		point.transform.parent = ScenceSelectScr.transform;
		point.transform.localPosition = new Vector3(-m_PointWidth * index, 0f, -2f);
		point.transform.localScale = new Vector3(21f, 21f, 1f);
		point.GetComponent<UISprite>().spriteName = SprieName;
		ScenceSelectScr.MovePointAdd(point);

		Vector3 pos = ScenceSelectScr.transform.localPosition;
		ScenceSelectScr.transform.localPosition = new Vector3(pos.x + (m_NeedGroupNum - 1f) * m_PointWidth / 2f, pos.y, pos.z);
	}

	void InitScencePointBg(int index, string SprieName)
	{
		GameObject point = (GameObject)Object.Instantiate(ScenceSelectPre);
		point.name = "Point_" + index;
		point.transform.parent = ScenceSelectScr.transform;
		// Points run leftward 42 apart, and each position is registered with ScenceSelectScr.
		point.transform.localPosition = new Vector3(-m_PointWidth * index, 0f, -1f);
		point.transform.localScale = new Vector3(21f, 21f, 1f);
		point.GetComponent<UISprite>().spriteName = SprieName;
		ScenceSelectScr.MovePointListAdd(point.transform.localPosition.x, point.transform.localPosition.y);
	}

	void InitScencePanel(int index)
	{
		GameObject groupObj = (GameObject)Object.Instantiate(MissionGroupPre);
		MissionGroup_pre group = groupObj.GetComponent<MissionGroup_pre>();
		// A prefab without MissionGroup_pre logs its index and is not added to the list, though it
		// is still parented and positioned.
		if (group != null) {
			group.F_InitGroup(index);
			m_MissionGroupList.Add(group);
		} else {
			Debug.LogError("场景分组序号为：" + index);
		}
		groupObj.name = "MissionGroup_" + index;
		groupObj.transform.parent = ChildRoot;
		groupObj.transform.localPosition = new Vector3((float)(m_infoWidth * index), 0f, -1f);
		groupObj.transform.localScale = new Vector3(1f, 1f, 1f);
	}

	void ShowLastGroup()
	{
		int index = 0;
		// The saved index is used once and then reset to 0; a value past the last group falls back
		// to 0.
		if (m_ControlMgr.m_DBMgr.m_MissionDB.V_NeedIndexVal != 0) {
			index = m_ControlMgr.m_DBMgr.m_MissionDB.V_NeedIndexVal;
			if (index > m_NeedGroupNum - 1) {
				index = 0;
			}
			m_ControlMgr.m_DBMgr.m_MissionDB.V_NeedIndexVal = 0;
		}

		UICenterOnChild centerOnChild = ChildRoot.GetComponent<UICenterOnChild>();
		// Neighbours are laid out only when ChildRoot has UICenterOnChild.
		if (centerOnChild != null) {
			if (index > 0) {
				centerOnChild.F_SetShowGroupIndex(index, true);
			}
			// Index 0 at x 0 always takes this branch. The last group moves to -1070 as the left
			// neighbour and the bounds shift left; with 3 groups they go from 0..2140 to
			// -1070..1070.
			if (m_MissionGroupList[index].transform.localPosition.x == m_MinPosX) {
				m_MissionGroupList[m_NeedGroupNum - 1].transform.localPosition = new Vector3(-m_infoWidth, 0f, -1f);
				m_MinPosX -= m_infoWidth;
				m_MaxPosX -= m_infoWidth;
				m_MissionGroupList[m_NeedGroupNum - 1].ShowGroupMission(m_Left);
				m_MissionGroupList[index].ShowGroupMission(m_Middle);
				m_MissionGroupList[index + 1].ShowGroupMission(m_AHRight);
				ScenceTouchStart(index);
			} else if (m_MissionGroupList[index].transform.localPosition.x == m_MaxPosX) {
				// The chosen group is rightmost, so group 0 moves to N*1070 as its right neighbour
				// and the bounds shift right.
				m_MissionGroupList[0].transform.localPosition = new Vector3((float)(m_NeedGroupNum * m_infoWidth), 0f, -1f);
				m_MinPosX += m_infoWidth;
				m_MaxPosX += m_infoWidth;
				m_MissionGroupList[index - 1].ShowGroupMission(m_Left);
				m_MissionGroupList[index].ShowGroupMission(m_Middle);
				m_MissionGroupList[0].ShowGroupMission(m_AHRight);
				ScenceTouchStart(index);
			} else {
				m_MissionGroupList[index - 1].ShowGroupMission(m_Left);
				m_MissionGroupList[index].ShowGroupMission(m_Middle);
				m_MissionGroupList[index + 1].ShowGroupMission(m_AHRight);
				ScenceTouchStart(index);
			}
		}
	}
}
