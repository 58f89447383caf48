using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using UnityEngine;

/// <summary>
/// The pick-a-box bonus game (scenes MiniGame, Redouble, SameDouble, PicksDouble, PicksMutli). The
/// server owns the game: F_InitMiniGame asks it for the game of the machine being played
/// (getMiniGameInfo: the box prizes in opening order and the scene layout); the box that ends the
/// game asks it to pay (getMiniGameEnd: the win and the new balance). Boxes are opened until an
/// empty one ends the game; later openings only reveal what was left.
/// </summary>
public class RedoubleDB : DataBase
{
	#region Var

	/// <summary>
	/// 小游戏界面布局
	/// </summary>
	public class GamePos
	{
		public Vector2 UpLabPos = new Vector2(0f, 40f);//盒子上分数的位置
		public Vector2 UpLabSize = new Vector2(36f, 36f);
		public Vector2 LabSize = new Vector2(48f, 48f);//总分字体大小
		public Vector2 scor = new Vector2(0f, 300f);//总分位置
		public Vector2 startWinPos = new Vector2(0f, 0f);
		public Vector2 startBtnPos = new Vector2(0f, -160f);
		public Vector2 startInfoPos = new Vector2(0f, 60f);
		public List<float> CovertImgZoom = new List<float>();//每个盒子的缩放
		public Color ScoreColor = new Color(1f, 0.85f, 0.2f);
		public Color NotSelColor = new Color(0.5f, 0.5f, 0.5f);
		public Color LabColor = new Color(1f, 1f, 1f);
		public string LabFails = "X";//空盒子显示
	}

	const string INFO_ACTION = "getMiniGameInfo";
	const string END_ACTION = "getMiniGameEnd";

	XmlDocument m_xmlDoc = new XmlDocument();

	GamePos m_GamePos = new GamePos();
	List<int> m_BoxScore = new List<int>();//按打开顺序
	private int m_BoxNum;
	private int m_MissionId;
	private bool m_IsGameReady;//服务器的小游戏已到
	private bool m_IsGameEnd = true;
	private int m_SelectReward;
	private int m_PlayMiniGameGet;
	private int m_PlayMiniGameGetSpc;
	private int m_GetAllReward;
	private bool m_IsPlayedMiniGame;

	#endregion

