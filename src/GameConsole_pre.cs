/*
 * Drives the bottom control bar of a slot screen. It reacts to game events from the event manager,
 * sets the bet label, rolls the coin and win labels toward values read from the data managers, and
 * switches the spin, bet, buy and table buttons between usable and greyed looks. Handlers and
 * button callbacks mostly set flags and targets. Update advances the timers and rolling numbers
 * each frame and, as a timer expires, requests a result, starts the next free or automatic spin,
 * or sends a follow-up event. A spin passes through ShortPressSpin or StartFreeSpin, then
 * StartSpin and a delayed F_RandFromServer. CanSpin re-enables controls, and automatic spins count
 * V_AutoSpinNum down between rounds.
 */
using UnityEngine;

//处理游戏中底部交互区域效果
public class GameConsole_pre : ViewBase,EventHandler
{
	//ui文本类变量
	//显示金币数量
	public UILabel  GoldNum;
	//显示下注信息
	public UILabel TotalBet;
	//显示赢的金币数量
	public UILabel WinNum;

	//管理旋转按钮状态值
	public BoxCollider SpinBox;
	/// <summary>
	/// Each BoxCollider/UISprite pair belongs to one button: disabling the collider stops clicks,
	/// and the sprite name shows the matching usable or greyed image from the name pairs below.
	/// </summary>
	public UISprite SpinBG;
	public BoxCollider AddBox;
	public UISprite AddBG;
	public BoxCollider MinBox;
	public UISprite MinBG;
	public BoxCollider BuyBox;
	public UISprite BuyBG;
	public BoxCollider PlayTableBox;
	public UISprite PlayTableBG;

    //金币增加动画
    public ScenceAddCoins_pre AddCoinAnim;

    /// <summary>
    /// Button flash that plays only while a spin can be started; ChangeBtnState, the table state
    /// method and the auto-spin state methods start or stop it.
    /// </summary>
    public WaitSpin_pre WaitSpinAnim;

    //新手引导脚本
    public NoviceTipsGame_pre NoviceTipScr;

    /// <summary>
    /// Highlight pictures for the 100/30/10/5 auto-spin choices, enabled only while the matching
    /// button is held down.
    /// </summary>
    public UISprite Auto100Pic;
    public UISprite Auto30Pic;
    public UISprite Auto10Pic;
    public UISprite Auto5Pic;

    /// <summary>
    /// Panel with the auto-spin count choices, opened by a long press on spin; AutoSpinNum is the
    /// label showing the remaining automatic spins.
    /// </summary>
    public GameObject AutoSpinPlane;
    public UILabel AutoSpinNum;

    //购买按钮特效
    public GameObject BuyEffect;

  	//新手时，是否点击了旋转按钮
  	private bool m_ifNoviceTips = false;
  	//新手引导状态，
  	private bool m_noviceTipsStart = false;
  	//新手引导等待时间
  	private float m_noviceTipsTime = 4f;
  	
  	
  	//状态值变量
  	
  	//金币变化开始
  	private bool m_StartChange = false;
  	//是否正在旋转
  	private bool m_isSpinRoll = false;
  	//赢钱金币是否在变化中
  	private bool m_IsWinChange = false;
  	//能否继续执行下次的免费旋转
  	private bool m_ISCanNextFreeSpin = false;
    //是否需要加金币动画
    private bool m_IsNeedAddCoinAnim = false;
    //金币信息变量
  	
  	//目前用户金币
  	private float m_GoldNum = 0f;
  	//新增加的金币
  	private float m_newGoldNum = 0f;
  	//金币变化量
  	private float m_ChangeGoldNum = 0f;
  	//金币变化中实时值
  	private float m_ChangeingGold = 0f;
  	//新金币是否大于旧金币
  	private bool m_NewGoldAddNum = false;
  	//金币变化速度，可调节
  	private float m_GoldChangeSpeed = 500f;
  	
  	
  	//赢钱变量
  	
  	//赢得数量
  	private float m_winNum = 0f;
  	//新获得的金币数
  	private float m_NewWinNum = 0f;
  	//赢钱变量变化量
  	private float m_ChangeWinNum = 0f;
  	//是否显示所有获得的钱
  	private bool m_ShowAllWinNum = false;
  	//显示所有获得的钱时停留时间
  	private float m_WinTimeCount = 0f;
  	//赢钱变化速度
  	private float m_WinChangeSpeed = 400f;
  	//赢钱最后一段时间停留，完成最后一次旋转，如果赢钱数>0时显示
  	private float m_WinStayCount = 0.5f;
  	
  	
  	//按钮背景图片名称
  	private string m_CanSpin = "spin";
  	/// <summary>
  	/// Sprite names come in usable/greyed pairs that the state methods swap onto the buttons;
  	/// OnClickSpinRelease compares SpinBG against m_CanAutoSpin to tell whether the spin button is
  	/// in its running-auto-spin look.
  	/// </summary>
  	private string m_NotSpin = "spinNot";
  	private string m_CanAutoSpin = "AutoStop";
  	private string m_NotAutoSpin = "AutoSpinNot";
  	private string m_CanAdd = "add";
  	private string m_NotAdd = "addNot";
  	private string m_CanMin = "minus";
  	private string m_NotMin = "minusNot";
  	private string m_CanBuy = "buy_icon";
  	private string m_NotBuy = "NotBuyIcon";
  	private string m_CanPlayTable = "PlayTable";
  	private string m_NotPlayTable = "PlayTableGray";
  	
  	
  	//免费旋转时间计数

  	//是否正在记免费旋转等待时间
  	private bool m_IfFreeSpinCool = false;
  	//免费旋转等待时间计数器
  	private float m_FreeSpinCoolGo = 0f;
  	//每次免费旋转的冷静时间
  	private float m_FreeSpinCoolTime = 1.0f;
  	
  	//自动旋转相关
  	private bool m_IfAutoSpinGo = false;
  	/// <summary>
  	/// m_AutoSpinGo counts seconds since a round's CanSpin; m_AutoSpinTime is overwritten with the
  	/// 1.5 s or 6 s value every time before this timer is armed, so its initial 1 s is never the
  	/// wait used.
  	/// </summary>
  	private float m_AutoSpinGo = 0f;
  	private float m_AutoSpinTime = 1f;
  	private float m_AutoSpinCoolTime = 1.5f;
  	private float m_AutoSpinCoolTimeLong = 6f;
    /// <summary>
    /// Seconds the level-up or race coin animation runs before Update sends AddCoinAnimEnd.
    /// </summary>
    private float m_addCoinAnim = 2f;

    #region 增加金币动画相关变量
    /// <summary>
    /// Armed only by the level-up and race-end events, so OnlyAddCoinAdmin and DiamondBonus rolls
    /// never produce AddCoinAnimEnd.
    /// </summary>
    private bool m_ifAddCoinAnimStart = false;
    private float m_addCoinAnimCount = 0f;
    #endregion
  	
  	//音效相关
  	
  	//旋转滚动音
  	private AudioClip m_SpinAudio;
  	/// <summary>
  	/// Each source is what F_PlayNewAudioClip returned for a looping clip and stays null until that
  	/// clip has been played; StopSpinEff and the background switches check for null before calling
  	/// Stop.
  	/// </summary>
  	private AudioSource m_SpinSource = null;
  	//加大号按钮
  	private AudioClip m_PlusBtnAudio;
  	//减小号按钮
  	private AudioClip m_MinusBtnAudio;
  	//免费旋转音
  	private AudioClip m_FreeSpinAudio;
  	private AudioSource m_FreeSpinSource = null;
  	//背景音乐
  	private AudioClip m_BGSoundAudio;
  	private AudioSource m_BGSoundSource = null;
  	//免费旋转背景音乐
  	private AudioClip m_BGFreeAudio;
  	private AudioSource m_BGFreeSource = null;
  	
  	
  	
  	//旋转等待
  	private bool m_ifSpining = false;
  	/// <summary>
  	/// Delay after a spin starts before Update calls F_RandFromServer for the result.
  	/// </summary>
  	private float m_spiningTimeGo = 0f;
  	private float m_spiningTime = 0.8f;
  	
  	//领取当日优惠和当日优惠全部领取后的新手引导中间的旋转
  	private bool m_onSpinOK = false;
  	/// <summary>
  	/// Armed when CanSpin arrives after a guide spin; 2 s later Update calls NoviceTipScr.OnSpinOK
  	/// once.
  	/// </summary>
  	private float m_onSpinOKTimeGo = 0f;
  	private float m_onSpinOKTime = 2f;
  	
  	//钻石奖励时的冷静期
  	
  	private bool m_IfStartDiaBonus = false;
  	/// <summary>
  	/// Armed by DiamondBonus; 4 s later Update sends DiamondBonusEnd.
  	/// </summary>
  	private float m_StartDiaBonusTimeGo = 0f;
  	private float m_StartDiaBonusTime = 4f;
  	
  	
  	//自动旋转开关机制
  	
