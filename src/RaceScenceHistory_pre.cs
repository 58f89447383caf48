/*
 * Rebuilds the rows from RaceDB and MissionDB on each F_InitAllHistory call, first destroying the
 * rows of the previous call, and stacks them downward in the order they are made.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The tournament panel that slides out of the level panel: one row for the last finished race
/// (place, machine, prize) and one for each race running now (machine, pool, players).
/// </summary>
public class RaceScenceHistory_pre : ViewBase
{
	#region public
	public GameObject HistoryPre;//a row: a UILabel
	public Transform HistoryRoot;
	#endregion

	#region private
	private float m_StartY = 60f;
	private float m_RowH = 40f;
	private List<GameObject> m_HistoryList = new List<GameObject>();
	#endregion

	#region interface
	public void F_InitAllHistory()
	{
		safeUseDB();
		CleamAllHistoryObj();
		RaceDB.RaceEndInfo last = m_ControlMgr.m_DBMgr.m_RaceDB.V_GetRaceEndInfo;
		// A new RaceEndInfo has Rank 0, so the result row is added only once a raceend record has
		// set a rank.
		if (last != null && last.Rank > 0)
		{
			// Reward is parsed and shown with group separators; for example, "20000" gives
			// "20,000" in an English culture.
			CreateHistory(string.Format(m_ControlMgr.m_DBMgr.F_GetStrById(70020), last.Rank, last.RaceMissionName, float.Parse(last.Reward).ToString("n0")));
		}
		MissionDB missionDB = m_ControlMgr.m_DBMgr.m_MissionDB;
		// Coming-soon tiles are counted here but never have isRace set, so they add no row.
		for (int i = 0; i < missionDB.V_MissionNum; i++)
		{
			MissionDB.MissionInfo info = missionDB.F_GetChapterInfoByIndex(i);
			if (info != null && info.isRace)
			{
				CreateHistory(string.Format(m_ControlMgr.m_DBMgr.F_GetStrById(70021), info.name, info.RacePool, info.popleNum.ToString("n0")));
			}
		}
		// With no ranked result and no racing machine, a single row with string 70022 is shown
		// instead.
		if (m_HistoryList.Count == 0)
		{
			CreateHistory(m_ControlMgr.m_DBMgr.F_GetStrById(70022));
		}
	}

	public void CleamAllHistoryObj()
	{
		for (int i = 0; i < m_HistoryList.Count; i++)
		{
			Destroy(m_HistoryList[i]);
		}
		m_HistoryList.Clear();
	}
	#endregion

	#region private
	private void CreateHistory(string text)
	{
		GameObject row = (GameObject)Instantiate(HistoryPre);
		row.name = "History_" + m_HistoryList.Count;
		row.transform.parent = HistoryRoot;
		// For example, the third row (count 2) is placed at y = 60 - 40 × 2 = -20.
		row.transform.localPosition = new Vector3(0f, m_StartY - m_RowH * m_HistoryList.Count, -1f);
		row.transform.localScale = new Vector3(1f, 1f, 1f);
		row.SetActive(true);
		row.GetComponent<UILabel>().text = text;
		m_HistoryList.Add(row);
	}
	#endregion
}