	public RedoubleDB()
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
		m_BoxScore.Clear();
		m_BoxNum = 0;
		m_IsGameReady = false;
		m_IsGameEnd = true;
		m_SelectReward = 0;
	}

	#endregion

	#region Interface

	public GamePos V_GetGamePos { get { return m_GamePos; } }

	/// <summary>
	/// 本局小游戏已赢的金币
	/// </summary>
	public int V_SelectReward { get { return m_SelectReward; } }

	/// <summary>
	/// Winnings already in the balance but not yet rolled in by the game HUD.
	/// </summary>
	public int V_PlayMiniGameGet { get { return m_PlayMiniGameGet; } set { m_PlayMiniGameGet = value; } }

	/// <summary>
	/// Above 0 once the server has answered the end of a game; the game scene reads and resets it.
	/// </summary>
	public int V_PlayMiniGameGetSpc { get { return m_PlayMiniGameGetSpc; } set { m_PlayMiniGameGetSpc = value; } }

	/// <summary>
	/// Total of the last game for the win pop-up; 0 afterwards.
	/// </summary>
	public int V_GetAllReward { get { return m_GetAllReward; } set { m_GetAllReward = value; } }

	public bool V_IsPlayedMiniGame { get { return m_IsPlayedMiniGame; } set { m_IsPlayedMiniGame = value; } }

	/// <summary>
	/// The server's game is in (sent with miniGameOk); false when it refused or did not answer.
	/// </summary>
	public bool V_IsGameReady { get { return m_IsGameReady; } }

	/// <summary>
	/// The last box opened ended the game (or no game is running).
	/// </summary>
	public bool V_IsGameEnd { get { return m_IsGameEnd; } }

	/// <summary>
	/// 盒子数量
	/// </summary>
	public int V_BoxNum { get { return m_BoxNum; } }

	/// <summary>
	/// 进入小游戏前准备: asks the server for the game of the machine being played; the reply sends
	/// miniGameOk.
	/// </summary>
	public void F_InitMiniGame()
	{
		F_ReSetData();
		m_IsPlayedMiniGame = true;
		m_PlayMiniGameGetSpc = 0;
		m_MissionId = m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.Id;

		NetManager.RequestCallbackStringTable callBack = MiniGameInfo_CallBack;
		Hashtable hash = new Hashtable();
		hash.Add("slotId", m_MissionId);
		m_ControlMgr.m_WebHelper.F_PostInfoGetResult(INFO_ACTION, hash, callBack, true);
	}

	/// <summary>
	/// Prize of the next box opened, 0 for an empty one. While the game runs a prize adds to
	/// V_SelectReward, and an empty box (or the last one) ends the game and asks the server to pay;
	/// afterwards it only reveals.
	/// </summary>
	public int F_GetShowScore()
	{
		int score = 0;
		if (m_BoxScore.Count > 0)
		{
			score = m_BoxScore[0];
			m_BoxScore.RemoveAt(0);
		}
		if (!m_IsGameEnd)
		{
			if (score > 0)
			{
				m_SelectReward += score;
			}
			if (score <= 0 || m_BoxScore.Count == 0)
			{
				EndMiniGame();
			}
		}
		return score;
	}

	#endregion

	#region Web_CallBack

	/// <summary>
	/// 小游戏
	/// xml格式
	/// <root>
	/// <minigame id="1" box="15000,0,2000,1000" />
	/// <gamepos uplabpos="0,40" uplabsize="36,36" labsize="48,48" scor="0,300" startwinpos="0,0"
	///   startbtnpos="0,-160" startinfopos="0,60" zoom="1,1,1,1" scorecolor="1,0.85,0.2"
	///   notselcolor="0.5,0.5,0.5" labcolor="1,1,1" labfails="X" />
	/// </root>
	/// box: the prizes in opening order, one per box (0 = empty); gamepos attributes are optional.
	/// An error or no network gives an empty root: no game.
	/// </summary>
	public void MiniGameInfo_CallBack(string xml)
	{
		m_xmlDoc.LoadXml(xml);
		XmlElement node = (XmlElement)m_xmlDoc.SelectSingleNode("root/minigame");
		if (node != null)
		{
			foreach (string sig in SplitList(node.GetAttribute("box")))
			{
				m_BoxScore.Add(int.Parse(sig, CultureInfo.InvariantCulture));
			}
		}
		m_BoxNum = m_BoxScore.Count;
		m_GamePos = ReadGamePos((XmlElement)m_xmlDoc.SelectSingleNode("root/gamepos"));
		m_IsGameReady = m_BoxNum > 0;
		m_IsGameEnd = !m_IsGameReady;
		m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.miniGameOk, null, null);
	}

	/// <summary>
	/// 小游戏结算
	/// xml格式
	/// <root>
	/// <minigame id="1" win="15000" gold="65000" />
	/// </root>
	/// The win is in the new balance; the game scene holds it back and rolls it in. Without an
	/// answer the server keeps the game, and the machine offers it again on the next entry.
	/// </summary>
	public void MiniGameEnd_CallBack(string xml)
	{
		m_xmlDoc.LoadXml(xml);
		XmlElement node = (XmlElement)m_xmlDoc.SelectSingleNode("root/minigame");
		if (node != null)
		{
			int win = int.Parse(node.GetAttribute("win"), CultureInfo.InvariantCulture);
			m_GetAllReward = win;
			m_PlayMiniGameGet = win;
			m_ControlMgr.m_DBMgr.m_LvDB.F_SetPlayerPoint(long.Parse(node.GetAttribute("gold"), CultureInfo.InvariantCulture));
			MissionDB.MissionInfo info = m_ControlMgr.m_DBMgr.m_MissionDB.F_GetChapterInfoById(m_MissionId);
			if (info != null)
			{
				info.IsLeftMiniGame = false;
			}
		}
		m_PlayMiniGameGetSpc = 1;
	}

	#endregion

	#region Private

	private void EndMiniGame()
	{
		m_IsGameEnd = true;
		NetManager.RequestCallbackStringTable callBack = MiniGameEnd_CallBack;
		Hashtable hash = new Hashtable();
		hash.Add("slotId", m_MissionId);
		m_ControlMgr.m_WebHelper.F_PostInfoGetResult(END_ACTION, hash, callBack, true);
	}

	// Missing attributes keep the defaults; every box gets a zoom (1 by default).
	private GamePos ReadGamePos(XmlElement node)
	{
		GamePos pos = new GamePos();
		if (node != null)
		{
			pos.UpLabPos = ReadVector2(node, "uplabpos", pos.UpLabPos);
			pos.UpLabSize = ReadVector2(node, "uplabsize", pos.UpLabSize);
			pos.LabSize = ReadVector2(node, "labsize", pos.LabSize);
			pos.scor = ReadVector2(node, "scor", pos.scor);
			pos.startWinPos = ReadVector2(node, "startwinpos", pos.startWinPos);
			pos.startBtnPos = ReadVector2(node, "startbtnpos", pos.startBtnPos);
			pos.startInfoPos = ReadVector2(node, "startinfopos", pos.startInfoPos);
			pos.CovertImgZoom = ReadFloatList(node.GetAttribute("zoom"));
			pos.ScoreColor = ReadColor(node, "scorecolor", pos.ScoreColor);
			pos.NotSelColor = ReadColor(node, "notselcolor", pos.NotSelColor);
			pos.LabColor = ReadColor(node, "labcolor", pos.LabColor);
			if (node.HasAttribute("labfails"))
			{
				pos.LabFails = node.GetAttribute("labfails");
			}
		}
		while (pos.CovertImgZoom.Count < m_BoxNum)
		{
			pos.CovertImgZoom.Add(1f);
		}
		return pos;
	}

	private Vector2 ReadVector2(XmlElement node, string name, Vector2 def)
	{
		List<float> val = ReadFloatList(node.GetAttribute(name));
		return val.Count >= 2 ? new Vector2(val[0], val[1]) : def;
	}

	private Color ReadColor(XmlElement node, string name, Color def)
	{
		List<float> val = ReadFloatList(node.GetAttribute(name));
		if (val.Count < 3)
		{
			return def;
		}
		return new Color(val[0], val[1], val[2], val.Count > 3 ? val[3] : 1f);
	}

	private List<float> ReadFloatList(string value)
	{
		List<float> list = new List<float>();
		foreach (string sig in SplitList(value))
		{
			list.Add(float.Parse(sig, CultureInfo.InvariantCulture));
		}
		return list;
	}

	private string[] SplitList(string value)
	{
		return value.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
	}

	#endregion
}