  	//短按开始旋转，长按开始自动旋转
  	//防止短按与长按预料外的中间变量
  	private float m_StartPressSpinTimeGo = 0f;
  	//长按到多少秒后立刻执行自动旋转
  	private float m_StartPressSpinTime = 1f;
  	//是否按下了旋转按钮
  	private bool m_IfStartPressSpin = false;
  	//长按状态
  	private bool m_IfAutoSpin = false;
  	//自动旋转中
  	private bool m_IfAutoSpinGoing = false;
  	//开始下次自动旋转
  	private bool m_IfStartNextAutoSpin = false;
  	//自动旋转的最后一次
  	private bool m_IfAutoSpinLastTime = false;
  	//自动旋转次数用完
  	private bool m_IfAutoSpinLastTimeEnd = false;

	/// <summary>
	/// Registers for each of the events handled in HandleEventMsg, then seeds the shown coins,
	/// restores the buy effect, fills the labels, greys the buttons and loads audio. The controls
	/// stay disabled until a CanSpin event re-enables them.
	/// </summary>
	void Start()
	{
		//初始化时向EventMgr注册事件
		//每次slot可旋转时向EventMgr发送CanSpin消息
		RegisterEventHandle(EM_GAMEEVENT.CanSpin,this);
		//获得当前旋转结果
		RegisterEventHandle(EM_GAMEEVENT.slotsResultOk,this);
		//slots信息改变
		RegisterEventHandle(EM_GAMEEVENT.slotsInfoChange,this);
		//免费旋转
		RegisterEventHandle(EM_GAMEEVENT.FreeSpin,this);
		//旋转动画结束
		RegisterEventHandle(EM_GAMEEVENT.SpinEnd,this);
		//开始旋转
		RegisterEventHandle(EM_GAMEEVENT.StartSpin,this);
		//检查金钱情况
		RegisterEventHandle(EM_GAMEEVENT.CheckPay,this);
		//免费旋转结束
		RegisterEventHandle(EM_GAMEEVENT.EndFreeSpin,this);
        //升级时增加金币动画
        RegisterEventHandle(EM_GAMEEVENT.LevelUpAddCoinAinm,this);

        //比赛结束时增加金币动画
        RegisterEventHandle(EM_GAMEEVENT.RaceEndAddCoinAinm,this);

        //先显示再让金钱增加的功能
        RegisterEventHandle(EM_GAMEEVENT.DelayCoinsAdd,this);
  		
  		//钻石奖励
  		RegisterEventHandle(EM_GAMEEVENT.DiamondBonus,this);
  		
  		//得到可变化金额后几乎就改变这个
  		RegisterEventHandle(EM_GAMEEVENT.GoldChangeSpec,this);

        
  		RegisterEventHandle(EM_GAMEEVENT.StopWinSound, this);
  		
  		//是否可以配桌
  		RegisterEventHandle(EM_GAMEEVENT.PlayTableInfo, this);
  		
  		//配桌时免费旋转数的
  		RegisterEventHandle(EM_GAMEEVENT.FreeSpinShowSpin, this);

        //只增加金币，不进行一些附属操作
        RegisterEventHandle(EM_GAMEEVENT.OnlyAddCoinAdmin, this);
  		
  		//初始化必要变量
  		//从管理器中获得玩家金币数，ui中显示，进行允许加速判断和变化
  		m_GoldNum = m_ControlMgr.m_DBMgr.m_LvDB.V_GetNowPoint - m_ControlMgr.m_DBMgr.m_RedoubleDB.V_PlayMiniGameGet;

        //这个可以放到奖励总控小游戏里面
        if (m_ControlMgr.m_DBMgr.m_RedoubleDB.V_PlayMiniGameGet > 0)
        {
            // The start value excludes the mini-game winnings and the counter is then zeroed, so
            // the next StartGoldChange(0), which targets the full V_GetNowPoint, rolls those
            // winnings in as a visible increase. Example: 5000 points including 300 won starts the
            // label at 4700.
            m_ControlMgr.m_DBMgr.m_RedoubleDB.V_PlayMiniGameGet = 0;
        }
  		
  		// V_BuyEffect is a string flag; only the exact value "1" shows the buy effect, and every
  		// place that toggles BuyEffect repeats this test.
  		if (m_ControlMgr.m_DBMgr.m_ShopDB.V_BuyEffect == "1")
  		{
  			BuyEffect.SetActive(true);
  		}
  		
  		//显示slot一开始读入的金币数，赢钱数，下注数，非新手情况
  		ShowAllInfo();
  		
  		//初始slots时可以直接旋转，免费旋转有特殊状态
  		m_isSpinRoll = true;
  		// With m_isSpinRoll true, ChangeBtnState disables every control and stops the flash.
  		ChangeBtnState();
  		
  		//初始化加载游戏中旋转特效
  		InitScenceSpinEff();
  		
  		//进入程序时从公用声音库取出播放循环
  		PlayBGMusicWhenEnterGame();
	}
	
