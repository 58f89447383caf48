/*
 * Shared enums for alerts, game events, errors, slot icons, rewards and display modes, plus two
 * constant holders. Members without explicit values count up from the previous one, so inserting
 * or reordering them shifts every later value that is stored or compared as a number. Several
 * enums skip values or give one value two names.
 */
using UnityEngine;

/// <summary>
/// Implicit from AboutUs = 2 on, so CastWindow is 43 and CastWindow2 is 44; adding a member before
/// them changes both.
/// </summary>
public enum EM_AlertStyle
{
	MessageBox = 0,
	topRankInfo = 1,
	AboutUs,
	Setting,
	GoToRate,
	InBox,
	RaceEndIsWin,
	RaceEndOnly,
	ContactUs,
	NewVersionUpdate,
	AllIconSame,
	PlayerLvUp,
	OpenNewMission,
	MoneyNotEnough,
	BigWinEff,
	MageWinEff,
	ActiveInfo,
	FreeSpinEnd,
	LoadingAnim,
	Shop,
	NeedFBLogin,
	InviteFriend,
	SendGift,
	errInfo,
	Quit,
	ShopPayEnd,
	GetMoreGold,
	DayBouns,
	DownLoadConfirm,
	DownLoadInfo,
	SpecRuleShow,
	PlayGameMovie,
	VipInfo,
	NewFreeSpin,
	CheckBag,
	FiveInARow,
	NotEnoughCoinsInfo,
	DiamondBonus,
	FreeBet,
	SpinBonus,
	NotEnoughCoinsAd,
	SurperWinEff,
	SpinBonusNew,
	CastWindow,
	CastWindow2
};


/// <summary>
/// None is 2, not 0, so an unassigned EM_AccoutStyle field defaults to Guest.
/// </summary>
public enum EM_AccoutStyle
{
     Guest = 0,
     FaceBook = 1,
     None = 2,
}

/// <summary>
/// Cancel is 1; the cast windows set it to close themselves.
/// </summary>
public enum EM_AlertRetVal
{
	OK = 0,
	Cancel,
	forgo
}

public enum EM_GameEndWin
{
	OnlyEnd = 0,
}
public enum EM_GameStartWin
{
	OnlyStart = 0,
	ThreeSelectOne,
}

public enum EM_RewardStyle
{
	noReward = 0,
	goldReward = 1,
	multiGoldReward,
	SpecialReward,
	goldAndSpecial,
}

/// <summary>
/// freeSpin and JackPoint are implicitly 2 and 3.
/// </summary>
public enum EM_SpecialRewardStyle
{
	None = 0,
	MiniGame = 1,
    freeSpin,
	JackPoint,
}
/// <summary>
/// Explicit, sparse codes: a member added without a value would take the previous value plus one,
/// for example 100003 after StartGameGcm.
/// </summary>
public enum EM_ErrType
{
	MaintainNetWork = 1001,
	MontyNotEnought = 20001,
	GameIsNotComp = 20002,
	GameIsPlayed = 20003,
	DownLoadResErr = 30001,
	FreeSpaceNotEnough = 30002,
	accountErr = 30003,
	BonusErr = 30004,
	LevelBetErr = 30005,
	HadGetReward = 50002,
	MoneyNotEnoughCast = 50003,

	NetConnectAgain = 99994,
	BagBonus = 99995,
	FBUserLike = 99996,//玩家已点赞
	FBInitTimeOut = 99997,
	FBUserFirstLogin = 99998,
	NetConnectLost = 99999,
	FBInvite = 100000,


	StartGameBag = 100001,
	StartGameGcm = 100002,
}

//从服务器得到的游戏奖励的类型
public enum EM_BonusValueStyle
{
	Bonus = 1,
	FreeSpin = 2,
}

//从游戏界面点击按钮弹出的邀请界面的邀请样式
public enum EM_FBInviteStyle
{
	FBInvite = 1, 
}

//从服务器和用户本地得到的游戏奖励的样式
public enum EM_BonusStyle
{
	invite = 1,
	send = 2,
	receive = 3,
	GCM = 4,
	LevelUP = 5,
	Race = 6,
	FriendRequest = 7,
}

public enum EM_TipsStyle
{
	Notice = 0,
}

/// <summary>
/// 排行榜的样式
/// </summary>
public enum EM_TopStyle
{
	None = 0,
	LvTop = 1,
	BestWin = 2,
	WinRatio = 3,
	Contests = 4,
	ThisWeek = 5,
	ThisMonth = 6,
	AllTime = 7,
}

