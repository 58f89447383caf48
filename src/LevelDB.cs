/*
 * Holds the player's client-side state: gold, level and experience, bet multiples, the timed
 * collect reward, the daily login bonus and the Facebook friend ranking. Each request method posts
 * a named call through m_WebHelper and hands it a callback. That callback loads the XML reply into
 * one shared XmlDocument, overwrites the matching fields and raises events through m_EventMgr so
 * listeners can re-read the properties. The bet methods move an index into m_Multiple and store
 * the chosen multiple for the current mission. Because the bet members index m_Multiple directly,
 * the list must be filled by UserInfo_CallBack before any of them are used.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using UnityEngine;

/// <summary>
/// The overrides for init, data check and server fetch are empty, so the fields are filled only by
/// the request callbacks and the public setters.
/// </summary>
public class LevelDB : DataBase
{
    private bool m_isFBLogin;//facebook登陆

    private bool m_IsLvUped;//玩家等级是否提升

    /// <summary>
    /// CanLevelUp_CallBack sets this together with m_IsLvUped; unlike that flag, it is cleared only
    /// through the V_GetLvUpBonue setter.
    /// </summary>
    private bool m_GetLvUpBonue;

    private bool m_IsGetFriendSort;//是否已经得到过好友排名排序信息了

    private bool m_NotGetFriendSort;//这次登陆是否要实时拉取好友列表

    private bool m_IsFirstFBLogin;//是否是FB首次登陆

    private bool m_IsFBLiked;//玩家是否有like fb

    /// <summary>
    /// The player's gold. F_SetPlayerPoint raises PlayerInfoChange when it writes this, but
    /// UserInfo_CallBack writes it directly with no event of its own.
    /// </summary>
    private long m_NowPoint;

    private int m_level;

    private long m_exp;//玩家当前等级获得的经验

    private long m_allExp;//玩家总经验

    private long m_needExp;//玩家当前等级所需经验

    private long m_NowNeedExp;//玩家距离下一等级需要的绝对经验

    private int m_LvUpBouns;//玩家每等级升级奖励

    /// <summary>
    /// Index of the selected entry in m_Multiple; V_UseBet and the saved mission bet both read
    /// through it.
    /// </summary>
    private int m_selMultIndex;

    Dictionary<string, string> m_friend;//玩家的好友列表

    /// <summary>
    /// Rebuilt from the optional megaVip attribute, split on ';' into pairs and then on ':' into
    /// key and value; "a:1;b:2" gives {a:1, b:2}.
    /// </summary>
    Dictionary<string, string> m_VipWheel = new Dictionary<string, string>();

    private int m_bagNum;//玩家背包可开奖励数量

    private int m_HighRoller;//玩家是否可以领取高额抽奖次数

    private string m_userId = "0";

    private string m_userName = string.Empty; //FB
    private string m_userHeadPic = string.Empty;//FB头像   
    private string m_fbId = string.Empty; //META

    private int m_VIPValue;

    /// <summary>
    /// Stays -1 unless the last level-up raised the top multiple; in that case it holds the new top
    /// value.
    /// </summary>
    private float m_NewBetCanUse = -1f;

    private string m_LvUpOpenMission = string.Empty;
    
    /// <summary>
    /// Bet multiples in the order the server sent them. V_MinBet and V_MaxBet read the first and
    /// last entries, and an empty list makes every bet member throw.
    /// </summary>
    private List<float> m_Multiple = new List<float>();

    //FB好友排序
    Dictionary<int, FBFriendSort> m_FriendSort = new Dictionary<int, FBFriendSort>();//key:FB赛马娘里面的好友列表中的index

    //FB好友列表
    Dictionary<string, string> m_FBFriend = new Dictionary<string, string>();//key：FBID  value：FB NAME 



    private PlayerPay m_PlayerPayInfo = new PlayerPay();
    private DayBonusPay m_PlayerDayBonus = new DayBonusPay();

    /// <summary>
    /// Every callback shares this document, and each LoadXml replaces its content, so a callback
    /// reads all its values before the next reply is loaded.
    /// </summary>
    private XmlDocument m_xmlDoc = new XmlDocument();

    public LevelDB()
    {
        // With no resolver, the document does not fetch external resources, such as DTDs, that a
        // reply refers to.
        m_xmlDoc.XmlResolver = null;
    }

    public override void F_InitData()
    {

    }

    protected override void CheckAllDataReal()
    {

    }

    public override void F_GetGameDataFromServer()
    {

    }

    /// <summary>
    /// Clears only the flag that the friend ranking was fetched; gold, level, bets and the rest of
    /// the state are kept.
    /// </summary>
    public override void F_ReSetData()
    {
        m_IsGetFriendSort = false;
    }

    /// <summary>
    /// 玩家当前金币数
    /// </summary>
    public long V_GetNowPoint { get { return m_NowPoint; } }

    /// <summary>
    /// 玩家当前等级
    /// </summary>
    public int V_Level { get { return m_level; } }

    /// <summary>
    /// 玩家总经验
    /// </summary>
    public long V_ExpNum { get { return m_allExp; } }

    /// <summary>
    /// 玩家当前等级下获得的当前经验
    /// </summary>
    public long V_CutExpNum { get { return m_exp; } }

    /// <summary>
    /// 玩家当前下注倍数
    /// </summary>
    public float V_UseBet { get { return m_Multiple[m_selMultIndex]; } }

    /// <summary>
    /// 玩家当前可用最小下注倍数
    /// </summary>
    public float V_MinBet { get { return m_Multiple[0]; } }

    /// <summary>
    /// 玩家当前可用最大下注倍数
    /// </summary>
    public float V_MaxBet { get { return m_Multiple[m_Multiple.Count - 1]; } }

    /// <summary>
    /// 玩家等级升级需要总经验
    /// </summary>
    public long V_NeedExpNum { get { return m_needExp; } }

    /// <summary>
    /// 玩家等级升级需要当前等级内的经验
    /// </summary>
    public long V_NowNeedExpNum { get { return m_NowNeedExp; } }

    /// <summary>
    /// 玩家的id
    /// </summary>
    public String V_UserId { get { return m_userId; } set { m_userId = value; } } 

    /// <summary>
    /// 玩家的收集信息
    /// </summary>
    public PlayerPay V_PlayerPay { get { return m_PlayerPayInfo; } }

    /// <summary>
    /// 玩家背包可开奖励数量
    /// </summary>
    public int V_BagNum { get { return m_bagNum; } set { m_bagNum = value; } }

    /// <summary>
    /// 玩家昵称
    /// </summary>
    public String V_UserNickName { get { return m_userName; } set { m_userName = value; } } 

    /// <summary>
    /// 玩家的好友
    /// </summary>
    public Dictionary<string, string> V_Friend { get { return m_friend; } set { m_friend = value; } }

    /// <summary>
    /// 玩家是否升级
    /// </summary>
    public bool V_IsLvUped { get { if (m_IsLvUped) { m_IsLvUped = false; return true; }else { return false; } } }

    /// <summary>
    /// Not cleared when read, unlike V_IsLvUped; the caller resets it through the setter.
    /// </summary>
    public bool V_GetLvUpBonue { get { return m_GetLvUpBonue; } set { m_GetLvUpBonue = value; } }

    /// <summary>
    /// 玩家升级奖励
    /// </summary>
    public int V_LvUpGetBonus { get { return m_LvUpBouns; } }

    /// <summary>
    /// 玩家升级后得到新的SlotBet
    /// </summary>
    public float V_NewBet { get { return m_NewBetCanUse; } }

    /// <summary>
    /// Holds the openLevel text from the last level-up reply; a non-empty value triggers the
    /// mission check in CanLevelUp_CallBack.
    /// </summary>
    public string V_LvUpOpenMission { get { return m_LvUpOpenMission; } }

    public int V_HighRoller { get { return m_HighRoller; } set { m_HighRoller = value; } }

    public int V_VIPValue { get { return m_VIPValue; } set { m_VIPValue = value; } }

    /// <summary>
    /// facebook登陆
    /// </summary>
    public bool V_IsFbLogin{get{return m_isFBLogin;}set{m_isFBLogin=value;}}

    //用户Facebook全id，用于排名
    public string V_FBAccount { get { return m_fbId; } set { m_fbId = value; } }
    /// <summary>
    /// 用于login界面显示
    /// </summary>
    public string V_FBHeadImgAddress { get { return m_userHeadPic; } set { m_userHeadPic = value; } }

    /// <summary>
    /// 获取FB好友排名的数量
    /// </summary>
    public int V_FBFriendSortNum { get { return m_FriendSort.Count; } }

    /// <summary>
    /// 获取FB好友列表
    /// </summary>
    public Dictionary<string, string> V_FBFriend { get { return m_FBFriend; } }

    /// <summary>
    /// 好友排名排序信息
    /// </summary>
    public bool V_IsGetFriendSort { get { return m_IsGetFriendSort; } set { m_IsGetFriendSort = value; } }

    /// <summary>
    /// A plain flag kept for callers; nothing in this class reads it.
    /// </summary>
    public bool V_NotGetFriendSort { get { return m_NotGetFriendSort; } set { m_NotGetFriendSort = value; } }

    /// <summary>
    /// A one-shot read: the first read after UserInfo_CallBack sets the flag returns true and
    /// clears it, and later reads return false.
    /// </summary>
    public bool V_IsFBFirstLogin { get { if (m_IsFirstFBLogin) { m_IsFirstFBLogin = false; return true; } else { return false; } } }

    /// <summary>
    /// 并不说明玩家是否fb登陆
    /// </summary>
    public bool V_IsFBLiked { get { return m_IsFBLiked; } }

    /// <summary>
    /// 玩家VIP相关的信息
    /// </summary>
    public Dictionary<string, string> V_VipWheel { get { return m_VipWheel; } }

    public DayBonusPay V_PlayerDayPayBonus { get { return m_PlayerDayBonus; } }

    //---------------------------------------------------------------
    /// <summary>
    /// 玩家修改所有的货币信息，用于slots玩法的中奖结算给得的奖池
    /// </summary>
    /// <param name="changeNum"></param>
    public void F_ChangePlayerPoint(long changeNum)
    {
        // The change is applied only if the result stays above zero. With 100 gold, a change of
        // -100 would give 0, so it is dropped with no event and no error.
        if (m_NowPoint + changeNum > 0)
        {
            F_SetPlayerPoint(m_NowPoint+changeNum);
        }
    }

    /// <summary>
    /// 玩家货币的绝对值设置
    /// </summary>
    /// <param name="NowNum"></param>
    public void F_SetPlayerPoint(long NowNum)
    {
        m_NowPoint = NowNum;
        // PlayerInfoChange fires on every call, even when the value is unchanged, which is why the
        // callbacks compare before they call this.
        m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.PlayerInfoChange, null, null);
    }

    /// <summary>
    /// 玩家当前货币是否足够
    /// </summary>
    /// <param name="costPoint"></param>
    /// <returns></returns>
    public bool F_IsEnoughPoint(long costPoint)
    {
        // A cost equal to the current gold counts as enough.
        if (m_NowPoint >= costPoint)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 更改玩家的经验
    /// </summary>
    /// <param name="changeNum"></param>
    public void F_AddPlayerExp(long changeNum)
    {
        // Both the total and the in-level experience grow, but only the total is clamped below.
        m_allExp += changeNum;
        m_exp += changeNum;

        // Example: total 900, needed 1000, add 200 gives 1100, which is clamped to 1000 while
        // m_exp keeps the full 200 added.
        if (m_allExp>m_needExp)
        {
            //服务器那边可以统一升级的，所以玩家的经验条在界面上的显示有可能超过
            m_allExp = m_needExp;
        }
        m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.PlayerInfoChange, null, null);
    }

    public void F_SetPlayerExp(long AllExp,long NowExp)
    {
        // The update runs only when the total differs. A call with the same total and a new NowExp
        // is ignored and raises no event.
        if (m_allExp!=AllExp)
        {
            m_allExp = AllExp;
            m_exp = NowExp;
            m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.PlayerInfoChange, null, null);
        }
    }

    /// <summary>
    /// 玩家点击了Bet选项，修改玩家的下注倍数
    /// </summary>
    public float F_ChangeBet(bool isAdd)
    {
        // Minimum bet of the mission now open in slotsDB; a value of zero or less means no
        // minimum.
        var needPoint = m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.MinBet;

        // When the mission has a minimum bet, stepping skips every multiple below it and wraps
        // around the list; when no multiple reaches the minimum, the steps go as without one.
        if (needPoint > 0 && m_Multiple[m_Multiple.Count - 1] >= needPoint)
        {
           
            if (isAdd)
            {
                do
                {
                    // Example: multiples [1,2,5,10], minimum 5, index 3 moving up goes to 0 (1<5),
                    // then 1 (2<5), then 2 (5), where it stops. The loop ends because the check
                    // above ensures the last multiple reaches the minimum.
                    m_selMultIndex++;
                    m_selMultIndex = m_selMultIndex % (m_Multiple.Count);
                } while (m_Multiple[m_selMultIndex] < needPoint);
            }
            else
            {
                do
                {
                    // Below zero wraps to the last index, so stepping down from the lowest allowed
                    // multiple reaches the highest one.
                    m_selMultIndex--;
                    if (m_selMultIndex < 0)
                    {
                        m_selMultIndex = m_Multiple.Count - 1;
                    }
                } while (m_Multiple[m_selMultIndex] < needPoint);
            }
        }
        else
        {
            // With no usable minimum this is a plain cyclic step: up from the last index gives 0,
            // and down from 0 gives the last index.
            if (isAdd)
            {
                m_selMultIndex++;
                m_selMultIndex = m_selMultIndex % (m_Multiple.Count);
            }
            else
            {
                m_selMultIndex--;
                if (m_selMultIndex < 0)
                {
                    m_selMultIndex = m_Multiple.Count - 1;
                }
            }
        }
        // The new selection is stored for the mission before the value is returned, whatever the
        // direction.
        SaveMissionUseBet();
        return m_Multiple[m_selMultIndex];
    }

    /// <summary>
    /// Selects the last entry directly and ignores the mission minimum.
    /// </summary>
    public float F_SetMaxBet()
    {
        m_selMultIndex = m_Multiple.Count - 1;
        SaveMissionUseBet();
        return m_Multiple[m_selMultIndex];
    }

    /// <summary>
    /// Returns the same value as V_MaxBet; it neither changes the selection nor saves it.
    /// </summary>
    public float F_GetCanUseMaxBet()
    {
        int maxIndex = m_Multiple.Count - 1;
        return m_Multiple[maxIndex];
    }

    /// <summary>
    /// The match uses exact float equality. A value not in the list leaves both the index and the
    /// saved bet unchanged.
    /// </summary>
    public void F_SetPlayUseBet(float UseBet)
    {
        for (int i = 0; i < m_Multiple.Count; i++)
        {
            if (m_Multiple[i]==UseBet)
            {
                m_selMultIndex = i;
                SaveMissionUseBet();
                return;
            }
        }
    }

    /// <summary>
    /// 当玩家金币小于当前下注带来的损失的时候，自动找到一个最适合玩家的下注金额
    /// </summary>
    /// <param name="SlotsLineNum"></param>
    /// <returns></returns>
    public float F_FindCanUseBet(int SlotsLineNum)
    {
        // Scans from the last entry down and takes the first one whose cost (lines × multiple)
        // fits the gold. Example: gold 120, 25 lines, [1,2,5,10]: 250 and 125 are too high, 50
        // fits, so index 1 (multiple 2) is chosen.
        for (int i = m_Multiple.Count - 1; i >= 0; i--)
        {
            float costPoint = SlotsLineNum * m_Multiple[i];
            if (m_NowPoint >= costPoint)
            {
                m_selMultIndex = i;
                SaveMissionUseBet();
                return m_Multiple[m_selMultIndex];
            }
        }
        // When no multiple is affordable, the first entry is still selected and saved.
        m_selMultIndex = 0;
        SaveMissionUseBet();
        return m_Multiple[0];
    }

    private void SaveMissionUseBet()
    {
        var missionId = m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.Id;
        // Stored per mission id in SettingDB, so each mission keeps its own last bet.
        m_ControlMgr.m_DBMgr.m_SettingDB.F_SaveMissionUseBet(missionId, m_Multiple[m_selMultIndex]);
    }

    /// <summary>
    /// 获取玩家信息
    /// </summary>
    public void F_GetUserInfo(EM_AccoutStyle style)
    {
        // acc, aid and icon send the name, Facebook id and head picture exactly as they are set
        // through the properties before this call; accType is the enum sent as an int.
        NetManager.RequestCallbackStringTable callBack = UserInfo_CallBack;
        Hashtable hash = new Hashtable();
        hash.Add("v", m_ControlMgr.m_PhoneHelper.V_GameVer);
        hash.Add("acc",m_userName );
        hash.Add("accType", (int)style);
        hash.Add("aid", m_fbId);
        hash.Add("icon", m_userHeadPic);
        m_ControlMgr.m_WebHelper.F_PostInfoGetResult("getPlayerInfo", hash, callBack, true);
    }

    /// <summary>
    /// 获取玩家身份信息
    /// xml格式
    /// <root>
    /// <player id="" gold="" lv="" cutexp="" exp="" expup="" cutexpup="" claimtime="" lasttime="" onetime="" />  
    /// </root>
    /// </summary>
    /// <param name="xml"></param>
    public void UserInfo_CallBack(string xml)
    {
        // LoadXml throws on a malformed reply before any field is touched, so the previous state
        // stays.
        m_xmlDoc.LoadXml(xml);
        Debug.Log(xml);

        XmlNode node = m_xmlDoc.SelectSingleNode("root/account");
        if (node!=null)
        {
            // A flag of 1 shows alert 30003 and parsing continues; any other value has no effect.
            var flag = int.Parse(node.Attributes["flag"].Value);
            if (flag == 1)
            {
                m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.errInfo, "30003",null);
            }
        }

        node = m_xmlDoc.SelectSingleNode("root/player");
        if (node != null)
        {
            // The bet list is cleared before it is parsed, so bet members must wait for the bet
            // attribute below.
            m_Multiple.Clear();

            m_userId = node.Attributes["id"].Value;
            m_NowPoint = long.Parse(node.Attributes["gold"].Value);
            m_level = int.Parse(node.Attributes["lv"].Value);
            m_exp = long.Parse(node.Attributes["cutexp"].Value);
            m_allExp = long.Parse(node.Attributes["exp"].Value);
            m_needExp = long.Parse(node.Attributes["expup"].Value);
            m_NowNeedExp = long.Parse(node.Attributes["cutexpup"].Value);

            // Sets the one-shot flag that V_IsFBFirstLogin reports once.
            m_IsFirstFBLogin = int.Parse(node.Attributes["isfb"].Value)==1;//是否是FB首次登陆
            m_IsFBLiked = int.Parse(node.Attributes["isfblike"].Value) == 1;//是否有like FB

            // The VIP map is emptied on every reply even when megaVip is absent, so stale entries
            // do not survive.
            m_VipWheel.Clear();
            if (node.Attributes["megaVip"]!=null)
            {
                var megaVip = node.Attributes["megaVip"].Value.Split(';');
                foreach (var vipSig in megaVip)
                {
                   
                    var value = vipSig.Split(':');
                    // A pair without ':' throws IndexOutOfRangeException, and a repeated key makes
                    // Dictionary.Add throw.
                    m_VipWheel.Add(value[0], value[1]);
                }
            }

            var bets = node.Attributes["bet"].Value.Split(',');
            for (int i = 0; i < bets.Length; i++)
            {
                // The invariant culture makes "0.5" parse with a dot whatever the device locale
                // is.
                m_Multiple.Add(float.Parse(bets[i], CultureInfo.InvariantCulture));
            }
            // Every fresh player reply selects the highest multiple.
            m_selMultIndex = m_Multiple.Count - 1;
        }

        // playerInfoOk fires even when neither the account node nor the player node was present.
        m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.playerInfoOk, null, null);
    }

    /// <summary>
    /// 升级预获得一些信息
    /// xml格式
    /// <root>
    /// <player gold="" lv="" cutexp="" exp="" expup="" cutexpup="" pay="" lvbonus="" />
    /// <slot id="" iconbet="0.5_1,0.8_0,1_1,3_1,5_0,10_1,15_0,50_1,75_0,100_1,150_1" nextslot="1" >
    ///</root
    /// </summary>
    public void F_GetUserCanLevelUp()
    {
        NetManager.RequestCallbackStringTable callBack = CanLevelUp_CallBack;
        // The call carries no parameters; the reply describes the level the player has reached.
        m_ControlMgr.m_WebHelper.F_PostInfoGetResult("getSlotLvlUp", null, callBack,true);
    }

    private void CanLevelUp_CallBack(string xml)
    {
        m_xmlDoc.LoadXml(xml);

        XmlNode node = m_xmlDoc.SelectSingleNode("root/player");
        if (node != null)
        {
            //玩家升级需要修改的信息
            long gold = long.Parse(node.Attributes["gold"].Value);
            // Gold goes through F_SetPlayerPoint only when it changed; PlayerInfoChange fires
            // again further down in any case.
            if (m_NowPoint != gold)
            {
                F_SetPlayerPoint(gold);
            }
            m_level = int.Parse(node.Attributes["lv"].Value);
            m_exp = long.Parse(node.Attributes["cutexp"].Value);
            m_allExp = long.Parse(node.Attributes["exp"].Value);
            m_needExp = long.Parse(node.Attributes["expup"].Value);
            m_NowNeedExp = long.Parse(node.Attributes["cutexpup"].Value);
            // Overwrites the same collect amount that UserCollect_CallBack fills from claimgold.
            m_PlayerPayInfo.m_PayNum = int.Parse(node.Attributes["pay"].Value);
            m_LvUpBouns = int.Parse(node.Attributes["lvbonus"].Value);
            // openLevel is read without a null check; a non-empty value makes MissionDB check its
            // missions against the new level.
            m_LvUpOpenMission = node.Attributes["openLevel"].Value;
            if (m_LvUpOpenMission!=string.Empty)
            {
                m_ControlMgr.m_DBMgr.m_MissionDB.CheckIsMissionIsOpen(m_level);
            }
            //游戏拉霸的倍数修改
            var newBets = node.Attributes["bet"].Value.Split(',');
            // The old top multiple must be read before the list is cleared below. Example: old top
            // 10 and new "1,2,5,10,20" give 20 > 10, so m_NewBetCanUse is 20; an equal top gives
            // -1.
            float oldMaxBet = m_Multiple[m_Multiple.Count - 1];
            float newMaxBet = float.Parse(newBets[newBets.Length-1], CultureInfo.InvariantCulture);
            if (newMaxBet>oldMaxBet)
            {
                m_NewBetCanUse = float.Parse(newBets[newBets.Length - 1], CultureInfo.InvariantCulture);
            }
            else
            {
                m_NewBetCanUse = -1;
            }

            m_Multiple.Clear();
            for (int i=0;i<newBets.Length;i++)
            {
                m_Multiple.Add(float.Parse(newBets[i], CultureInfo.InvariantCulture));
            }

            //最新的平台保存当前数据
            m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.PlayerInfoChange, null, null);
            // The leaderboard gets the level on every level-up. Each threshold the level meets is
            // unlocked again, so a level-60 reply requests both Level10 and Level50.
            m_ControlMgr.m_GoogleServerHelper.F_SetLeaderBoardsValue(GoogleServerHelper.EM_AchievementsId.HighestLevel, m_level);
            if (m_level>=10)
            {
                m_ControlMgr.m_GoogleServerHelper.F_UnlockAchievement(GoogleServerHelper.EM_AchievementsId.Level10);
            }
            if (m_level >= 50)
            {
                m_ControlMgr.m_GoogleServerHelper.F_UnlockAchievement(GoogleServerHelper.EM_AchievementsId.Level50);
            }
            if (m_level >= 100)
            {
                m_ControlMgr.m_GoogleServerHelper.F_UnlockAchievement(GoogleServerHelper.EM_AchievementsId.Level100);
            }

            // Both level-up flags are set only when the reply had a player node.
            m_IsLvUped = true;
            m_GetLvUpBonue = true;
        }

        XmlNodeList listNode = m_xmlDoc.SelectNodes("root/slot");
        if (listNode != null && listNode.Count>0)
        {
            for (int i=0;i<listNode.Count;i++)
            {
                if (listNode[i].Attributes["iconbet"] != null)
                {
                    // The chapter is looked up by the slot id, and its IconBet map is replaced
                    // whenever iconbet is present.
                    var info = m_ControlMgr.m_DBMgr.m_MissionDB.F_GetChapterInfoById(int.Parse(listNode[i].Attributes["id"].Value));
                    info.IconBet.Clear();
                    var iconBets = listNode[i].Attributes["iconbet"].Value.Split(',');
                    foreach (var sig in iconBets)
                    {
                        var iconBet = sig.Split('_');
                        // Each entry is "multiple_number": "0.5_1" adds key 0.5 with value 1. A
                        // repeated multiple makes Add throw.
                        info.IconBet.Add(float.Parse(iconBet[0], CultureInfo.InvariantCulture), int.Parse(iconBet[1]));
                    }
                }
            }
        }
    }

    /// <summary>
    /// 获取玩家的收集信息
    /// xml格式
    /// <root>
    /// <player claimtime="1800" lasttime="0" onetime="3.6" claimgold="30" onegold="0.06" stu="1" bonus="103" gold="11111" />  
    /// </root>
    /// stu为1是开始收集，为0是收集
    /// bonus:当stu==0的时候，bonus为要收集的累计金钱
    /// </summary>
    public void F_GetUserCollect(int isCollect=0)
    {
        NetManager.RequestCallbackStringTable callBack = UserCollect_CallBack;
        Hashtable parameter = new Hashtable();
        // stu takes the caller's isCollect value, which defaults to 0; isnew is always "1".
        parameter.Add("stu", isCollect);
        parameter.Add("isnew", "1");
        m_ControlMgr.m_WebHelper.F_PostInfoGetResult("getSlotClaim", parameter, callBack,true);
    }

    public void UserCollect_CallBack(string xml)
    {
        m_xmlDoc.LoadXml(xml);

        XmlNode node = m_xmlDoc.SelectSingleNode("root/player");
        if (node != null)
        {
            m_PlayerPayInfo.m_coolPayTime = int.Parse(node.Attributes["claimtime"].Value);
            m_PlayerPayInfo.m_PassTime = int.Parse(node.Attributes["lasttime"].Value);
            // onetime may be decimal, such as the "3.6" in the sample reply; whole seconds, rounded up,
            // so no part shows as ready before the server pays it.
            m_PlayerPayInfo.m_PayInterval = (int)Math.Ceiling(float.Parse(node.Attributes["onetime"].Value, CultureInfo.InvariantCulture));
            m_PlayerPayInfo.m_PayNum = int.Parse(node.Attributes["claimgold"].Value);
            m_PlayerPayInfo.m_PartPay = float.Parse(node.Attributes["onegold"].Value, CultureInfo.InvariantCulture);
            m_PlayerPayInfo.m_GetPay = int.Parse(node.Attributes["bonus"].Value);
            m_PlayerPayInfo.m_stu = int.Parse(node.Attributes["stu"].Value) == 1;
            // bagnum is optional; if it is absent, the previous bag count stays.
            if (node.Attributes["bagnum"]!=null)
            {
                m_bagNum = int.Parse(node.Attributes["bagnum"].Value);
            }

            // A reply with stu set and no positive bonus shows alert 30004 and fails the collect.
            // Every other reply counts as success.
            if (m_PlayerPayInfo.m_stu&& m_PlayerPayInfo.m_GetPay <= 0)
            {
                //如果服务器的tick和本地还有偏差的话
                m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.errInfo, "30004", null);
                m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.CollectNotOk, null, null);
            }
            else
            {
                m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.CollectOk, null, null);

                // Gold is synced only when something was paid out; the gold attribute is read only
                // on this path.
                if (m_PlayerPayInfo.m_GetPay > 0)
                {
                    long gold = long.Parse(node.Attributes["gold"].Value);
                    if (m_NowPoint != gold)
                    {
                        F_SetPlayerPoint(gold);
                    }
                }
            }
        }
        else
        {
            // A reply without a player node also reports failure.
            m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.CollectNotOk, null, null);
        }
    }

    /// <summary>
    /// 获得FB好友排名信息，现在的来源是好友接口，分页接口查交互
    /// </summary>
    public void F_GetFBFriendSort()
    {
        NetManager.RequestCallbackStringTable callBack = FBFriend_CallBack;
        m_ControlMgr.m_WebHelper.F_PostInfoGetResult("getFriendsList", null, callBack,true);

    }

    /// <summary>
    /// 获取玩家好友排名信息
    /// xml格式
    ///  <root>
    ///  <player sort="1" vipid="1" aid="" exp="" lvl="" acc="" />
    ///  <player sort="2" vipid="2" aid="" exp="" lvl="" acc="" />
    ///  </root>
    /// </summary>
    /// <param name="xml"></param>
    private void FBFriend_CallBack(string xml)
    {
        m_xmlDoc.LoadXml(xml);

        XmlNodeList listNode = m_xmlDoc.SelectNodes("root/player");
        if (listNode!=null)
        {
            // Both the ranking and the id-to-name map are rebuilt from scratch on each reply.
            m_FriendSort.Clear();
            m_FBFriend.Clear();
            for (int i=0;i<listNode.Count;i++)
            {
                FBFriendSort info = new FBFriendSort();
                info.Index = int.Parse(listNode[i].Attributes["sort"].Value);
                info.vipLv = int.Parse(listNode[i].Attributes["vipid"].Value);
                info.FBID = listNode[i].Attributes["aid"].Value;
                info.LV = listNode[i].Attributes["lvl"].Value;
                info.exp = listNode[i].Attributes["exp"].Value;
                info.nick = listNode[i].Attributes["acc"].Value;
                // A repeated aid makes Add throw here, while a repeated sort index is only logged
                // below.
                m_FBFriend.Add(info.FBID, info.nick);
                // On a duplicate sort index the first entry is kept and the later one is logged
                // and dropped.
                if (m_FriendSort.ContainsKey(info.Index))
                {
                    Debug.LogError("好友排名已经存在了相同序号"+info.Index);
                }
                else
                {
                    m_FriendSort.Add(info.Index, info);
                }
            }
            // FriendListSortOk is raised once, after every player node has been processed.
            m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.FriendListSortOk, null, null);
        }
        else
        {
            m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.FriendListSortNotOk, null, null);
        }
    }

    /// <summary>
    /// 获取玩家某个排名的好友信息
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    public FBFriendSort F_GetFriendSortByIndex(int index)
    {
        // Callers pass a zero-based index, but the sort keys start at one: index 0 reads key 1. A
        // missing key logs an error and returns null.
        if (m_FriendSort.ContainsKey(index+1))
        {
            return m_FriendSort[index + 1];
        }
        Debug.LogError("没有在好友排名中找到序号：" + index);
        return null;
    }

    /// <summary>
    /// 这个接口要求程序开发人员注意每一次和服务器交互的天数是否已经自然+1天，并做对应的逻辑改变
    /// 获取每日登陆信息
    /// xml格式
    /// <root>
    /// <player days="2" stu="0" bonus="15" dailyBonus="1,2" isdaily="0" />
    /// </root>
    /// </summary>
    public bool F_GetUserDayBonusNew(bool isCollect)
    {
        Hashtable hash = new Hashtable();
        hash.Add("isnew", "1");
        if (isCollect)
        {
            // The collect path always posts and skips the 30-minute throttle below.
            hash.Add("stu", "1");
            m_ControlMgr.m_WebHelper.F_PostInfoGetResult("getPlayerDaily", hash, DayBonusNew_CallBack,true);
        }
        else
        {
            hash.Add("stu", "0");
            //离上次查询时间是否已经超过了获取最新的天数的时间
            long nowTicks = System.DateTime.Now.Ticks;
            // Ticks are 100 ns, so differTicks is 30 minutes. A call 10 minutes after the last
            // reply gives 6,000,000,000 < 18,000,000,000 and returns false with no request.
            // LastTicks starts at 0, so the first query always goes out.
            if (nowTicks - m_PlayerDayBonus.LastTicks >= m_PlayerDayBonus.differTicks)
            {
                m_ControlMgr.m_WebHelper.F_PostInfoGetResult("getPlayerDaily", hash, DayBonusNew_CallBack,true);
            }
            else
            {
                return false;
            }
        }
        // True means a request was posted, not that it succeeded.
        return true;
    }

    /// <summary>
    /// 发送成功请求后的回调
    /// </summary>
    /// <param name="xml"></param>
    public void DayBonusNew_CallBack(string xml)
    {
        m_xmlDoc.LoadXml(xml);

        XmlNode node = m_xmlDoc.SelectSingleNode("root/player");
        if (node != null)
        {
            bool stu = int.Parse(node.Attributes["stu"].Value) == 1;
            // The bonus list is replaced only on a query reply (stu 0); a collect reply keeps the
            // previous list.
            if (!stu)
            {
                m_PlayerDayBonus.dayBonus.Clear();
                var dayBonus = node.Attributes["dailyBonus"].Value.Split(',');
                for (int i = 0; i < dayBonus.Length; i++)
                {
                    m_PlayerDayBonus.dayBonus.Add(dayBonus[i]);
                }
            }
            m_PlayerDayBonus.day = int.Parse(node.Attributes["days"].Value);
            m_PlayerDayBonus.Bonus = int.Parse(node.Attributes["bonus"].Value);

            // vipBonus is optional, and a missing value resets it to 0 rather than keeping the old
            // one.
            if (node.Attributes["vipBonus"]!=null)
            {
                m_PlayerDayBonus.VipBonus= int.Parse(node.Attributes["vipBonus"].Value);
            }
            else
            {
                m_PlayerDayBonus.VipBonus = 0;
            }
            m_PlayerDayBonus.sign = int.Parse(node.Attributes["isdaily"].Value) == 1;
            m_PlayerDayBonus.gold = long.Parse(node.Attributes["gold"].Value);
            // The alert is shown for a collect with no positive bonus, but CheckDayBonus still
            // fires below.
            if (stu&& m_PlayerDayBonus.Bonus <= 0)
            {
                //如果服务器的tick和本地还有偏差的话
                m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.errInfo, 30004.ToString(), null);
            }

            m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.CheckDayBonus, null, null);
            // The throttle window restarts only after a reply with a player node, so a reply
            // without one lets the next query go out at once.
            m_PlayerDayBonus.LastTicks = System.DateTime.Now.Ticks;
        }
    }

    /// <summary>
    /// 请求服务器玩家对FB点赞奖励
    /// </summary>
    public void F_GetUserFBLikeBonus()
    {
        var hash = new Hashtable();
        hash.Add("like", "1");
        m_ControlMgr.m_WebHelper.F_PostInfoGetResult("getPlayerFBLike", hash, FBLikeBonus_CallBack, true);
    }

    private void FBLikeBonus_CallBack(string xml)
    {
        // The like state is set before parsing, so it stays true even if the reply is malformed or
        // lacks a player node.
        m_IsFBLiked = true;//更改当前登录的like状态
        m_xmlDoc.LoadXml(xml);

        // Unlike the other replies, this one is read from a player element at the document root,
        // not from root/player.
        XmlNode node = m_xmlDoc.SelectSingleNode("player");
        if (node != null)
        {
            int bonus = int.Parse(node.Attributes["bonus"].Value);
            if (bonus > 0)
            {
                // Alert 99996 is shown whenever the bonus is positive, whether or not gold
                // changed.
                m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.errInfo, 99996.ToString(), null);
            }
            //用户钻石数目
            long gold = long.Parse(node.Attributes["gold"].Value);
            if (m_NowPoint != gold)
            {
                F_SetPlayerPoint(gold);
                // CheckPay fires only when the gold actually changed.
                m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.CheckPay, null, null);
            }         
        }
    }

    /// <summary>
    /// 玩家的收集信息
    /// </summary>
    public class PlayerPay
    {
        /// <summary>
        /// From claimtime in the collect reply.
        /// </summary>
        public int m_coolPayTime;

        public int m_PassTime;//服务器告诉现在该玩家已经离领取时间有多长

        /// <summary>
        /// From onetime, rounded up to whole units.
        /// </summary>
        public int m_PayInterval;

        /// <summary>
        /// From claimgold, and also overwritten by pay in a level-up reply.
        /// </summary>
        public int m_PayNum;

        /// <summary>
        /// From onegold, kept as a fraction.
        /// </summary>
        public float m_PartPay;

        /// <summary>
        /// From bonus; when it is zero or less while m_stu is set, the collect fails.
        /// </summary>
        public int m_GetPay;

        /// <summary>
        /// True when the reply's stu is 1.
        /// </summary>
        public bool m_stu;
    }

    /// <summary>
    /// 存储每个FB好友排名的信息，相应的数据统计都是在这个坑上完成的
    /// </summary>
    public class FBFriendSort
    {
        /// <summary>
        /// The one-based sort value, also used as the key in m_FriendSort.
        /// </summary>
        public int Index;

        /// <summary>
        /// From vipid, parsed as an int.
        /// </summary>
        public int vipLv;

        public string FBID;

        /// <summary>
        /// Level and experience are kept as the raw attribute text, not parsed.
        /// </summary>
        public string LV;

        public string exp;

        public string nick;
    }

    /// <summary>
    /// 玩家的每日登陆奖励信息
    /// </summary>
    public class DayBonusPay
    {
        public int day;

        /// <summary>
        /// The comma-separated dailyBonus items, kept as strings.
        /// </summary>
        public List<string> dayBonus = new List<string>();

        public int Bonus;

        public int VipBonus;

        /// <summary>
        /// DateTime.Now.Ticks at the last parsed daily reply; it starts at 0, so the first query is
        /// never throttled.
        /// </summary>
        public long LastTicks;

        /// <summary>
        /// 18,000,000,000 × 100 ns = 1,800 s.
        /// </summary>
        public long differTicks = 18000000000;//30分钟时间差的ticks

        /// <summary>
        /// The gold from the last daily reply; this class does not copy it into the player's gold.
        /// </summary>
        public long gold;

        /// <summary>
        /// True when the reply's isdaily is 1.
        /// </summary>
        public bool sign;
    }

}
