using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

/// <summary>
/// Races per machine: whether the machine being played has an open race (from its MissionInfo)
/// and the result of a finished race (root/raceend of the machine replies).
/// </summary>
public class RaceDB : DataBase
{
	#region Var

	/// <summary>
	/// 比赛结果. Reward and VipMore are numeric strings.
	/// </summary>
	public class RaceEndInfo
	{
		public int Rank;
		public string Reward = "0";
		public string VipMore = "0";
		public string RaceMissionName = string.Empty;
	}

	RaceEndInfo m_RaceEndInfo = new RaceEndInfo();
	private bool m_HasRankBonus;//还没有弹出比赛结果
	private bool m_GetRankBonus;//比赛奖励已到账但还没播放动画
	private bool m_LastOpenRace;

	XmlDocument m_xmlDoc = new XmlDocument();

	#endregion

	public RaceDB()
	{
		m_xmlDoc.XmlResolver = null;
	}

	#region Override

	public override void F_InitData()
	{
	}

	protected override void CheckAllDataReal()
	{
	}

	public override void F_GetGameDataFromServer()
	{
	}

	public override void F_ReSetData()
	{
		m_HasRankBonus = false;
		m_GetRankBonus = false;
	}

	#endregion

	#region Interface

	/// <summary>
	/// The prize is in the balance but not yet rolled in; the HUD holds it back meanwhile.
	/// </summary>
	public bool V_GetRankBonus { get { return m_GetRankBonus; } set { m_GetRankBonus = value; } }

	public RaceEndInfo V_GetRaceEndInfo { get { return m_RaceEndInfo; } }

	/// <summary>
	/// The machine being played has a race running.
	/// </summary>
	public bool V_IsOpenRace
	{
		get
		{
			MissionDB.MissionInfo info = m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission;
			return info != null && info.isRace && info.CloseTime > 0;
		}
	}

	/// <summary>
	/// Read-once like LvDB.V_IsLvUped: the spin-end chain shows the result alert once and
	/// re-runs the same check when it closes.
	/// </summary>
	public bool V_HasRankBonus { get { if (m_HasRankBonus) { m_HasRankBonus = false; return true; } else { return false; } } }

	#endregion

	#region Web_CallBack

	/// <summary>
	/// Called by MissionDB.SlotsInfo_CallBack with each machine reply (any reply may carry it).
	/// xml格式
	/// <root>
	/// <raceend rank="2" reward="20000" vipmore="2000" mission="Vampire" />
	/// </root>
	/// The reward is already in the reply's balance. RaceOpenValue is sent when the open state of
	/// the machine being played changes.
	/// </summary>
	public void RaceInfo_CallBack(string xml)
	{
		m_xmlDoc.LoadXml(xml);
		XmlElement node = (XmlElement)m_xmlDoc.SelectSingleNode("root/raceend");
		if (node != null)
		{
			m_RaceEndInfo.Rank = int.Parse(node.GetAttribute("rank"));
			m_RaceEndInfo.Reward = node.GetAttribute("reward");
			m_RaceEndInfo.VipMore = node.GetAttribute("vipmore");
			m_RaceEndInfo.RaceMissionName = node.GetAttribute("mission");
			m_HasRankBonus = true;
			m_GetRankBonus = true;
		}

		bool isOpen = V_IsOpenRace;
		if (isOpen != m_LastOpenRace)
		{
			m_LastOpenRace = isOpen;
			m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.RaceOpenValue, null, null);
		}
	}

	#endregion
}