	//事件委托调用的方法
	public void HandleEventMsg(EM_GAMEEVENT EventId, object Parameter1, object Parameter2)
	{
		// Parameter1 is read only by PlayTableInfo and FreeSpinShowSpin, which unbox it as bool,
		// and by OnlyAddCoinAdmin, which unboxes it as int; a boxed value of any other type throws
		// InvalidCastException. Time-based follow-ups run later in Update.
		switch (EventId)
		{
			case EM_GAMEEVENT.slotsInfoChange:
		 		//下次旋转的变化，初始化信息相关的变量，货币数量，下注数，赢钱数
		 		ShowAllInfo();
		 		break;
		 		
		 	// With free spins left and V_NoviceTips not 0, m_isSpinRoll is set and
		 	// m_IfFreeSpinCool arms a 1 s cool-down after which Update starts the next free spin
		 	// by itself. In every other case it is cleared so ShortPressSpin accepts the next
		 	// press. The guide is the V_NoviceTips 0 state.
		 	case EM_GAMEEVENT.CanSpin:
		 		//判断免费旋转是否为可旋转状态
	  			if (m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinNum > 0)
	  			{
			 		//如果是免费旋转状态，还可判断是否是新手状态，不是则不等待继续判断下一次免费
			 		if (m_ControlMgr.m_DBMgr.m_SettingDB.V_NoviceTips == 0)
			 		{
			 			m_isSpinRoll = false;
			 		}
			 		else
			 		{
			 			m_isSpinRoll = true;
			 			//记录可自动开始的状态，货币变化后自动开始
			 			m_IfFreeSpinCool = true;
			 		}
		  		}
		  		else
		  		{
		  			m_isSpinRoll = false;
		  		}			
		  		
		  		//每次处于可转动时，由于都会首先接受到这个发送信息，所以就在这里控制金钱
		  		if ( m_ControlMgr.m_DBMgr.m_SettingDB.V_NoviceTips == 0 && m_ifNoviceTips == true)
		  		{
			 		//增加金币动画，调用通知增加金币
			 		m_onSpinOK = true;
			 		// After a guide spin the last win is added as a bonus roll on top of the shown
			 		// coins and m_onSpinOK schedules OnSpinOK; otherwise the label rolls toward
			 		// the account total.
			 		StartGoldChange((int)m_ControlMgr.m_DBMgr.m_slotsDB.V_LastWin);
			 	}
			 	else
			 	{
			 		//金钱变化调用
			 		StartGoldChange(0);
			 	}
			 		
			 	//可以继续旋转时控制每轮旋转到下一次旋转前的冷静时间
			 	if (m_IfAutoSpinGoing || m_IfAutoSpinLastTime)
			 	{
			 		//处于自动旋转的免费旋转时不动状态
			 		if ( m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinNum > 0)
			 		{
			 			// While free spins play during an auto run, the bar follows m_isSpinRoll
			 			// and the count is hidden; no auto timer is armed, so the free-spin
			 			// cool-down drives the next spin.
			 			ChangeBtnState();
			 			if (AutoSpinNum.enabled == true)
			 			{
			 				AutoSpinNum.enabled = false;
			 			}
			 		}
			 		else
			 		{
			 			if (AutoSpinNum.enabled == false)
			 			{
			 				// Runs only when the count label was hidden, for example when
			 				// returning from free spins: it restores the count and the clickable
			 				// auto-spin look of the spin button.
			 				AutoSpinNum.enabled = true;
			 				SpinBox.enabled = true;
			 				SpinBG.spriteName = m_CanAutoSpin;
			 			}
			 			
			 			//如果这一句给金币造成爆大奖时间长的话，就将时间特长，在这时间中只看金币变化，
			 			if (m_ControlMgr.m_DBMgr.m_slotsDB.V_RewardStyle == EM_RewardStyle.goldReward || m_ControlMgr.m_DBMgr.m_slotsDB.V_RewardStyle == EM_RewardStyle.multiGoldReward)
			 			{
			 				// Gold and multi-gold reward styles wait 6 s before the next automatic
			 				// round, other results 1.5 s. On the last automatic round the same
			 				// timer leads to ChangeStopAutoSpinState instead.
			 				m_AutoSpinTime = m_AutoSpinCoolTimeLong;
			 				//冷静期开始，前面所有判断都基于冷静剂是不是开始了
			 				m_IfAutoSpinGo = true;
			 			}
			 			else
			 			{
			 				m_AutoSpinTime = m_AutoSpinCoolTime;
			 				m_IfAutoSpinGo = true;
			 			}
			 		}
			 	}
  				else
  				{
					//非自动旋转情况都关闭，设置到旋转打开按钮
					if (AutoSpinNum.enabled == true)
					{
						AutoSpinNum.enabled = false;
					}
					
  					// Outside automatic spins the bar simply follows m_isSpinRoll.
  					ChangeBtnState();
  				}
  				//钱跳动变化记录下次用何种方式跳动
  				WinNumChange();
		 		break;
		 		
		 	//免费旋转
		 	case EM_GAMEEVENT.FreeSpin:
		 		//显示花费和背景音，预测很快执行开始旋转
		 		StartFreeSpin();
		 		//在免费情况也一样
		 		
		 			StartGoldChange(0);
		 		
				// StartFreeSpin snaps the coin label to its last target and starts the spin, then
				// the coin and win rolls restart toward the new totals.
				WinNumChange();
		 		break;
		 		
		 	
		 	//开始旋转
		 	case EM_GAMEEVENT.StartSpin:
		 		//开始旋转，播放旋转背景音
		 		PlaySpinEff();
		 		
				m_ControlMgr.m_DBMgr.m_RedoubleDB.V_IsPlayedMiniGame = false;
        
			 	//画面中赢钱数变量赋值
			 	m_winNum = m_NewWinNum;
			 	// The previous win is shown at its full value at once and its roll stopped.
			 	// m_ShowAllWinNum then lets Update hold it for 0.5 s before zeroing the label and
			 	// starting a coin roll.
			 	ShowWinNum();
  				
  				m_IsWinChange = false;
  				m_ShowAllWinNum = true;
  				
		 		
		 		break;
		 		
		 	//旋转动画结束
		 	case EM_GAMEEVENT.SpinEnd:
		 		//有奖励时按情况停止旋转音乐
		 		if (m_ControlMgr.m_DBMgr.m_slotsDB.V_NoWin == "0")
		 		{
		 			// The spin loop keeps playing when the result is a win and either a diamond
		 			// was obtained or a jackpot/reveal is flagged, and also for noReward with
		 			// V_NoWin "0". In those cases a later event such as StopWinSound or
		 			// EndFreeSpin stops it. Any other V_NoWin value stops it at once.
		 			if (m_ControlMgr.m_DBMgr.m_slotsDB.V_RewardStyle != EM_RewardStyle.noReward)
		 			{
						if (m_ControlMgr.m_DBMgr.m_slotsDB.V_DiamondBarName != string.Empty)
						{
							if (m_ControlMgr.m_DBMgr.m_slotsDB.V_IfGetDiamond == true)
							{
								// return leaves HandleEventMsg directly; nothing follows the
								// switch, so it acts like break.
								return;
							}
							else
							{
								StopSpinEff();
							}
						}
						else
						{
							
							if (m_ControlMgr.m_DBMgr.m_slotsDB.V_JackPotValue || m_ControlMgr.m_DBMgr.m_slotsDB.V_IfReveal)
							{
								
							}
							else
							{
								StopSpinEff();
							}
						}
					}
					else
					{
						
					}
		 		}
		 		else
		 		{
		 			StopSpinEff();
		 		}
		 		
		 		break;
		 	//Net数据变化结束众多同理，有可能验证失败，或者获取数据不成功
		 	case EM_GAMEEVENT.slotsResultOk:
		 		//金币不足
		 		if(m_ControlMgr.m_DBMgr.m_slotsDB.V_NotEnoughMoney)
				{
					// A spin refused for lack of coins ends any automatic run and stops the spin
					// loop.
					MoneyNotEnoughInAutoSpin();
					StopSpinEff();
				}
		 		break;
		 		
		 	case EM_GAMEEVENT.CheckPay:
		 			StartGoldChange(0);
		 		WinNumChange();
		 		break;
		 		
		 	case EM_GAMEEVENT.GoldChangeSpec:
		 		StartGoldChange(0);
		 		WinNumChange();
		 		break;
		 	 	
		 	case EM_GAMEEVENT.EndFreeSpin:
		 
				// The free-spin background is stopped only once V_FreeSpinNum has reached zero.
				StopFreeSpinBGEff();
				StopSpinEff();
				
				
		 		break;

		 //升级时增加金币动画，显示隐藏人和金币加1动画不同
         case EM_GAMEEVENT.LevelUpAddCoinAinm:
                // Clearing V_GetLvUpBonue stops later StartGoldChange(0) calls from subtracting
                // the bonus, and the bonus then rolls as its own increase. Doubling the speed
                // after StartGoldChange set it to a quarter of the change per second shortens the
                // roll to about 2 s: a 1000-coin bonus rolls at 500 per second.
                m_IsNeedAddCoinAnim = true;
                m_ControlMgr.m_DBMgr.m_LvDB.V_GetLvUpBonue = false;
                StartGoldChange(m_ControlMgr.m_DBMgr.m_LvDB.V_LvUpGetBonus);
                m_GoldChangeSpeed *= 2f;

                m_ifAddCoinAnimStart = true;
            break;

       //比赛结束时增加金币动画，显示隐藏人和金币加1动画不同
         case EM_GAMEEVENT.RaceEndAddCoinAinm:
                m_IsNeedAddCoinAnim = true;

                m_ControlMgr.m_DBMgr.m_RaceDB.V_GetRankBonus = false;

                // The race reward is the sum of the VipMore and Reward strings; float.Parse throws
                // on text that is not a number. Clearing V_GetRankBonus stops StartGoldChange(0)
                // from holding this amount back. The int cast drops any fraction.
                float ChangeGold = float.Parse(m_ControlMgr.m_DBMgr.m_RaceDB.V_GetRaceEndInfo.VipMore) + float.Parse(m_ControlMgr.m_DBMgr.m_RaceDB.V_GetRaceEndInfo.Reward);
                


                StartGoldChange((int)ChangeGold);
                m_GoldChangeSpeed *= 2f;
                m_ifAddCoinAnimStart = true;
		 	break;

            //只增加金币，不进行一些附属动画和操作
         case EM_GAMEEVENT.OnlyAddCoinAdmin:
                m_IsNeedAddCoinAnim = true;
                // The bonus rolls at double speed with the add-coin animation but without
                // AddCoinAnimEnd, since m_ifAddCoinAnimStart is not set.
                StartGoldChange((int)Parameter1);
                m_GoldChangeSpeed *= 2f;
                break;
		 		
		 //先显示加金币动画再等一段时间加金币
		 case EM_GAMEEVENT.DelayCoinsAdd:
		 		//这个方法是用人钱总增加数量除以一个值
				float ChangeNum = 0f;
			 	//为什么是10的用处ChangeNum = ChangeNum / 10;是换算成变化量累加的次数
			 	ChangeNum = Mathf.Abs(m_ChangeGoldNum);
			 	// Both speeds are replaced so the remaining rolls take about 10 s: each speed is a
			 	// tenth of the whole change per second, so a 2000-coin change rolls at 200 per
			 	// second. A later StartGoldChange with a non-zero change, or a WinNumChange that
			 	// starts a roll, brings back the quarter rule.
			 	ChangeNum = ChangeNum / 10;
				m_GoldChangeSpeed = ChangeNum;

				//赢钱数量的变动
				ChangeNum = Mathf.Abs(m_NewWinNum);
			 	ChangeNum = ChangeNum / 10;
				m_WinChangeSpeed = ChangeNum;
		 		break;
		 		
		 	//钻石条符号奖励，显示钱数不变，直接设置一个等待期
		 	case EM_GAMEEVENT.DiamondBonus:
		 		//直接设置一个等待期
		 		m_IsNeedAddCoinAnim = true;
		 		// V_IconColl rolls onto the coins, with the add-coin animation when it is
		 		// positive, and the 4 s wait ending in DiamondBonusEnd begins.
		 		m_IfStartDiaBonus = true;
		 		StartGoldChange(m_ControlMgr.m_DBMgr.m_slotsDB.V_IconColl);
		 		break;
		 		
		 		
		 	case EM_GAMEEVENT.StopWinSound:
		 		//正常流程应该是在环节中排序好停止，这里是停爱心音乐的在这里停止
		 		StopSpinEff();
		 		
		 		break;
		 		
		 	case EM_GAMEEVENT.PlayTableInfo:
		 		//是否可以配桌
		 		if ((bool)Parameter1)
		 		{
		 			ChangeBtnStateAfterPlayTable(true);
		 		}
		 		else
		 		{
		 			ChangeBtnStateAfterPlayTable(false);
		 		}
		 		
		 		break;
		 		
		 	//配桌时显示免费旋转的界面
		 	case EM_GAMEEVENT.FreeSpinShowSpin:
		 		if ((bool)Parameter1)
		 		{
		 			// Parameter1 true makes only the spin button usable for table free spins; the
		 			// other buttons keep their state.
		 			SpinBox.enabled = true;
		 			SpinBG.spriteName = m_CanSpin;
		 		}
		 		else
		 		{
		 			SpinBox.enabled = false;
		 			SpinBG.spriteName = m_NotSpin;
		 		}
		 		break;
		}
	}
	
