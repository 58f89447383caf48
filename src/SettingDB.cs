using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using UnityEngine;

/// <summary>
/// Settings kept on the phone (account, sound, tutorial, news read time, bets and pack dates per
/// machine, all through PlayerPrefs) plus the promotions, news, not-enough-coins offers and the
/// player's statistics sent by the server.
/// </summary>
public class SettingDB : DataBase
{
	#region Var

	/// <summary>
	/// 活动信息. Images are cached as active/&lt;Id&gt;_back|_goto|_close.png.
	/// </summary>
	public class ActivityInfo
	{
		public int Id;
		public string ActiveImgAdd = string.Empty;
		public string GotoImgAdd = string.Empty;
		public string CloseImgAdd = string.Empty;
		public float Rate;//显示的概率 0..1
		public string info = string.Empty;//Google product id of the offer
		public Vector4 GotoInfo;//x,y position, z,w button size
		public Vector4 CloseInfo;
		public bool IsLimitShop;//限时商城活动
	}

	/// <summary>
	/// 金币不足时的付费推荐. Images are cached as MoneyNotEnough/&lt;Id&gt;_back|_goto|_close.png.
	/// </summary>
	public class NotEnoughCoinsInfo
	{
		public int Id;
		public string info = string.Empty;//Google product id
		public string ActiveImgAdd = string.Empty;
		public string GotoImgAdd = string.Empty;
		public string CloseImgAdd = string.Empty;
		public Vector4 GotoInfo;//x,y position, z,w collider size
		public Vector4 CloseInfo;
	}

	/// <summary>
	/// 玩家统计信息, shown as-is.
	/// </summary>
	public class WinsLog
	{
		public string HightWin = "0";
		public string Hightration = "0";
		public string FreeSpin = "0";
		public string MiniGame = "0";
		public string NextLevelExp = "0";
		public string NextLevelBonus = "0";
		public string NextLevelBet = "0";
		public string RaceHighWin = "0";
	}

	/// <summary>
	/// 新闻. NewsTime is "Y_M_D_h_m_s".
	/// </summary>
	public class NewsInfo
	{
		public int Id;
		public string NewsTime = "0";
		public string Title = string.Empty;
		public string Info = string.Empty;
	}

	//PlayerPrefs keys
	private const string KeyUserId = "UsedUserId";
	private const string KeyFBState = "FBState";
	private const string KeyFBId = "UsedFBId";
	private const string KeyFBNick = "FBNickName";
	private const string KeySound = "Sound";
	private const string KeyEffect = "Effect";
	private const string KeyNovice = "NoviceTips";
	private const string KeyVistPlay = "IsVistPlay";
	private const string KeyNewsTime = "NewsTime";
	private const string KeyMissionBet = "MissionUseBet";
	private const string KeyMissionRes = "MissionRes";

	private string m_UsedUserId = "0";
	private EM_AccoutStyle m_FBState = EM_AccoutStyle.None;
	private string m_UsedFBId = "0";
	private string m_FBNickName = "0";
	private int m_Sound = 1;
	private int m_Effect = 1;
	private int m_NoviceTips = 0;
	private bool m_IsVistPlay;
	private string m_NewsTime = "0";

	Dictionary<int, float> m_MissionBet = new Dictionary<int, float>();//key:mission id
	Dictionary<int, List<int>> m_MissionRes = new Dictionary<int, List<int>>();//key:mission id value:Y,M,D

	List<ActivityInfo> m_ActivityList = new List<ActivityInfo>();
	private int m_ShowActiveIndex;

	List<NewsInfo> m_NewsList = new List<NewsInfo>();//index 0 is the newest

	Dictionary<int, NotEnoughCoinsInfo> m_NotEnoughDic = new Dictionary<int, NotEnoughCoinsInfo>();
	private int m_NotEnoughCoinId;
	private int m_IfShopFirst = (int)EM_NotEnoughType.OnlyShop;
	private bool m_IfAd;

