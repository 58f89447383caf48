/*
 * Connects the game to Google Play Games achievements. On start it activates the Play Games
 * platform, begins sign-in, and fills a table that maps each achievement enum value to a string id
 * and an amount. Callers then report or increment an achievement by enum value, and the table
 * supplies both the id and the amount sent. Sign-in and report results are only written to the
 * log, so callers never learn whether a call succeeded.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;
using UnityEngine.UI;
using GooglePlayGames.BasicApi;

public class GoogleServerHelper : ViewBase
{
    /// <summary>
    /// 成就枚举
    /// </summary>
    public enum EM_AchievementsId
    {
        Level10,
        Level50,
        Level100,
        VipLevel1,
        VipLevel10,
        Spin100,
        bigWin5,
        megaWin5,
        freeSpin10,
        bonusGame10,
        BestWin,
        BestWinRatio,
        BestTournamentWin,
        HighestLevel,
    }

    /// <summary>
    ///成就类
    /// </summary>
    class AchievementAddValueInfo
    {
        public string id = string.Empty;

        public int addVal;
    }

    /// <summary>
    /// Filled once in Start through Dictionary.Add, which throws on a repeated key, so
    /// InitAchievement must run only once per instance.
    /// </summary>
    private Dictionary<EM_AchievementsId, AchievementAddValueInfo> m_AchievementId = new Dictionary<EM_AchievementsId, AchievementAddValueInfo>();

    #region Unity method
    static Action<bool> onAuth;
    static Action<bool> OnLoginHandler;
    static Action<bool> OnAchievement;
    void Start()
    {
        // Activate comes before Authenticate so that Social calls go to the Play Games platform.
        // The callback only logs the outcome, and the achievement table is filled whether or not
        // sign-in succeeds.
        PlayGamesPlatform.Activate();
        Social.localUser.Authenticate((bool success) =>
       {
           if (success)
           {
               Debug.Log("登陆成功");
           }
           else
           {
               Debug.Log("登陆失败");
           }
       });

        InitAchievement();
    }

    /// <summary>
    /// 弹出Google play成就界面
    /// </summary>
    public void GoogleShowAchievementsUI()
    {
        PlayGamesPlatform.Instance.ShowAchievementsUI();
    }

    /// <summary>
    /// 弹出Google Play排行界面
    /// </summary>
    public void GoogleShowLeaderboardUI()
    {
        PlayGamesPlatform.Instance.ShowLeaderboardUI();
    }

    #endregion

    #region  static Method
    /// <summary>
    /// 初始化成就
    /// </summary>
    void InitAchievement()
    {
        // Entries differ only in id and amount. The level and VIP entries carry 100, Spin100
        // carries 5, the two win entries carry 20, and the rest carry 10; this amount is what
        // F_UnlockAchievement and F_AddAchievement send.
        AchievementAddValueInfo KC0 = new AchievementAddValueInfo();
        KC0.id = "ACHIEVEMENT_ID_LEVEL10";
        KC0.addVal = 100;
        m_AchievementId.Add(EM_AchievementsId.Level10, KC0);
        AchievementAddValueInfo KC1 = new AchievementAddValueInfo();
        KC1.id = "ACHIEVEMENT_ID_LEVEL50";
        KC1.addVal = 100;
        m_AchievementId.Add(EM_AchievementsId.Level50, KC1);
        AchievementAddValueInfo KC2 = new AchievementAddValueInfo();
        KC2.id = "ACHIEVEMENT_ID_LEVEL100";
        KC2.addVal = 100;
        m_AchievementId.Add(EM_AchievementsId.Level100, KC2);
        AchievementAddValueInfo KC3 = new AchievementAddValueInfo();
        KC3.id = "ACHIEVEMENT_ID_VIPLEVEL1";
        KC3.addVal = 100;
        m_AchievementId.Add(EM_AchievementsId.VipLevel1, KC3);
        AchievementAddValueInfo KC4 = new AchievementAddValueInfo();
        KC4.id = "ACHIEVEMENT_ID_VIPLEVEL10";
        KC4.addVal = 100;
        m_AchievementId.Add(EM_AchievementsId.VipLevel10, KC4);
        AchievementAddValueInfo KC5 = new AchievementAddValueInfo();
        KC5.id = "ACHIEVEMENT_ID_SPIN100";
        KC5.addVal = 5;
        m_AchievementId.Add(EM_AchievementsId.Spin100, KC5);
        AchievementAddValueInfo KC6 = new AchievementAddValueInfo();
        KC6.id = "ACHIEVEMENT_ID_BIGWIN5";
        KC6.addVal = 20;
        m_AchievementId.Add(EM_AchievementsId.bigWin5, KC6);
        AchievementAddValueInfo KC7 = new AchievementAddValueInfo();
        KC7.id = "ACHIEVEMENT_ID_MEGAWIN5";
        KC7.addVal = 20;
        m_AchievementId.Add(EM_AchievementsId.megaWin5, KC7);
        AchievementAddValueInfo KC8 = new AchievementAddValueInfo();
        KC8.id = "ACHIEVEMENT_ID_FREESPIN10";
        KC8.addVal = 10;
        m_AchievementId.Add(EM_AchievementsId.freeSpin10, KC8);
        AchievementAddValueInfo KC9 = new AchievementAddValueInfo();
        KC9.id = "ACHIEVEMENT_ID_BONUSGAME10";
        KC9.addVal = 10;
        m_AchievementId.Add(EM_AchievementsId.bonusGame10, KC9);
        AchievementAddValueInfo KCA = new AchievementAddValueInfo();
        KCA.id = "ACHIEVEMENT_ID_BESTWIN";
        KCA.addVal = 10;
        m_AchievementId.Add(EM_AchievementsId.BestWin, KCA);
        AchievementAddValueInfo KCB = new AchievementAddValueInfo();
        KCB.id = "ACHIEVEMENT_ID_BESTWINRATIO";
        KCB.addVal = 10;
        m_AchievementId.Add(EM_AchievementsId.BestWinRatio, KCB);
        AchievementAddValueInfo KCC = new AchievementAddValueInfo();
        KCC.id = "ACHIEVEMENT_ID_BESTTOURNAMENTWIN";
        KCC.addVal = 10;
        m_AchievementId.Add(EM_AchievementsId.BestTournamentWin, KCC);
        AchievementAddValueInfo KCD = new AchievementAddValueInfo();
        KCD.id = "ACHIEVEMENT_ID_HIGHESTLEVEL";
        KCD.addVal = 10;
        m_AchievementId.Add(EM_AchievementsId.HighestLevel, KCD);
    }
    /// <summary>
    /// 无进度解锁成成就
    /// </summary>
    /// <param name="id"></param>
    public void F_UnlockAchievement(EM_AchievementsId id)
    {
        // The entry's addVal is passed as the progress value, so Level10 reports 100 against
        // ACHIEVEMENT_ID_LEVEL10. Any call made before Start fills the table throws
        // KeyNotFoundException at this lookup.
        Social.ReportProgress(m_AchievementId[id].id, m_AchievementId[id].addVal, (bool success) =>
        {
            if (success)
            {
                //解锁成功      
                Debug.Log("添加成就成功");

            }
            else
            {
                //失败  
            }
        });
    }
    /// <summary>
    /// 添加成就值
    /// </summary>
    /// <param name="Id"></param>
    public void F_AddAchievement(EM_AchievementsId id)
    {
        // Increments by addVal steps instead of setting an absolute value, so each call for
        // Spin100 adds 5 and twenty calls add 100. A failed increment is silent.
        PlayGamesPlatform.Instance.IncrementAchievement(m_AchievementId[id].id, m_AchievementId[id].addVal, (bool success) =>
        {
            if (success)
            {
                Debug.Log("添加成就成功");
            }
            else
            {
                //失败  
            }
        });
    }


    /// <summary>
    /// 设置排行榜花费排行值
    /// </summary>
    /// <param name="Id"></param>
    public void F_SetLeaderBoardsValue(EM_AchievementsId id, long val)
    {

    }
    #endregion
}