	void Update()
	{

		//发送时间变化控制
  		if (m_IfAutoSpinGo)
  		{
  			// Each timer adds Time.deltaTime up to its limit, then clears its flag and resets.
  			// When the auto timer expires, an ongoing run requests the next spin and a final round
  			// requests the restore of the normal bar; both requests are served further down in the
  			// same frame.
  			m_AutoSpinGo+= Time.deltaTime;
  			if (m_AutoSpinGo > m_AutoSpinTime)
  			{
  				m_AutoSpinGo = 0f;
  				m_IfAutoSpinGo = false;
  				//自动旋转
  				if (m_IfAutoSpinGoing)
  				{
  					m_IfStartNextAutoSpin = true;
  				}
  				//在最后一次旋转结束
  				else if (m_IfAutoSpinLastTime)
  				{
  					m_IfAutoSpinLastTime = false;
  					m_IfAutoSpinLastTimeEnd = true;
  				}
  			}
  		}
		
		//免费转动间隔要随金币变化速度
  		if (m_IfFreeSpinCool)
  		{
  			// After 1 s this sets m_ISCanNextFreeSpin, which the block near the end of Update
  			// turns into StartFreeSpin in the same frame.
  			m_FreeSpinCoolGo += Time.deltaTime;
  			if (m_FreeSpinCoolGo > m_FreeSpinCoolTime)
  			{
  				m_IfFreeSpinCool = false;
  				m_FreeSpinCoolGo = 0f;
  				m_ISCanNextFreeSpin = true;
  			}
  		}
  		
  		//在最后一次旋转
  		if (m_IfAutoSpinLastTimeEnd)
  		{
  			m_IfAutoSpinLastTimeEnd = false;
  			ChangeStopAutoSpinState();
  		}
  		
  		if (m_IfStartNextAutoSpin)
  		{
  			m_IfStartNextAutoSpin = false;
  			if (m_IfAutoSpinGoing)
  			{
  				StartNextAutoSpin();
  			}
  		}
  		//长按短按切换的冷静计时
  		if (m_IfStartPressSpin)
  		{
  			// After the button has been held 1 s, m_IfAutoSpin is set and the release logic runs
  			// at once, so the auto-spin panel opens before the finger is lifted.
  			m_StartPressSpinTimeGo += Time.deltaTime;
  			//短按改为长按在按下1秒后执行
  			if (m_StartPressSpinTimeGo >= m_StartPressSpinTime)
  			{
  				m_StartPressSpinTimeGo = 0f;
  				m_IfAutoSpin = true;
  				
  				OnClickSpinRelease();
  			}
  		}
  		
		//钻石奖励，钻石特效音乐
	    if (m_IfStartDiaBonus)
		{
			m_StartDiaBonusTimeGo += Time.deltaTime;
			if (m_StartDiaBonusTimeGo > m_StartDiaBonusTime)
			{
				m_StartDiaBonusTimeGo = 0f;
				m_IfStartDiaBonus = false;
				m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.DiamondBonusEnd, null, null);
			}
		}
		
  		
  		//各种时间控制，达到新手引导，没有新手引导按钮展示旋转信息时间控制
		if (m_noviceTipsStart)
		{
			// Guide spins skip the 0.8 s wait; this 4 s countdown requests their result instead.
			m_noviceTipsTime -= Time.deltaTime;
			if (m_noviceTipsTime < 0)
			{
				m_noviceTipsStart = false;
				
				m_ControlMgr.m_DBMgr.m_slotsDB.F_RandFromServer();
			}
		}
		
  		//领取优惠奖励的中间一次必然旋转，表示给金币的地方
		if (m_onSpinOK)
		{
			m_onSpinOKTimeGo += Time.deltaTime;
			if (m_onSpinOKTimeGo > m_onSpinOKTime)
			{
				m_onSpinOK = false;
				m_onSpinOKTimeGo = 0f;
				NoviceTipScr.OnSpinOK();
			}
		}
		
		//旋转开始后等待一段时间再获取结果
		if (m_ifSpining)
		{
			m_spiningTimeGo += Time.deltaTime;
			// The result is requested 0.8 s after the spin started.
			if (m_spiningTimeGo > m_spiningTime)
			{
				m_ifSpining = false;
				m_spiningTimeGo = 0f;
				m_ControlMgr.m_DBMgr.m_slotsDB.F_RandFromServer();
			}
		}
		
		//游戏过程中我们的UI数字是动态的变化，我们的数字是慢慢由小变大，
		//直到到达这一次的结果，而不是直接显示最终的结果，只是一般情况下，变化会很快。

		
  		//金币数量变化
  		if (m_StartChange)
  		{
			//速度控制，m_GoldChangeSpeed动态变化
			m_ChangeingGold += Time.deltaTime * m_GoldChangeSpeed;
			//变化中数值,拆分后赋值
			m_GoldNum = (int)m_ChangeingGold;
			
			//用NewGoldAddNum标志有无增加金币
			if (m_NewGoldAddNum)
			{
				// m_ChangeingGold keeps the fractional progress while m_GoldNum holds its
				// truncated value. The roll clamps to the target once it passes it in the change's
				// direction. Example: 1000 toward 1400 at 100 per second shows 1050 after 0.5 s
				// and stops at exactly 1400 after 4 s. A falling roll uses a negative speed and
				// the second test.
				if (m_GoldNum >= m_newGoldNum)
				{
					m_GoldNum = m_newGoldNum;
					m_StartChange = false;
				}
			}
			else
			{
				if (m_GoldNum <= m_newGoldNum)
				{
					m_GoldNum = m_newGoldNum;
					m_StartChange = false;
				}
			}
			//替换成变化的数值
			ShowGoldChange();
  		}
  		
  		//赢钱数量变化
  		if (m_IsWinChange)
  		{
  			// The win roll only counts upward from the previous win; WinNumChange starts it only
  			// when the new win is larger.
  			m_ChangeWinNum += Time.deltaTime * m_WinChangeSpeed;
  			
  			if (m_ChangeWinNum >= m_NewWinNum)
  			{
  				m_ChangeWinNum = m_NewWinNum;
  				m_IsWinChange = false;
  			}
  			//判断是否是浮点数，有小数时显示两位小数，否则显示整数
  			float num = m_NewWinNum - (int)m_NewWinNum;
  			// Decimals follow the target win. A target of 12.5 shows each frame with two decimals,
  			// such as 6.25, while a whole target shows truncated whole numbers.
  			if (num > 0)
  			{
  				m_winNum = m_ChangeWinNum;
  				WinNum.text = m_winNum.ToString("n2");
  			}
  			else
  			{
  				m_winNum = (int)m_ChangeWinNum;
  				WinNum.text = m_winNum.ToString("n0");
  			}
  		}
  		
  		//能否执行下一次免费旋转,免费旋转之间冷却时间是1.0
  		if (m_ISCanNextFreeSpin)
  		{
  			// This runs after the free-spin timer above, so the next free spin starts in the frame
  			// its cool-down ends.
  			m_ISCanNextFreeSpin = false;
  			StartFreeSpin();
  		}
  		
  		//赢钱最终结果停留时间控制
  		if (m_ShowAllWinNum)
  		{
  			m_WinTimeCount += Time.deltaTime;
  			if (m_WinTimeCount >= m_WinStayCount)
  			{
  				m_WinTimeCount = 0f;
  				m_ShowAllWinNum = false;
  				// Zeroing m_winNum makes the next WinNumChange count up from zero.
  				m_winNum = 0f;
  				ShowWinNum();
  				//金钱变化调用
  				StartGoldChange(0);
  			}
  		}