	WinsLog m_SelfLog = new WinsLog();

	XmlDocument m_xmlDoc = new XmlDocument();

	#endregion

	public SettingDB()
	{
		m_xmlDoc.XmlResolver = null;
	}

	#region Override

	public override void F_InitData()
	{
		// Everything kept on the phone is read back here; missing keys keep the defaults.
		m_UsedUserId = PlayerPrefs.GetString(KeyUserId, "0");
		m_FBState = (EM_AccoutStyle)PlayerPrefs.GetInt(KeyFBState, (int)EM_AccoutStyle.None);
		m_UsedFBId = PlayerPrefs.GetString(KeyFBId, "0");
		m_FBNickName = PlayerPrefs.GetString(KeyFBNick, "0");
		m_Sound = PlayerPrefs.GetInt(KeySound, 1);
		m_Effect = PlayerPrefs.GetInt(KeyEffect, 1);
		m_NoviceTips = PlayerPrefs.GetInt(KeyNovice, 0);
		m_IsVistPlay = PlayerPrefs.GetInt(KeyVistPlay, 0) == 1;
		m_NewsTime = PlayerPrefs.GetString(KeyNewsTime, "0");

		// "id:bet;id:bet"
		m_MissionBet.Clear();
		foreach (string sig in PlayerPrefs.GetString(KeyMissionBet, string.Empty).Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
		{
			string[] val = sig.Split(':');
			int id;
			float bet;
			if (val.Length == 2 && int.TryParse(val[0], out id) && float.TryParse(val[1], NumberStyles.Float, CultureInfo.InvariantCulture, out bet))
			{
				m_MissionBet[id] = bet;
			}
		}

		// "id:Y_M_D;id:Y_M_D"
		m_MissionRes.Clear();
		foreach (string sig in PlayerPrefs.GetString(KeyMissionRes, string.Empty).Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
		{
			string[] val = sig.Split(':');
			int id;
			if (val.Length != 2 || !int.TryParse(val[0], out id))
			{
				continue;
			}
			string[] ymd = val[1].Split('_');
			int y, m, d;
			if (ymd.Length == 3 && int.TryParse(ymd[0], out y) && int.TryParse(ymd[1], out m) && int.TryParse(ymd[2], out d))
			{
				m_MissionRes[id] = new List<int> { y, m, d };
			}
		}
	}

	protected override void CheckAllDataReal()
	{
	}

	public override void F_GetGameDataFromServer()
	{
	}

	public override void F_ReSetData()
	{
		// Only the promotion pop-up cursor is reset; what is kept on the phone stays.
		m_ShowActiveIndex = 0;
	}

	#endregion

	#region Local settings

	/// <summary>
	/// 上次登录的服务器id，"0"为没有
	/// </summary>
	public string V_UsedUserId { get { return m_UsedUserId; } set { m_UsedUserId = value; SaveString(KeyUserId, value); } }

	/// <summary>
	/// 上次登录方式，FaceBook以外都走游客登录
	/// </summary>
	public EM_AccoutStyle V_FBState { get { return m_FBState; } set { m_FBState = value; SaveInt(KeyFBState, (int)value); } }

	/// <summary>
	/// FB id，"0"为没有
	/// </summary>
	public string V_UsedFBId { get { return m_UsedFBId; } set { m_UsedFBId = value; SaveString(KeyFBId, value); } }

	/// <summary>
	/// FB名字，"0"为没有
	/// </summary>
	public string V_FBNickName { get { return m_FBNickName; } set { m_FBNickName = value; SaveString(KeyFBNick, value); } }

	/// <summary>
	/// 音乐 1开 0关
	/// </summary>
	public int V_Sound { get { return m_Sound; } set { m_Sound = value; SaveInt(KeySound, value); } }

	/// <summary>
	/// 音效 非0为开
	/// </summary>
	public int V_Effect { get { return m_Effect; } set { m_Effect = value; SaveInt(KeyEffect, value); } }

	/// <summary>
	/// 新手引导 0未完成 1完成
	/// </summary>
	public int V_NoviceTips { get { return m_NoviceTips; } set { m_NoviceTips = value; SaveInt(KeyNovice, value); } }

	/// <summary>
	/// 玩家已经去过评分页面
	/// </summary>
	public bool V_IsVistPlay { get { return m_IsVistPlay; } set { m_IsVistPlay = value; SaveInt(KeyVistPlay, value ? 1 : 0); } }

	/// <summary>
	/// The spin-end chain (SlotsWinLineMgr) stops when this is true but opens no rate alert and
	/// nothing calls its CloseRateWin, so a true value would stall every later spin. The prompt is
	/// therefore never due from here; the store page is reached through GoToRate_pre.
	/// </summary>
	public bool V_NeedShowRate { get { return false; } }

	/// <summary>
	/// 玩家上次读新闻的时间 "Y_M_D_h_m_s"，"0"为从未读过
	/// </summary>
	public string V_NewsTime { get { return m_NewsTime; } set { m_NewsTime = value; SaveString(KeyNewsTime, value); } }

	/// <summary>
	/// 记录登录方式
	/// </summary>
	public void F_FBUserLogin(bool isFB, string fbId)
	{
		V_UsedFBId = fbId;
		V_FBState = isFB ? EM_AccoutStyle.FaceBook : EM_AccoutStyle.Guest;
	}

	/// <summary>
	/// 保存每个关卡上次的下注
	/// </summary>
	public void F_SaveMissionUseBet(int missionId, float bet)
	{
		m_MissionBet[missionId] = bet;
		SaveMissionBet();
	}

	/// <summary>
	/// 关卡上次的下注，没有记录为0
	/// </summary>
	public float F_GetMissionUseBet(int missionId)
	{
		float bet;
		return m_MissionBet.TryGetValue(missionId, out bet) ? bet : 0;
	}

	/// <summary>
	/// 清除所有关卡的下注记录
	/// </summary>
	public void F_CleanUseBetInfo()
	{
		m_MissionBet.Clear();
		SaveMissionBet();
	}

	/// <summary>
	/// 记录关卡资源包的使用日期 [Y,M,D]
	/// </summary>
	public void F_SaveMissionRes(int missionId, List<int> ymd)
	{
		if (ymd == null || ymd.Count < 3)
		{
			Debug.LogError("资源日期格式错误：" + missionId);
			return;
		}
		m_MissionRes[missionId] = new List<int> { ymd[0], ymd[1], ymd[2] };
		SaveMissionRes();
	}

	/// <summary>
	/// Ids of the machines with a stored date, or null when there is none. A copy, so callers may
	/// delete entries while they walk it.
	/// </summary>
	public List<int> F_GetMissionResKey()
	{
		if (m_MissionRes.Count == 0)
		{
			return null;
		}
		return new List<int>(m_MissionRes.Keys);
	}

	/// <summary>
	/// [Y,M,D] of the machine's pack, or null.
	/// </summary>
	public List<int> F_GetMissionRes(int missionId)
	{
		if (m_MissionRes.ContainsKey(missionId))
		{
			return new List<int>(m_MissionRes[missionId]);
		}
		return null;
	}

	public void F_DelMissionRes(int missionId)
	{
		if (m_MissionRes.Remove(missionId))
		{
			SaveMissionRes();
		}
	}

	#endregion

	#region Activity

	public int V_ActivityInfoNum { get { return m_ActivityList.Count; } }

	/// <summary>
	/// 活动弹窗链的当前序号
	/// </summary>
	public int V_ShowActiveIndex { get { return m_ShowActiveIndex; } set { m_ShowActiveIndex = value; } }

	/// <summary>
	/// null when the index is out of range.
	/// </summary>
	public ActivityInfo F_GetActiveByIndex(int index)
	{
		if (index >= 0 && index < m_ActivityList.Count)
		{
			return m_ActivityList[index];
		}
		return null;
	}

	public bool F_IsLimitShopping()
	{
		return F_GetLimitIndex() >= 0;
	}

	/// <summary>
	/// The list index of the limited-time shop promotion, as the text of the ActiveInfo alert
	/// (the same index ScenceView passes); "-1" when there is none.
	/// </summary>
	public string F_GetLimitShoppingIndex()
	{
		return F_GetLimitIndex().ToString();
	}

	/// <summary>
	/// 重新获取活动信息 (every 180 s in the lobby and the game)
	/// </summary>
	public void F_GetAllPreferential()
	{
		NetManager.RequestCallbackStringTable callBack = PreferentialInfo_CallBack;
		m_ControlMgr.m_WebHelper.F_PostInfoGetResult("getActivityInfo", null, callBack, false);
	}

	/// <summary>
	/// 活动信息
	/// xml格式
	/// <root>
	/// <active id="7" rate="0.5" back="url" goto="url" close="url" pid="coins_offer_1" gotoinfo="0,-150,300,90" closeinfo="280,200,60,60" limit="0" />
	/// </root>
	/// The list is rebuilt from every reply, so an empty reply leaves no promotions; ActiveOk is
	/// sent either way.
	/// </summary>
	public void PreferentialInfo_CallBack(string xml)
	{
		m_xmlDoc.LoadXml(xml);
		m_ActivityList.Clear();
		XmlNodeList nodelist = m_xmlDoc.SelectNodes("root/active");
		if (nodelist != null)
		{
			for (int i = 0; i < nodelist.Count; i++)
			{
				XmlElement node = (XmlElement)nodelist[i];
				ActivityInfo info = new ActivityInfo();
				info.Id = int.Parse(node.GetAttribute("id"));
				info.Rate = ParseFloat(node.GetAttribute("rate"), 1f);
				info.ActiveImgAdd = node.GetAttribute("back");
				info.GotoImgAdd = node.GetAttribute("goto");
				info.CloseImgAdd = node.GetAttribute("close");
				info.info = node.GetAttribute("pid");
				info.GotoInfo = ParseVector4(node.GetAttribute("gotoinfo"));
				info.CloseInfo = ParseVector4(node.GetAttribute("closeinfo"));
				info.IsLimitShop = node.GetAttribute("limit") == "1";
				m_ActivityList.Add(info);
			}
		}
		m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.ActiveOk, null, null);
	}

	#endregion

	#region News

	public int V_NewInfoNum { get { return m_NewsList.Count; } }

	/// <summary>
	/// Index 0 is the newest; null when out of range.
	/// </summary>
	public NewsInfo F_GetNewByIndex(int index)
	{
		if (index >= 0 && index < m_NewsList.Count)
		{
			return m_NewsList[index];
		}
		return null;
	}

	/// <summary>
	/// 获取新闻
	/// </summary>
	public void F_GetAllNews()
	{
		NetManager.RequestCallbackStringTable callBack = newInfo_CallBack;
		m_ControlMgr.m_WebHelper.F_PostInfoGetResult("getNewsInfo", null, callBack, false);
	}

	/// <summary>
	/// 新闻信息
	/// xml格式
	/// <root>
	/// <news id="3" time="2024_5_1_10_0_0" title="..." info="..." />
	/// </root>
	/// Kept newest first whatever the reply order; AllNewsOk is sent also for an empty reply.
	/// </summary>
	public void newInfo_CallBack(string xml)
	{
		m_xmlDoc.LoadXml(xml);
		m_NewsList.Clear();
		XmlNodeList nodelist = m_xmlDoc.SelectNodes("root/news");
		if (nodelist != null)
		{
			for (int i = 0; i < nodelist.Count; i++)
			{
				XmlElement node = (XmlElement)nodelist[i];
				NewsInfo info = new NewsInfo();
				info.Id = int.Parse(node.GetAttribute("id"));
				info.NewsTime = node.GetAttribute("time");
				info.Title = node.GetAttribute("title");
				info.Info = node.GetAttribute("info");
				// Inserted before the first older item, so equal times keep the reply order.
				int pos = 0;
				while (pos < m_NewsList.Count && NewsTicks(m_NewsList[pos].NewsTime) >= NewsTicks(info.NewsTime))
				{
					pos++;
				}
				m_NewsList.Insert(pos, info);
			}
		}
		m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.AllNewsOk, null, null);
	}

