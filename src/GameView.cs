/*
 * Prepares the slot game screen on wake. It loads the mission pack's "slots" texture into the
 * background. Then, for each special reel style the slots data reports, it points ChangeImg at the
 * matching atlas and swaps that atlas's texture from the same pack. It then chooses a movie or
 * still background and may start the novice guide. Afterwards it downloads missing activity images
 * when ActiveOk arrives, and calls F_GetAllPreferential every 180 seconds.
 */
using System;
using System.Collections.Generic;
using EasyFramework.Components;
using UnityEngine;

public class GameView : ViewBase, EventHandler
{
    #region Var
    public UISprite BackGroundImg;

    public MMT.MobileMovieTexture BackPlayMovieImg;

    public UISprite ChangeImg;

    //特殊动画图片
    public UIAtlas SpecBounsAtlas;
    public UIAtlas SpecScatterAtlas;
    public UIAtlas SpecWildAtlas;

    //changewild
    public UIAtlas SpecChangeAtlas;
    //长阴影
    public UIAtlas SpecLongAtlas;


    //可更改图片
    public UIAtlas ChangeingAtlas;

    //相连多个图标
    public UIAtlas Round2x2Atlas;
    public UIAtlas Round3x3Atlas;

    //额外的大图标图片
    public List<UIAtlas> BigIconAdminList = new List<UIAtlas>();

    //新手引导图片
    public NoviceTipsGame_pre NoviceTipsObj;

    //新手引导活动物体
    public GameObject NoviceTipsActiveObj;

    Texture2D Change;

    #endregion

    #region Event

    #region Init

    /// <summary>
    /// Set in Awake from the current mission's name before any texture loads, since every Res
    /// method below reads from this pack.
    /// </summary>
    private string packName = string.Empty;
    void Awake()
    {
        safeUseDB();

        RegisterEventHandle(EM_GAMEEVENT.ActiveOk, this);
        m_ControlMgr.m_DBMgr.m_MissionDB.V_WantEnterMission = -1;

        packName = m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.name;
        Change = m_ControlMgr.m_ResHelper.F_GetTextureInResPack(packName, "slots");
        m_ControlMgr.m_AtlasMgr.F_ChangeImageTexture(BackGroundImg, Change);

        ChangeWildAnimRes();

        CombBlockIconRes();

        BigIconAdminRes();

        ChangeSlotsBackMovie();

        // The same 0 value that starts the guide here also stops SlotsPanelMgr from leaving the
        // scene.
        if (m_ControlMgr.m_DBMgr.m_SettingDB.V_NoviceTips == 0)
        {
            NoviceTipsActiveObj.SetActive(true);
            NoviceTipsObj.F_Init();
        }
    }

    //活动更新时间
    float m_ActivityPassTime = 180;
    float m_ActivityReUpdate = 180;
    /// <summary>
    /// The pass time starts at the 180-second limit, so the first frame syncs at once. After that
    /// the timer resets to 0 and syncs again each time it reaches 180, so syncs happen at about 0
    /// s, 180 s and 360 s of screen time.
    /// </summary>
    void Update()
    {
        m_ActivityPassTime += Time.deltaTime;
        if (m_ActivityPassTime >= m_ActivityReUpdate)
        {
            m_ActivityPassTime = 0;
            ActivitySyncMissionAndPay();
        }

    }

    #endregion

    #region Interface

    #region HandleEvent

    SettingDB.ActivityInfo m_activityTemp;
    int m_ActivityNum = 0;
    string m_BackImg = string.Empty;
    string m_GoToImg = string.Empty;
    string m_CloseImg = string.Empty;

    public void HandleEventMsg(EM_GAMEEVENT EventId, object Parameter1, object Parameter2)
    {
        if (EventId == EM_GAMEEVENT.ActiveOk)
        {
            m_ActivityNum = m_ControlMgr.m_DBMgr.m_SettingDB.V_ActivityInfoNum;

            if (m_ActivityNum > 0)
            {
                for (int i = 0; i < m_ActivityNum; i++)
                {
                    m_activityTemp = m_ControlMgr.m_DBMgr.m_SettingDB.F_GetActiveByIndex(i);
                    // Paths are built from the activity id, so id 7 gives active/7_back.png,
                    // active/7_goto.png and active/7_close.png.
                    m_BackImg = "active/" + m_activityTemp.Id + "_back.png";
                    m_GoToImg = "active/" + m_activityTemp.Id + "_goto.png";
                    m_CloseImg = "active/" + m_activityTemp.Id + "_close.png";
                    // Only the back image is checked. When it exists nothing is fetched for that
                    // activity, and when it is missing all three images are downloaded with no
                    // callback.
                    if (!m_ControlMgr.m_ResHelper.F_IsExitsFileInRes(m_BackImg))
                    {
                        m_ControlMgr.m_ResHelper.F_DownLoadFile(m_activityTemp.ActiveImgAdd, m_BackImg, null);
                        m_ControlMgr.m_ResHelper.F_DownLoadFile(m_activityTemp.GotoImgAdd, m_GoToImg, null);
                        m_ControlMgr.m_ResHelper.F_DownLoadFile(m_activityTemp.CloseImgAdd, m_CloseImg, null);
                    }
                }

            }

        }
    }