        //增加金币动画持续时间控制
        if (m_ifAddCoinAnimStart)
        {
            // Sends AddCoinAnimEnd 2 s after a level-up or race bonus roll started.
            m_addCoinAnimCount += Time.deltaTime;
            if (m_addCoinAnimCount >= m_addCoinAnim)
            {
                m_addCoinAnimCount = 0f;
                m_ifAddCoinAnimStart = false;
                m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.AddCoinAnimEnd, null, null);
            }
        }
	}

	
	//金币数量变化
    private void ShowGoldChange()
    {
        // n0 rounds to a whole number with the current culture's group separators.
        GoldNum.text = m_GoldNum.ToString("n0");
    }
    
    /// <summary>
	 /// 启动金币变化
	 /// </summary>
	 /// <param name="Bonus">Bonus.如果不为0，则显示该值</param>
    private void StartGoldChange(int Bonus = 0)
    {
    	// Bonus 0 resynchronises. The target is the account total minus rewards still flagged as
    	// pending (level-up bonus, race reward, spin-bonus coins), so those amounts stay off the
    	// label until their own events roll them in. The change is measured from the value
    	// currently shown.
    	if (Bonus == 0)
    	{
    		//获取的为当前账户的值
    		m_newGoldNum = m_ControlMgr.m_DBMgr.m_LvDB.V_GetNowPoint;

            if (m_ControlMgr.m_DBMgr.m_LvDB.V_GetLvUpBonue)
            {
                m_newGoldNum -= m_ControlMgr.m_DBMgr.m_LvDB.V_LvUpGetBonus;
            }

            if (m_ControlMgr.m_DBMgr.m_RaceDB.V_GetRankBonus)
            {
                 float AddNum = float.Parse(m_ControlMgr.m_DBMgr.m_RaceDB.V_GetRaceEndInfo.VipMore) + float.Parse(m_ControlMgr.m_DBMgr.m_RaceDB.V_GetRaceEndInfo.Reward);

                m_newGoldNum -= AddNum;
            }

            if (m_ControlMgr.m_DBMgr.m_slotsDB.v_SpinBonus.Count > 0 && m_ControlMgr.m_DBMgr.m_slotsDB.V_SpinBonus != string.Empty)
            {
                // Reads the first pick value under the coin key, so a list without that key would
                // throw here.
                float MissionPlus = (float)m_ControlMgr.m_DBMgr.m_slotsDB.v_SpinBonus[(int)EM_SpinBonusType.SpinBonus_Coin][0];
                m_newGoldNum -= MissionPlus;
            }

            // Example: shown 1000, account 1600 with a 200 level-up bonus pending gives target
            // 1400 and change +400.
            m_ChangeGoldNum = m_newGoldNum - m_GoldNum;
    	}
    	else
    	{
    		//金钱动态变化中，加货币时原来首先显示最早的
    		if (m_StartChange)
    		{
    			// A non-zero bonus is stacked on the final value: if a roll is still running, the
    			// shown value first jumps to the old target. Example: while rolling toward 1400, a
    			// bonus of 200 jumps to 1400 and targets 1600.
    			m_GoldNum = m_newGoldNum;
    		}
    	 	
    	 	//目前账户值加bonus获得的加上目前账户值，直到变化完成
    	 	m_newGoldNum = Bonus + m_GoldNum;
    	 	m_ChangeGoldNum = Bonus;		
    	}
    	
    	//实现过程
    	if (m_ChangeGoldNum != 0)
    	{
    		// Positive changes roll upward from the shown value over about 4 s.
    		// m_IsNeedAddCoinAnim is consumed only here, so a request whose change is not positive
    		// stays set for the next increase.
    		if (m_ChangeGoldNum > 0)
    		{
    			m_NewGoldAddNum = true;
    			m_GoldChangeSpeed = ChangeGoldSpeedByValue(m_ChangeGoldNum);
    			//获得变化中金币数
    			m_ChangeingGold = m_GoldNum;
    			
    			m_StartChange = true;
                if (m_IsNeedAddCoinAnim)
                {
                    m_IsNeedAddCoinAnim = false;
                    AddCoinAnim.F_StartPlay(true);
                }
    		}
    		else
    		{
    			m_NewGoldAddNum = false;
    			
    			// Decreases use a negative speed. With no roll running the label jumps straight to
    			// the lower value; during a roll, the roll restarts from the shown value toward
    			// the new target.
    			m_GoldChangeSpeed = -1*ChangeGoldSpeedByValue(m_ChangeGoldNum);
    			
    			if (m_StartChange == false)
    			{
    				m_GoldNum = m_newGoldNum;
    				ShowGoldChange();
    			}
    			else
    			{
    				m_ChangeingGold = m_GoldNum;
    				m_StartChange = true;
    			}
    		}
    		
    	}
    }
    
    
    //变化速度的动态改变方法
    private float ChangeGoldSpeedByValue(float ChangeNum)
    {
    	// Returns a quarter of the magnitude, which Update reads as units per second, so a roll of
    	// any size takes about 4 s: -800 gives 200. A zero change gives speed 0.
    	float ChangeSpeed = 0f;
    	if (ChangeNum < 0)
    	{
    		ChangeNum = -ChangeNum;
    	}
    	//定值    	
    	ChangeSpeed = ChangeNum / 4f;
    	return ChangeSpeed;
    }
    

    //显示初始的金币数，赢钱数，下注数，一般是进入游戏时
    private void ShowAllInfo()
    {
    	// Writes m_GoldNum as stored, without starting a roll.
    	GoldNum.text = m_GoldNum.ToString("n0");

        // The bet shows two decimals only when it has a fractional part: 2.5 shows "2.50", 50
        // shows "50".
        float IfDot = m_ControlMgr.m_DBMgr.m_slotsDB.V_PlayCost - (int)m_ControlMgr.m_DBMgr.m_slotsDB.V_PlayCost;

        if (IfDot > 0)
        {
            TotalBet.text = m_ControlMgr.m_DBMgr.m_slotsDB.V_PlayCost.ToString("n2");
        }
        else
        {
            TotalBet.text = m_ControlMgr.m_DBMgr.m_slotsDB.V_PlayCost.ToString("n0");
        }
    	
    	ShowWinNum();
    }


  	//加金币按钮
    private void OnClickBuy()
    {
    	//加载购买商店
        m_ControlMgr.m_PhoneHelper.F_GooglePlayPay();
    }
  	
  	
  	
  	//减bet按钮
    public void OnClickMinus()
    {
    	// Bet changes are accepted only while no spin is in progress. PlayChangeBet picks the
    	// click sound from the current bet before F_SetSlotsMult changes it.
    	if (m_isSpinRoll == false)
    	{
    		//执行点击减bet按钮
	    	PlayChangeBet(false);
	    	m_ControlMgr.m_DBMgr.m_slotsDB.F_SetSlotsMult(false);
    	}
    }
    
    //加bet按钮
    public void OnClickAdd()
    {
    	
    	if (m_isSpinRoll == false)
    	{
	    	//执行点击加bet按钮
	    	PlayChangeBet(true);
	    	m_ControlMgr.m_DBMgr.m_slotsDB.F_SetSlotsMult(true);
    	}
    }
    
    //旋转按钮按下
    public void OnClickSpin()
    {
    	// Only marks the press; Update turns it into a long press after 1 s, and
    	// OnClickedSpinRelease handles a release before that.
    	m_IfStartPressSpin = true;
    	
    }

	//旋转按钮
	public void OnClickedSpinRelease()
	{
		//当自动旋转对应的按钮则没有效果，自动旋转不暂停的情况
    	if (!m_IfAutoSpin)
    	{
    		// A release before the long-press time clears the hold timer and runs the short-press
    		// logic. After a long press, the call does nothing because m_IfStartPressSpin is
    		// already false.
    		m_StartPressSpinTimeGo = 0f;
    		OnClickSpinRelease();
		}
	}
	
	/// <summary>
	/// 点击旋转按钮释放或长按到时后执行的结果
	/// </summary>
    private void OnClickSpinRelease()
    {
		// Serves both a short release and an expired long press. With free spins left, a press on
		// the auto-spin look ends a running auto spin, and otherwise FreeSpinClickSpin is sent.
		// Without free spins, a press during auto spin stops it, a long press opens the count
		// panel outside the guide, and anything else spins once.
		if (m_IfStartPressSpin)
    	{
    		//判断当前是否是免费旋转
	    	if (m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinNum > 0)
	    	{
	    		//免费旋转执行状态图片是自动旋转状态，是否是自动旋转中
	    		if (SpinBG.spriteName == m_CanAutoSpin)
	    		{
	    			//是否是自动旋转中，超过最后一次是自动旋转中还行为自动旋转
	    			if (m_IfAutoSpinGoing)
	    			{
		    			m_IfAutoSpinGoing = false;
	    				AutoLastTime();
	    			}
	    		}
	    		else
	    		{
	    			//免费旋转状况发送点击旋转事件
			 		m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.FreeSpinClickSpin, null, null);
	    		}
	    	}
	    	else
	    	{
	    		//自动旋转状况下即自动旋转中，在次按取消自动旋转
	    		if (m_IfAutoSpinGoing)
	    		{
	    			StopAutoSpin();
	    		}
	    		//如果是长按打开可自动旋转交互界面
	    		else if (m_IfAutoSpin)
		 		{
		 			//新手引导中长按也只执行普通旋转
		 			if (m_ControlMgr.m_DBMgr.m_SettingDB.V_NoviceTips == 0)
		 			{
				 		// In the guide a long press behaves like a short one.
				 		ShortPressSpin();
				 		HideAutoSpin();
		 			}
		 			else
		 			{
		 				AutoSpinPlane.SetActive(true);
		 				// While the count panel is open, buy and table are greyed; spin, bet and
		 				// the flash keep their state.
		 				ChangeBtnWithoutSpin(false);
		 			}
		 		}
		 		//如果是短按则执行对应的旋转程序
		 		else
		 		{
		 			ShortPressSpin();
					HideAutoSpin();
		 		}
	    	}
	    	
	    	// Both flags are cleared on every path so the next press starts fresh.
	    	m_IfStartPressSpin = false;
	    	m_IfAutoSpin = false;
    	}
    }
    
    
    //金币不足以旋转，中断自动旋转
    private void MoneyNotEnoughInAutoSpin()
    {
    	// All three auto flags are cleared, so an auto timer that is still armed expires with
    	// nothing to do. ChangeStopAutoSpinState then restores the bar and zeroes V_AutoSpinNum.
    	m_IfAutoSpinGoing = false;
		m_IfAutoSpinLastTime = false;
		m_IfAutoSpinLastTimeEnd = false;
		//改变状态背景变化等
		ChangeStopAutoSpinState();
    }
    
    
    //停止自动旋转
    private void StopAutoSpin()
    {
    	// Marks the current round as the last: the next CanSpin arms the auto timer, and when it
    	// expires Update restores the normal bar. Meanwhile AutoLastTime disables the spin button.
    	m_IfAutoSpinGoing = false;
    	m_IfAutoSpinLastTime = true;
    	
    	AutoLastTime();
    }
    
    
    //短按开始旋转
    private void ShortPressSpin()
    {
    	// Ignored while m_isSpinRoll is set, which blocks repeat presses until the next CanSpin
    	// clears it. During auto spin the button state is left alone so the auto-spin sprites
    	// remain.
    	if (!m_isSpinRoll)
    	{
	 		//是否有新手引导
	 		if (m_ControlMgr.m_DBMgr.m_SettingDB.V_NoviceTips == 0)
	 		{
	 			//新手引导中执行旋转提示
	 			NoviceTipScr.OnSpin();
	 			m_ifNoviceTips = true;
		 		m_noviceTipsStart = true;
	 		}
	 		
    		//正在旋转
	 		m_isSpinRoll = true;
	 		//改变按钮状态
	 		if (m_IfAutoSpinGoing == false && m_IfAutoSpinLastTime == false)
	 		{
	 			ChangeBtnState();
	 		}
	 		
	 		//金币显示为上一次的结果值
	 		m_NewGoldAddNum = false;
	 		// The label snaps to its last target and any roll stops before the cost, cast to long,
	 		// is taken from the account. The label shows that deduction only at the next
	 		// StartGoldChange(0).
	 		m_GoldNum = m_newGoldNum;
	 		m_StartChange = false;
	 		ShowGoldChange();
	 		
	 		//扣除本次旋转的花费
	 		m_ControlMgr.m_DBMgr.m_LvDB.F_ChangePlayerPoint(-(long)m_ControlMgr.m_DBMgr.m_slotsDB.V_PlayCost);
	 		
	 		// Outside the guide the result is requested after the 0.8 s wait; in the guide the 4 s
	 		// countdown set above requests it.
	 		if (m_ControlMgr.m_DBMgr.m_SettingDB.V_NoviceTips == 1)
	 		{
	 			m_ifSpining = true;
	 		}
	 		
	 		//发送开始旋转事件
	 		m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.StartSpin, null, null);
    	}
    }
    
    //开始免费旋转
    private void StartFreeSpin()
    {
    	// Free spins deduct nothing but add V_PlayCost, truncated to int, as experience. They then
    	// follow the same StartSpin event and 0.8 s result request as a normal spin, in the guide
    	// too.
    	m_NewGoldAddNum = false;
 		m_StartChange = false;
 		//金币数量改为上一次的结果值
 		m_GoldNum = m_newGoldNum;
 		ShowGoldChange();
 		
 		//设置经验值增加，改变状态
 		m_ControlMgr.m_DBMgr.m_LvDB.F_AddPlayerExp((int)m_ControlMgr.m_DBMgr.m_slotsDB.V_PlayCost);
 		m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.StartSpin, null, null);
 		m_ifSpining = true;
    }
    
    //隐藏自动旋转打开的界面
    private void HideAutoSpin()
    {
    	AutoSpinPlane.SetActive(false);
    }
    
    //改变可旋转的按钮状态,闪光和动态文字
    private void ChangeBtnState()
    {
    	// Sets every control from m_isSpinRoll: all usable with the flash playing when no spin
    	// runs, all greyed otherwise.
    	if (m_isSpinRoll)
    	{
    		WaitSpinAnim.F_StopPlay();
    	}
    	else
    	{
    		WaitSpinAnim.F_StartPlay();
    	}
    	bool canUse = !m_isSpinRoll;
    	SpinBox.enabled = canUse;
    	AddBox.enabled = canUse;
    	MinBox.enabled = canUse;
    	BuyBox.enabled = canUse;
    	if (m_ControlMgr.m_DBMgr.m_ShopDB.V_BuyEffect == "1")
  		{
  			BuyEffect.SetActive(canUse);
  		}
    	PlayTableBox.enabled = canUse;
    	//背景状态设置
    	if (canUse)
    	{
    		SpinBG.spriteName = m_CanSpin;
			AddBG.spriteName = m_CanAdd;
			MinBG.spriteName = m_CanMin;
			BuyBG.spriteName = m_CanBuy;
			PlayTableBG.spriteName = m_CanPlayTable;
    	}
    	else
    	{
    		SpinBG.spriteName = m_NotSpin;
			AddBG.spriteName = m_NotAdd;
			MinBG.spriteName = m_NotMin;
			BuyBG.spriteName = m_NotBuy;
			PlayTableBG.spriteName = m_NotPlayTable;
    	}
    }
    
    //配桌时改变可按钮的交互状态
    public void ChangeBtnStateAfterPlayTable(bool CanUseState)
    {
    	//true 代表可以，false，代表不可转动状态的情况，全部按钮效果为停止打开和背景贴图
    	if (CanUseState)
    	{
    		// Works like ChangeBtnState but is driven by the table state and leaves the buy button
    		// untouched.
    		WaitSpinAnim.F_StartPlay();
    	}
    	else
    	{
    		WaitSpinAnim.F_StopPlay();
    	}
    	
    	SpinBox.enabled = CanUseState;
    	AddBox.enabled = CanUseState;
    	MinBox.enabled = CanUseState;
    	PlayTableBox.enabled = CanUseState;
    	//背景状态设置
    	if (CanUseState)
    	{
    		SpinBG.spriteName = m_CanSpin;
			AddBG.spriteName = m_CanAdd;
			MinBG.spriteName = m_CanMin;
			PlayTableBG.spriteName = m_CanPlayTable;
    	}
    	else
    	{
    		SpinBG.spriteName = m_NotSpin;
			AddBG.spriteName = m_NotAdd;
			MinBG.spriteName = m_NotMin;
			PlayTableBG.spriteName = m_NotPlayTable;
    	}
    }
    
    //改变按钮其余情况，购买和配桌按钮是否可用
    public void ChangeBtnWithoutSpin(bool CanUseState)
    {
    	// Touches only the buy and table buttons.
    	BuyBox.enabled = CanUseState;
    	PlayTableBox.enabled = CanUseState;
    	if (m_ControlMgr.m_DBMgr.m_ShopDB.V_BuyEffect == "1")
  		{
  			BuyEffect.SetActive(CanUseState);
  		}
    	
    	if (CanUseState)
    	{
    		BuyBG.spriteName = m_CanBuy;
			PlayTableBG.spriteName = m_CanPlayTable;
    	}
    	else
    	{
    		BuyBG.spriteName = m_NotBuy;
			PlayTableBG.spriteName = m_NotPlayTable;
    	}
    }
    /// <summary>
    /// m_NewWinNum is refreshed every time, so the StartSpin handler shows the newest win. A new
    /// win no larger than the shown one leaves the label and speed as they are.
    /// </summary>
    private void WinNumChange()
    {
    	//只有在新值大于已知值时钱才动
    	m_NewWinNum = m_ControlMgr.m_DBMgr.m_slotsDB.V_LastWin;
    	
    	if (m_NewWinNum > m_winNum)
    	{
    		m_ChangeWinNum = m_winNum;
    		// Speed is a quarter of the gap per second, so the win counter finishes in about 4
    		// seconds whatever the size of the win; for example a win of 800 rolls at 200 per
    		// second. A fractional win keeps its fraction, so a win below one coin still rolls.
    		m_WinChangeSpeed = ChangeGoldSpeedByValue(m_NewWinNum);
    		m_IsWinChange = true;
    	}
    }
    
    //依据获取金币改变金币
    private void ShowWinNum()
    {
    	// Uses the same decimal rule as the roll, but tests the shown value itself.
    	float num = m_winNum - (int)m_winNum;
  			if (num > 0)
  			{
  				WinNum.text = m_winNum.ToString("n2");
  			}
  			else
  			{
  				WinNum.text = m_winNum.ToString("n0");
  			}
    }

	void OnChangeEnd()
	{
		// Stops the win roll where it is; the label keeps the last text Update wrote.
		m_IsWinChange = false;
	}
    
    
    //游戏中旋转特效加载
    #region 旋转特效加载
    private void InitScenceSpinEff()
	{
		//播放加Bet音符mult
		m_PlusBtnAudio = m_ControlMgr.m_SoundMgr.F_GetResAudioClip("Sound/UI/ClickPlus");
		//播放减bet的
		m_MinusBtnAudio = m_ControlMgr.m_SoundMgr.F_GetResAudioClip("Sound/UI/ClickMinus");
		
        // The spin and free-spin clips come from the current mission's resource pack. Background
        // clips load only when their names are set; otherwise they stay null.
        string missionName = m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.name;
		//是当前的slot的转动音符
		m_SpinAudio = m_ControlMgr.m_ResHelper.F_GetAudioClipInResPack (missionName, "Spin");
		//免费旋转音符
		m_FreeSpinAudio = m_ControlMgr.m_ResHelper.F_GetAudioClipInResPack (missionName, "FreeSpin");
		
		//不确定slot是否有背景音乐
		string name = m_ControlMgr.m_DBMgr.m_slotsDB.V_BGSound;
		if (name != string.Empty)
		{
			m_BGSoundAudio = m_ControlMgr.m_ResHelper.F_GetAudioClipInResPack (missionName, name);
		}
		name = m_ControlMgr.m_DBMgr.m_slotsDB.V_BGFreeSound;
		if (name != string.Empty)
		{
			m_BGFreeAudio = m_ControlMgr.m_ResHelper.F_GetAudioClipInResPack (missionName, name);
		}
		
	}
	
	//进入任意游戏时音效开关的判断和免费总数音乐的播放
	private void PlayBGMusicWhenEnterGame()
	{
		//特效开始才会执行
		if (m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect != 0)
		{
			//首先判断免费旋转数是免费><0时，第一次再次进入游戏时也播放免费背景音
			if (m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinNum > 0 ||  m_ControlMgr.m_DBMgr.m_slotsDB.V_FirstEndFreeSpin)
			{
				//再次判断执行免费总数时优先级是最高的，也要判断新手状态
				if (m_ControlMgr.m_DBMgr.m_SettingDB.V_NoviceTips == 1)
				{
					// Free-mode music is used when free spins remain or V_FirstEndFreeSpin is set
					// and V_NoviceTips is 1. It stops the normal background and starts the looping
					// free background unless that is already playing. With no free background
					// name, neither track starts on this path.
					if (m_ControlMgr.m_DBMgr.m_slotsDB.V_BGFreeSound != string.Empty)
					{
						
						//首先判断slot背景音乐是否存在
						if (m_ControlMgr.m_DBMgr.m_slotsDB.V_BGSound != string.Empty)
						{
							//判断是否播放中并关掉
							if (m_ControlMgr.m_SoundMgr.F_IsPlayingSoundEff(m_BGSoundAudio) && m_BGSoundSource != null)
							{
								m_BGSoundSource.Stop();
							}
						}
						
						//播放免费总数的slot背景音乐不播放的时候
						if (m_ControlMgr.m_SoundMgr.F_IsPlayingSoundEff(m_BGFreeAudio) == false)
						{
							//第二参数代表循环播放
							m_BGFreeSource = m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(m_BGFreeAudio, true);
						}
					}
				}
				else
				{
					//播放普通的slot背景音乐
					//判断背景音乐是否存在	
					if (m_ControlMgr.m_DBMgr.m_slotsDB.V_BGSound != string.Empty)
					{
						//判断slot背景音乐是否播放中，不在播放时播放
						if (m_ControlMgr.m_SoundMgr.F_IsPlayingSoundEff(m_BGSoundAudio) == false)
						{					
							//第二参数代表循环播放
							m_BGSoundSource = m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(m_BGSoundAudio, true);
						}
					}
				}
			}
			else
			{
				//播放普通的slot背景音乐
				//判断背景音乐是否存在	
				if (m_ControlMgr.m_DBMgr.m_slotsDB.V_BGSound != string.Empty)
				{
					//判断slot背景音乐是否播放中，不在播放时播放
					if (m_ControlMgr.m_SoundMgr.F_IsPlayingSoundEff(m_BGSoundAudio) == false)
					{					
						//第二参数代表循环播放
						m_BGSoundSource = m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(m_BGSoundAudio, true);
					}
				}
			}
		}
	}
	
 	//旋转开始时特效背景音乐播放
	private void PlaySpinEff()
	{
		//首先判断是否特效打开
		if (m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect != 0)
		{
			//首先判断是否有免费总数，同时是否不在新手引导中
			if (m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinNum > 0 && m_ControlMgr.m_DBMgr.m_SettingDB.V_NoviceTips == 1)
			{
				//判断免费旋转背景音乐是否存在
				if (m_ControlMgr.m_DBMgr.m_slotsDB.V_BGFreeSound != string.Empty)
				{
					//首先判断slot背景音乐是否存在
					if (m_ControlMgr.m_DBMgr.m_slotsDB.V_BGSound != string.Empty)
					{
						//判断是否播放中并关掉
						if (m_ControlMgr.m_SoundMgr.F_IsPlayingSoundEff(m_BGSoundAudio) && m_BGSoundSource != null)
						{
							// In free mode outside the guide the normal background is swapped for
							// the free one. The spin loop then plays, preferring the free-spin
							// clip, though with a free background set it plays only when
							// V_BGAndSpinMusic is non-empty.
							m_BGSoundSource.Stop();
						}
					}
					
					//播放免费总数的slot背景音乐
					if (m_ControlMgr.m_SoundMgr.F_IsPlayingSoundEff(m_BGFreeAudio) == false)
					{
						//第二参数代表循环播放
						m_BGFreeSource = m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(m_BGFreeAudio, true);
					}
					
					//如果在免费总数时也有循环slot音乐的话，播放旋转音乐
					if (m_ControlMgr.m_DBMgr.m_slotsDB.V_BGAndSpinMusic != string.Empty)
					{
						//有免费旋转音乐时播放免费旋转音乐，否则播放普通旋转音乐
						if (m_FreeSpinAudio)
						{
							if (m_ControlMgr.m_SoundMgr.F_IsPlayingSoundEff(m_FreeSpinAudio) == false)
							{
								//第二参数代表循环播放
								m_FreeSpinSource = m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(m_FreeSpinAudio, true);
							}
						}
						else
						{
							if (m_ControlMgr.m_SoundMgr.F_IsPlayingSoundEff(m_SpinAudio) == false)
							{
								//第二参数代表循环播放
								m_SpinSource = m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(m_SpinAudio, true);
							}
						}
					}
				}
				else
				{
					//有免费旋转音乐时播放免费旋转音乐，否则播放普通旋转音乐
					if (m_FreeSpinAudio)
					{
						if (m_ControlMgr.m_SoundMgr.F_IsPlayingSoundEff(m_FreeSpinAudio) == false)
						{
							//第二参数代表循环播放
							m_FreeSpinSource = m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(m_FreeSpinAudio, true);
						}
					}
					else
					{
						if (m_ControlMgr.m_SoundMgr.F_IsPlayingSoundEff(m_SpinAudio) == false)
						{
							//第二参数代表循环播放
							m_SpinSource = m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(m_SpinAudio, true);
						}
					}
				}
			}
			else
			{
				//播放普通的slot背景音乐
				if (m_ControlMgr.m_DBMgr.m_slotsDB.V_BGSound != string.Empty)
				{
                    // Normal mode: the background keeps looping, and the spin loop is added only
                    // when V_BGAndSpinMusic is set; without a background only the spin loop plays.
                    // F_IsPlayingSoundEff keeps a second copy of a loop from starting.
                    if (!m_ControlMgr.m_SoundMgr.F_IsPlayingSoundEff(m_BGSoundAudio))
                    {
                        m_BGSoundSource = m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(m_BGSoundAudio, true);
                    }
					
					//有背景音乐时同时播放旋转音乐
					if (m_ControlMgr.m_DBMgr.m_slotsDB.V_BGAndSpinMusic != string.Empty)
					{
                        if (!m_ControlMgr.m_SoundMgr.F_IsPlayingSoundEff(m_SpinAudio))
                        {
                            m_SpinSource = m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(m_SpinAudio, true);
					   }
					}
				}
				else
				{
                    if (!m_ControlMgr.m_SoundMgr.F_IsPlayingSoundEff(m_SpinAudio))
                    {
                        m_SpinSource = m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(m_SpinAudio, true);
                   }
				}
			}	
		}
	}
	
	//旋转结束时停止旋转时的音乐
	private void StopSpinEff()
	{
        //停止播放免费旋转音符
        if (m_ControlMgr.m_SoundMgr.F_IsPlayingSoundEff(m_FreeSpinAudio) && m_FreeSpinSource != null)
        {
            // Only the two spin loops are stopped; background tracks keep playing.
            m_FreeSpinSource.Stop();
        }
        //停止播放旋转音符
        if (m_ControlMgr.m_SoundMgr.F_IsPlayingSoundEff(m_SpinAudio) && m_SpinSource != null)
        {
            m_SpinSource.Stop();
        }
	}
	
	//改变下注
	private void PlayChangeBet(bool isAddBet)
	{
		//获取当前的下注
		float currentBet = m_ControlMgr.m_DBMgr.m_LvDB.V_UseBet;
		
		//点击加下注键
		if (isAddBet)
		{
			//如果当前的下注已经是最大的话，播放减下注的音效
			if (currentBet == m_ControlMgr.m_DBMgr.m_LvDB.V_MaxBet)
			{
				// At the maximum the minus sound plays instead of the plus sound. The bet itself
				// is changed by F_SetSlotsMult, not here.
				m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(m_MinusBtnAudio, false);
			}
			else
			{
				m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(m_PlusBtnAudio, false);
			}
		}
		else
		{
			//点击减下注键
			//如果当前的下注已经是最小的话，播放加下注的音效
			if (currentBet == m_ControlMgr.m_DBMgr.m_LvDB.V_MinBet)
			{
				m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(m_PlusBtnAudio, false);
			}
			else
			{
				m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(m_MinusBtnAudio, false);
			}
		}
	}
	
	//免费旋转请求结束特效停止
	private void StopFreeSpinBGEff()
	{
		//停止播放免费旋转的slot的音乐背景
		if (!(m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinNum > 0))
		{
			// Runs only once free spins are used up; m_BGFreeSource is stopped whenever the free
			// clip is reported playing.
			if (m_ControlMgr.m_DBMgr.m_slotsDB.V_BGFreeSound != string.Empty)
			{
				//判断免费旋转的slot音乐背景是否播放，再停止播放
				if (m_ControlMgr.m_SoundMgr.F_IsPlayingSoundEff(m_BGFreeAudio))
				{
					m_BGFreeSource.Stop();
				}
			}
		}
	}
    #endregion


   //添加自动旋转
    #region 自动旋转操作
    //按下100次按钮
	private void OnPress100()
	{
		// Each count has a press/release/click trio: press and release toggle its highlight
		// picture, and click starts that many automatic spins.
		Auto100Pic.enabled = true;
	}

	//移开100次按钮
	private void OnRelease100()
	{
		Auto100Pic.enabled = false;
	}

	//点击100次按钮
	private void OnClick100()
	{
		StartAutoSpin(100);
	}

	//按下30次按钮
	private void OnPress30()
	{
		Auto30Pic.enabled = true;
	}

	//移开30次按钮
	private void OnRelease30()
	{
		Auto30Pic.enabled = false;
	}

	//点击30次按钮
	private void OnClick30()
	{
		StartAutoSpin(30);
	}

