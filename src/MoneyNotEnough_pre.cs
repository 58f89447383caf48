/*
 * Short out-of-coins notice that destroys itself after two seconds. Back, Esc and F_ClosedAlert
 * all go through OnClickClose. OnClickClose unregisters, calls slotsDB.F_SetCanUseBet and reports
 * forgo. The buy button starts the Google Play payment before closing the same way.
 */
using UnityEngine;

public class MoneyNotEnough_pre : ViewBase, AlertHandler, EventHandler
{
    #region/*Publec Member Functions   */
    void Start()
    {
        // The destruction is scheduled no matter what input arrives, and closing earlier does not
        // cancel it.
        Destroy(gameObject, 2f); 
        safeUseDB();
        RegisterEventHandle(EM_GAMEEVENT.EscCloseAlert, this);
    }
  
    #region/*Event Handler*/
    public void HandleEventMsg(EM_GAMEEVENT EventId, object Parameter1, object Parameter2)
    {
        if (EventId == EM_GAMEEVENT.EscCloseAlert)
        {
            OnClickClose();
        }
    }
    #endregion/*Event Handler*/

    #region/*Publec Event Member Functions   */
    public void F_ShowAlert(string Parameter)
    {
     
    }

    public void F_ClosedAlert()
    {
        safeUseDB();  
        OnClickClose();
    }
    #endregion/*Publec Event Member Functions   */
    #endregion/*Publec Member Functions   */
    #region/*Privte Member Functions   */


    /// <summary>
    /// 退出界面
    /// </summary>
    private void OnClickClose()
    {
        UnregisterObjEvent(this);

        // F_SetCanUseBet runs on every exit path, before the result is reported.
        m_ControlMgr.m_DBMgr.m_slotsDB.F_SetCanUseBet();
        m_ControlMgr.m_AlertMgr.F_SetAlertRetVal(EM_AlertRetVal.forgo, string.Empty, string.Empty);

        
    }

    /// <summary>
    /// 点返回按钮处理
    /// </summary>
    void OnClickBack()
    {
        OnClickClose();
    }

    /// <summary>
    /// 点购买处理
    /// </summary>
    void OnClickBuy()
    {
        // The payment request is made before the view closes.
        m_ControlMgr.m_PhoneHelper.F_GooglePlayPay();
        OnClickClose();

    }
    #endregion/*Privte Member Functions   */
    
}