public enum EM_ShowRaceInfo
{
	None = 0,
	Reward = 1,
	Rank = 2,
	History = 3,
}

/// <summary>
/// All implicit from 0; EscCloseAlert, sent by CastMgr and handled by both cast windows, moves if a
/// member is inserted above it.
/// </summary>
public enum EM_GAMEEVENT
{
	slotsInfoChange = 0,
	PlayerInfoChange,
	CheckVerOk,
	StartSpin,
	SpinEnd,
	CanSpin,
	FreeSpin,
	EndFreeSpin,
	EndFreeSpinStart,
	DelayCoinsAdd,
	PayComplete,
	DownLoadComplete,
	miniGameChange,
	miniGameEnd,
	RaceOpenValue,
	RaceInfoChange,

	playerInfoOk,
	missionInfoOk,
	slotsResultOk,

	miniGameOk,
	VipInfoOk,

	CollectOk,
	CollectNotOk,
	ActiveOk,
	
	AllRankOk,
	AllNewsOk,
	ShopOk,
	CheckPay,
	CheckDayBonus,
	SelfLog,
	GoldChangeSpec,
	
	CanSendInfoOk,
	SendGiftInfoOk,
	CollectGiftInfoOk,
	FriendListSortOk,
	FriendListSortNotOk,
	InviteSuccessOk,
	InviteSuccessNotOk,
	
	GetSendGiftsOK,
	GetSendGiftsNotOK,
	SendGiftsFriendOK,
	SendGiftsFriendNotOK,
	
	bagListOK,
	bagListNotOK,
	GetBagOK,
	GetBagNotOK,
	GetFBFriendOK,
	GetFBFriendNotOK,
	
	SendGiftButtenOn,
	
	StartPlayIconAnim,
	EndPlayIconAnim,

	BagListSortOK,

	GetFBInvite,
	HadGetBagBefore,
	LevelUpAddCoinAinm,
	RaceEndAddCoinAinm,
	AddCoinAnimEnd,

	EscCloseAlert,
	DiamondPoint,
	DiamondPointEnd,
	DiamondBonus,
	DiamondBonusEnd,
	EndDiaMondNOtice,
	StartClone,
	IconStopChangeClone,
	EndClone,

	StopWinSound,
	MultiWildSound,

	MissionGroupMove,
	MissionGroupDelName,
	IfDelayRace,

	ScenceTouchStop,
	ScenceTouchStart,

	PlayTableInfo,
	FreeSpinShowSpin,
	FreeSpinClickSpin,
	ScenceSelect,

	MoneyNotEnoughAd,
	AdVideoEndAddCoin,
	OnlyAddCoinAdmin,

	JackPotEnd,

	ShowLineBackGroundEff,

	ChangeIconPic,
	EndReveal,
}

/// <summary>
/// Starts at 1, so FirstNoOffersNo is 7.
/// </summary>
public enum EM_ADVideoType
{
	DisplayOffers = 1,
	NoDisplayOffers,
	DisplaySuccess,
	DisplayFaild,
	OffersError,
	FirstNoOffersYes,
	FirstNoOffersNo,
}


public enum EM_GameVerType
{
	testLocal = 1,
	Web91 = 2,
	apple = 3,
}

public enum EM_ContentBtnAnim
{
	scanf = 0,
	pos,
	al,
	caton,
}

public enum EM_GlobalKey
{
	isCheckedVer = 0,
}

/// <summary>
/// icon_1 to icon_scattee run 1 to 13, so icon_wild is 11; 14 and 16 have no name and print as
/// plain numbers.
/// </summary>
public enum EM_SoltsIconInfo
{
	NoSet = 0,
	icon_1 ,
	icon_2 ,
	icon_3 ,
	icon_4 ,
	icon_5 ,
	icon_6,
	icon_7 ,
	icon_8 ,
	icon_9 ,
	icon_10 ,
	icon_wild ,
	icon_bonus ,
	icon_scattee,
	icon_changeWild = 15,
	icon_SpinBonus = 17
}
/// <summary>
/// noBlock and None are both 0, so ToString of either may give either name; 1 has no member.
/// </summary>
public enum EM_IconBlockType
{
	None = 0,
	noBlock = None,
	Block2x2 = 2,
	Block3x3 = 3,	
}
/// <summary>
/// Each value equals its multiplier; there is no 4.
/// </summary>
public enum EM_MulitiplyType
{
	Mulitiply_1 = 1,
	Mulitiply_2 = 2,
	Mulitiply_3 = 3,
	Mulitiply_5 = 5,
}

