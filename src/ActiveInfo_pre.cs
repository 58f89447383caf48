using UnityEngine;

/// <summary>
/// One promotion; the parameter is its index in SettingDB. Shows its three images (downloaded by
/// the lobby to active/&lt;Id&gt;_back|_goto|_close.png), places its buttons as the promotion says,
/// and its goto button buys the offered pack. Close answers Cancel, so the lobby shows the next
/// promotion; a purchase (CheckPay) answers OK, which ends the chain.
/// </summary>
public class ActiveInfo_pre : ViewBase, AlertHandler, EventHandler
{
	#region Var
	public UISprite ActiveBackImg;
	public UISprite ActiveGotoImg;
	public UISprite ActiveCloseImg;
	public BoxCollider BtnBox;
	public BoxCollider CloseBox;
	public AudioClip CloseSound;

	private int m_ActiveIndex = 0;
	private SettingDB.ActivityInfo m_ActiveInfo;
	#endregion

	#region Event
	void Start()
	{
		safeUseDB();
		RegisterEventHandle(EM_GAMEEVENT.EscCloseAlert, this);
		m_ActiveInfo = m_ControlMgr.m_DBMgr.m_SettingDB.F_GetActiveByIndex(m_ActiveIndex);
		if (m_ActiveInfo != null)
		{
			RegisterEventHandle(EM_GAMEEVENT.CheckPay, this);
			ShowActiveInfo();
			m_ControlMgr.m_PhoneHelper.F_InitShopItem(m_ActiveInfo.info);
		}
	}

	public void HandleEventMsg(EM_GAMEEVENT EventId, object Parameter1, object Parameter2)
	{
		if (EventId == EM_GAMEEVENT.EscCloseAlert)
		{
			OnClickClose();
		}
		else if (EventId == EM_GAMEEVENT.CheckPay)
		{
			CloseAlert(EM_AlertRetVal.OK);
		}
	}
	#endregion

	#region Interface
	public void F_ShowAlert(string Parameter)
	{
		int.TryParse(Parameter, out m_ActiveIndex);
	}

	public void F_ClosedAlert()
	{
		safeUseDB();
		OnClickClose();
	}
	#endregion

	#region Private
	/// <summary>
	/// Images that are not downloaded yet leave the sprites blank.
	/// </summary>
	private void ShowActiveInfo()
	{
		string path = "active/" + m_ActiveInfo.Id;
		ShowImg(ActiveBackImg, path + "_back.png");
		ShowImg(ActiveGotoImg, path + "_goto.png");
		ShowImg(ActiveCloseImg, path + "_close.png");

		// x,y the button's place, z,w its size.
		BtnBox.size = new Vector3(m_ActiveInfo.GotoInfo.z, m_ActiveInfo.GotoInfo.w, 1f);
		BtnBox.transform.localPosition = new Vector3(m_ActiveInfo.GotoInfo.x, m_ActiveInfo.GotoInfo.y, -1f);
		CloseBox.size = new Vector3(m_ActiveInfo.CloseInfo.z, m_ActiveInfo.CloseInfo.w, 1f);
		CloseBox.transform.localPosition = new Vector3(m_ActiveInfo.CloseInfo.x, m_ActiveInfo.CloseInfo.y, -2f);
	}

	private void ShowImg(UISprite sprite, string file)
	{
		if (m_ControlMgr.m_ResHelper.F_IsExitsFileInRes(file))
		{
			Texture2D tex = m_ControlMgr.m_ResHelper.F_LoadImgFromResFile(file);
			m_ControlMgr.m_AtlasMgr.F_ChangeImageAtlasFromResPack(sprite, file, tex, "AllPngWH", "active");
		}
	}

	/// <summary>
	/// Buys the promotion's pack; the billing answer closes it through CheckPay.
	/// </summary>
	void OnClickGoto()
	{
		if (m_ActiveInfo != null)
		{
			m_ControlMgr.m_PhoneHelper.F_BuyItem(m_ActiveInfo.info, 10001, "PRODUCT_SKU_AND_USER_ID_AND_DATE");
		}
	}

	void OnClickClose()
	{
		CloseAlert(EM_AlertRetVal.Cancel);
	}

	private void CloseAlert(EM_AlertRetVal ret)
	{
		if (m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect != 0)
		{
			m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(CloseSound, false);
		}
		UnregisterObjEvent(this);
		m_ControlMgr.m_AtlasMgr.F_DelResByTagetStr("active");
		m_ControlMgr.m_AlertMgr.F_SetAlertRetVal(ret, string.Empty, string.Empty);
	}
	#endregion
}
