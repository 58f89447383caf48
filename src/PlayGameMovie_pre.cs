/*
 * Plays a full-screen movie with its own rim image and audio, then closes. F_ShowAlert reads the
 * movie path, rim name and audio name from slotsDB and loads the clip from the current mission's
 * resource pack. Start subscribes to the movie's finish, swaps the rim sprite, sets the path,
 * activates the movie object and plays the audio. The finish callback only sets a flag, and Update
 * closes on the next frame. Esc and F_ClosedAlert close at once with forgo.
 */
using UnityEngine;

public class PlayGameMovie_pre : ViewBase, AlertHandler, EventHandler
{
    #region/*Publec Member Fields   */
    public MMT.MobileMovieTexture PlayMovie;

    public UISprite MovieRimImg;
    #endregion/*Publec Member Fields   */

    #region/*Publec Member Functions   */
    //点击显示
    public void F_ShowAlert(string Parameter)
    {
        // This has to run before Start, because Start uses the path, the rim name and the clip
        // gathered here.
        safeUseDB();
        m_MoviePath = m_ControlMgr.m_DBMgr.m_slotsDB.V_CombMovie;
        m_MovieRim = m_ControlMgr.m_DBMgr.m_slotsDB.V_CombMovieRim;
        m_WaitAudio = m_ControlMgr.m_DBMgr.m_slotsDB.V_AudioMovie;

        string missionName = m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.name;

         m_Audio = m_ControlMgr.m_ResHelper.F_GetAudioClipInResPack(missionName, m_WaitAudio);
         
    }
    public void F_ClosedAlert()
    {
        safeUseDB();
        Close();
    }

    // Use this for initialization
    void Start()
    {
        safeUseDB();
        RegisterEventHandle(EM_GAMEEVENT.EscCloseAlert, this);
        // The finish handler is subscribed before the path is set and the movie object is
        // activated.
        PlayMovie.onFinished += OnPlayFinished;
        ChangeRim();
        PlayMovie.Path = m_MoviePath;
        PlayMovie.gameObject.SetActive(true);
        //播放音乐
        m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(m_Audio, false);

        

    }


    #region/*Event Handler*/
    public void HandleEventMsg(EM_GAMEEVENT EventId, object Parameter1, object Parameter2)
    {
        if (EventId == EM_GAMEEVENT.EscCloseAlert)
        {
            Close();
        }
    }
    #endregion/*Event Handler*/

    // Update is called once per frame
    void Update()
    {
        // The flag is cleared before Close, so each finish causes one close.
        if (m_IsEndPlay) //播放完毕退出
        {
            m_IsEndPlay = false;
            Close();
        }

    }

    private void OnPlayFinished(MMT.MobileMovieTexture sender)
    {
        Debug.Log(sender.Path + " has finished ");
        // Closing is left to Update.
        m_IsEndPlay = true;
    }

    #endregion/*Publec Member Functions   */
   

    #region/*Privte Member Functions   */
    void Close()
    {
        UnregisterObjEvent(this);
        m_ControlMgr.m_AlertMgr.F_SetAlertRetVal(EM_AlertRetVal.forgo, string.Empty, string.Empty);
    }

    void ChangeRim()
    {

        Texture2D wantTexture = null;

        string missionName = m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.name;
        // The rim texture comes from the current mission's resource pack, looked up by the mission
        // object's name and the rim name.
        wantTexture = m_ControlMgr.m_ResHelper.F_GetTextureInResPack(missionName, m_MovieRim);
        m_ControlMgr.m_AtlasMgr.F_ChangeImageAtlasFromResPack(MovieRimImg, m_MovieRim, wantTexture, "AllPngWH", string.Empty);

    }

    #endregion/*Privte Member Functions   */
    #region/*Privte Member Fields (1)   */
    private string m_MoviePath = string.Empty;
    private string m_MovieRim = string.Empty;
    private string m_WaitAudio = string.Empty;
    private bool m_IsEndPlay = false;

    private AudioClip m_Audio = null;
    #endregion/*Privte Member Fields (1)   */
}
