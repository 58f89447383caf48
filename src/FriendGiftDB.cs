using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

/// <summary>
/// Facebook friends: reports the invited friends (with the invite bonus) and the friends sent a
/// gift to the server.
/// </summary>
public class FriendGiftDB : DataBase
{
	#region Var

	private bool m_IsFBFriendInvited;//有邀请奖励等待显示

	XmlDocument m_xmlDoc = new XmlDocument();

	#endregion

	public FriendGiftDB()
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
		m_IsFBFriendInvited = false;
	}

	#endregion

	#region Interface

	/// <summary>
	/// Read-once: an invite bonus is waiting to be announced (alert 100000).
	/// </summary>
	public bool V_IsFBFriendInvited { get { if (m_IsFBFriendInvited) { m_IsFBFriendInvited = false; return true; } else { return false; } } }

	/// <summary>
	/// 上报邀请的FB好友 (comma-separated FB ids)
	/// </summary>
	public void F_FBInviteFriend(string fbIds)
	{
		Hashtable hash = new Hashtable();
		hash.Add("aids", fbIds);
		NetManager.RequestCallbackStringTable callBack = FBInvite_CallBack;
		m_ControlMgr.m_WebHelper.F_PostInfoGetResult("fbInviteFriend", hash, callBack, true);
	}

	/// <summary>
	/// 给FB好友送礼 (comma-separated FB ids)
	/// </summary>
	public void F_SendFriendGift(string fbIds)
	{
		Hashtable hash = new Hashtable();
		hash.Add("aids", fbIds);
		NetManager.RequestCallbackStringTable callBack = SendGift_CallBack;
		m_ControlMgr.m_WebHelper.F_PostInfoGetResult("sendFriendGift", hash, callBack, true);
	}

	#endregion

	#region Web_CallBack

	/// <summary>
	/// 邀请结果
	/// xml格式
	/// <root>
	/// <invite stu="1" num="3" bonus="3000" gold="128000" />
	/// </root>
	/// stu 1: InviteSuccessOk; a bonus above 0 sets the balance and the waiting-bonus flag.
	/// Anything else: InviteSuccessNotOk.
	/// </summary>
	public void FBInvite_CallBack(string xml)
	{
		m_xmlDoc.LoadXml(xml);
		XmlElement node = (XmlElement)m_xmlDoc.SelectSingleNode("root/invite");
		if (node != null && node.GetAttribute("stu") == "1")
		{
			if (node.HasAttribute("bonus") && long.Parse(node.GetAttribute("bonus")) > 0)
			{
				m_IsFBFriendInvited = true;
				m_ControlMgr.m_DBMgr.m_LvDB.F_SetPlayerPoint(long.Parse(node.GetAttribute("gold")));
			}
			m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.InviteSuccessOk, null, null);
		}
		else
		{
			m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.InviteSuccessNotOk, null, null);
		}
	}

	/// <summary>
	/// 送礼结果
	/// xml格式
	/// <root>
	/// <gift stu="1" num="2" />
	/// </root>
	/// stu 1: SendGiftsFriendOK, anything else SendGiftsFriendNotOK.
	/// </summary>
	public void SendGift_CallBack(string xml)
	{
		m_xmlDoc.LoadXml(xml);
		XmlElement node = (XmlElement)m_xmlDoc.SelectSingleNode("root/gift");
		if (node != null && node.GetAttribute("stu") == "1")
		{
			m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.SendGiftsFriendOK, null, null);
		}
		else
		{
			m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.SendGiftsFriendNotOK, null, null);
		}
	}

	#endregion
}
