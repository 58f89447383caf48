/*
 * Runs the shop screen with six fixed item slots. Start picks the first item of type 2 as the
 * default selection, marks it on every slot, and loads or downloads the shop's back, buy, close
 * and not-enough images. It then hands the platform helper a comma-joined list of all product ids.
 * F_ShowAlert with "1" sets the not-enough mode, which uses a different background image and
 * changes what happens on close. Closing releases the "shop" atlas resources and reports Cancel to
 * the alert manager.
 */
using UnityEngine;
using System.IO;

public class Shop_pre : ViewBase,AlertHandler,EventHandler 
{
	#region public
	public ShopItem_pre Item1;
	public ShopItem_pre Item2;
	public ShopItem_pre Item3;
	public ShopItem_pre Item4;
	public ShopItem_pre Item5;
	public ShopItem_pre Item6;
	
	public GameObject WaitView;
	public GameObject ShopView;

	public UISprite ShopBackImg;
	public UISprite ShopCloseImg;
	public UISprite ShopBuyImg;
	
	public AudioClip CloseSound;
	#endregion
	
	#region private
	/// <summary>
	/// 1-based index of the selected item, matching the index used by F_GetItemByIndex and the
	/// slots' F_SetCheckIndex.
	/// </summary>
	private int m_SelIndex = 1;
	/// <summary>
	/// Set only by F_ShowAlert("1"); read when images are shown and when the screen closes.
	/// </summary>
	private bool m_IsEnough = false;
	/// <summary>
	/// Shared scratch field that each loop and handler overwrites, so it holds whichever item was
	/// looked up last.
	/// </summary>
	private ShopDB.ShopItem m_ItemInfo;

	private string m_BackImg = string.Empty;
	private string m_GoToImg = string.Empty;
	private string m_CloseImg = string.Empty;
	private string m_NotEnough = string.Empty;
	/// <summary>
	/// Counts finished image downloads; ShowShopImg runs once it reaches the four started in
	/// IsShopImgExit.
	/// </summary>
	private int m_FinshNum = 0;
	#endregion
	
	#region  systemcallback
	// Use this for initialization
	void Start ()
	{
		RegisterEventHandle(EM_GAMEEVENT.CheckPay, this);
		RegisterEventHandle(EM_GAMEEVENT.EscCloseAlert, this);

		// Selection must be chosen before SetSelItem marks it on the slots.
		SetPopIsSelect();
		SetSelItem();
		IsShopImgExit();
		
		string sendStr = string.Empty;
		// Builds the product id list, for example ids A, B, C give "A,B,C"; a comma follows each
		// id except the one at the last index.
		for(int i = 1; i <= m_ControlMgr.m_DBMgr.m_ShopDB.V_ShopItemNum; i++)
		{
			m_ItemInfo = m_ControlMgr.m_DBMgr.m_ShopDB.F_GetItemByIndex(i);
			if(m_ItemInfo != null)
			{
				sendStr += m_ItemInfo.Pid;
				if(i < m_ControlMgr.m_DBMgr.m_ShopDB.V_ShopItemNum)
				{
					sendStr += ",";
				}
			}
		}
		
		m_ControlMgr.m_PhoneHelper.F_InitShopItem(sendStr);
	}
	#endregion
	
	#region interface
	#endregion

	public void F_ShowAlert(string Parameter)
	{
		if(Parameter == "1")
		{
			m_IsEnough = true;
		}
	}

	public void F_ClosedAlert()
	{
		OnClickClose();
	}

	public void HandleEventMsg(EM_GAMEEVENT EventId,object Parameter1,object Parameter2)
	{
		if(EventId == EM_GAMEEVENT.EscCloseAlert)
		{
			OnClickClose();
		}
		else
		if (EventId == EM_GAMEEVENT.CheckPay)
		{
        	// A CheckPay event answers the alert with forgo and frees the shop atlas resources.
        	m_ControlMgr.m_AlertMgr.F_SetAlertRetVal(EM_AlertRetVal.forgo, string.Empty, string.Empty);
			m_ControlMgr.m_AtlasMgr.F_DelResByTagetStr("shop");
		}
	}