	#endregion

	#region NotEnoughCoins

	public int V_NotEnoughCoinId { get { return m_NotEnoughCoinId; } }

	/// <summary>
	/// EM_NotEnoughType: 1 shop then offer, 2 offer only, 3 shop only
	/// </summary>
	public int V_IfShopFirst { get { return m_IfShopFirst; } }

	/// <summary>
	/// 是否播放视频广告
	/// </summary>
	public bool V_IfAd { get { return m_IfAd; } }

	public NotEnoughCoinsInfo F_GetNotEnoughCoinsByIndex(int id)
	{
		if (m_NotEnoughDic.ContainsKey(id))
		{
			return m_NotEnoughDic[id];
		}
		return null;
	}

	/// <summary>
	/// 金币不足的错误返回 (error 20001), read before WebHelper looks at the three values above
	/// xml格式
	/// <root>
	/// <error id="20001" msg="1234" />
	/// <notenough id="3" shop="1" ad="0" />
	/// <offer id="3" pid="coins_offer_1" back="url" goto="url" close="url" gotoinfo="0,-150,300,90" closeinfo="280,200,60,60" />
	/// </root>
	/// Without a notenough node the shop alone is offered. Offers update the records by id.
	/// </summary>
	public void NotEnoughCoinsInfo_CallBack(string xml)
	{
		m_xmlDoc.LoadXml(xml);

		m_NotEnoughCoinId = 0;
		m_IfShopFirst = (int)EM_NotEnoughType.OnlyShop;
		m_IfAd = false;
		XmlElement node = (XmlElement)m_xmlDoc.SelectSingleNode("root/notenough");
		if (node != null)
		{
			m_NotEnoughCoinId = int.Parse(node.GetAttribute("id"));
			m_IfShopFirst = int.Parse(node.GetAttribute("shop"));
			m_IfAd = node.GetAttribute("ad") == "1";
		}

		XmlNodeList nodelist = m_xmlDoc.SelectNodes("root/offer");
		if (nodelist != null)
		{
			for (int i = 0; i < nodelist.Count; i++)
			{
				XmlElement offer = (XmlElement)nodelist[i];
				NotEnoughCoinsInfo info = new NotEnoughCoinsInfo();
				info.Id = int.Parse(offer.GetAttribute("id"));
				info.info = offer.GetAttribute("pid");
				info.ActiveImgAdd = offer.GetAttribute("back");
				info.GotoImgAdd = offer.GetAttribute("goto");
				info.CloseImgAdd = offer.GetAttribute("close");
				info.GotoInfo = ParseVector4(offer.GetAttribute("gotoinfo"));
				info.CloseInfo = ParseVector4(offer.GetAttribute("closeinfo"));
				m_NotEnoughDic[info.Id] = info;
			}
		}
	}

