/*
 * Shows a not-enough-coins offer whose art and hit areas come from SettingDB, looked up by the id
 * passed to F_ShowAlert. Start looks up the offer, lays out the buy and close colliders,
 * initialises the shop item and listens for CheckPay, which closes the box the same way escape
 * does. DownFinsh_CallBack counts finished images in m_FinshNum and loads all three into
 * active-tagged atlas slots once the count reaches 3. OnClickClose later deletes resources with
 * that tag.
 */
using NotEnoughCoinsInfo = SettingDB.NotEnoughCoinsInfo;
using UnityEngine;
using System;

public class NotEnoughCoinBox_pre : ViewBase, AlertHandler, EventHandler
{
    public BoxCollider BtnBox;
    public BoxCollider CloseBox;

    public UISprite BtnImg;
    public UISprite CloseImg;
    public UISprite backImg;

    public GameObject loadingAnim;
    
    private NotEnoughCoinsInfo m_notEnoughInfo;
    /// <summary>
    /// F_ShowAlert fills this value and Start reads it, so it stays 0 unless F_ShowAlert runs
    /// first.
    /// </summary>
    private int m_NotEnoughCoinsId;
    private int m_FinshNum = 0;

    private string m_BackImg = string.Empty;
    private string m_GoToImg = string.Empty;
    private string m_CloseImg = string.Empty;

    void Start()
    {
        safeUseDB();
        RegisterEventHandle(EM_GAMEEVENT.EscCloseAlert, this);
        m_notEnoughInfo = m_ControlMgr.m_DBMgr.m_SettingDB.F_GetNotEnoughCoinsByIndex(m_NotEnoughCoinsId);

        // With no matching offer, Start skips the art, the layout, the shop item and the CheckPay
        // listener.
        if (m_notEnoughInfo != null)
        {
            ShowNotEnoughCoinsInfo();
            m_ControlMgr.m_PhoneHelper.F_InitShopItem(m_notEnoughInfo.info);
            RegisterEventHandle(EM_GAMEEVENT.CheckPay, this);
        }
    }

    void Update()
    {

    }

    public void HandleEventMsg(EM_GAMEEVENT EventId, object Parameter1, object Parameter2)
    {
        if (EventId == EM_GAMEEVENT.CheckPay)
        {
            OnClickClose();
        }
        else if (EventId == EM_GAMEEVENT.EscCloseAlert)
        {
            OnClickClose();
        }
    }

    public void F_ShowAlert(string Parameter)
    {
        m_NotEnoughCoinsId = int.Parse(Parameter);
    }

    public void F_ClosedAlert()
    {
        safeUseDB();
        OnClickClose();
    }

    void OnClickClose()
    {
        UnregisterObjEvent(this);
        m_ControlMgr.m_AlertMgr.F_SetAlertRetVal(EM_AlertRetVal.Cancel, string.Empty, string.Empty);
        m_ControlMgr.m_AtlasMgr.F_DelResByTagetStr("active");
    }

    void OnClickGoto()
    {
        m_ControlMgr.m_PhoneHelper.F_BuyItem(m_notEnoughInfo.info, 10001, "PRODUCT_SKU_AND_USER_ID_AND_DATE");
    }

    void ShowNotEnoughCoinsInfo()
    {
        // The three paths share the offer Id, so Id 5 gives MoneyNotEnough/5_back.png, 5_goto.png
        // and 5_close.png. Below, GotoInfo and CloseInfo give x and y as local positions and z and
        // w as collider sizes, with the close collider at z -2 and the button at -1.
        m_BackImg = "MoneyNotEnough/" + m_notEnoughInfo.Id + "_back.png";
        m_GoToImg = "MoneyNotEnough/" + m_notEnoughInfo.Id + "_goto.png";
        m_CloseImg = "MoneyNotEnough/" + m_notEnoughInfo.Id + "_close.png";

        // Only the back image is checked. When it exists, the counter is preset to 3, so the
        // single callback pushes it past the threshold and loads all three images.
        if (m_ControlMgr.m_ResHelper.F_IsExitsFileInRes(m_BackImg))
        {
            m_FinshNum = 3;
            DownFinsh_CallBack(string.Empty);
        }
        else
        {
            // Each finished download calls DownFinsh_CallBack once, and the third call loads the
            // textures.
            m_ControlMgr.m_ResHelper.F_DownLoadFile(m_notEnoughInfo.ActiveImgAdd, m_BackImg, DownFinsh_CallBack);
            m_ControlMgr.m_ResHelper.F_DownLoadFile(m_notEnoughInfo.GotoImgAdd, m_GoToImg, DownFinsh_CallBack);
            m_ControlMgr.m_ResHelper.F_DownLoadFile(m_notEnoughInfo.CloseImgAdd, m_CloseImg, DownFinsh_CallBack);
        }

        //设置按钮位置
        //首先修改按钮大小
        BtnBox.size = new Vector3(m_notEnoughInfo.GotoInfo.z, m_notEnoughInfo.GotoInfo.w, 1f);

        //调整按钮位置
        BtnBox.transform.localPosition = new Vector3(m_notEnoughInfo.GotoInfo.x, m_notEnoughInfo.GotoInfo.y,-1f);


        //设置关闭窗口大小
        CloseBox.size = new Vector3(m_notEnoughInfo.CloseInfo.z, m_notEnoughInfo.CloseInfo.w, 1f);

        //调整关闭按钮位置
        CloseBox.transform.localPosition = new Vector3(m_notEnoughInfo.CloseInfo.x, m_notEnoughInfo.CloseInfo.y, -2f);
    }


    void DownFinsh_CallBack(string xml)
    {
        m_FinshNum++;
        // The test is >= because the preset path reaches 4 rather than 3.
        if (m_FinshNum >= 3)
        {
            Texture2D _Tex = null;

            _Tex = m_ControlMgr.m_ResHelper.F_LoadImgFromResFile(m_BackImg);
            m_ControlMgr.m_AtlasMgr.F_ChangeImageAtlasFromResPack(backImg, m_BackImg, _Tex, "AllPngWH", "active");

            _Tex = m_ControlMgr.m_ResHelper.F_LoadImgFromResFile(m_GoToImg);
            m_ControlMgr.m_AtlasMgr.F_ChangeImageAtlasFromResPack(BtnImg, m_GoToImg, _Tex, "AllPngWH", "active");

            _Tex = m_ControlMgr.m_ResHelper.F_LoadImgFromResFile(m_CloseImg);
            m_ControlMgr.m_AtlasMgr.F_ChangeImageAtlasFromResPack(CloseImg, m_CloseImg, _Tex, "AllPngWH", "active");

            loadingAnim.SetActive(false);

            backImg.enabled = true;
            CloseImg.enabled = true;
            BtnImg.enabled = true;
        }
    }
}