//按下10次按钮
	private void OnPress10()
	{
		Auto10Pic.enabled = true;
	}

	//移开10次按钮
	private void OnRelease10()
	{
		Auto10Pic.enabled = false;
	}

	//点击10次按钮
	private void OnClick10()
	{
		StartAutoSpin(10);
	}
	
	//按下5次按钮
	private void OnPress5()
	{
		Auto5Pic.enabled = true;
	}

	//移开5次按钮
	private void OnRelease5()
	{
		Auto5Pic.enabled = false;
	}

	//点击5次按钮
	private void OnClick5()
	{
		StartAutoSpin(5);
	}
	
	//开始最终确定自动旋转
	private void StartAutoSpin(int SpinNum)
	{
		//设置旋转次数
		m_ControlMgr.m_DBMgr.m_slotsDB.V_AutoSpinNum = SpinNum;
		//将次数界面隐藏
		HideAutoSpin();
		//开始变化按钮状态
		ChangeStartAutoSpinState();
		//设置自动旋转进行中
		m_IfAutoSpinGoing = true;
		//展示自动旋转文本信息
		ShowAutoLab();
		//起点开始点击
		m_ControlMgr.m_DBMgr.m_slotsDB.V_AutoSpinNum--;
		// The label shows the full count before the decrement, and the first spin runs at once.
		// With 5, this spin shows 5 and leaves 4. StartNextAutoSpin then shows 4, 3, 2 and 1; at 1
		// the count reaches 0, StopAutoSpin marks that fifth spin as the last, and it still runs.
		ShortPressSpin();
	}
	
	/// <summary>
	/// 展示自动旋转的文本信息
	/// </summary>
	private void ShowAutoLab()
	{
		// Shows V_AutoSpinNum as stored, before any decrement that follows.
		AutoSpinNum.text = m_ControlMgr.m_DBMgr.m_slotsDB.V_AutoSpinNum.ToString(); 
	}
	
	//开始自动旋转改变按钮状态
	/// <summary>
	/// Changes the start auto spin state.设置自动旋转次数，设置自动旋转非可用文本中的状态。
	/// </summary>
	private void ChangeStartAutoSpinState()
	{
		//改变自动旋转次数
		ShowAutoLab();
		//自动旋转文本中的状态设置
		AutoSpinNum.enabled = true;
		//按钮闪动效果设置
		WaitSpinAnim.F_StopPlay();

		//下注加减，金币购买，按钮设置为不可点击。旋转控制中防止多次点击按钮进行操作
		AddBox.enabled = false;
		// The spin collider stays enabled, with only its sprite changed, so a press can still
		// cancel the run.
		MinBox.enabled = false;
		BuyBox.enabled = false;
    	if (m_ControlMgr.m_DBMgr.m_ShopDB.V_BuyEffect == "1")
  		{
  			BuyEffect.SetActive(false);
  		}
		PlayTableBox.enabled = false;
		//第一个按钮spin按钮设置为自动旋转中状态，但可以按下
		SpinBG.spriteName = m_CanAutoSpin;
		AddBG.spriteName = m_NotAdd;
		MinBG.spriteName = m_NotMin;
		BuyBG.spriteName = m_NotBuy;
		PlayTableBG.spriteName = m_NotPlayTable;
	}
	
	//最后一次旋转的按钮状态
	private void AutoLastTime()
	{
		// Greys and disables the spin button for the last automatic round; ChangeStopAutoSpinState
		// enables it again.
		SpinBox.enabled = false;
		SpinBG.spriteName = m_NotAutoSpin;
	}
	
	//停止自动旋转，中断自动旋转的方法
	private void ChangeStopAutoSpinState()
	{
		//防止自动旋转次数比正常数多
		m_ControlMgr.m_DBMgr.m_slotsDB.V_AutoSpinNum = 0;
		// Zeroes the remaining count and re-enables every control with the flash, whatever state
		// the run ended in.
		AutoSpinNum.enabled = false;
		WaitSpinAnim.F_StartPlay();
		//只有打开交互才能改变状态
		SpinBox.enabled = true;
		AddBox.enabled = true;
		MinBox.enabled = true;
		BuyBox.enabled = true;
		if (m_ControlMgr.m_DBMgr.m_ShopDB.V_BuyEffect == "1")
  		{
  			BuyEffect.SetActive(true);
  		}
		PlayTableBox.enabled = true;
		SpinBG.spriteName = m_CanSpin;
		AddBG.spriteName = m_CanAdd;
		MinBG.spriteName = m_CanMin;
		BuyBG.spriteName = m_CanBuy;
		PlayTableBG.spriteName = m_CanPlayTable;
	}
	
	//开始下次自动旋转
	private void StartNextAutoSpin()
	{
		//展示剩余次数
		ShowAutoLab();
		//计数
		m_ControlMgr.m_DBMgr.m_slotsDB.V_AutoSpinNum--;
		//完成次数控制
		if (m_ControlMgr.m_DBMgr.m_slotsDB.V_AutoSpinNum == 0)
		{
			// Reaching 0 marks this spin as the last; ShortPressSpin below still runs it.
			StopAutoSpin();
		}
		
		ShortPressSpin();
	}
	#endregion
}
