using UnityEngine;

/// <summary>
/// One coin pack of the shop: shows the pack at its 1-based ItemIndex, lights up when it is the
/// selected one, and a tap selects it (OnSelItem to the shop window).
/// </summary>
public class ShopItem_pre : ViewBase
{
	#region public
	public int ItemIndex = 1;//1开始，和ShopDB的index对应
	public GameObject ShopObj;//the Shop_pre window

	public UILabel GoldNum;
	public UILabel PriceNum;
	public UISprite CheckImg;//选中
	public UISprite TypeImg;//推荐
	#endregion

	#region private
	private ShopDB.ShopItem m_ItemInfo;
	#endregion

	#region systemcallback
	void Start()
	{
		safeUseDB();
		m_ItemInfo = m_ControlMgr.m_DBMgr.m_ShopDB.F_GetItemByIndex(ItemIndex);
		// A shop with fewer packs leaves the extra places empty.
		if (m_ItemInfo == null)
		{
			gameObject.SetActive(false);
			return;
		}
		GoldNum.text = m_ItemInfo.gold.ToString("n0");
		PriceNum.text = m_ItemInfo.price;
		TypeImg.enabled = m_ItemInfo.type == 2;
	}
	#endregion

	#region interface
	/// <summary>
	/// Lights up when index is this pack's.
	/// </summary>
	public void F_SetCheckIndex(int index)
	{
		CheckImg.enabled = index == ItemIndex;
	}
	#endregion

	#region private
	void OnClick()
	{
		if (ShopObj != null)
		{
			ShopObj.SendMessage("OnSelItem", ItemIndex, SendMessageOptions.DontRequireReceiver);
		}
	}
	#endregion
}
