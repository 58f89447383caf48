using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using UnityEngine;

/// <summary>
/// The slot machines shown in the lobby, from the root/slot records of the getLoadingInfo and
/// getSlotDynamicInfo replies, plus the coming-soon tiles (root/come) shown after them.
/// </summary>
public class MissionDB : DataBase
{
	#region Var

	/// <summary>
	/// 关卡信息. Entries are updated in place, so m_slotsDB.V_NowMission stays the same object.
	/// </summary>
	public class MissionInfo
	{
		public int Id;
		public int Index;//列表中的位置 0开始
		public string name = string.Empty;//资源包名 icon/<name>.png ms/<name>.assetbundle
		public string IconUrl = string.Empty;
		public string IconAniUrl = string.Empty;
		public string DownUrl = string.Empty;//FTP
		public long FileSize;
		public float NeedVer;//最低客户端版本

		public bool IsCome;//即将推出
		public string ComeIcon = string.Empty;

		public int isNew;//EM_NewGameType 1 feature 2 new 4 high roller 5 hot
		public bool islcok;
		public int askType;//LvSys.ELvSys
		public int askValue;
		public float MinBet;
		public float OpenRule;

		public bool isRace;
		public int CloseTime;//比赛剩余秒数
		public int AllTime;
		public long popleNum;
		public string RacePool = "0";

		public Dictionary<float, int> IconBet = new Dictionary<float, int>();//下注倍数:钻石数
		public int IconNowNum;
		public int IconFullNum;
		public int IconBonus;
		public List<SlotsMachineDB.JackPotData> JackPot = new List<SlotsMachineDB.JackPotData>();
		public bool IsMovieBack;
		public bool IsUseMiniGame;
		public bool IsLeftMiniGame;//有未完成的小游戏
		public int GameType;//EM_MiniGameType
		public List<EM_PlayMovieTrigger> requireMovie = new List<EM_PlayMovieTrigger>();
	}

	List<MissionInfo> m_MissionList = new List<MissionInfo>();//真实的关卡
	List<MissionInfo> m_ComeList = new List<MissionInfo>();//即将推出
	private bool m_ShowComingSoon;

	private int m_IconIndex;
	private int m_GroupScoreIndex;
	private int m_NeedIndexVal;
	private int m_WantEnterMission = -1;

	XmlDocument m_xmlDoc = new XmlDocument();

	#endregion