	#region private
	private void OnClickClose()
	{
        if (m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect != 0)
        {
            m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(CloseSound, false);
        }

		UnregisterObjEvent(this);
		m_ControlMgr.m_AtlasMgr.F_DelResByTagetStr("shop");
		// In not-enough mode closing re-enables betting; otherwise a limited-shopping alert may
		// follow.
		if (m_IsEnough)
		{
			m_ControlMgr.m_DBMgr.m_slotsDB.F_SetCanUseBet();
		}
		else
		{
			if (m_ControlMgr.m_DBMgr.m_SettingDB.F_IsLimitShopping())
			{
				m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.ActiveInfo, m_ControlMgr.m_DBMgr.m_SettingDB.F_GetLimitShoppingIndex(), (GameObject)null, string.Empty, true);
			}
		}
        m_ControlMgr.m_AlertMgr.F_SetAlertRetVal(EM_AlertRetVal.Cancel, string.Empty, string.Empty);
	}

	private void OnSelItem(int index)
	{
		// Selecting the already selected item does nothing.
		if(index != m_SelIndex)
		{
			m_SelIndex = index;
			m_ItemInfo = m_ControlMgr.m_DBMgr.m_ShopDB.F_GetItemByIndex(m_SelIndex);
			SetSelItem();
		}
	}
	
	private void OnClickBuy()
	{
		m_ItemInfo = m_ControlMgr.m_DBMgr.m_ShopDB.F_GetItemByIndex(m_SelIndex);
		if(m_ItemInfo != null)
		{
			// The item's Pid goes to the platform purchase call; the remaining two arguments are
			// passed as given.
			m_ControlMgr.m_PhoneHelper.F_BuyItem(m_ItemInfo.Pid, 10001, "PRODUCT_SKU_AND_USER_ID_AND_DATE");
		}
	}

	private void SetSelItem()
	{
		Item1.F_SetCheckIndex(m_SelIndex);
		Item2.F_SetCheckIndex(m_SelIndex);
		Item3.F_SetCheckIndex(m_SelIndex);
		Item4.F_SetCheckIndex(m_SelIndex);
		Item5.F_SetCheckIndex(m_SelIndex);
		Item6.F_SetCheckIndex(m_SelIndex);
	}
	
	private void SetPopIsSelect()
	{
		for(int i = 1; i <= m_ControlMgr.m_DBMgr.m_ShopDB.V_ShopItemNum; i++)
		{
			m_ItemInfo = m_ControlMgr.m_DBMgr.m_ShopDB.F_GetItemByIndex(i);
			// The first item of type 2 becomes the default selection; if none matches, the
			// selection stays at 1.
			if(m_ItemInfo != null && m_ItemInfo.type == 2)
			{
				m_SelIndex = m_ItemInfo.index;
				break;
			}

		}
	}
	
	private void IsShopImgExit()
	{	
		string sBack = m_ControlMgr.m_DBMgr.m_ShopDB.V_ShopBGPic;
		string sClose = m_ControlMgr.m_DBMgr.m_ShopDB.V_ShopClosePic;
		string sBuy = m_ControlMgr.m_DBMgr.m_ShopDB.V_ShopBuyPic;
		string sNotEnough = m_ControlMgr.m_DBMgr.m_ShopDB.V_NotEnoughPic;
		
		// Local file names are built from the shop info id so that images from different shops do
		// not share a name.
		m_BackImg = "shop/" + m_ControlMgr.m_DBMgr.m_ShopDB.V_ShopInfoId + "_back.png";
		m_GoToImg = "shop/" + m_ControlMgr.m_DBMgr.m_ShopDB.V_ShopInfoId + "_goto.png";
		m_CloseImg = "shop/" + m_ControlMgr.m_DBMgr.m_ShopDB.V_ShopInfoId + "_close.png";
		m_NotEnough = "shop/" + m_ControlMgr.m_DBMgr.m_ShopDB.V_ShopInfoId + "_NotEnough.png";
			
		// Only the back and not-enough images are checked; if both exist, all four images are
		// loaded from local files.
		if(m_ControlMgr.m_ResHelper.F_IsExitsFileInRes(m_BackImg) && m_ControlMgr.m_ResHelper.F_IsExitsFileInRes(m_NotEnough))
		{
			ShowShopImg();
		}
		else
		{
			// Otherwise the local shop folder is emptied and all four images are downloaded again,
			// each download reporting to DownFinsh_CallBack.
			string path = Path.Combine(m_ControlMgr.m_DBMgr.V_ResPath, "shop");
        	m_ControlMgr.m_ResHelper.F_DelPathAllFile(path);
			m_ControlMgr.m_ResHelper.F_DownLoadFile(sBack, m_BackImg, DownFinsh_CallBack);
			m_ControlMgr.m_ResHelper.F_DownLoadFile(sClose, m_CloseImg, DownFinsh_CallBack);
			m_ControlMgr.m_ResHelper.F_DownLoadFile(sBuy, m_GoToImg, DownFinsh_CallBack);
			m_ControlMgr.m_ResHelper.F_DownLoadFile(sNotEnough, m_NotEnough, DownFinsh_CallBack);
		}
	}
	
	private void DownFinsh_CallBack(string xml)
	{
		// The downloaded content passed in is ignored; only the count matters, so the images are
		// shown after any four callbacks.
		m_FinshNum ++;
		if(m_FinshNum >= 4)
		{
			ShowShopImg();
		}
	}
	
	private void ShowShopImg()
	{		
		Texture2D shopTex = null;
		// The background is the not-enough image or the normal back image, depending on the mode
		// at the time of the call.
		if (m_IsEnough)
		{
			shopTex = m_ControlMgr.m_ResHelper.F_LoadImgFromResFile(m_NotEnough);
			m_ControlMgr.m_AtlasMgr.F_ChangeImageAtlasFromResPack(ShopBackImg, m_NotEnough, shopTex, "AllPngWH", "shop");
		}
		else
		{
			shopTex = m_ControlMgr.m_ResHelper.F_LoadImgFromResFile(m_BackImg);
			m_ControlMgr.m_AtlasMgr.F_ChangeImageAtlasFromResPack(ShopBackImg, m_BackImg, shopTex, "AllPngWH", "shop");
		}

		shopTex = m_ControlMgr.m_ResHelper.F_LoadImgFromResFile(m_GoToImg);
		m_ControlMgr.m_AtlasMgr.F_ChangeImageAtlasFromResPack(ShopBuyImg, m_GoToImg,shopTex, "AllPngWH", "shop");
		
		shopTex = m_ControlMgr.m_ResHelper.F_LoadImgFromResFile(m_CloseImg);
		m_ControlMgr.m_AtlasMgr.F_ChangeImageAtlasFromResPack(ShopCloseImg, m_CloseImg, shopTex, "AllPngWH", "shop");

		// The waiting view is hidden only if it exists, then the shop view appears with its images
		// set.
		if (WaitView != null)WaitView.SetActive(false);
		ShopView.SetActive(true);
	}
	#endregion
}
