/*
 * Shows a mission's special-rule image for four seconds. Start loads the image named in
 * slotsDB.V_SpecShowImg from the mission pack into SpecImg and clears that name. Update counts
 * time and, at four seconds, starts the fade tween. Esc closes right away with OK. Both paths send
 * EndDiaMondNOtice when a diamond bar name is set. The timeout path only starts the fade and does
 * not report a result itself.
 */
using UnityEngine;

public class ShowSpecRule_pre : ViewBase, AlertHandler, EventHandler
{
    #region/*Publec Member Fields   */
    public UISprite SpecImg;
    public TweenAlpha HideAnim;
    #endregion/*Publec Member Fields   */

    #region/*Publec Member Functions   */
    
    // Use this for initialization
    void Start()
    {
        safeUseDB();
        RegisterEventHandle(EM_GAMEEVENT.EscCloseAlert, this);


        string imgName = m_ControlMgr.m_DBMgr.m_slotsDB.V_SpecShowImg;
        string missionName = m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.name;


        Texture2D wantTexture = m_ControlMgr.m_ResHelper.F_GetTextureInResPack(missionName, imgName); 
        m_ControlMgr.m_AtlasMgr.F_ChangeImageAtlasFromResPack(SpecImg, imgName, wantTexture, "AllPngWH", "line");


        // Clearing the name after use means the image is shown once for each time V_SpecShowImg is
        // set.
        m_ControlMgr.m_DBMgr.m_slotsDB.V_SpecShowImg = string.Empty;
    }

    private float m_TimeCount = 0;

    /// <summary>
    /// In seconds. Update adds Time.deltaTime to m_TimeCount until the total reaches this value.
    /// </summary>
    private float m_MaxShowTime = 4; //显示时间

    private bool m_IsHideInfo = true;
    // Update is called once per frame
    void Update()
    {
        if (m_IsHideInfo)
        {
            m_TimeCount += Time.deltaTime;
            if (m_TimeCount >= m_MaxShowTime)
            {
                // The flag is cleared first, so the fade and the event fire once.
                m_IsHideInfo = false;
                HideAnim.enabled = true;

                if (m_ControlMgr.m_DBMgr.m_slotsDB.V_DiamondBarName != string.Empty)
                {
                    m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.EndDiaMondNOtice, 0, null);
                }

            }
        }
    }

    #region/*Event Handler*/
    public void HandleEventMsg(EM_GAMEEVENT EventId, object Parameter1, object Parameter2)
    {
        if (EventId == EM_GAMEEVENT.EscCloseAlert)
        {
            // Esc skips the fade and closes at once, then sends the same event under the same
            // condition as the timeout.
            AllHide();
            if (m_ControlMgr.m_DBMgr.m_slotsDB.V_DiamondBarName != string.Empty)
            {
                m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.EndDiaMondNOtice, 0, null);
            }
        }
    }
    #endregion/*Event Handler*/
    #endregion/*Publec Member Functions   */
   

    #region/*Privte Member Functions   */
    void AllHide()
    { 
        UnregisterObjEvent(this);
        // Reports OK, where most of the other popups here report forgo.
        m_ControlMgr.m_AlertMgr.F_SetAlertRetVal(EM_AlertRetVal.OK, string.Empty, string.Empty);
    }


    public void F_ShowAlert(string Parameter)
    {


    }

    public void F_ClosedAlert()
    {
        safeUseDB();
        AllHide();
    }
    #endregion/*Privte Member Functions   */
}
