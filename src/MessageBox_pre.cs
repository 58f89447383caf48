/*
 * Generic two-line message box. F_ShowAlert splits its parameter into a title and a body. Start
 * copies them into the labels and registers for Esc. Closing by Esc or F_ClosedAlert plays the
 * close sound if effects are on, unregisters and reports Cancel.
 */
using UnityEngine;


public class MessageBox_pre : ViewBase, AlertHandler, EventHandler
{
    #region/*Publec Member Fields   */
    public UILabel TitleLab;
    public UILabel InfoLab;

    public AudioClip CloseSound;


    private string m_titleStr = string.Empty;
    private string m_InfoStr = string.Empty;
    #endregion/*Publec Member Fields   */

    #region/*Publec Event Member Functions   */
    void Start()
    {
        safeUseDB();
        RegisterEventHandle(EM_GAMEEVENT.EscCloseAlert, this);

        // These strings come from F_ShowAlert, which has to run before Start for the text to
        // appear.
        TitleLab.text = m_titleStr;
        InfoLab.text = m_InfoStr;
    }

    // Update is called once per frame
    void Update()
    {

    }
    public void F_ShowAlert(string Parameter)
    {
        // The parameter needs a '^' between title and body: "Title^Body" gives "Title" and "Body".
        // Text without a '^' gives one element, so str[1] throws. Any parts after a second '^' are
        // dropped.
        string[] str = Parameter.Split('^');
        m_titleStr = str[0];
        m_InfoStr = str[1];
    }

    public void F_ClosedAlert()
    {
        safeUseDB();
        OnClickClose();
    }
    #endregion/*Publec Event Member Functions   */

    #region/*Publec Member Functions   */
    #region/*Event Handler*/
    public void HandleEventMsg(EM_GAMEEVENT EventId, object Parameter1, object Parameter2)
    {
        if (EventId == EM_GAMEEVENT.EscCloseAlert)
        {
            OnClickClose();
        }
    }
    #endregion/*Event Handler*/
    #endregion/*Publec Member Functions   */


    #region/*Privte Member Functions   */
    private void SplitPar(string title, string info)
    {

    }
    void OnClickClose()
    {
        if (m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect != 0)
        {
            m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(CloseSound, false);
        }

        UnregisterObjEvent(this);
        // The result is always Cancel, whichever way the box was closed.
        m_ControlMgr.m_AlertMgr.F_SetAlertRetVal(EM_AlertRetVal.Cancel, string.Empty, string.Empty);
    }
    #endregion/*Privte Member Functions   */
}