    //同步资源与付费信息
    void ActivitySyncMissionAndPay()
    {
        m_ControlMgr.m_DBMgr.m_SettingDB.F_GetAllPreferential();
    }
    #endregion

    void ChangeWildAnimRes()
    {
        if (m_ControlMgr.m_DBMgr.m_slotsDB.F_IsExitsSlotsType(EM_SlotsGameStyle.WildChange))
        {
            SlotsMachineDB.ChangeWild WildChange = m_ControlMgr.m_DBMgr.m_slotsDB.V_ChangeWildConfig;

            // ChangeImg only carries each swap, so its atlas is set before every texture call. The
            // changing atlas is loaded only when an active image name is given.
            ChangeImg.atlas = SpecChangeAtlas;
            Change = m_ControlMgr.m_ResHelper.F_GetTextureInResPack(packName, WildChange.Play);
            m_ControlMgr.m_AtlasMgr.F_ChangeImageTexture(ChangeImg, Change);

            if (WildChange.active != string.Empty)
            {
                ChangeImg.atlas = ChangeingAtlas;
                Change = m_ControlMgr.m_ResHelper.F_GetTextureInResPack(packName, WildChange.active);
                m_ControlMgr.m_AtlasMgr.F_ChangeImageTexture(ChangeImg, Change);
            }
        }
    }

    void CombBlockIconRes()
    {
        if (m_ControlMgr.m_DBMgr.m_slotsDB.F_IsExitsSlotsType(EM_SlotsGameStyle.combinedIcon))
        {
            string path = m_ControlMgr.m_DBMgr.m_slotsDB.V_CombBlockInfo.Same2x2;
            // Each of the 2x2 and 3x3 images loads only when its path is non-empty, so a mission
            // may supply either, both or neither.
            if (path != string.Empty)
            {
                ChangeImg.atlas = Round2x2Atlas;
                Change = m_ControlMgr.m_ResHelper.F_GetTextureInResPack(packName, path);
                m_ControlMgr.m_AtlasMgr.F_ChangeImageTexture(ChangeImg, Change);
            }

            path = m_ControlMgr.m_DBMgr.m_slotsDB.V_CombBlockInfo.Same3x3;
            if (path != string.Empty)
            {
                ChangeImg.atlas = Round3x3Atlas;
                Change = m_ControlMgr.m_ResHelper.F_GetTextureInResPack(packName, path);
                m_ControlMgr.m_AtlasMgr.F_ChangeImageTexture(ChangeImg, Change);
            }
        }
    }

    void BigIconAdminRes()
    {
        if (m_ControlMgr.m_DBMgr.m_slotsDB.F_IsExitsSlotsType(EM_SlotsGameStyle.BigIconAdmin))
        {
            string path = string.Empty;
            int i = 0;
            // The atlas counter i advances only on non-empty paths, so the n-th non-empty entry
            // goes to BigIconAdminList[n-1]. The list needs at least as many atlases as there are
            // non-empty paths. For example, keys with paths "", "a", "b" fill list slots 0 and 1.
            foreach (int index in m_ControlMgr.m_DBMgr.m_slotsDB.V_BigIconAdminInfoKeys)
            {
                path = m_ControlMgr.m_DBMgr.m_slotsDB.V_BigIconAdminInfo[index];
                if (path != string.Empty)
                {
                    ChangeImg.atlas = BigIconAdminList[i];
                    Change = m_ControlMgr.m_ResHelper.F_GetTextureInResPack(packName, path);
                    m_ControlMgr.m_AtlasMgr.F_ChangeImageTexture(ChangeImg, Change);
                    i++;
                }
            }
        }
    }

    void ChangeSlotsBackMovie()
    {
        // Exactly one background is left active. The movie, given the slots movie path, is shown
        // when the mission has a movie back; otherwise the still image loaded in Awake is shown.
        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.IsMovieBack)
        {
            BackPlayMovieImg.Path = m_ControlMgr.m_DBMgr.m_slotsDB.V_SlotsBackMovie;
            BackGroundImg.gameObject.SetActive(false);
            BackPlayMovieImg.gameObject.SetActive(true);
        }
        else
        {
            BackGroundImg.gameObject.SetActive(true);
            BackPlayMovieImg.gameObject.SetActive(false);
        }
        
    }
    #endregion

    #endregion
}
