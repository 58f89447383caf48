using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using UnityEngine;

/// <summary>
/// The machine being played: its configuration, the bet, and the result of the last spin.
///
/// Configuration: a text asset named "config" in the machine's resource pack (ms/&lt;name&gt;.assetbundle),
/// read by F_InitSlots. One element, every attribute optional (missing = string.Empty / the default):
/// &lt;config lines="30" styles="WildChange,standWild" BGSound="BGMusic" ... /&gt;
///   lines            pay lines played, V_PlayCost = lines x bet multiple (default 30, all of Config/Rule)
///   styles           comma list of EM_SlotsGameStyle names or numbers (F_IsExitsSlotsType)
///   BigIconVideo     int, 1 = big-icon animation step; JackPotMinBet float
///   MultiWild        comma list of 3 atlas names (x1, x2, x3)
///   BigIconAdminInfo comma list of iconId:texture, e.g. "8:BigIcon8,9:BigIcon9"
///   TableBG (comma list) TableEnd TableLeft TableRight TableBackGround   -> V_PlayerTable
///   WildPlay WildActive WildShoot WildShootThree WildShootBoom          -> V_ChangeWildConfig
///   Same2x2 Same3x3                                                     -> V_CombBlockInfo
///   every other string member by its name without "V_": SpecShowImg SlotsBackMovie New256 HighIcon
///   WildAnim BGSound BGFreeSound BGAndSpinMusic EnterSound LockWildSound FreespinWildSound
///   FreeSpinResName Mulitiply JackPotBarName DiamondBarName DiamondPointName DiamondBonusName Reveal
///   MiddleBigIcon SpinBonus SpinBonus2 SpinBonusAnim SpinBonusBtn SpinBonusMain ZeroResName OneResName
///   TwoResName LoopResName ZeroResName1 OneResName1 TwoResName1 LoopResName1 Clone LongIconAniName
///   CombMovie CombMovieRim AudioMovie SpeedUpAnimName SpeedUpSoundName SpeedFiveSoundName
///   SpeedScattarNum SpeedUpType NoBonus NoBonusSpeed
/// Without the asset every switch is off: a plain 5x3 machine with 30 lines.
///
/// Spin: F_RandFromServer posts "getSlotSpin" (slotId, bet, lines, free, novice); SlotsSpin_CallBack
/// reads root/spin (format at SlotsSpin_CallBack) and always ends with slotsResultOk.
/// </summary>
public class SlotsMachineDB : DataBase
{
	#region Nested

	/// <summary>
	/// One jackpot tier. MissionInfo.JackPot holds these; the spin reply updates them in place.
	/// </summary>
	public class JackPotData
	{
		public int JackPotType;//EM_JackPotType: 1 Mini, 2 Major, 3 Mega, 4 Grand (0 = by list position)
		public float JackPotValue;//奖池金额
		public int JackPotGo;//进度
		public int JackPotAll;//目标
		public float JackPotBonus;//本次旋转赢得的金额
	}

	/// <summary>
	/// Change-wild textures and modes.
	/// </summary>
	public class ChangeWild
	{
		public string Play = string.Empty;
		public string active = string.Empty;
		public string shoot = string.Empty;
		public string shootThree = string.Empty;
		public string shootBoom = string.Empty;
	}

	/// <summary>
	/// Play-table textures; an empty BG hides the table button.
	/// </summary>
	public class PlayerTable
	{
		public string BG = string.Empty;
		public string End = string.Empty;
		public string Left = string.Empty;
		public string Right = string.Empty;
		public string BackGround = string.Empty;
	}

	/// <summary>
	/// Frame textures of the combined blocks.
	/// </summary>
	public class CombBlock
	{
		public string Same2x2 = string.Empty;
		public string Same3x3 = string.Empty;
	}

	//一条中奖线
	class WinLine
	{
		public int LineId;
		public int IconNum;
		public string Cells = string.Empty;
		public string Bonus = "0";
	}

	//特殊中奖(bonus, scatter, spin bonus)
	class SpeWin
	{
		public int LineId;
		public string Cells = string.Empty;
		public int IconId;
	}

	#endregion

	#region Var

	const int ICON_NUM = 15;//5列 x 3格
	const int DEFAULT_LINE_NUM = 30;//Resources/Config/Rule 的全部中奖线
	const string CONFIG_NAME = "config";
	const string SPIN_ACTION = "getSlotSpin";

	XmlDocument m_xmlDoc = new XmlDocument();

	//机器
	MissionDB.MissionInfo m_NowMission;
	int m_LineNum = DEFAULT_LINE_NUM;
	float m_SelMult;
	Dictionary<int, float> m_MissionBet = new Dictionary<int, float>();//本次登录每台机器的下注
	List<EM_SlotsGameStyle> m_SlotsStyle = new List<EM_SlotsGameStyle>();

	//配置
	string m_SpecShowImg = string.Empty;
	string m_SlotsBackMovie = string.Empty;
	string m_New256 = string.Empty;
	string m_HighIcon = string.Empty;
	string m_WildAnim = string.Empty;
	string m_BGSound = string.Empty;
	string m_BGFreeSound = string.Empty;
	string m_BGAndSpinMusic = string.Empty;
	string m_EnterSound = string.Empty;
	string m_LockWildSound = string.Empty;
	string m_FreespinWildSound = string.Empty;
	string m_FreeSpinResName = string.Empty;
	string m_Mulitiply = string.Empty;
	string m_JackPotBarName = string.Empty;
	float m_JackPotMinBet;
	string m_DiamondBarName = string.Empty;
	string m_DiamondPointName = string.Empty;
	string m_DiamondBonusName = string.Empty;
	string m_Reveal = string.Empty;
	string m_MiddleBigIcon = string.Empty;
	string m_SpinBonus = string.Empty;
	string m_SpinBonus2 = string.Empty;
	string m_SpinBonusAnim = string.Empty;
	string m_SpinBonusBtn = string.Empty;
	string m_SpinBonusMain = string.Empty;
	string m_ZeroResName = string.Empty;
	string m_OneResName = string.Empty;
	string m_TwoResName = string.Empty;
	string m_LoopResName = string.Empty;
	string m_ZeroResName1 = string.Empty;
	string m_OneResName1 = string.Empty;
	string m_TwoResName1 = string.Empty;
	string m_LoopResName1 = string.Empty;
	string m_Clone = string.Empty;
	string m_LongIconAniName = string.Empty;
	string m_CombMovie = string.Empty;
	string m_CombMovieRim = string.Empty;
	string m_AudioMovie = string.Empty;
	string m_SpeedUpAnimName = string.Empty;
	string m_SpeedUpSoundName = string.Empty;
	string m_SpeedFiveSoundName = string.Empty;
	string m_SpeedScattarNum = string.Empty;
	string m_SpeedUpType = string.Empty;
	string m_NoBonus = string.Empty;
	string m_NoBonusSpeed = string.Empty;
	int m_BigIconVideo;
	List<string> m_MultiWild = new List<string>();
	Dictionary<int, string> m_BigIconAdminInfo = new Dictionary<int, string>();
	List<int> m_BigIconAdminKeys = new List<int>();
	PlayerTable m_PlayerTable = new PlayerTable();
	ChangeWild m_ChangeWildConfig = new ChangeWild();
	CombBlock m_CombBlockInfo = new CombBlock();

