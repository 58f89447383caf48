using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The page dots under the lobby carousel: one background dot per page and the selected dot,
/// which moves onto the page the carousel turns to (MissionGroupMove).
/// </summary>
public class ScenceSelectBGMgr : ViewBase, EventHandler
{
	#region Var
	private GameObject m_MovePoint;
	private List<Vector2> m_PointList = new List<Vector2>();
	private int m_NowIndex = 0;
	#endregion

	#region Event
	void Start()
	{
		safeUseDB();
		RegisterEventHandle(EM_GAMEEVENT.MissionGroupMove, this);
	}

	/// <summary>
	/// Parameter1 is the direction (1 or -1), Parameter2 the page left; the pages wrap around.
	/// </summary>
	public void HandleEventMsg(EM_GAMEEVENT EventId, object Parameter1, object Parameter2)
	{
		if (EventId == EM_GAMEEVENT.MissionGroupMove && m_PointList.Count > 0)
		{
			int index = (int)Parameter2 + (int)Parameter1;
			index %= m_PointList.Count;
			if (index < 0) index += m_PointList.Count;
			F_ShowPoint(index);
		}
	}
	#endregion

	#region Interface
	/// <summary>
	/// The selected dot.
	/// </summary>
	public void MovePointAdd(GameObject point)
	{
		m_MovePoint = point;
		F_ShowPoint(m_NowIndex);
	}

	/// <summary>
	/// The place of the next page's dot.
	/// </summary>
	public void MovePointListAdd(float x, float y)
	{
		m_PointList.Add(new Vector2(x, y));
	}

	/// <summary>
	/// The page the selected dot is on.
	/// </summary>
	public int V_NowIndex
	{
		get { return m_NowIndex; }
	}

	public void F_ShowPoint(int index)
	{
		if (index < 0 || index >= m_PointList.Count)
		{
			return;
		}
		m_NowIndex = index;
		if (m_MovePoint != null)
		{
			Vector3 pos = m_MovePoint.transform.localPosition;
			m_MovePoint.transform.localPosition = new Vector3(m_PointList[index].x, m_PointList[index].y, pos.z);
		}
	}
	#endregion
}