/// <summary>
/// Declared out of numeric order: sorting by value gives Mini, Major, Mega, Grand.
/// </summary>
public enum EM_JackPotType
{
	Mini = 1,
	Major = 2,
	Grand = 4,
	Mega = 3,
}

public enum EM_LineStyle
{
	center = 1,
	down = 2,
	top = 3,
}

public enum EM_MiniGameType
{
	None = 0,
Selectlimit = 1,
	SelectSame = 2,
	SelectPickNum = 3,
	SelectMutli = 4,
}

public enum EM_GameBox
{
	AnimBox = 0,
}

public enum EM_EffectType
{
	none = 0,
	NorBtnEff = 1,
}

/// <summary>
/// gameBG is implicitly 0, one after None = -1.
/// </summary>
public enum EM_BGMusic
{
	None = -1,
	gameBG
}

public enum EM_MulitWildType
{
	MulitWild_1 = 1,
	MulitWild_2 = 2,
	MulitWild_3 = 3,
}
public enum EM_WinRewardAnimStyle
{
	smallWin = 0,
	bigWin,
	megaWin,
	surperWin,
}
public enum EM_WinRewardAudioStyle
{
	smallWin = 0,
	midWin,
}

public enum EM_GameNetType
{
	LocalHost = 0,
	WebHost91 = 1,
}

/// <summary>
/// Value 3 is skipped between NewGame and highroller.
/// </summary>
public enum EM_NewGameType
{
	FratureGame = 1,
	NewGame = 2,
	highroller = 4,
	hot = 5,
}

public enum EM_ShareStyle
{
	Same5 = 0,
	LevelUp = 1,
	WinRace = 2,
}

/// <summary>
/// Starts at 1, so OnlyActive is 2, OnlyShop is 3, and 0 has no member.
/// </summary>
public enum EM_NotEnoughType
{
	ShopAndActive = 1,
	OnlyActive,
	OnlyShop
}

public enum EM_PlayMovieTrigger
{
	None = 0,
	CombBlock,
	FreeSpin,
	Bonus,
}

public enum EM_BagPanelType
{
	NoFbBag = 0,
	HasFbNoFriendBag,
	HasFbHasFriendBag,
}

public enum EM_ThemeType
{
	Default = 0,
	Snow = 1,
	NewYear,
	love
}

public enum EM_SpinBonusType
{
	SpinBonus_Coin = 1,
}

/// <summary>
/// noLow is another name for None (0); the BigIcon sizes run 1 to 8.
/// </summary>
public enum EM_BigAdminType
{
	None = 0,
	noLow = None,
	BigIcon2x2 = 1,
	BigIcon2x3,
	BigIcon3x3,
	BigIcon3x4,
	BigIcon4x4,
	BigIcon3x5,
	BigIcon4x5,
	BigIcon5x5,
}

public enum EM_BigIconShowType
{
	Admin = 1,
	Video = 2,
}

public enum EM_LockWildType
{
	None = 0,
	NorWild = 1,
	LongWild = 2,
}

/// <summary>
/// Values 7 to 13 have no member; BigIconAdmin is 14.
/// </summary>
public enum EM_SlotsGameStyle
{
	None = 0,
	LongIcon = 1,
	WildChange = 2,
	freeLockWild = 3,
	combinedIcon = 4,
	wildReal = 5,
	standWild = 6,
	BigIconAdmin = 14,
}

public enum EUVPlayMode
{
	Loop = 0,
	Once = 1,
}

public enum UVMoveDirection
{
	Left = 0,
	Right,
	Up,
	Down,
}

/// <summary>
/// Answers of the video-ad plug-in, sent as the int parameter of MoneyNotEnoughAd.
/// </summary>
public enum EM_AdVideoTypeRet
{
	/// <summary>
	/// Success is 0 and the rest count up from 1, ending with GetVideoMainSecond at 6.
	/// </summary>
	Success = 0,
	isonefinish,
	error,
	EndRequestAdmin,
	NoNet,
	GetVideoMainFirst,
	GetVideoMainSecond,
}

/// <summary>
/// The wild icon's id (EM_SoltsIconInfo 11), as a number so that Wild.ToString() is the icon text
/// F_GetIconByIndex gives.
/// </summary>
public static class EM_WildIconType
{
	public const int Wild = 11;
}

/// <summary>
/// What unlocks a machine (MissionInfo.askType): a level, a Facebook login or a VIP level.
/// </summary>
public static class LvSys
{
	/// <summary>
	/// Starts at 1, so 0 has no member.
	/// </summary>
	public enum ELvSys
	{
		level = 1,
		fb,
		vipLv,
	}
}