	//旋转结果
	bool m_IsWaitResult;
	bool m_IsFreeSpinRequest;
	bool m_NotEnoughMoney;
	int[] m_IconList = new int[ICON_NUM];
	List<WinLine> m_WinLines = new List<WinLine>();
	List<SpeWin> m_SpeWins = new List<SpeWin>();
	EM_RewardStyle m_RewardStyle = EM_RewardStyle.noReward;
	float m_LastWin;
	string m_NoWin = string.Empty;
	bool m_IsMaxIconShow;
	bool m_IsLeftMiniGame;
	int m_AutoSpinNum;
	List<int> m_RewardIconAnim = new List<int>();
	List<int> m_RewardBoxAnim = new List<int>();

	//免费旋转
	int m_FreeSpinNum;
	int m_NewFreeSpin;
	bool m_IsNewFreeSpin;
	bool m_IsStartFreeSpin;
	bool m_FirstEndFreeSpin;
	int m_FreeSpinAll;
	float m_FreeSpinBonusAll;
	string m_FreeSpinAniPos = string.Empty;
	int m_FreeBet;

	//奖池
	Dictionary<int, JackPotData> m_JackPot = new Dictionary<int, JackPotData>();
	List<int> m_JackPotPosList = new List<int>();
	bool m_JackPotValue;
	bool m_IsJackPotBonus;
	bool m_IfJackPotMinBetStart;

	//钻石条
	List<int> m_DiamondList = new List<int>();
	bool m_IfGetDiamond;
	bool m_IfGetDiamondBonus;
	int m_IconNowNum;
	int m_IconFullNum;
	int m_IconFullNumOld;
	int m_IconBonus;
	int m_IconColl;

	//揭示与中置大图标
	List<int> m_RevealList = new List<int>();
	string m_RevealIconIndex = string.Empty;
	bool m_IfReveal;
	List<string> m_MiddleBigIconList = new List<string>();
	bool m_IfMiddleBigIcon;
	bool m_IfMiddleBigIconEvent;

	//Spin bonus
	Dictionary<int, List<int>> m_SpinBonusDic = new Dictionary<int, List<int>>();
	int m_SpinBonusNum;

	//wild
	bool m_IsNeedChangeWild;
	List<int> m_ChangeWildIndex = new List<int>();
	List<int> m_ChangeWildRow = new List<int>();
	string m_StandWildPos = string.Empty;
	string m_StartStandWildPos = string.Empty;
	List<int> m_StandWildIconIndex = new List<int>();
	List<int> m_LockWildIndex = new List<int>();
	int m_MutilWild = (int)EM_MulitWildType.MulitWild_1;
	Dictionary<int, int> m_ChangeIcon = new Dictionary<int, int>();

	//大图标与拼块
	EM_BigAdminType m_BigIconAdminType = EM_BigAdminType.noLow;
	int m_BigIconAdminIndex;
	Dictionary<int, int> m_LongIcon = new Dictionary<int, int>();//列 -> 长图标起始位置
	EM_IconBlockType m_IconBlock = EM_IconBlockType.noBlock;
	int m_BlockStartIconIndex;
	bool m_PlayCombMovie;

	public SlotsMachineDB()
	{
		// Same as LevelDB: no external DTDs or entities from a reply or a pack.
		m_xmlDoc.XmlResolver = null;
		ResetIconList();
	}

	#endregion

	#region Override

	public override void F_InitData()
	{
		// Until a machine is chosen, every switch is off (a plain machine).
		LoadSlotsConfig(null);
	}

	protected override void CheckAllDataReal()
	{
	}

	public override void F_GetGameDataFromServer()
	{
		// Nothing to fetch up front: the machine data comes with MissionDB and each spin.
	}

	public override void F_ReSetData()
	{
		// A new login: bets and the last result belong to the old account.
		m_MissionBet.Clear();
		ResetMachineState();
	}

	#endregion

	#region Machine

	/// <summary>
	/// 当前机器
	/// </summary>
	public MissionDB.MissionInfo V_NowMission { get { return m_NowMission; } }

