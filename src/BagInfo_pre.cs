using UnityEngine;

/// <summary>
/// One gift of the bag list: who sent it and how many coins it holds; its button claims it
/// through the bag window (CheckBag_pre.BagOnlyID, then GetBouns).
/// </summary>
public class BagInfo_pre : ViewBase
{
	#region public
	public UILabel NameLab;
	public UILabel BonusLab;
	public UILabel TimeLab;
	public UISprite HeadImg;
	#endregion

	#region private
	private BagDB.BagInfo m_BagInfo;
	private GameObject m_Owner;
	private string m_GiftHead = "gift_icon";//系统礼物的图标
	#endregion

	#region interface
	public void F_initBagInfo(int index, GameObject owner)
	{
		safeUseDB();
		m_Owner = owner;
		m_BagInfo = m_ControlMgr.m_DBMgr.m_BagDB.F_GetBagInfoByIndex(index);
		if (m_BagInfo == null)
		{
			return;
		}
		NameLab.text = m_BagInfo.FromName;
		BonusLab.text = m_BagInfo.Bonus.ToString("n0");
		TimeLab.text = m_BagInfo.Time.Replace('_', ' ');
	}

	/// <summary>
	/// A friend's gift asks Facebook for the sender's picture; a gift of the game shows the gift
	/// icon.
	/// </summary>
	public void F_StartGetIcon()
	{
		if (m_BagInfo == null)
		{
			return;
		}
		if (m_BagInfo.FromId != string.Empty && m_BagInfo.FromId != "0")
		{
			m_ControlMgr.m_FbHelper.FB_GetUserHeadPic(m_BagInfo.FromId, 50, null);
		}
		else
		{
			HeadImg.spriteName = m_GiftHead;
		}
	}

	public int V_BagId
	{
		get { return m_BagInfo != null ? m_BagInfo.Id : 0; }
	}
	#endregion

	#region private
	/// <summary>
	/// 领取按钮
	/// </summary>
	void OnClickGet()
	{
		if (m_BagInfo == null || m_Owner == null)
		{
			return;
		}
		CheckBag_pre bag = m_Owner.GetComponent<CheckBag_pre>();
		bag.BagOnlyID = m_BagInfo.Id;
		bag.GetBouns();
	}
	#endregion
}