	public MissionDB()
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
		// A new login enters no machine yet.
		m_WantEnterMission = -1;
		m_NeedIndexVal = 0;
	}

	#endregion

	#region Interface

	/// <summary>
	/// 关卡数量，即将推出的也算在内
	/// </summary>
	public int V_MissionNum { get { return m_MissionList.Count + (m_ShowComingSoon ? m_ComeList.Count : 0); } }

	public int V_IconIndex { get { return m_IconIndex; } set { m_IconIndex = value; } }

	/// <summary>
	/// 上次进入的关卡所在的组
	/// </summary>
	public int V_GroupScoreIndex { get { return m_GroupScoreIndex; } set { m_GroupScoreIndex = value; } }

	/// <summary>
	/// 大厅打开时要显示的组，0为不指定
	/// </summary>
	public int V_NeedIndexVal { get { return m_NeedIndexVal; } set { m_NeedIndexVal = value; } }

	/// <summary>
	/// 正在加载的关卡序号，-1为没有
	/// </summary>
	public int V_WantEnterMission { get { return m_WantEnterMission; } set { m_WantEnterMission = value; } }

	/// <summary>
	/// null when the index is out of range (the lobby builds tiles past the end).
	/// </summary>
	public MissionInfo F_GetChapterInfoByIndex(int index)
	{
		if (index < 0)
		{
			return null;
		}
		if (index < m_MissionList.Count)
		{
			return m_MissionList[index];
		}
		index -= m_MissionList.Count;
		if (m_ShowComingSoon && index < m_ComeList.Count)
		{
			return m_ComeList[index];
		}
		return null;
	}

	/// <summary>
	/// The server id; coming-soon tiles are not found. null when unknown.
	/// </summary>
	public MissionInfo F_GetChapterInfoById(int id)
	{
		for (int i = 0; i < m_MissionList.Count; i++)
		{
			if (m_MissionList[i].Id == id)
			{
				return m_MissionList[i];
			}
		}
		return null;
	}

	public MissionInfo F_GetChapterInfoByName(string name)
	{
		for (int i = 0; i < m_MissionList.Count; i++)
		{
			if (m_MissionList[i].name == name)
			{
				return m_MissionList[i];
			}
		}
		return null;
	}

	/// <summary>
	/// 升级后解锁等级要求已达到的关卡
	/// </summary>
	public void CheckIsMissionIsOpen(int level)
	{
		for (int i = 0; i < m_MissionList.Count; i++)
		{
			MissionInfo info = m_MissionList[i];
			if (info.islcok && info.askType == (int)LvSys.ELvSys.level && info.askValue <= level)
			{
				info.islcok = false;
			}
		}
	}

	/// <summary>
	/// 去掉即将推出的关卡
	/// </summary>
	public void ClearComingSoon()
	{
		m_ShowComingSoon = false;
	}

	/// <summary>
	/// 在真实关卡后面加上即将推出的关卡
	/// </summary>
	public void AddComingSoon()
	{
		m_ShowComingSoon = true;
		ReIndexComingSoon();
	}

	#endregion

	#region Web_CallBack

	/// <summary>
	/// 关卡信息 (getLoadingInfo and, every 60 s in the lobby, getSlotDynamicInfo)
	/// xml格式
	/// <root>
	/// <slot id="1" name="Vampire" icon="url" iconani="url" down="ftp://host/ms/Vampire.assetbundle" size="204800" needver="1.0"
	///   isnew="2" lock="0" asktype="0" askvalue="1" minbet="0" openrule="1"
	///   race="1" closetime="3600" alltime="7200" people="120" racepool="500000"
	///   iconbet="1_10,2_20" iconnow="3" iconfull="10" iconbonus="5000" jackpot="1_1000_0_10,2_50000_2_20,4_1000000_5_50"
	///   movieback="0" minigame="0" gametype="1" movie="1,2" />
	/// <come name="Pharaoh" icon="url" />
	/// </root>
	/// A new id needs the whole record and is appended; a known id only takes the attributes the
	/// record carries, so the dynamic reply may send only id, race and lock fields. Coming-soon
	/// records replace the old ones only when the reply has some. missionInfoOk is sent for every
	/// reply, also an empty one.
	/// </summary>
	public void SlotsInfo_CallBack(string xml)
	{
		m_xmlDoc.LoadXml(xml);

		XmlNodeList nodelist = m_xmlDoc.SelectNodes("root/slot");
		if (nodelist != null)
		{
			for (int i = 0; i < nodelist.Count; i++)
			{
				XmlElement node = (XmlElement)nodelist[i];
				int id = int.Parse(node.GetAttribute("id"));
				MissionInfo info = F_GetChapterInfoById(id);
				if (info == null)
				{
					info = new MissionInfo();
					info.Id = id;
					info.Index = m_MissionList.Count;
					m_MissionList.Add(info);
				}
				ReadSlot(node, info);
			}
		}

		nodelist = m_xmlDoc.SelectNodes("root/come");
		if (nodelist != null && nodelist.Count > 0)
		{
			m_ComeList.Clear();
			for (int i = 0; i < nodelist.Count; i++)
			{
				XmlElement node = (XmlElement)nodelist[i];
				MissionInfo info = new MissionInfo();
				info.Id = -1 - i;//never matches a server id
				info.IsCome = true;
				info.islcok = true;//no download state, and a tap starts no download
				info.name = node.GetAttribute("name");
				info.ComeIcon = node.GetAttribute("icon");
				m_ComeList.Add(info);
			}
		}
		ReIndexComingSoon();

		// The race state of the machine being played may have changed.
		m_ControlMgr.m_DBMgr.m_RaceDB.RaceInfo_CallBack(xml);

		m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.missionInfoOk, null, null);
	}

	#endregion

	#region Private

	/// <summary>
	/// Copies the attributes present on the record into info.
	/// </summary>
	private void ReadSlot(XmlElement node, MissionInfo info)
	{
		if (node.HasAttribute("name")) info.name = node.GetAttribute("name");
		if (node.HasAttribute("icon")) info.IconUrl = node.GetAttribute("icon");
		if (node.HasAttribute("iconani")) info.IconAniUrl = node.GetAttribute("iconani");
		if (node.HasAttribute("down")) info.DownUrl = node.GetAttribute("down");
		if (node.HasAttribute("size")) info.FileSize = long.Parse(node.GetAttribute("size"));
		if (node.HasAttribute("needver")) info.NeedVer = ParseFloat(node.GetAttribute("needver"));

		if (node.HasAttribute("isnew")) info.isNew = int.Parse(node.GetAttribute("isnew"));
		if (node.HasAttribute("lock")) info.islcok = node.GetAttribute("lock") == "1";
		if (node.HasAttribute("asktype")) info.askType = int.Parse(node.GetAttribute("asktype"));
		if (node.HasAttribute("askvalue")) info.askValue = int.Parse(node.GetAttribute("askvalue"));
		if (node.HasAttribute("minbet")) info.MinBet = ParseFloat(node.GetAttribute("minbet"));
		if (node.HasAttribute("openrule")) info.OpenRule = ParseFloat(node.GetAttribute("openrule"));

		if (node.HasAttribute("race")) info.isRace = node.GetAttribute("race") == "1";
		if (node.HasAttribute("closetime")) info.CloseTime = int.Parse(node.GetAttribute("closetime"));
		if (node.HasAttribute("alltime")) info.AllTime = int.Parse(node.GetAttribute("alltime"));
		if (node.HasAttribute("people")) info.popleNum = long.Parse(node.GetAttribute("people"));
		if (node.HasAttribute("racepool")) info.RacePool = node.GetAttribute("racepool");

		// iconbet is "multiple_num,...", the same form as the getSlotLvlUp reply.
		if (node.HasAttribute("iconbet"))
		{
			info.IconBet.Clear();
			foreach (string sig in SplitList(node.GetAttribute("iconbet")))
			{
				string[] iconBet = sig.Split('_');
				info.IconBet[ParseFloat(iconBet[0])] = int.Parse(iconBet[1]);
			}
		}
		if (node.HasAttribute("iconnow")) info.IconNowNum = int.Parse(node.GetAttribute("iconnow"));
		if (node.HasAttribute("iconfull")) info.IconFullNum = int.Parse(node.GetAttribute("iconfull"));
		if (node.HasAttribute("iconbonus")) info.IconBonus = int.Parse(node.GetAttribute("iconbonus"));

		// jackpot is "type_value_go_all,..." with type EM_JackPotType (1 Mini, 2 Major, 4 Grand); the
		// list is refilled in place.
		if (node.HasAttribute("jackpot"))
		{
			info.JackPot.Clear();
			foreach (string sig in SplitList(node.GetAttribute("jackpot")))
			{
				string[] val = sig.Split('_');
				SlotsMachineDB.JackPotData data = new SlotsMachineDB.JackPotData();
				data.JackPotType = int.Parse(val[0]);
				data.JackPotValue = ParseFloat(val[1]);
				data.JackPotGo = int.Parse(val[2]);
				data.JackPotAll = int.Parse(val[3]);
				info.JackPot.Add(data);
			}
		}

		if (node.HasAttribute("movieback")) info.IsMovieBack = node.GetAttribute("movieback") == "1";
		if (node.HasAttribute("minigame")) info.IsUseMiniGame = node.GetAttribute("minigame") == "1";
		if (node.HasAttribute("leftgame")) info.IsLeftMiniGame = node.GetAttribute("leftgame") == "1";
		if (node.HasAttribute("gametype")) info.GameType = int.Parse(node.GetAttribute("gametype"));
		if (node.HasAttribute("movie"))
		{
			info.requireMovie.Clear();
			foreach (string sig in SplitList(node.GetAttribute("movie")))
			{
				info.requireMovie.Add((EM_PlayMovieTrigger)int.Parse(sig));
			}
		}
	}

	/// <summary>
	/// Coming-soon tiles follow the real machines.
	/// </summary>
	private void ReIndexComingSoon()
	{
		for (int i = 0; i < m_ComeList.Count; i++)
		{
			m_ComeList[i].Index = m_MissionList.Count + i;
		}
	}

	private string[] SplitList(string value)
	{
		return value.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
	}

	private float ParseFloat(string value)
	{
		return float.Parse(value, CultureInfo.InvariantCulture);
	}

	#endregion
}
