/*
 * Level-up popup. Start plays the level sound if effects are on, registers for Esc, and shows the
 * bonus, the level and any new bet. It also reveals the Facebook object when the player is logged
 * in. ShareObj's enabled state is the share switch that OnClickShare flips. Every close first
 * posts a level-up feed if the player is logged in and sharing is on. It then plays the close
 * sound, stops the level sound, unregisters and reports forgo with "PlayLevelAddCoinAnim".
 */
using UnityEngine;

public class PlayerLevelUp_pre : ViewBase, AlertHandler, EventHandler
{
    #region/*Publec Member Fields   */
    public UILabel BonusNum;
    public UILabel LvNum;

    public UILabel NewBet;
    public UILabel BetNUm;

    public GameObject FaceBookObj;
    public UISprite ShareObj;

    public AudioClip LevelSoundEff;
    private AudioSource m_EffSource;
    public AudioClip CloseSound;
    #endregion/*Publec Member Fields   */

    #region/*Publec Member Functions   */
    public void F_ShowAlert(string Parameter)
    {
    }

    public void F_ClosedAlert()
    {
        safeUseDB();
        // Closing from the alert manager takes the same path as the button, so it can post the
        // share feed too.
        OnClickShowBonus();
    }

    #region/*Event Handler*/
    #endregion/*Event Handler*/

    #endregion/*Publec Member Functions   */

    #region/*Privte Member Functions   */
    /// <summary>
    /// 退出界面，开始播放分数动画
    /// </summary>
    void OnClickShowBonus()
    {
        //是否分享
        if (m_ControlMgr.m_DBMgr.m_LvDB.V_IsFbLogin && ShareObj.enabled)
        {
            // Posting needs both a Facebook login and the share switch left on.
            m_ControlMgr.m_FbHelper.F_SendFeed(EM_ShareStyle.LevelUp);
        }
        //播放音乐
        if (m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect != 0)
        {
            m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(CloseSound, false);
        }

        if (m_EffSource != null)
        {
            m_EffSource.Stop();
        }
        UnregisterObjEvent(this);
        // Unlike the other popups here, this passes "PlayLevelAddCoinAnim" as the first string
        // with the result.
        m_ControlMgr.m_AlertMgr.F_SetAlertRetVal(EM_AlertRetVal.forgo, "PlayLevelAddCoinAnim", string.Empty);
    }

    //分享开关
    void  OnClickShare()
    {
        // Flips the sprite's enabled flag, which OnClickShowBonus later reads as the player's
        // share choice.
        if (ShareObj.enabled)
        {
            ShareObj.enabled = false;
        }
        else
        {
            ShareObj.enabled = true;
        }
    }
    // Use this for initialization
    void Start()
    {
        safeUseDB();

        if (m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect != 0)
        {
            m_EffSource = m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(LevelSoundEff, false);
        }
 

        RegisterEventHandle(EM_GAMEEVENT.EscCloseAlert, this);
        ShowBonusNum();

        showNewBetInfo();
        if (m_ControlMgr.m_DBMgr.m_LvDB.V_IsFbLogin)
        {
            FaceBookObj.SetActive(true);
        }
    }

    void ShowBonusNum()
    { 
        // n0 gives group separators and no decimals, so 25000 shows as 25,000 under an English
        // culture.
        BonusNum.text = m_ControlMgr.m_DBMgr.m_LvDB.V_LvUpGetBonus.ToString("n0");
        LvNum.text = m_ControlMgr.m_DBMgr.m_LvDB.V_Level.ToString();
      
    }


    public void HandleEventMsg(EM_GAMEEVENT EventId, object Parameter1, object Parameter2)
    {
        if (EventId == EM_GAMEEVENT.EscCloseAlert)
        {
            OnClickShowBonus();
        }
    }


    void showNewBetInfo()
    {
        float MyMissionBet = m_ControlMgr.m_DBMgr.m_LvDB.V_NewBet;

        // A bet of zero or less means there is no new bet, so both bet labels are hidden.
        // Otherwise string 10050 gets the bet as its {0}.
        if (MyMissionBet > 0)
        {
            BetNUm.text = string.Format(m_ControlMgr.m_DBMgr.F_GetStrById(10050),MyMissionBet);
        }
        else
        {
            NewBet.enabled = false;
            BetNUm.enabled = false;
        }
    }
    #endregion/*Privte Member Functions   */
}
