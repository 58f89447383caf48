/*
 * Shows the end-of-race reward alert. Start reads the race end info, fills the rank, vip, win and
 * total labels, swaps in the mission icon and plays a sound that depends on rank. setInfo sets
 * m_tempRankNum and playWinAudio reads it, so setInfo must run first. The Facebook share option
 * appears only for players logged in with Facebook. ShareObj's enabled flag acts as the share
 * toggle, and OnClickShowBonus posts the feed when it is on, then closes with the
 * PlayRaceAddCoinAnim result and frees the icon-tagged atlas resources.
 */
using UnityEngine;

public class EndHasBonus_pre : ViewBase, AlertHandler, EventHandler
{
    //--排名显示
    public UILabel rankNum;
    //--胜场奖励
    public UILabel WinNum;
    //--会员奖励
    public UILabel VipNum;
    //--总奖励
    public UILabel AllBonus;

    //--确认按钮背景
    public UISprite BtnBackImg;
    public UISprite MissionIcon;

    public GameObject First;
    public GameObject Second;

    public AudioClip ConestWinAudioClipTop3;
    public AudioClip ConestWinAudioClipOther;
    public AudioClip CloseSound;

    /// <summary>
    /// Rank of the finished race, cached so that playWinAudio takes the same branch as setInfo.
    /// </summary>
    private int m_tempRankNum;

    /// <summary>
    /// fb转发
    /// </summary>
    public GameObject FaceBookObj;
    public UISprite ShareObj;

    void Start()
    {
        safeUseDB();
        RegisterEventHandle(EM_GAMEEVENT.EscCloseAlert, this);
        setInfo();
        playWinAudio();

        if (m_ControlMgr.m_DBMgr.m_LvDB.V_IsFbLogin)
        {
            FaceBookObj.SetActive(true);
        }
    }

    public void HandleEventMsg(EM_GAMEEVENT EventId, object Parameter1, object Parameter2)
    {
        if (EventId == EM_GAMEEVENT.EscCloseAlert)
        {
            OnClickShowBonus();
        }
    }

    void setInfo()
    {
        m_ControlMgr.m_AlertMgr.F_SetAlertBackAlpha(0.8f);

        m_tempRankNum = m_ControlMgr.m_DBMgr.m_RaceDB.V_GetRaceEndInfo.Rank;
        // Ranks up to 3 show First and any larger rank shows Second, so rank 3 shows First and
        // rank 4 shows Second.
        if (m_tempRankNum <= 3)
        {
            First.SetActive(true);
        }
        else
        {
            Second.SetActive(true);
        }
        rankNum.text = m_tempRankNum.ToString("n0");

        string _mission = "icon/" + m_ControlMgr.m_DBMgr.m_RaceDB.V_GetRaceEndInfo.RaceMissionName + ".png";
        // The icon is swapped only if the png exists in resources, but the scale is set to 250
        // either way.
        if (m_ControlMgr.m_ResHelper.F_IsExitsFileInRes(_mission))
        {
            Texture2D tex = m_ControlMgr.m_ResHelper.F_LoadImgFromResFile(_mission);
            m_ControlMgr.m_AtlasMgr.F_ChangeImageAtlasFromResPack(MissionIcon, _mission, tex, "AllPngWH", "icon");
        }
        MissionIcon.transform.localScale = new Vector3(250f, 250f, 1);


        //会员
        float _viMore = float.Parse(m_ControlMgr.m_DBMgr.m_RaceDB.V_GetRaceEndInfo.VipMore);
        VipNum.text = _viMore.ToString("n0");

        //胜利
        float _reward = float.Parse(m_ControlMgr.m_DBMgr.m_RaceDB.V_GetRaceEndInfo.Reward);
        WinNum.text = _reward.ToString("n0");

        //总奖励
        float _allBonus = _viMore + _reward;
        AllBonus.text = _allBonus.ToString("n0");
        // The total is truncated to long for the leaderboard, so 1700.6 is submitted as 1700.
        m_ControlMgr.m_GoogleServerHelper.F_SetLeaderBoardsValue(GoogleServerHelper.EM_AchievementsId.BestWinRatio, (long)_allBonus);
    }

    void OnClickOther()
    {
        if (ShareObj.enabled)
        {
            ShareObj.enabled = false;
        }
        else
        {
            ShareObj.enabled = true;
        }
    }

    void OnClickShowBonus()
    {
        if (m_ControlMgr.m_DBMgr.m_LvDB.V_IsFbLogin && ShareObj.enabled)
        {
            m_ControlMgr.m_FbHelper.F_SendFeed(EM_ShareStyle.WinRace);
        }

        if (m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect != 0)
        {
            m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(CloseSound, false);
        }

        UnregisterObjEvent(this);
        m_ControlMgr.m_AlertMgr.F_SetAlertRetVal(EM_AlertRetVal.forgo, "PlayRaceAddCoinAnim", string.Empty);

        m_ControlMgr.m_AtlasMgr.F_DelResByTagetStr("icon");
    }

    public void F_ShowAlert(string Parameter)
    {
       
    }
    public void F_ClosedAlert()
    {
        safeUseDB();
        OnClickShowBonus();
    }

    void playWinAudio()
    {
        if (m_tempRankNum <= 3)
        {
            if (m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect != 0)
            {
               m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(ConestWinAudioClipTop3,false);
            }
        }
        else
        {
            if (m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect != 0)
            {
                m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(ConestWinAudioClipOther, false);
            }
        }
    }

   
}
