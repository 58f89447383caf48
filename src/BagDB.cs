using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

/// <summary>
/// The gift bag: the start-game bags and bag bonuses of getLoadingInfo, the whole bag list, the
/// claim of one gift and the coins for a watched video ad.
/// </summary>
public class BagDB : DataBase
{
	#region Var

	/// <summary>
	/// 背包礼物
	/// </summary>
	public class BagInfo
	{
		public int Id;
		public int Type;//EM_BonusStyle
		public long Bonus;
		public string FromId = string.Empty;//赠送者FB id
		public string FromName = string.Empty;
		public string Time = string.Empty;//"Y_M_D_h_m_s"
	}

	List<BagInfo> m_StartGameBagList = new List<BagInfo>();
	List<BagInfo> m_BagBonusList = new List<BagInfo>();
	List<BagInfo> m_BagList = new List<BagInfo>();
	private int m_AdCoins;

	XmlDocument m_xmlDoc = new XmlDocument();

	#endregion

	public BagDB()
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
	}

	#endregion

	#region Interface

	/// <summary>
	/// 登录时获得的礼包数量
	/// </summary>
	public int V_StartGameBagNum { get { return m_StartGameBagList.Count; } }

	/// <summary>
	/// 第一个登录礼包的id，没有为0
	/// </summary>
	public int V_StartGameBagID { get { return m_StartGameBagList.Count > 0 ? m_StartGameBagList[0].Id : 0; } }

	/// <summary>
	/// The lobby removes the head after each claim.
	/// </summary>
	public List<BagInfo> V_StartGameBagList { get { return m_StartGameBagList; } }

	/// <summary>
	/// The lobby clears it once it has shown it.
	/// </summary>
	public List<BagInfo> V_BagBonusList { get { return m_BagBonusList; } }

	/// <summary>
	/// 背包列表的数量
	/// </summary>
	public int V_BagInfoNum { get { return m_BagList.Count; } }

	/// <summary>
	/// One row of the bag list for the row script; null out of range.
	/// </summary>
	public BagInfo F_GetBagInfoByIndex(int index)
	{
		if (index >= 0 && index < m_BagList.Count)
		{
			return m_BagList[index];
		}
		return null;
	}

	/// <summary>
	/// 视频广告获得的金币
	/// </summary>
	public int V_AdCoins { get { return m_AdCoins; } }

	/// <summary>
	/// 获取背包列表
	/// </summary>
	public void F_GetALLGift()
	{
		NetManager.RequestCallbackStringTable callBack = BagList_CallBack;
		m_ControlMgr.m_WebHelper.F_PostInfoGetResult("getBagList", null, callBack, true);
	}

	/// <summary>
	/// 领取一个礼物 (flag is always 0 in the callers)
	/// </summary>
	public void F_GetGiftById(int id, int flag)
	{
		Hashtable hash = new Hashtable();
		hash.Add("bagid", id);
		hash.Add("flag", flag);
		NetManager.RequestCallbackStringTable callBack = GetGift_CallBack;
		m_ControlMgr.m_WebHelper.F_PostInfoGetResult("getBagGift", hash, callBack, true);
	}

	/// <summary>
	/// 看完视频广告后领取金币
	/// </summary>
	public void F_GetADCoins()
	{
		NetManager.RequestCallbackStringTable callBack = ADCoins_CallBack;
		m_ControlMgr.m_WebHelper.F_PostInfoGetResult("getAdCoins", null, callBack, true);
	}

	#endregion

	#region Web_CallBack

	/// <summary>
	/// 登录礼包 (getLoadingInfo); sends no event, the lobby reads the count in Start
	/// xml格式
	/// <root>
	/// <startbag id="31" type="1" bonus="5000" />
	/// <bagbonus id="32" type="1" bonus="2000" />
	/// </root>
	/// Both lists are rebuilt, so an empty reply leaves none.
	/// </summary>
	public void StartGameBagInfo_CallBack(string xml)
	{
		m_xmlDoc.LoadXml(xml);
		ReadBagList(m_xmlDoc.SelectNodes("root/startbag"), m_StartGameBagList);
		ReadBagList(m_xmlDoc.SelectNodes("root/bagbonus"), m_BagBonusList);
	}

	/// <summary>
	/// 背包列表
	/// xml格式
	/// <root>
	/// <bag id="11" type="1" bonus="5000" aid="1000123" acc="Tom" time="2024_5_1_10_0_0" />
	/// </root>
	/// Sorted by id (oldest gift first); the count also becomes LvDB.V_BagNum. bagListOK and
	/// BagListSortOK are sent also for an empty reply (an empty bag).
	/// </summary>
	public void BagList_CallBack(string xml)
	{
		m_xmlDoc.LoadXml(xml);
		ReadBagList(m_xmlDoc.SelectNodes("root/bag"), m_BagList);
		m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.bagListOK, null, null);

		m_BagList.Sort(delegate(BagInfo a, BagInfo b) { return a.Id.CompareTo(b.Id); });
		m_ControlMgr.m_DBMgr.m_LvDB.V_BagNum = m_BagList.Count;
		m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.BagListSortOK, null, null);
	}

	/// <summary>
	/// 领取结果
	/// xml格式
	/// <root>
	/// <bag id="11" stu="1" bonus="5000" gold="125000" bagnum="2" />
	/// </root>
	/// stu 1 sets the balance and the bag count and sends GetBagOK; anything else GetBagNotOK.
	/// </summary>
	public void GetGift_CallBack(string xml)
	{
		m_xmlDoc.LoadXml(xml);
		XmlElement node = (XmlElement)m_xmlDoc.SelectSingleNode("root/bag");
		if (node != null && node.GetAttribute("stu") == "1")
		{
			if (node.HasAttribute("bagnum"))
			{
				m_ControlMgr.m_DBMgr.m_LvDB.V_BagNum = int.Parse(node.GetAttribute("bagnum"));
			}
			m_ControlMgr.m_DBMgr.m_LvDB.F_SetPlayerPoint(long.Parse(node.GetAttribute("gold")));
			m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.GetBagOK, null, null);
		}
		else
		{
			m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.GetBagNotOK, null, null);
		}
	}

	/// <summary>
	/// 视频广告金币
	/// xml格式
	/// <root>
	/// <ad coins="500" gold="125500" />
	/// </root>
	/// The balance is set quietly (the game HUD rolls V_AdCoins in on OnlyAddCoinAdmin); without a
	/// node V_AdCoins is 0. AdVideoEndAddCoin is sent either way.
	/// </summary>
	public void ADCoins_CallBack(string xml)
	{
		m_xmlDoc.LoadXml(xml);
		m_AdCoins = 0;
		XmlElement node = (XmlElement)m_xmlDoc.SelectSingleNode("root/ad");
		if (node != null)
		{
			m_AdCoins = int.Parse(node.GetAttribute("coins"));
			m_ControlMgr.m_DBMgr.m_LvDB.F_SetPlayerPoint(long.Parse(node.GetAttribute("gold")));
		}
		m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.AdVideoEndAddCoin, null, null);
	}

	#endregion

	#region Private

	private void ReadBagList(XmlNodeList nodelist, List<BagInfo> list)
	{
		list.Clear();
		if (nodelist == null)
		{
			return;
		}
		for (int i = 0; i < nodelist.Count; i++)
		{
			XmlElement node = (XmlElement)nodelist[i];
			BagInfo info = new BagInfo();
			info.Id = int.Parse(node.GetAttribute("id"));
			info.Type = int.Parse(node.GetAttribute("type"));
			info.Bonus = long.Parse(node.GetAttribute("bonus"));
			info.FromId = node.GetAttribute("aid");
			info.FromName = node.GetAttribute("acc");
			info.Time = node.GetAttribute("time");
			list.Add(info);
		}
	}

	#endregion
}