	/// <summary>
	/// Selects the machine (its pack is already loaded), reads its config and resets all state.
	/// </summary>
	public void F_InitSlots(MissionDB.MissionInfo mission)
	{
		m_NowMission = mission;
		ResetMachineState();
		LoadSlotsConfig(mission != null ? mission.name : null);

		if (mission != null)
		{
			//钻石条进度
			m_IconNowNum = mission.IconNowNum;
			m_IconFullNum = mission.IconFullNum;
			m_IconFullNumOld = mission.IconFullNum;
			m_IconBonus = mission.IconBonus;
			F_SetJackPotMission(mission.JackPot);
			InitMissionBet(mission);
			//上次未完成的小游戏 (SlotsWinLineMgr.CheckIsFinshLastMiniGame)
			m_IsLeftMiniGame = mission.IsLeftMiniGame;
		}
		m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.slotsInfoChange, null, null);
	}

	/// <summary>
	/// 是否有某种玩法
	/// </summary>
	public bool F_IsExitsSlotsType(EM_SlotsGameStyle style)
	{
		return m_SlotsStyle.Contains(style);
	}

	public string V_SpecShowImg { get { return m_SpecShowImg; } set { m_SpecShowImg = value ?? string.Empty; } }
	public string V_SlotsBackMovie { get { return m_SlotsBackMovie; } }
	public PlayerTable V_PlayerTable { get { return m_PlayerTable; } }
	public string V_New256 { get { return m_New256; } }
	public string V_HighIcon { get { return m_HighIcon; } }
	public string V_WildAnim { get { return m_WildAnim; } }
	public string V_BGSound { get { return m_BGSound; } }
	public string V_BGFreeSound { get { return m_BGFreeSound; } }
	public string V_BGAndSpinMusic { get { return m_BGAndSpinMusic; } }
	public string V_EnterSound { get { return m_EnterSound; } }
	public string V_LockWildSound { get { return m_LockWildSound; } }
	public string V_FreespinWildSound { get { return m_FreespinWildSound; } }

	#endregion

	#region Bet

	/// <summary>
	/// 每次旋转的总花费 = 线数 x 下注倍数
	/// </summary>
	public float V_PlayCost { get { return m_LineNum * m_SelMult; } }

	/// <summary>
	/// 下注倍数
	/// </summary>
	public float V_SelMult { get { return m_SelMult; } }

	/// <summary>
	/// Bet +/-: LevelDB steps the multiple (honouring MinBet) and saves it for this machine.
	/// </summary>
	public void F_SetSlotsMult(bool isAdd)
	{
		m_SelMult = m_ControlMgr.m_DBMgr.m_LvDB.F_ChangeBet(isAdd);
		RememberBet();
		m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.slotsInfoChange, null, null);
	}

	/// <summary>
	/// Drops to the largest affordable bet, but never below the machine's MinBet.
	/// </summary>
	public void F_SetCanUseBet()
	{
		LevelDB lvDB = m_ControlMgr.m_DBMgr.m_LvDB;
		m_SelMult = lvDB.F_FindCanUseBet(m_LineNum);
		// F_FindCanUseBet ignores MinBet; step up to the first allowed multiple.
		if (m_NowMission != null && m_SelMult < m_NowMission.MinBet && lvDB.V_MaxBet >= m_NowMission.MinBet)
		{
			m_SelMult = lvDB.F_ChangeBet(true);
		}
		RememberBet();
		m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.slotsInfoChange, null, null);
	}

	/// <summary>
	/// 剩余自动旋转次数
	/// </summary>
	public int V_AutoSpinNum { get { return m_AutoSpinNum; } set { m_AutoSpinNum = value; } }

	/// <summary>
	/// The last spin could not be played (error or no reply).
	/// </summary>
	public bool V_NotEnoughMoney { get { return m_NotEnoughMoney; } }

	// The machine's last bet this session, else LvDB's current one, raised to MinBet.
	private void InitMissionBet(MissionDB.MissionInfo mission)
	{
		LevelDB lvDB = m_ControlMgr.m_DBMgr.m_LvDB;
		float savedBet;
		// This session's bet on the machine, else the one kept on the phone.
		if (!m_MissionBet.TryGetValue(mission.Id, out savedBet))
		{
			savedBet = m_ControlMgr.m_DBMgr.m_SettingDB.F_GetMissionUseBet(mission.Id);
		}
		if (savedBet > 0)
		{
			lvDB.F_SetPlayUseBet(savedBet);
		}
		// Raised only when a multiple reaches MinBet; otherwise F_ChangeBet steps as without one.
		if (lvDB.V_UseBet < mission.MinBet && lvDB.V_MaxBet >= mission.MinBet)
		{
			lvDB.F_ChangeBet(true);
		}
		m_SelMult = lvDB.V_UseBet;
		RememberBet();
	}

	private void RememberBet()
	{
		if (m_NowMission != null)
		{
			m_MissionBet[m_NowMission.Id] = m_SelMult;
		}
	}

	#endregion

	#region Spin

	/// <summary>
	/// Asks the server for this spin's result; SlotsSpin_CallBack always sends slotsResultOk.
	/// </summary>
	public void F_RandFromServer()
	{
		m_IsFreeSpinRequest = m_FreeSpinNum > 0;
		if (m_NowMission == null)
		{
			SetSpinFailed();
			m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.slotsResultOk, null, null);
			return;
		}
		m_IsWaitResult = true;

		NetManager.RequestCallbackStringTable callBack = SlotsSpin_CallBack;
		Hashtable hash = new Hashtable();
		hash.Add("slotId", m_NowMission.Id);
		hash.Add("bet", m_SelMult.ToString(CultureInfo.InvariantCulture));
		hash.Add("lines", m_LineNum);
		hash.Add("free", m_IsFreeSpinRequest ? 1 : 0);
		hash.Add("novice", m_ControlMgr.m_DBMgr.m_SettingDB.V_NoviceTips == 0 ? 1 : 0);
		m_ControlMgr.m_WebHelper.F_PostInfoGetResult(SPIN_ACTION, hash, callBack, true);
	}

	/// <summary>
	/// 旋转结果
	/// xml格式 (every attribute but grid optional; lists are comma lists of cells 0..14 = reel*3+row)
	/// <root>
	/// <spin grid="15 icon ids" style="EM_RewardStyle" win="" nowin="0|1" gold="" exp="" cutexp="" lvup="0|1"
	///   free="left" newfree="" isfree="0|1" freeend="0|1" freeall="" freewin="" freepos="" freebet=""
	///   minigame="0|1" five="0|1" spinbonus="v,v" spinbonusnum="" diamond="" getdiamond="" iconnow=""
	///   iconfull="" iconbonus="" iconcoll="" diamondbonus="" jpcells="" jphit="" reveal="" revealicon=""
	///   middlebig="tex,tex" middlebigeff="" middlebigevent="" changewild="" changewildrow="reels"
	///   standwild="" lockwild="" multiwild="1|2|3" clone="reel:icon,..." bigicon="EM_BigAdminType"
	///   bigiconcell="" block="EM_IconBlockType" blockcell="" combmovie="0|1" longicon="reel:start,...">
	///   <line id="" num="" cells="" bonus="" />
	///   <spec id="" cells="" icon="" />
	///   <jackpot type="" value="" go="" all="" bonus="" />
	/// </spin>
	/// <raceend rank="" reward="" vipmore="" mission="" />   (optional: RaceDB.RaceInfo_CallBack)
	/// </root>
	/// </summary>
	public void SlotsSpin_CallBack(string xml)
	{
		// After a timeout WebHelper may call back twice; the late reply is dropped.
		if (!m_IsWaitResult)
		{
			return;
		}
		m_IsWaitResult = false;

		XmlNode node = null;
		try
		{
			m_xmlDoc.LoadXml(xml);
			node = m_xmlDoc.SelectSingleNode("root/spin");
		}
		catch (XmlException e)
		{
			Debug.LogError("旋转结果解析失败：" + e.Message);
			node = null;
		}

		if (node != null)
		{
			ParseSpinResult(node);
			//比赛结束 (root/raceend, shown at the end of the win display)
			m_ControlMgr.m_DBMgr.m_RaceDB.RaceInfo_CallBack(xml);
		}
		else
		{
			// "<root></root>": an error (20001 is handled by WebHelper) or no network.
			SetSpinFailed();
		}
		// Sent in every case: the reels stop only on this event.
		m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.slotsResultOk, null, null);
		if (node != null)
		{
			CheckLowBalance();
		}
	}

	/// <summary>
	/// 余额不足提示: the balance no longer pays this bet but pays a smaller one, and no free spin
	/// is left; closing the notice drops the bet (MoneyNotEnough_pre). With less than the smallest
	/// bet the next spin is refused by the server (20001: shop or offer).
	/// </summary>
	private void CheckLowBalance()
	{
		LevelDB lvDB = m_ControlMgr.m_DBMgr.m_LvDB;
		float leastBet = Math.Max(lvDB.V_MinBet, m_NowMission.MinBet);
		if (m_FreeSpinNum == 0 && !lvDB.F_IsEnoughPoint((long)V_PlayCost) && lvDB.F_IsEnoughPoint((long)(m_LineNum * leastBet)))
		{
			m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.MoneyNotEnough, string.Empty, null, string.Empty, true);
		}
	}

	public int F_GetIconIntByIndex(int cell)
	{
		if (cell < 0 || cell >= ICON_NUM)
		{
			return 0;
		}
		return m_IconList[cell];
	}

	/// <summary>
	/// The icon id as sprite name ("1".."17").
	/// </summary>
	public string F_GetIconByIndex(int cell)
	{
		return F_GetIconIntByIndex(cell).ToString();
	}

	public void F_SetIconIntByIndex(int cell, int icon)
	{
		if (cell >= 0 && cell < ICON_NUM)
		{
			m_IconList[cell] = icon;
		}
	}

	public EM_RewardStyle V_RewardStyle { get { return m_RewardStyle; } }

	/// <summary>
	/// 本次旋转总赢钱
	/// </summary>
	public float V_LastWin { get { return m_LastWin; } set { m_LastWin = value; } }

	/// <summary>
	/// "0" when the spin won, "1" when it did not.
	/// </summary>
	public string V_NoWin { get { return m_NoWin; } }

	public int V_WinRuleNum { get { return m_WinLines.Count; } }

	public int F_GetLineIdByIndex(int i)
	{
		return (i >= 0 && i < m_WinLines.Count) ? m_WinLines[i].LineId : 0;
	}

	public int F_GetWinIconNumByLine(int i)
	{
		return (i >= 0 && i < m_WinLines.Count) ? m_WinLines[i].IconNum : 0;
	}

	/// <summary>
	/// Cells of line i, used when its id is 0.
	/// </summary>
	public string F_GetLineIdListByIndex(int i)
	{
		return (i >= 0 && i < m_WinLines.Count) ? m_WinLines[i].Cells : string.Empty;
	}

	public string F_GetLineBonusByIndex(int i)
	{
		return (i >= 0 && i < m_WinLines.Count) ? m_WinLines[i].Bonus : "0";
	}

	public int V_SpeWinNum { get { return m_SpeWins.Count; } }

	public int F_GetSpeWinLineIdByIndex(int i)
	{
		return (i >= 0 && i < m_SpeWins.Count) ? m_SpeWins[i].LineId : 0;
	}

	/// <summary>
	/// Cells of special win i (taken as positions, not an amount).
	/// </summary>
	public string F_GetSpeWinIconPosByIndex(int i)
	{
		return (i >= 0 && i < m_SpeWins.Count) ? m_SpeWins[i].Cells : string.Empty;
	}

	public int F_GetSpeWinIconIdByIndex(int i)
	{
		return (i >= 0 && i < m_SpeWins.Count) ? m_SpeWins[i].IconId : 0;
	}

	public bool F_IsAllSpeWinLineHasId()
	{
		foreach (SpeWin spe in m_SpeWins)
		{
			if (spe.LineId == 0)
			{
				return false;
			}
		}
		return true;
	}

	public List<int> V_RewardIconAnim { get { return m_RewardIconAnim; } }

	public List<int> V_RewardBoxAnim { get { return m_RewardBoxAnim; } }

	/// <summary>
	/// Five of a kind; read once (the popup's close re-runs the check).
	/// </summary>
	public bool V_IsMaxIconShow { get { if (m_IsMaxIconShow) { m_IsMaxIconShow = false; return true; } else { return false; } } }

	/// <summary>
	/// A mini game is pending. Read once: SlotsWinLineMgr reads it again right before the scene
	/// change ("关闭"), and the Game scene that follows the mini game must not send the player back.
	/// </summary>
	public bool V_IsLeftMiniGame { get { if (m_IsLeftMiniGame) { m_IsLeftMiniGame = false; return true; } else { return false; } } }

	#endregion

	#region FreeSpin

	/// <summary>
	/// Free spins left after this result.
	/// </summary>
	public int V_FreeSpinNum { get { return m_FreeSpinNum; } }

	public int V_NewFreeSpin { get { return m_NewFreeSpin; } }

	public bool V_IsNewFreeSpin { get { return m_IsNewFreeSpin; } }

	/// <summary>
	/// This result was a free spin (not the spin that won them).
	/// </summary>
	public bool V_IsStartFreeSpin { get { return m_IsStartFreeSpin; } }

	public bool V_FirstEndFreeSpin { get { return m_FirstEndFreeSpin; } set { m_FirstEndFreeSpin = value; } }

	public int V_FreeSpinAll { get { return m_FreeSpinAll; } set { m_FreeSpinAll = value; } }

	public float V_FreeSpinBonusAll { get { return m_FreeSpinBonusAll; } set { m_FreeSpinBonusAll = value; } }

	public string V_FreeSpinAniPos { get { return m_FreeSpinAniPos; } set { m_FreeSpinAniPos = value ?? string.Empty; } }

	public string V_FreeSpinResName { get { return m_FreeSpinResName; } }

	public string V_Mulitiply { get { return m_Mulitiply; } }

	/// <summary>
	/// Win multiplier of this spin (EM_MulitiplyType); FreeBet_pre zeroes it.
	/// </summary>
	public int V_FreeBet { get { return m_FreeBet; } set { m_FreeBet = value; } }

	#endregion

	#region JackPot

	public string V_JackPotBarName { get { return m_JackPotBarName; } }

	public float V_JackPotMinBet { get { return m_JackPotMinBet; } }

	/// <summary>
	/// Takes the machine's tiers; an entry without a type gets Mini, Major, Grand by position.
	/// </summary>
	public void F_SetJackPotMission(List<JackPotData> jackPot)
	{
		m_JackPot.Clear();
		if (jackPot == null)
		{
			return;
		}
		int[] byPos = { (int)EM_JackPotType.Mini, (int)EM_JackPotType.Major, (int)EM_JackPotType.Grand, (int)EM_JackPotType.Mega };
		for (int i = 0; i < jackPot.Count; i++)
		{
			JackPotData data = jackPot[i];
			if (data == null)
			{
				continue;
			}
			if (data.JackPotType == 0 && i < byPos.Length)
			{
				data.JackPotType = byPos[i];
			}
			m_JackPot[data.JackPotType] = data;
		}
	}

	public int F_GetJackPotCount()
	{
		return m_JackPot.Count;
	}

	/// <summary>
	/// Tier by EM_JackPotType value; never null (a missing tier is created empty).
	/// </summary>
	public JackPotData F_GetJackPotDataByIndex(int type)
	{
		JackPotData data;
		if (!m_JackPot.TryGetValue(type, out data))
		{
			data = new JackPotData();
			data.JackPotType = type;
			m_JackPot[type] = data;
		}
		return data;
	}

	/// <summary>
	/// Cells holding jackpot symbols this spin.
	/// </summary>
	public List<int> F_GetJackPotPosData()
	{
		return m_JackPotPosList;
	}

	/// <summary>
	/// A jackpot was hit this spin; SlotsWinLineMgr clears it.
	/// </summary>
	public bool V_JackPotValue { get { return m_JackPotValue; } set { m_JackPotValue = value; } }

	public bool V_IsJackPotBonus { get { return m_IsJackPotBonus; } set { m_IsJackPotBonus = value; } }

	public bool V_IfJackPotMinBetStart { get { return m_IfJackPotMinBetStart; } set { m_IfJackPotMinBetStart = value; } }

	#endregion

	#region Diamond

	public string V_DiamondBarName { get { return m_DiamondBarName; } }

	public string V_DiamondPointName { get { return m_DiamondPointName; } }

	public string V_DiamondBonusName { get { return m_DiamondBonusName; } }

	public List<int> V_DiamondList { get { return m_DiamondList; } }

	public bool V_IfGetDiamond { get { return m_IfGetDiamond; } set { m_IfGetDiamond = value; } }

	public bool V_IfGetDiamondBonus { get { return m_IfGetDiamondBonus; } set { m_IfGetDiamondBonus = value; } }

	public int V_IconNowNum { get { return m_IconNowNum; } set { m_IconNowNum = value; } }

	public int V_IconFullNum { get { return m_IconFullNum; } }

	public int V_IconFullNumOld { get { return m_IconFullNumOld; } set { m_IconFullNumOld = value; } }

	public int V_IconBonus { get { return m_IconBonus; } }

	/// <summary>
	/// Coins of the filled bar.
	/// </summary>
	public int V_IconColl { get { return m_IconColl; } }

	#endregion

	#region Reveal_MiddleBigIcon

	public string V_Reveal { get { return m_Reveal; } }

	public bool V_IfReveal { get { return m_IfReveal; } set { m_IfReveal = value; } }

	public List<int> V_RevealList { get { return m_RevealList; } }

	public int V_RevealListCount { get { return m_RevealList.Count; } }

	/// <summary>
	/// Icon id the revealed cells become.
	/// </summary>
	public string V_RevealIconIndex { get { return m_RevealIconIndex; } }

	public string V_MiddleBigIcon { get { return m_MiddleBigIcon; } }

	public List<string> V_MiddleBigIconList { get { return m_MiddleBigIconList; } }

	public int V_MiddleBigIconListCount { get { return m_MiddleBigIconList.Count; } }

	/// <summary>
	/// Play the middle-big-icon effect after the stop; read once: without a follow-up event the
	/// effect calls back at once, and SlotsWinLineMgr clears the flag only after that call returns.
	/// </summary>
	public bool V_IfMiddleBigIcon { get { if (m_IfMiddleBigIcon) { m_IfMiddleBigIcon = false; return true; } else { return false; } } set { m_IfMiddleBigIcon = value; } }

	public bool V_IfMiddleBigIconEvent { get { return m_IfMiddleBigIconEvent; } }

	#endregion

	#region SpinBonus

	public string V_SpinBonus { get { return m_SpinBonus; } }

	public string V_SpinBonus2 { get { return m_SpinBonus2; } }

	public string V_SpinBonusAnim { get { return m_SpinBonusAnim; } }

	public string V_SpinBonusBtn { get { return m_SpinBonusBtn; } }

	public string V_SpinBonusMain { get { return m_SpinBonusMain; } }

	/// <summary>
	/// Pick values under key 1 (EM_SpinBonusType.SpinBonus_Coin); empty when no pick game.
	/// </summary>
	public Dictionary<int, List<int>> v_SpinBonus { get { return m_SpinBonusDic; } }

	public int v_SpinBonusNum { get { return m_SpinBonusNum; } }

	#endregion

	#region Wild

	public ChangeWild V_ChangeWildConfig { get { return m_ChangeWildConfig; } }

	/// <summary>
	/// Play the change-wild animation; read once.
	/// </summary>
	public bool V_IsNeedChangeWild { get { if (m_IsNeedChangeWild) { m_IsNeedChangeWild = false; return true; } else { return false; } } }

	public List<int> V_ChangeWildIndex { get { return m_ChangeWildIndex; } }

	public List<int> V_ChangeWildRow { get { return m_ChangeWildRow; } }

	public string V_StandWildPos { get { return m_StandWildPos; } set { m_StandWildPos = value ?? string.Empty; } }

	public string V_StartStandWildPos { get { return m_StartStandWildPos; } set { m_StartStandWildPos = value ?? string.Empty; } }

	public List<int> V_StandWildIconIndex { get { return m_StandWildIconIndex; } }

	public string V_ZeroResName { get { return m_ZeroResName; } }
	public string V_OneResName { get { return m_OneResName; } }
	public string V_TwoResName { get { return m_TwoResName; } }
	public string V_LoopResName { get { return m_LoopResName; } }
	public string V_ZeroResName1 { get { return m_ZeroResName1; } }
	public string V_OneResName1 { get { return m_OneResName1; } }
	public string V_TwoResName1 { get { return m_TwoResName1; } }
	public string V_LoopResName1 { get { return m_LoopResName1; } }

	public List<int> V_LockWildIndex { get { return m_LockWildIndex; } }

	public List<string> V_MultiWild { get { return m_MultiWild; } }

	/// <summary>
	/// Wild multiplier of this spin (EM_MulitWildType).
	/// </summary>
	public int v_MutilWild { get { return m_MutilWild; } }

	public string V_Clone { get { return m_Clone; } }

	/// <summary>
	/// Reel (0-4) -> icon shown by that reel's clone.
	/// </summary>
	public Dictionary<int, int> V_ChangeIcon { get { return m_ChangeIcon; } }

	#endregion

	#region BigIcon_Block

	public int V_BigIconVideo { get { return m_BigIconVideo; } }

	/// <summary>
	/// Size of this spin's big icon; read once (the animation's end re-runs the check).
	/// </summary>
	public EM_BigAdminType V_BigIconAdminType
	{
		get
		{
			EM_BigAdminType type = m_BigIconAdminType;
			m_BigIconAdminType = EM_BigAdminType.noLow;
			return type;
		}
	}

	public int V_BigIconAdminIndex { get { return m_BigIconAdminIndex; } }

	public Dictionary<int, string> V_BigIconAdminInfo { get { return m_BigIconAdminInfo; } }

	/// <summary>
	/// Keys of V_BigIconAdminInfo in ascending order (the first is the base icon id).
	/// </summary>
	public List<int> V_BigIconAdminInfoKeys { get { return m_BigIconAdminKeys; } }

	public string V_LongIconAniName { get { return m_LongIconAniName; } }

	/// <summary>
	/// -1 when the reel has no tall icon, else the reel itself.
	/// </summary>
	public int F_GetExitsBigIconByRow(int reel)
	{
		return m_LongIcon.ContainsKey(reel) ? reel : -1;
	}

	/// <summary>
	/// Start position of the reel's tall icon, or -1.
	/// </summary>
	public int F_GetExitsBigIconStartByRow(int reel)
	{
		int start;
		if (m_LongIcon.TryGetValue(reel, out start))
		{
			return start;
		}
		return -1;
	}

	/// <summary>
	/// Combined block of this spin; read once, so only one block frame is made per spin
	/// (SpinEndShowWinRule can pass several times).
	/// </summary>
	public EM_IconBlockType V_IconBlock
	{
		get
		{
			EM_IconBlockType type = m_IconBlock;
			m_IconBlock = EM_IconBlockType.noBlock;
			return type;
		}
	}

	public int V_BlockStartIconIndex { get { return m_BlockStartIconIndex; } }

	public CombBlock V_CombBlockInfo { get { return m_CombBlockInfo; } }

	/// <summary>
	/// Play the combo movie; read once.
	/// </summary>
	public bool V_PlayCombMovie { get { if (m_PlayCombMovie) { m_PlayCombMovie = false; return true; } else { return false; } } }

	public string V_CombMovie { get { return m_CombMovie; } }

	public string V_CombMovieRim { get { return m_CombMovieRim; } }

	public string V_AudioMovie { get { return m_AudioMovie; } }

	#endregion

	#region SpeedUp

	public string V_SpeedUpAnimName { get { return m_SpeedUpAnimName; } }
	public string V_SpeedUpSoundName { get { return m_SpeedUpSoundName; } }
	public string V_SpeedFiveSoundName { get { return m_SpeedFiveSoundName; } }
	public string V_SpeedScattarNum { get { return m_SpeedScattarNum; } }
	public string V_SpeedUpType { get { return m_SpeedUpType; } }
	public string V_NoBonus { get { return m_NoBonus; } }
	public string V_NoBonusSpeed { get { return m_NoBonusSpeed; } }

	#endregion

	#region Config

	/// <summary>
	/// Reads the pack's "config" asset; a missing pack or asset leaves every switch off.
	/// </summary>
	private void LoadSlotsConfig(string packName)
	{
		XmlNode node = null;
		string text = null;
		if (!string.IsNullOrEmpty(packName) && m_ControlMgr != null && m_ControlMgr.m_ResHelper != null
			&& m_ControlMgr.m_ResHelper.F_IsLoadResPack(packName))
		{
			text = m_ControlMgr.m_ResHelper.F_GetStringInResPack(packName, CONFIG_NAME);
		}
		if (!string.IsNullOrEmpty(text))
		{
			try
			{
				m_xmlDoc.LoadXml(text.TrimStart('\uFEFF'));
				node = m_xmlDoc.SelectSingleNode("config");
			}
			catch (XmlException e)
			{
				Debug.LogError("机器配置解析失败：" + packName + " " + e.Message);
				node = null;
			}
		}

		m_LineNum = ParseInt(GetAttr(node, "lines"), DEFAULT_LINE_NUM);
		if (m_LineNum <= 0)
		{
			m_LineNum = DEFAULT_LINE_NUM;
		}
		m_SlotsStyle.Clear();
		foreach (string sig in SplitList(GetAttr(node, "styles")))
		{
			EM_SlotsGameStyle style;
			if (Enum.TryParse<EM_SlotsGameStyle>(sig, true, out style) && !m_SlotsStyle.Contains(style))
			{
				m_SlotsStyle.Add(style);
			}
		}

		m_SpecShowImg = GetAttr(node, "SpecShowImg");
		m_SlotsBackMovie = GetAttr(node, "SlotsBackMovie");
		m_New256 = GetAttr(node, "New256");
		m_HighIcon = GetAttr(node, "HighIcon");
		m_WildAnim = GetAttr(node, "WildAnim");
		m_BGSound = GetAttr(node, "BGSound");
		m_BGFreeSound = GetAttr(node, "BGFreeSound");
		m_BGAndSpinMusic = GetAttr(node, "BGAndSpinMusic");
		m_EnterSound = GetAttr(node, "EnterSound");
		m_LockWildSound = GetAttr(node, "LockWildSound");
		m_FreespinWildSound = GetAttr(node, "FreespinWildSound");
		m_FreeSpinResName = GetAttr(node, "FreeSpinResName");
		m_Mulitiply = GetAttr(node, "Mulitiply");
		m_JackPotBarName = GetAttr(node, "JackPotBarName");
		m_JackPotMinBet = ParseFloat(GetAttr(node, "JackPotMinBet"), 0f);
		m_DiamondBarName = GetAttr(node, "DiamondBarName");
		m_DiamondPointName = GetAttr(node, "DiamondPointName");
		m_DiamondBonusName = GetAttr(node, "DiamondBonusName");
		m_Reveal = GetAttr(node, "Reveal");
		m_MiddleBigIcon = GetAttr(node, "MiddleBigIcon");
		m_SpinBonus = GetAttr(node, "SpinBonus");
		m_SpinBonus2 = GetAttr(node, "SpinBonus2");
		m_SpinBonusAnim = GetAttr(node, "SpinBonusAnim");
		m_SpinBonusBtn = GetAttr(node, "SpinBonusBtn");
		m_SpinBonusMain = GetAttr(node, "SpinBonusMain");
		m_ZeroResName = GetAttr(node, "ZeroResName");
		m_OneResName = GetAttr(node, "OneResName");
		m_TwoResName = GetAttr(node, "TwoResName");
		m_LoopResName = GetAttr(node, "LoopResName");
		m_ZeroResName1 = GetAttr(node, "ZeroResName1");
		m_OneResName1 = GetAttr(node, "OneResName1");
		m_TwoResName1 = GetAttr(node, "TwoResName1");
		m_LoopResName1 = GetAttr(node, "LoopResName1");
		m_Clone = GetAttr(node, "Clone");
		m_LongIconAniName = GetAttr(node, "LongIconAniName");
		m_CombMovie = GetAttr(node, "CombMovie");
		m_CombMovieRim = GetAttr(node, "CombMovieRim");
		m_AudioMovie = GetAttr(node, "AudioMovie");
		m_SpeedUpAnimName = GetAttr(node, "SpeedUpAnimName");
		m_SpeedUpSoundName = GetAttr(node, "SpeedUpSoundName");
		m_SpeedFiveSoundName = GetAttr(node, "SpeedFiveSoundName");
		m_SpeedScattarNum = GetAttr(node, "SpeedScattarNum");
		m_SpeedUpType = GetAttr(node, "SpeedUpType");
		m_NoBonus = GetAttr(node, "NoBonus");
		m_NoBonusSpeed = GetAttr(node, "NoBonusSpeed");
		m_BigIconVideo = ParseInt(GetAttr(node, "BigIconVideo"), 0);
		m_MultiWild = SplitList(GetAttr(node, "MultiWild"));

		m_BigIconAdminInfo.Clear();
		foreach (string sig in SplitList(GetAttr(node, "BigIconAdminInfo")))
		{
			int split = sig.IndexOf(':');
			int iconId;
			if (split > 0 && int.TryParse(sig.Substring(0, split), NumberStyles.Integer, CultureInfo.InvariantCulture, out iconId))
			{
				m_BigIconAdminInfo[iconId] = sig.Substring(split + 1);
			}
		}
		m_BigIconAdminKeys = new List<int>(m_BigIconAdminInfo.Keys);
		m_BigIconAdminKeys.Sort();

		m_PlayerTable = new PlayerTable();
		m_PlayerTable.BG = GetAttr(node, "TableBG");
		m_PlayerTable.End = GetAttr(node, "TableEnd");
		m_PlayerTable.Left = GetAttr(node, "TableLeft");
		m_PlayerTable.Right = GetAttr(node, "TableRight");
		m_PlayerTable.BackGround = GetAttr(node, "TableBackGround");

		m_ChangeWildConfig = new ChangeWild();
		m_ChangeWildConfig.Play = GetAttr(node, "WildPlay");
		m_ChangeWildConfig.active = GetAttr(node, "WildActive");
		m_ChangeWildConfig.shoot = GetAttr(node, "WildShoot");
		m_ChangeWildConfig.shootThree = GetAttr(node, "WildShootThree");
		m_ChangeWildConfig.shootBoom = GetAttr(node, "WildShootBoom");

		m_CombBlockInfo = new CombBlock();
		m_CombBlockInfo.Same2x2 = GetAttr(node, "Same2x2");
		m_CombBlockInfo.Same3x3 = GetAttr(node, "Same3x3");
	}

	#endregion

	#region Result

	private void ParseSpinResult(XmlNode node)
	{
		ResetSpinResult();
		m_NotEnoughMoney = false;

		//15格图标
		string[] icons = GetAttr(node, "grid").Split(',');
		for (int i = 0; i < ICON_NUM && i < icons.Length; i++)
		{
			int icon;
			if (int.TryParse(icons[i].Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out icon))
			{
				m_IconList[i] = icon;
			}
		}

		//中奖线
		foreach (XmlNode lineNode in node.SelectNodes("line"))
		{
			WinLine line = new WinLine();
			line.LineId = ParseInt(GetAttr(lineNode, "id"), 0);
			line.IconNum = ParseInt(GetAttr(lineNode, "num"), 0);
			line.Cells = JoinList(ParseIntList(GetAttr(lineNode, "cells")));
			line.Bonus = GetAttr(lineNode, "bonus");
			if (line.Bonus == string.Empty)
			{
				line.Bonus = "0";
			}
			m_WinLines.Add(line);
		}
		foreach (XmlNode speNode in node.SelectNodes("spec"))
		{
			SpeWin spe = new SpeWin();
			spe.LineId = ParseInt(GetAttr(speNode, "id"), 0);
			spe.Cells = JoinList(ParseIntList(GetAttr(speNode, "cells")));
			spe.IconId = ParseInt(GetAttr(speNode, "icon"), 0);
			m_SpeWins.Add(spe);
		}

		//奖励
		m_LastWin = ParseFloat(GetAttr(node, "win"), 0f);
		if (HasAttr(node, "style"))
		{
			m_RewardStyle = (EM_RewardStyle)ParseInt(GetAttr(node, "style"), 0);
		}
		else if (m_WinLines.Count > 0)
		{
			m_RewardStyle = m_SpeWins.Count > 0 ? EM_RewardStyle.goldAndSpecial : EM_RewardStyle.goldReward;
		}
		else
		{
			m_RewardStyle = m_SpeWins.Count > 0 ? EM_RewardStyle.SpecialReward : EM_RewardStyle.noReward;
		}
		if (HasAttr(node, "nowin"))
		{
			m_NoWin = GetAttr(node, "nowin");
		}
		else
		{
			m_NoWin = (m_LastWin > 0 || m_RewardStyle != EM_RewardStyle.noReward) ? "0" : "1";
		}
		if (HasAttr(node, "five"))
		{
			m_IsMaxIconShow = GetBool(node, "five");
		}
		else
		{
			foreach (WinLine line in m_WinLines)
			{
				if (line.IconNum >= 5)
				{
					m_IsMaxIconShow = true;
				}
			}
		}

		ParseFreeSpin(node);
		ParseFeature(node);
		ParsePlayerInfo(node);
	}

	private void ParseFreeSpin(XmlNode node)
	{
		m_NewFreeSpin = ParseInt(GetAttr(node, "newfree"), 0);
		m_IsNewFreeSpin = m_NewFreeSpin > 0;
		if (HasAttr(node, "free"))
		{
			m_FreeSpinNum = ParseInt(GetAttr(node, "free"), 0);
		}
		else
		{
			// Without "free": the spin just played is used up, the new ones are added.
			m_FreeSpinNum = Math.Max(0, m_FreeSpinNum - (m_IsFreeSpinRequest ? 1 : 0)) + m_NewFreeSpin;
		}
		m_IsStartFreeSpin = HasAttr(node, "isfree") ? GetBool(node, "isfree") : m_IsFreeSpinRequest;
		m_FirstEndFreeSpin = HasAttr(node, "freeend") ? GetBool(node, "freeend") : (m_IsStartFreeSpin && m_FreeSpinNum <= 0);

		//本轮免费旋转的总数与总赢钱
		if (m_IsStartFreeSpin)
		{
			m_FreeSpinBonusAll += m_LastWin;
		}
		if (m_IsNewFreeSpin)
		{
			if (!m_IsStartFreeSpin)
			{
				//新一轮
				m_FreeSpinAll = m_FreeSpinNum;
				m_FreeSpinBonusAll = 0f;
			}
			else if (m_FreeSpinAll > 0)
			{
				//再次触发 (0 is filled in by ShowFreeSpin_pre)
				m_FreeSpinAll += m_NewFreeSpin;
			}
		}
		if (HasAttr(node, "freeall"))
		{
			m_FreeSpinAll = ParseInt(GetAttr(node, "freeall"), 0);
		}
		if (HasAttr(node, "freewin"))
		{
			m_FreeSpinBonusAll = ParseFloat(GetAttr(node, "freewin"), 0f);
		}
		m_FreeSpinAniPos = JoinList(ParseIntList(GetAttr(node, "freepos")));
		m_FreeBet = ParseInt(GetAttr(node, "freebet"), 0);
	}

	private void ParseFeature(XmlNode node)
	{
		m_IsLeftMiniGame = GetBool(node, "minigame");

		//spin bonus
		List<int> picks = ParseIntList(GetAttr(node, "spinbonus"));
		if (picks.Count > 0)
		{
			m_SpinBonusDic[(int)EM_SpinBonusType.SpinBonus_Coin] = picks;
		}
		m_SpinBonusNum = ParseInt(GetAttr(node, "spinbonusnum"), 0);

		//钻石条
		m_DiamondList = ParseIntList(GetAttr(node, "diamond"));
		m_IfGetDiamond = HasAttr(node, "getdiamond") ? GetBool(node, "getdiamond") : m_DiamondList.Count > 0;
		m_IfGetDiamondBonus = GetBool(node, "diamondbonus");
		if (HasAttr(node, "iconnow"))
		{
			m_IconNowNum = ParseInt(GetAttr(node, "iconnow"), 0);
		}
		if (m_IfGetDiamondBonus)
		{
			// The popup shows the target just reached, before it is replaced.
			m_IconFullNumOld = m_IconFullNum;
		}
		if (HasAttr(node, "iconfull"))
		{
			m_IconFullNum = ParseInt(GetAttr(node, "iconfull"), 0);
		}
		if (HasAttr(node, "iconbonus"))
		{
			m_IconBonus = ParseInt(GetAttr(node, "iconbonus"), 0);
		}
		m_IconColl = ParseInt(GetAttr(node, "iconcoll"), 0);

		//奖池
		bool anyBonus = false;
		foreach (XmlNode jpNode in node.SelectNodes("jackpot"))
		{
			JackPotData data = F_GetJackPotDataByIndex(ParseInt(GetAttr(jpNode, "type"), 0));
			if (HasAttr(jpNode, "value"))
			{
				data.JackPotValue = ParseFloat(GetAttr(jpNode, "value"), 0f);
			}
			if (HasAttr(jpNode, "go"))
			{
				data.JackPotGo = ParseInt(GetAttr(jpNode, "go"), 0);
			}
			if (HasAttr(jpNode, "all"))
			{
				data.JackPotAll = ParseInt(GetAttr(jpNode, "all"), 0);
			}
			data.JackPotBonus = ParseFloat(GetAttr(jpNode, "bonus"), 0f);
			anyBonus = anyBonus || data.JackPotBonus > 0;
		}
		m_JackPotPosList = ParseIntList(GetAttr(node, "jpcells"));
		bool jackPotHit = HasAttr(node, "jphit") ? GetBool(node, "jphit") : anyBonus;
		// The animation exists only for the JackPotBar and ends only through its cells.
		m_JackPotValue = jackPotHit && m_JackPotPosList.Count > 0 && m_JackPotBarName == "JackPotBar";

		//揭示
		m_RevealList = ParseIntList(GetAttr(node, "reveal"));
		if (m_RevealList.Count > 0)
		{
			int revealIcon;
			if (!int.TryParse(GetAttr(node, "revealicon"), NumberStyles.Integer, CultureInfo.InvariantCulture, out revealIcon))
			{
				revealIcon = F_GetIconIntByIndex(m_RevealList[0]);
			}
			m_RevealIconIndex = revealIcon.ToString();
		}
		// With no reveal atlas the step never runs, and the flag would hold the spin sound.
		m_IfReveal = m_RevealList.Count > 0 && m_Reveal != string.Empty;

		//中置大图标 (played by Slots_5_3Pre only with the switch and a non-empty list)
		m_MiddleBigIconList = SplitList(GetAttr(node, "middlebig"));
		bool middleOn = m_MiddleBigIcon != string.Empty && m_MiddleBigIconList.Count > 0;
		m_IfMiddleBigIcon = middleOn && (HasAttr(node, "middlebigeff") ? GetBool(node, "middlebigeff") : true);
		m_IfMiddleBigIconEvent = middleOn && GetBool(node, "middlebigevent");

		//变wild: a reel list alone stands for its 3 cells
		m_ChangeWildIndex = ParseIntList(GetAttr(node, "changewild"));
		m_ChangeWildRow = ParseIntList(GetAttr(node, "changewildrow"));
		if (m_ChangeWildIndex.Count == 0)
		{
			foreach (int reel in m_ChangeWildRow)
			{
				m_ChangeWildIndex.Add(reel * 3);
				m_ChangeWildIndex.Add(reel * 3 + 1);
				m_ChangeWildIndex.Add(reel * 3 + 2);
			}
		}
		// Without a mode in the config the animation never calls back.
		bool wildMode = m_ChangeWildConfig.active != string.Empty || m_ChangeWildConfig.shoot != string.Empty || m_ChangeWildConfig.shootThree != string.Empty;
		m_IsNeedChangeWild = m_ChangeWildIndex.Count > 0 && wildMode;

		m_StandWildPos = JoinList(ParseIntList(GetAttr(node, "standwild")));
		m_LockWildIndex = ParseIntList(GetAttr(node, "lockwild"));
		m_MutilWild = ParseInt(GetAttr(node, "multiwild"), (int)EM_MulitWildType.MulitWild_1);
		m_ChangeIcon = ParseIntMap(GetAttr(node, "clone"));

		//大图标 (needs the icon->texture table for its atlas index)
		if (m_BigIconAdminKeys.Count > 0)
		{
			m_BigIconAdminType = (EM_BigAdminType)ParseInt(GetAttr(node, "bigicon"), 0);
		}
		m_BigIconAdminIndex = ParseInt(GetAttr(node, "bigiconcell"), 0);

		//拼块与组合视频 (the movie calls back only when the machine requires it)
		m_IconBlock = (EM_IconBlockType)ParseInt(GetAttr(node, "block"), 0);
		m_BlockStartIconIndex = ParseInt(GetAttr(node, "blockcell"), 0);
		m_PlayCombMovie = GetBool(node, "combmovie") && m_NowMission != null && m_NowMission.requireMovie != null
			&& m_NowMission.requireMovie.Contains(EM_PlayMovieTrigger.CombBlock);

		m_LongIcon = ParseIntMap(GetAttr(node, "longicon"));
	}

	// Balance, exp and level-up go to LevelDB.
	private void ParsePlayerInfo(XmlNode node)
	{
		LevelDB lvDB = m_ControlMgr.m_DBMgr.m_LvDB;
		if (HasAttr(node, "gold"))
		{
			long gold = ParseLong(GetAttr(node, "gold"), lvDB.V_GetNowPoint);
			if (lvDB.V_GetNowPoint != gold)
			{
				lvDB.F_SetPlayerPoint(gold);
			}
		}
		if (HasAttr(node, "exp") && HasAttr(node, "cutexp"))
		{
			lvDB.F_SetPlayerExp(ParseLong(GetAttr(node, "exp"), lvDB.V_ExpNum), ParseLong(GetAttr(node, "cutexp"), lvDB.V_CutExpNum));
		}
		if (GetBool(node, "lvup"))
		{
			// getSlotLvlUp brings the new level and sets V_IsLvUped for the win display.
			lvDB.F_GetUserCanLevelUp();
		}
	}

	// No result: the reels stop at once and show nothing. Free spins and locks stay as they were.
	private void SetSpinFailed()
	{
		ResetSpinResult();
		m_NotEnoughMoney = true;
		m_NoWin = "1";
	}

	// Clears everything one spin's reply sets.
	private void ResetSpinResult()
	{
		m_WinLines.Clear();
		m_SpeWins.Clear();
		m_RewardStyle = EM_RewardStyle.noReward;
		m_LastWin = 0f;
		m_NoWin = string.Empty;
		m_IsMaxIconShow = false;
		m_IsLeftMiniGame = false;

		m_NewFreeSpin = 0;
		m_IsNewFreeSpin = false;
		m_IsStartFreeSpin = false;
		m_FirstEndFreeSpin = false;
		m_FreeSpinAniPos = string.Empty;
		m_FreeBet = 0;

		m_SpinBonusDic.Clear();
		m_SpinBonusNum = 0;

		m_DiamondList = new List<int>();
		m_IfGetDiamond = false;
		m_IfGetDiamondBonus = false;
		m_IconColl = 0;

		foreach (JackPotData data in m_JackPot.Values)
		{
			data.JackPotBonus = 0f;
		}
		m_JackPotPosList = new List<int>();
		m_JackPotValue = false;

		m_RevealList = new List<int>();
		m_RevealIconIndex = string.Empty;
		m_IfReveal = false;
		m_MiddleBigIconList = new List<string>();
		m_IfMiddleBigIcon = false;
		m_IfMiddleBigIconEvent = false;

		m_IsNeedChangeWild = false;
		m_ChangeWildIndex = new List<int>();
		m_ChangeWildRow = new List<int>();
		m_StandWildPos = string.Empty;
		m_StandWildIconIndex.Clear();
		m_MutilWild = (int)EM_MulitWildType.MulitWild_1;
		m_ChangeIcon = new Dictionary<int, int>();

		m_BigIconAdminType = EM_BigAdminType.noLow;
		m_BigIconAdminIndex = 0;
		m_IconBlock = EM_IconBlockType.noBlock;
		m_BlockStartIconIndex = 0;
		m_PlayCombMovie = false;
		m_LongIcon = new Dictionary<int, int>();
	}

	// Machine entry: nothing carries over from another machine (free spins, locks, jackpot).
	private void ResetMachineState()
	{
		ResetSpinResult();
		ResetIconList();
		m_IsWaitResult = false;
		m_IsFreeSpinRequest = false;
		m_NotEnoughMoney = false;
		m_AutoSpinNum = 0;
		m_RewardIconAnim.Clear();
		m_RewardBoxAnim.Clear();
		m_FreeSpinNum = 0;
		m_FreeSpinAll = 0;
		m_FreeSpinBonusAll = 0f;
		m_JackPot.Clear();
		m_IsJackPotBonus = false;
		m_IfJackPotMinBetStart = false;
		m_IconNowNum = 0;
		m_IconFullNum = 0;
		m_IconFullNumOld = 0;
		m_IconBonus = 0;
		m_StartStandWildPos = string.Empty;
		m_LockWildIndex = new List<int>();
	}

	// Before the first spin the grid shows the plain icons 1-10.
	private void ResetIconList()
	{
		for (int i = 0; i < ICON_NUM; i++)
		{
			m_IconList[i] = i % 10 + 1;
		}
	}

	#endregion

	#region Parse

	static bool HasAttr(XmlNode node, string name)
	{
		return node != null && node.Attributes != null && node.Attributes[name] != null;
	}

	static string GetAttr(XmlNode node, string name)
	{
		if (HasAttr(node, name))
		{
			return node.Attributes[name].Value;
		}
		return string.Empty;
	}

	static bool GetBool(XmlNode node, string name)
	{
		return ParseInt(GetAttr(node, name), 0) == 1;
	}

	static int ParseInt(string value, int defaultVal)
	{
		int ret;
		if (int.TryParse(value.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out ret))
		{
			return ret;
		}
		return defaultVal;
	}

	static long ParseLong(string value, long defaultVal)
	{
		long ret;
		if (long.TryParse(value.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out ret))
		{
			return ret;
		}
		return defaultVal;
	}

	static float ParseFloat(string value, float defaultVal)
	{
		float ret;
		if (float.TryParse(value.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out ret))
		{
			return ret;
		}
		return defaultVal;
	}

	// "a,b,c" -> non-empty entries
	static List<string> SplitList(string value)
	{
		List<string> list = new List<string>();
		foreach (string sig in value.Split(','))
		{
			string entry = sig.Trim();
			if (entry != string.Empty)
			{
				list.Add(entry);
			}
		}
		return list;
	}

	// "1,5,9" -> ints; bad entries are skipped
	static List<int> ParseIntList(string value)
	{
		List<int> list = new List<int>();
		foreach (string sig in SplitList(value))
		{
			int num;
			if (int.TryParse(sig, NumberStyles.Integer, CultureInfo.InvariantCulture, out num))
			{
				list.Add(num);
			}
		}
		return list;
	}

	// "0:5,2:7" -> {0:5, 2:7}
	static Dictionary<int, int> ParseIntMap(string value)
	{
		Dictionary<int, int> map = new Dictionary<int, int>();
		foreach (string sig in SplitList(value))
		{
			string[] pair = sig.Split(':');
			int key;
			int val;
			if (pair.Length == 2
				&& int.TryParse(pair[0], NumberStyles.Integer, CultureInfo.InvariantCulture, out key)
				&& int.TryParse(pair[1], NumberStyles.Integer, CultureInfo.InvariantCulture, out val))
			{
				map[key] = val;
			}
		}
		return map;
	}

	static string JoinList(List<int> list)
	{
		string[] texts = new string[list.Count];
		for (int i = 0; i < list.Count; i++)
		{
			texts[i] = list[i].ToString();
		}
		return string.Join(",", texts);
	}

	#endregion
}