	#endregion

	#region SelfLog

	public WinsLog V_SelfLog { get { return m_SelfLog; } }

	/// <summary>
	/// 获取玩家统计信息
	/// </summary>
	public void F_GetSelfLog()
	{
		NetManager.RequestCallbackStringTable callBack = SelfLog_CallBack;
		m_ControlMgr.m_WebHelper.F_PostInfoGetResult("getSelfLog", null, callBack, true);
	}

	/// <summary>
	/// xml格式
	/// <root>
	/// <log highwin="50000" highratio="120" freespin="35" minigame="4" nextexp="1200" nextbonus="5000" nextbet="50" racewin="20000" />
	/// </root>
	/// Without a log node the last values stay; SelfLog is sent either way.
	/// </summary>
	public void SelfLog_CallBack(string xml)
	{
		m_xmlDoc.LoadXml(xml);
		XmlElement node = (XmlElement)m_xmlDoc.SelectSingleNode("root/log");
		if (node != null)
		{
			m_SelfLog.HightWin = node.GetAttribute("highwin");
			m_SelfLog.Hightration = node.GetAttribute("highratio");
			m_SelfLog.FreeSpin = node.GetAttribute("freespin");
			m_SelfLog.MiniGame = node.GetAttribute("minigame");
			m_SelfLog.NextLevelExp = node.GetAttribute("nextexp");
			m_SelfLog.NextLevelBonus = node.GetAttribute("nextbonus");
			m_SelfLog.NextLevelBet = node.GetAttribute("nextbet");
			m_SelfLog.RaceHighWin = node.GetAttribute("racewin");
		}
		m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.SelfLog, null, null);
	}

	#endregion

	#region Private

	private void SaveString(string key, string value)
	{
		PlayerPrefs.SetString(key, value);
		PlayerPrefs.Save();
	}

	private void SaveInt(string key, int value)
	{
		PlayerPrefs.SetInt(key, value);
		PlayerPrefs.Save();
	}

	private void SaveMissionBet()
	{
		List<string> list = new List<string>();
		foreach (KeyValuePair<int, float> pair in m_MissionBet)
		{
			list.Add(pair.Key + ":" + pair.Value.ToString(CultureInfo.InvariantCulture));
		}
		SaveString(KeyMissionBet, string.Join(";", list.ToArray()));
	}

	private void SaveMissionRes()
	{
		List<string> list = new List<string>();
		foreach (KeyValuePair<int, List<int>> pair in m_MissionRes)
		{
			list.Add(pair.Key + ":" + pair.Value[0] + "_" + pair.Value[1] + "_" + pair.Value[2]);
		}
		SaveString(KeyMissionRes, string.Join(";", list.ToArray()));
	}

	private int F_GetLimitIndex()
	{
		for (int i = 0; i < m_ActivityList.Count; i++)
		{
			if (m_ActivityList[i].IsLimitShop)
			{
				return i;
			}
		}
		return -1;
	}

	/// <summary>
	/// "Y_M_D_h_m_s" as ticks for ordering; anything unreadable sorts last.
	/// </summary>
	private long NewsTicks(string time)
	{
		string[] fields = time.Split('_');
		if (fields.Length != 6)
		{
			return 0;
		}
		int[] parts = new int[6];
		for (int i = 0; i < 6; i++)
		{
			if (!int.TryParse(fields[i], out parts[i]))
			{
				return 0;
			}
		}
		try
		{
			return new DateTime(parts[0], parts[1], parts[2], parts[3], parts[4], parts[5]).Ticks;
		}
		catch (ArgumentOutOfRangeException)
		{
			return 0;
		}
	}

	private float ParseFloat(string value, float defaultValue)
	{
		float ret;
		if (float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out ret))
		{
			return ret;
		}
		return defaultValue;
	}

	/// <summary>
	/// "x,y,w,h"; missing entries are 0.
	/// </summary>
	private Vector4 ParseVector4(string value)
	{
		float[] v = new float[4];
		string[] fields = value.Split(',');
		for (int i = 0; i < 4 && i < fields.Length; i++)
		{
			v[i] = ParseFloat(fields[i], 0f);
		}
		return new Vector4(v[0], v[1], v[2], v[3]);
	}

	#endregion
}
