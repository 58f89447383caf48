using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

/// <summary>
/// The coin packs of the shop and its artwork, from the root/shop section of getLoadingInfo, and
/// the server check of a Google purchase.
/// </summary>
public class ShopDB : DataBase
{
	#region Var

	/// <summary>
	/// 商品
	/// </summary>
	public class ShopItem
	{
		public int index;//1开始的位置
		public string Pid = string.Empty;//Google product id
		public int type;//2为默认选中
		public long gold;
		public string price = string.Empty;
	}

	List<ShopItem> m_ItemList = new List<ShopItem>();//ordered by index

	private string m_ShopInfoId = "0";
	private string m_ShopBGPic = string.Empty;
	private string m_ShopClosePic = string.Empty;
	private string m_ShopBuyPic = string.Empty;
	private string m_NotEnoughPic = string.Empty;
	private string m_BuyEffect = "0";

	XmlDocument m_xmlDoc = new XmlDocument();

	#endregion

	public ShopDB()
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

	public int V_ShopItemNum { get { return m_ItemList.Count; } }

	/// <summary>
	/// 商城布局id，也是图片缓存名 shop/&lt;id&gt;_back.png
	/// </summary>
	public string V_ShopInfoId { get { return m_ShopInfoId; } }

	public string V_ShopBGPic { get { return m_ShopBGPic; } }

	public string V_ShopClosePic { get { return m_ShopClosePic; } }

	public string V_ShopBuyPic { get { return m_ShopBuyPic; } }

	public string V_NotEnoughPic { get { return m_NotEnoughPic; } }

	/// <summary>
	/// "1" 显示购买按钮特效
	/// </summary>
	public string V_BuyEffect { get { return m_BuyEffect; } }

	/// <summary>
	/// The index is 1-based; null when no item has it.
	/// </summary>
	public ShopItem F_GetItemByIndex(int index)
	{
		for (int i = 0; i < m_ItemList.Count; i++)
		{
			if (m_ItemList[i].index == index)
			{
				return m_ItemList[i];
			}
		}
		return null;
	}

	/// <summary>
	/// 服务器验证Google支付 (the purchase was already consumed on the phone)
	/// </summary>
	public void F_CheckBuyIsSuccess(string pid, string sku, string token)
	{
		Hashtable hash = new Hashtable();
		hash.Add("pid", pid);
		hash.Add("sku", sku);
		hash.Add("token", token);
		NetManager.RequestCallbackStringTable callBack = CheckBuy_CallBack;
		m_ControlMgr.m_WebHelper.F_PostInfoGetResult("checkBuyItem", hash, callBack, true);
	}

	#endregion

	#region Web_CallBack

	/// <summary>
	/// 商城信息 (getLoadingInfo)
	/// xml格式
	/// <root>
	/// <shop id="2" back="url" close="url" buy="url" notenough="url" effect="1">
	///   <item index="1" pid="coins_1" type="1" gold="10000" price="$0.99" />
	/// </shop>
	/// </root>
	/// Without a shop node the old shop stays; ShopOk is sent either way.
	/// </summary>
	public void ShopInfo_CallBack(string xml)
	{
		m_xmlDoc.LoadXml(xml);
		XmlElement node = (XmlElement)m_xmlDoc.SelectSingleNode("root/shop");
		if (node != null)
		{
			m_ShopInfoId = node.GetAttribute("id");
			m_ShopBGPic = node.GetAttribute("back");
			m_ShopClosePic = node.GetAttribute("close");
			m_ShopBuyPic = node.GetAttribute("buy");
			m_NotEnoughPic = node.GetAttribute("notenough");
			m_BuyEffect = node.GetAttribute("effect");

			m_ItemList.Clear();
			XmlNodeList nodelist = node.SelectNodes("item");
			for (int i = 0; i < nodelist.Count; i++)
			{
				XmlElement itemNode = (XmlElement)nodelist[i];
				ShopItem item = new ShopItem();
				item.index = int.Parse(itemNode.GetAttribute("index"));
				item.Pid = itemNode.GetAttribute("pid");
				item.type = int.Parse(itemNode.GetAttribute("type"));
				item.gold = long.Parse(itemNode.GetAttribute("gold"));
				item.price = itemNode.GetAttribute("price");
				// Kept in index order.
				int pos = 0;
				while (pos < m_ItemList.Count && m_ItemList[pos].index <= item.index)
				{
					pos++;
				}
				m_ItemList.Insert(pos, item);
			}
		}
		m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.ShopOk, null, null);
	}

	/// <summary>
	/// 支付验证结果
	/// xml格式
	/// <root>
	/// <pay stu="1" gold="260000" />
	/// </root>
	/// stu 1: the new balance is set, CheckPay closes the shop and ShopPayEnd shows "true"; the VIP
	/// exp grew, so VIP is asked again. Anything else (also an empty reply): CheckPay and "false".
	/// </summary>
	public void CheckBuy_CallBack(string xml)
	{
		m_xmlDoc.LoadXml(xml);
		XmlElement node = (XmlElement)m_xmlDoc.SelectSingleNode("root/pay");
		if (node != null && node.GetAttribute("stu") == "1")
		{
			m_ControlMgr.m_DBMgr.m_LvDB.F_SetPlayerPoint(long.Parse(node.GetAttribute("gold")));
			m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.CheckPay, null, null);
			m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.ShopPayEnd, "true", null, string.Empty);
			m_ControlMgr.m_DBMgr.m_VipDB.F_GetVipInfo();
		}
		else
		{
			m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.CheckPay, null, null);
			m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.ShopPayEnd, "false", null, string.Empty);
		}
	}

	#endregion
}
