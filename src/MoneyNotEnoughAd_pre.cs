/*
 * Out-of-coins panel that offers a rewarded video. Start registers for three events and requests
 * the first video. Each MoneyNotEnoughAd result code hides or shows the waiting indicator and
 * switches to a matching panel. EndRequestAdmin instead shows the indicator again and asks BagDB
 * for the ad coins. AdVideoEndAddCoin shows the success panel with the coin amount. The buttons
 * either request another video, collect the coins, go to buying or close. Each exit unregisters
 * and reports a result to the alert manager.
 */
using UnityEngine;

public class MoneyNotEnoughAd_pre : ViewBase, AlertHandler, EventHandler
{
    #region/*Publec Member Fields   */
    public GameObject WaitAdmin;
    public GameObject MoneyNotEnoughMainFisrt;
    public GameObject MoneyNotEnoughMain;
    public GameObject MoneyNotEnoughNoOffer;
    public GameObject MoneyNotEnoughNoError;
    public GameObject MoneyNotEnoughSuccess;
    public UILabel SuccessTitle;
    #endregion/*Publec Member Fields   */

    #region/*Publec Member Functions   */
    public void F_ShowAlert(string Parameter)
    {
        // The parameter is ignored.
        safeUseDB();
    }

    // Use this for initialization
    void Start()
    {
        RegisterEventHandle(EM_GAMEEVENT.MoneyNotEnoughAd, this);
        RegisterEventHandle(EM_GAMEEVENT.AdVideoEndAddCoin, this);

        RegisterEventHandle(EM_GAMEEVENT.EscCloseAlert, this);

        m_ControlMgr.m_PhoneHelper.F_MoneyNotEnoughVideoFisrtRequest();
    }

    // Update is called once per frame
    void Update()
    {

    }


    #region/*Event Handler*/
    public void HandleEventMsg(EM_GAMEEVENT EventId, object Parameter1, object Parameter2)
    {
        if (EventId == EM_GAMEEVENT.MoneyNotEnoughAd)
        {
            // Parameter1 is unboxed to int, so it must hold an int or an int-based enum. Any other
            // boxed type throws an InvalidCastException.
            if ((int)Parameter1 == (int)EM_AdVideoTypeRet.Success)
            {
                WaitAdmin.SetActive(false);
            }
            else if ((int)Parameter1 == (int)EM_AdVideoTypeRet.isonefinish)
            {
                WaitAdmin.SetActive(false);
                MoneyNotEnoughNoOffer.SetActive(true);
            }
            else if ((int)Parameter1 == (int)EM_AdVideoTypeRet.error)
            {
                WaitAdmin.SetActive(false);
                MoneyNotEnoughNoError.SetActive(true);
            }
            else if ((int)Parameter1 == (int)EM_AdVideoTypeRet.EndRequestAdmin)
            {
                WaitAdmin.SetActive(true);
                // Shows the indicator while the coins are fetched. The success panel appears later
                // on AdVideoEndAddCoin.
                m_ControlMgr.m_DBMgr.m_BagDB.F_GetADCoins();
            }
            else if ((int)Parameter1 == (int)EM_AdVideoTypeRet.NoNet)
            {
                // No network reuses the no-offer panel.
                WaitAdmin.SetActive(false);
                // NoNet shows the same panel as isonefinish.
                MoneyNotEnoughNoOffer.SetActive(true);
            }
            else if ((int)Parameter1 == (int)EM_AdVideoTypeRet.GetVideoMainFirst) //获取主页金币成功
            {
                WaitAdmin.SetActive(false);
                MoneyNotEnoughMainFisrt.SetActive(true);
            }
            else if ((int)Parameter1 == (int)EM_AdVideoTypeRet.GetVideoMainSecond) //获取主页金币成功
            {
                WaitAdmin.SetActive(false);
                MoneyNotEnoughMain.SetActive(true);
            }
        }
        else if (EventId == EM_GAMEEVENT.AdVideoEndAddCoin)
        {
            WaitAdmin.SetActive(false);
            MoneyNotEnoughSuccess.SetActive(true);
            // String 10131 is used as a format, and its {0} receives the ad coin count from BagDB.
            SuccessTitle.text = string.Format(m_ControlMgr.m_DBMgr.F_GetStrById(10131), m_ControlMgr.m_DBMgr.m_BagDB.V_AdCoins.ToString());
        }
        else if (EventId == EM_GAMEEVENT.EscCloseAlert)
        {
            OnClickClose();
        }

    }
    #endregion/*Event Handler*/
    #endregion/*Publec Member Functions   */


    #region/*Privte Member Functions   */
    private void OnClickClose()
    {
        UnregisterObjEvent(this);
        // The exits differ only in the result: closing reports forgo, and OnClickBuyCoins reports
        // Cancel.
        m_ControlMgr.m_AlertMgr.F_SetAlertRetVal(EM_AlertRetVal.forgo, string.Empty, string.Empty);
    }
    void OnClickCollect()
    {
        // Closes first, then sends OnlyAddCoinAdmin carrying the coin amount read from BagDB.
        OnClickClose();
        m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.OnlyAddCoinAdmin, m_ControlMgr.m_DBMgr.m_BagDB.V_AdCoins, null);
    }

    void OnClickBuyCoins()
    {
        UnregisterObjEvent(this);
        m_ControlMgr.m_AlertMgr.F_SetAlertRetVal(EM_AlertRetVal.Cancel, string.Empty, string.Empty);
    }



    void OnClickGetFreeCoins()
    {
        // Clears the four offer and error panels and shows the indicator before requesting again,
        // so only the panel for the next reply is visible. The success panel is not reset here.
        WaitAdmin.SetActive(true);
        MoneyNotEnoughMainFisrt.SetActive(false);
        MoneyNotEnoughMain.SetActive(false);
        MoneyNotEnoughNoOffer.SetActive(false);
        MoneyNotEnoughNoError.SetActive(false);
        m_ControlMgr.m_PhoneHelper.F_MoneyNotEnoughVideoRequest();
    }
    #endregion/*Privte Member Functions   */

}
