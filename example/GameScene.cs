/*
 * Builds scene Game's object tree in code and prepares its popups. BuildGameScene runs BuildGame
 * only for the name "Game". BuildGame creates every object under an inactive root, links the
 * scripts' fields, calls EngineHost.FillBlanks and BuildFeatureEffects, then stills or hides what
 * those produced and activates the root last. AddGameAlerts merges this scene's popup scripts into
 * a shared style table, and SetUpGameAlert prepares one popup prefab per style, first through
 * SetUpFeatureAlert and then through its own cases. Finish, Template, Sprite, Button and Icons are
 * the small builders these steps share, and SceneButton turns NGUI's touch messages into named
 * messages sent to a target.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Example {
	/// <summary>
	/// The machine (scene Game) and the popups it opens.
	/// </summary>
	public static partial class Scenes {

		/// <summary>
		/// Pairs each machine popup style with the script type its prefab carries; AddGameAlerts
		/// copies these pairs into the caller's table.
		/// </summary>
		static readonly Dictionary<EM_AlertStyle, Type> GameAlertScripts = new Dictionary<EM_AlertStyle, Type> {
			{ EM_AlertStyle.RaceEndIsWin, typeof(EndHasBonus_pre) },
			{ EM_AlertStyle.RaceEndOnly, typeof(OnlyEndRace_pre) },
			{ EM_AlertStyle.PlayerLvUp, typeof(PlayerLevelUp_pre) },
			{ EM_AlertStyle.OpenNewMission, typeof(UnLockNewMission_pre) },
			{ EM_AlertStyle.BigWinEff, typeof(BigWinPopEff_pre) },
			{ EM_AlertStyle.MageWinEff, typeof(MageWinPopEff_pre) },
			{ EM_AlertStyle.SurperWinEff, typeof(BigWinNew_pre) },
			{ EM_AlertStyle.FreeSpinEnd, typeof(FreeSpinEnd_pre) },
			{ EM_AlertStyle.SpecRuleShow, typeof(ShowSpecRule_pre) },
			{ EM_AlertStyle.PlayGameMovie, typeof(PlayGameMovie_pre) },
			{ EM_AlertStyle.NewFreeSpin, typeof(FreeSpinStart_pre) },
			{ EM_AlertStyle.FiveInARow, typeof(FiveInARow_pre) },
			{ EM_AlertStyle.DiamondBonus, typeof(DiamondBonus_Pre) },
			{ EM_AlertStyle.FreeBet, typeof(FreeBet_pre) },
			{ EM_AlertStyle.SpinBonusNew, typeof(SpinBonusNew_pre) },
			{ EM_AlertStyle.SpinBonus, typeof(SpinBonus_pre) },
		};

		static partial void AddGameAlerts(Dictionary<EM_AlertStyle, Type> scripts){
			// Uses the indexer, not Add, so a style already in scripts is overwritten instead of
			// throwing. For example, if scripts already mapped SpinBonus, after this call it maps
			// to typeof(SpinBonus_pre).
			foreach( KeyValuePair<EM_AlertStyle, Type> kv in GameAlertScripts ){
				scripts[kv.Key] = kv.Value;
			}
		}

		#region Popups
		static partial void SetUpGameAlert(EM_AlertStyle style, GameObject prefab){
			// Runs first for every style. SurperWinEff, which is handled in both switches, gets
			// its collect button there and its ChangeAnim here. DiamondBonus and SpinBonus have no
			// case below, so they are set up only there. Styles in neither switch are left as they
			// are.
			SetUpFeatureAlert(style, prefab);
			switch( style ){
			case EM_AlertStyle.RaceEndIsWin:
				// The result shows only the layout its rank needs.
				EndHasBonus_pre raceEnd = prefab.GetComponent<EndHasBonus_pre>();
				// Both layouts start hidden, so nothing from either shows until one is switched
				// on.
				raceEnd.First.SetActive(false);
				raceEnd.Second.SetActive(false);
				break;
			case EM_AlertStyle.SpecRuleShow:
				// After 4 s the card fades out, and the fade's end closes it.
				TweenAlpha hide = prefab.GetComponent<ShowSpecRule_pre>().HideAnim;
				// Only the fade is set here: 0.5 s, ending in AllHide on the popup object. The 4 s
				// wait is not set by this call.
				Finish(hide, prefab, "AllHide", 0.5f);
				break;
			case EM_AlertStyle.BigWinEff:
				BigWinPopEff_pre bigWin = prefab.GetComponent<BigWinPopEff_pre>();
				// The end of ChangeAnim sends AnimEnd through SendMessage, which reaches every
				// script on the popup object.
				Finish(bigWin.ChangeAnim, prefab, "AnimEnd", 2f);
				break;
			case EM_AlertStyle.MageWinEff:
				MageWinPopEff_pre megaWin = prefab.GetComponent<MageWinPopEff_pre>();
				Finish(megaWin.ChangeAnim, prefab, "AnimEnd", 2f);
				// FontAnim and scaleAnim both last 0.5 s, but only FontAnim's end sends MoveEnd,
				// so the message arrives once per pair.
				Finish(megaWin.FontAnim, prefab, "MoveEnd", 0.5f);
				Finish(megaWin.scaleAnim, prefab, string.Empty, 0.5f);
				break;
			case EM_AlertStyle.SurperWinEff:
				BigWinNew_pre superWin = prefab.GetComponent<BigWinNew_pre>();
				Finish(superWin.ChangeAnim, prefab, "AnimEnd", 2f);
				break;
			case EM_AlertStyle.FreeBet:
				// The win before slides in, then the multiplier, then the win after; then the
				// frames play twice and the popup closes itself.
				FreeBet_pre freeBet = prefab.GetComponent<FreeBet_pre>();
				// This tween is added here rather than taken from FreeBet_pre, and only its
				// length, receiver and end message are set.
				TweenPosition left = freeBet.StartLab.gameObject.AddComponent<TweenPosition>();
				left.duration = 0.5f;
				left.eventReceiver = prefab;
				left.callWhenFinished = "OnLeftEnd";
				// The ends form the chain OnLeftEnd, OnMidEnd, SatrtPlayFreeBetAnim. MidScale runs
				// beside MidPos and sends nothing of its own.
				Finish(freeBet.MidPos, prefab, "OnMidEnd", 0.5f);
				Finish(freeBet.MidScale, prefab, string.Empty, 0.5f);
				Finish(freeBet.RightScale, prefab, "SatrtPlayFreeBetAnim", 0.5f);
				Frames(freeBet.FreeBetAtlas, 10);
				break;
			case EM_AlertStyle.PlayGameMovie:
				SetUpMovieAlert(prefab);
				break;
			case EM_AlertStyle.SpinBonusNew:
				// The pick tiles, and the result screen that tells the popup when it is done.
				SpinBonusNew_pre pick = prefab.GetComponent<SpinBonusNew_pre>();
				// The tile template is active but sits under the popup's inactive Prefabs holder,
				// so it never shows itself while its copies start active.
				GameObject tile = Child(Child(prefab, "Prefabs", false), "SelectShowNum", true);
				// The tile's own collider, which a pick switches off.
				tile.AddComponent<SpinBonusBtnNew_pre>().ClickBox = tile.AddComponent<BoxCollider>();
				pick.Pre_SelectShowNum = tile;
				// The end screen starts inactive and carries SpinBonueEnd_pre, which the pick
				// script holds as EndGameObj.
				pick.EndGameObj = Child(prefab, "SpinBonusEnd", false).AddComponent<SpinBonueEnd_pre>();
				// Runs after the tile and the end screen exist and before the tile's tweens are
				// read. BtnTween and LabTween are set nowhere above.
				EngineHost.FillBlanks(prefab);
				// Fetches the script added above again, since the AddComponent result there was
				// used only to set ClickBox.
				SpinBonusBtnNew_pre tileScr = tile.GetComponent<SpinBonusBtnNew_pre>();
				Finish(tileScr.BtnTween, tile, string.Empty, 0.3f);
				Finish(tileScr.LabTween, tile, string.Empty, 0.3f);
				Frames(pick.m_speedUpAtlas, 10);
				break;
			}
		}

		// A template tween: still until the script plays it, then it calls fun on receiver.
		static void Finish(UITweener tween, GameObject receiver, string fun, float duration){
			// With the tween disabled, NGUI does not advance it, so it stays still until something
			// enables it.
			tween.enabled = false;
			tween.duration = duration;
			tween.eventReceiver = receiver;
			// The message goes by name to the receiver. Callers pass string.Empty for tweens that
			// run beside one carrying the message, as FreeBet's MidScale does beside MidPos.
			tween.callWhenFinished = fun;
		}
		#endregion

		#region Game
		static partial void BuildGameScene(string name, ref bool built){
			// Each scene builder checks the name itself. On a mismatch built is left untouched, so
			// a true set by another builder survives.
			if( name != "Game" ){
				return;
			}
			BuildGame();
			built = true;
		}

		static void BuildGame(){
			GameObject root = new GameObject("GameView");
			// While the root is inactive, Unity gives no added script Awake or OnEnable. Every
			// field below is therefore wired before any script starts, at the final
			// SetActive(true).
			root.SetActive(false);
			GameView view = root.AddComponent<GameView>();
			// Templates: active objects under an inactive holder, so copies start active.
			GameObject prefabs = Child(root, "Prefabs", false);

			// The machine's skin: the background (the pack's "slots" goes on its atlas), the frames
			// and the reel icons share one atlas, so the free-spin skin swaps them all.
			UIAtlas slotsAtlas = NewAtlas(root, "SlotsAtlas");
			// The atlas lists "slots", then "1" to "17": eighteen names. Frames is never called on
			// this atlas, so these plain names, without leading zeros, stay.
			slotsAtlas.spriteNames.Add("slots");
			for( int i = 1; i <= 17; i++ ){
				slotsAtlas.spriteNames.Add(i.ToString());
			}
			view.BackGroundImg = Sprite(root, "BackGround", slotsAtlas, "slots");
			// The movie texture sits on an inactive child, so it does not show at start.
			view.BackPlayMovieImg = Child(root, "BackPlayMovie", false).AddComponent<MMT.MobileMovieTexture>();

			// Reels, reward effects and win lines share the reel window's origin (cell 7 at 0,0).
			GameObject panel = Child(root, "SlotsPanel", true);
			SlotsPanelMgr panelMgr = panel.AddComponent<SlotsPanelMgr>();
			// The line effects get their own active child under the panel as their parent object.
			panelMgr.Father = Child(panel, "LineEff", true);

			GameObject slots = Child(panel, "Slots", true);
			Slots_5_3Pre reels = slots.AddComponent<Slots_5_3Pre>();
			Transform[] rows = new Transform[5];
			for( int i = 0; i < 5; i++ ){
				rows[i] = Child(slots, "Row_" + (i + 1), true).transform;
				// The five columns are 190 apart and centred on the middle one: i = 0..4 gives x =
				// -380, -190, 0, 190, 380.
				rows[i].localPosition = new Vector3((i - 2) * 190f, 0f, 0f);
			}
			reels.Row_1 = rows[0]; reels.Row_2 = rows[1]; reels.Row_3 = rows[2]; reels.Row_4 = rows[3]; reels.Row_5 = rows[4];
			GameObject rowPre = Child(prefabs, "RowImgPre", true);
			Slots_RowPre row = rowPre.AddComponent<Slots_RowPre>();
			// The column template's three cells share the slots atlas, so they draw from the same
			// sprite names as the background.
			row.IconImg = Icons(rowPre, slotsAtlas);
			reels.RowImgPreObj = rowPre;
			GameObject clonePre = Child(prefabs, "SlotClone", true);
			clonePre.AddComponent<Slots_Clone>().IconImg = Icons(clonePre, slotsAtlas);
			reels.SlotClone = clonePre;
			GameObject speedUp = Child(prefabs, "SpeedUpAnim", true);
			speedUp.AddComponent<SpeedUpAnim_pre>();
			reels.speedUpAnim_pre = speedUp;

			GameObject reward = Child(panel, "SlotsReward", true);
			SlotsRewardMgr rewardMgr = reward.AddComponent<SlotsRewardMgr>();
			// Both fields point at one UISprite, not at two copies.
			rewardMgr.BackGroundImg = view.BackGroundImg;
			rewardMgr.FontGroundImg = Sprite(panel, "FontGround", slotsAtlas, "FontGround");
			rewardMgr.UpFontImg = Sprite(panel, "UpFont", slotsAtlas, "UpFont");
			rewardMgr.DownFontImg = Sprite(panel, "DownFont", slotsAtlas, "DownFont");
			rewardMgr.Slot5_3Obj = reels;
			// The reels and the reward manager each hold the other; both links are set before
			// activation.
			reels.SlotsReward = rewardMgr;
			GameObject rewardAnim = Child(prefabs, "RewardAnim", true);
			rewardAnim.AddComponent<RewardAnim_pre>();
			rewardMgr.RewardAnim_pre = rewardAnim;
			rewardMgr.ChangeingAnim_pre = Child(prefabs, "ChangeingAnim", true);
			rewardMgr.ChangeIconAnim_pre = Child(prefabs, "ChangeIconAnim", true);
			// Template returns the GameObject, not the script, so later steps read the script back
			// with GetComponent.
			rewardMgr.ShootingAnim_pre = Template<ShootWild_pre>(prefabs, "ShootingAnim");
			rewardMgr.CombBoxAnim_pre = Template<CombBlockAnim_pre>(prefabs, "CombBoxAnim");
			rewardMgr.BigIconAnim_pre = Template<BigIconAnim_pre>(prefabs, "BigIconAnim");
			rewardMgr.StandWildAnim_pre = Template<StandWildAnim_pre>(prefabs, "StandWildAnim");
			rewardMgr.JackPotMainPre = Template<JackPotMain_pre>(prefabs, "JackPotMain");
			GameObject jackPotSon = Template<JackPotSon_pre>(prefabs, "JackPotSon");
			// Links the chain JackPotMain, JackPotSon, JackPotBonus. BuildFeatureEffects walks
			// this chain later, so the links must exist before that call.
			rewardMgr.JackPotMainPre.GetComponent<JackPotMain_pre>().IconAdnim = jackPotSon;
			jackPotSon.GetComponent<JackPotSon_pre>().JackPotBonus = Template<JackPotBonus_pre>(prefabs, "JackPotBonus");
			rewardMgr.RevealMainPre = Template<RevealMain_pre>(prefabs, "RevealMain");
			// The same main-and-son pattern as the jackpot: the main template's IconAdnim points
			// at its son template.
			rewardMgr.RevealMainPre.GetComponent<RevealMain_pre>().IconAdnim = Template<RevealSon_pre>(prefabs, "RevealSon");
			rewardMgr.MiddleBigIconMainPre = Template<MiddleBigIconMain_pre>(prefabs, "MiddleBigIconMain");
			rewardMgr.MiddleBigIconMainPre.GetComponent<MiddleBigIconMain_pre>().IconAdnim = Template<MiddleBigIconSon_pre>(prefabs, "MiddleBigIconSon");
			rewardMgr.FreeSpinAniAnim_pre = Template<FreeSpinAniAnim_pre>(prefabs, "FreeSpinAniAnim");
			BuildReelEffects(view, rewardMgr, prefabs);

			// The win lines: a pool item with a box on each of the five cells, and the side labels.
			GameObject winLine = Child(panel, "WinLine", true);
			SlotsWinLineMgr lineMgr = winLine.AddComponent<SlotsWinLineMgr>();
			lineMgr.SlotsReward = rewardMgr;
			GameObject rewardPre = Child(prefabs, "RewardRule", true);
			ShowRewardRuleNew_pre rule = rewardPre.AddComponent<ShowRewardRuleNew_pre>();
			// One box per reel, Box_0 to Box_4. Each box gets its frame lists in the loop near the
			// end.
			rule.RewardBoxs = new RewardBoxNew_pre[5];
			for( int i = 0; i < 5; i++ ){
				rule.RewardBoxs[i] = Child(rewardPre, "Box_" + i, true).AddComponent<RewardBoxNew_pre>();
			}
			lineMgr.showNewRewardPre = rewardPre;
			// The line template is inactive, and its two labels are reached through the manager's
			// own fields.
			lineMgr.SlotLinePre = Child(winLine, "SlotLine", false);
			lineMgr.SlotLineIdLab = Child(lineMgr.SlotLinePre, "LineId", true).AddComponent<UILabel>();
			lineMgr.SlotLineBonusLab = Child(lineMgr.SlotLinePre, "LineBonus", true).AddComponent<UILabel>();

			// The bars over the reels (diamond, tellers, jackpot) and the race panel.
			GameObject barPanel = Child(root, "SlotsAndReward", true);
			SlotsAndRewardMgr barMgr = barPanel.AddComponent<SlotsAndRewardMgr>();
			barMgr.DiamondPlane = Child(barPanel, "DiamondPlane", true);
			// Both bars come from DiamondBarTemplate under different names, so their sub-templates
			// get different names too, for example DiamondBarPrePoint and TellersBarPrePoint.
			barMgr.DiamondPre = DiamondBarTemplate(prefabs, "DiamondBarPre");
			barMgr.TellersPre = DiamondBarTemplate(prefabs, "TellersBarPre");
			barMgr.JackPotPre = Template<JackPotBar_pre>(prefabs, "JackPotBarPre");
			GameObject race = Child(barPanel, "RaceingPanel", true);
			RaceingPanel_pre racePanel = race.AddComponent<RaceingPanel_pre>();
			// This tween is added here and stilled only after FillBlanks.
			barMgr.MovePanelTween = race.AddComponent<TweenPosition>();
			// The race panel's back button sends OnClickBackHome to the race panel's own scripts.
			// The tutorial holds it as BackHomeRace.
			GameObject backRace = Button(race, "BackHomeRace", race, "OnClickBackHome");

			// The console: balance, bet, win, the buttons and the auto-spin choices.
			GameObject consoleObj = Child(root, "GameConsole", true);
			GameConsole_pre console = consoleObj.AddComponent<GameConsole_pre>();
			GameObject spinBox = Button(consoleObj, "SpinBox", consoleObj, string.Empty);
			SceneButton spinBtn = spinBox.GetComponent<SceneButton>();
			// Click stays empty. A tap therefore falls to SceneButton's fallback and sends
			// OnClickSpin, then OnClickedSpinRelease. A held touch sends the two separately
			// through OnPress.
			spinBtn.Press = "OnClickSpin";
			spinBtn.Release = "OnClickedSpinRelease";
			// The console keeps the collider. Disabling it makes SceneButton ignore touches,
			// because Usable checks the collider.
			console.SpinBox = spinBox.GetComponent<BoxCollider>();
			console.AddBox = Button(consoleObj, "AddBox", consoleObj, "OnClickAdd").GetComponent<BoxCollider>();
			console.MinBox = Button(consoleObj, "MinBox", consoleObj, "OnClickMinus").GetComponent<BoxCollider>();
			console.BuyBox = Button(consoleObj, "BuyBox", consoleObj, "OnClickBuy").GetComponent<BoxCollider>();
			console.SpinBG = Child(spinBox, "SpinBG", true).AddComponent<UISprite>();
			console.AddBG = Child(console.AddBox.gameObject, "AddBG", true).AddComponent<UISprite>();
			console.MinBG = Child(console.MinBox.gameObject, "MinBG", true).AddComponent<UISprite>();
			console.BuyBG = Child(console.BuyBox.gameObject, "BuyBG", true).AddComponent<UISprite>();
			console.AutoSpinPlane = Child(consoleObj, "AutoSpinPlane", false);
			foreach( int num in new int[]{ 5, 10, 30, 100 } ){
				// For num = 5 this builds Auto5, which sends OnClick5, OnPress5 and OnRelease5 and
				// has picture Auto5Pic. Because Click is set, a tap sends only OnClickN.
				GameObject auto = Button(console.AutoSpinPlane, "Auto" + num, consoleObj, "OnClick" + num);
				auto.GetComponent<SceneButton>().Press = "OnPress" + num;
				auto.GetComponent<SceneButton>().Release = "OnRelease" + num;
				UISprite pic = Child(auto, "Auto" + num + "Pic", true).AddComponent<UISprite>();
				// The pictures start disabled.
				pic.enabled = false;
				switch( num ){
				case 5: console.Auto5Pic = pic; break;
				case 10: console.Auto10Pic = pic; break;
				case 30: console.Auto30Pic = pic; break;
				// The array holds only 5, 10, 30 and 100, so default is reached by 100 alone.
				default: console.Auto100Pic = pic; break;
				}
			}
			console.AutoSpinNum = Child(spinBox, "AutoSpinNum", true).AddComponent<UILabel>();
			console.AutoSpinNum.enabled = false;
			console.AddCoinAnim = Child(consoleObj, "AddCoinAnim", true).AddComponent<ScenceAddCoins_pre>();
			console.WaitSpinAnim = Child(spinBox, "WaitSpinAnim", true).AddComponent<WaitSpin_pre>();

			// The pay table: its button on the console, the fading backdrop and the carousel of pages.
			GameObject tableObj = Child(root, "PlayTableMgr", true);
			PlayTableMgr tableMgr = tableObj.AddComponent<PlayTableMgr>();
			// The button sits among the console's buttons but sends OnClickPlayTable to the table
			// manager. The console, the table manager and CastMgr all hold it.
			GameObject tableBtn = Button(consoleObj, "PlayTableBox", tableObj, "OnClickPlayTable");
			console.PlayTableBox = tableBtn.GetComponent<BoxCollider>();
			console.PlayTableBG = Child(tableBtn, "PlayTableBG", true).AddComponent<UISprite>();
			tableMgr.InfoPre = tableBtn;
			tableMgr.PlayTableBGPlane = Child(tableObj, "PlayTableBGPlane", true).transform;
			GameObject tableBG = Child(prefabs, "PlayTableBGPre", true);
			PlayTableSonBG_pre tableBGScr = tableBG.AddComponent<PlayTableSonBG_pre>();
			tableBGScr.BGImg = Child(tableBG, "BGImg", true).AddComponent<UISprite>();
			tableBGScr.BGAlpha = tableBG.AddComponent<TweenAlpha>();
			// The receiver is the template itself. When Unity's Instantiate copies the template,
			// it points each copy's tween at that copy. A fade lasts 0.3 s and ends with
			// OnEndPlayTable.
			Finish(tableBGScr.BGAlpha, tableBG, "OnEndPlayTable", 0.3f);
			tableMgr.PlayTableBGPre = tableBG;
			// The table and its ChildRoot start inactive, and the centering components sit on
			// ChildRoot, where the pages are placed.
			GameObject table = Child(tableObj, "PlayTable", false);
			PlayTablePanel_pre tablePanel = table.AddComponent<PlayTablePanel_pre>();
			GameObject childRoot = Child(table, "ChildRoot", false);
			childRoot.AddComponent<UICenterOnChild>();
			childRoot.AddComponent<GroupCenterOnChild>();
			// Tells the TV caster when the pages show (CastMgr's "close" re-shows them by this object).
			childRoot.AddComponent<PlayTableCast>();
			tablePanel.ChildRoot = childRoot.transform;
			GameObject page = Child(prefabs, "PlayTablePage", true);
			PlayTableSon_pre pageScr = page.AddComponent<PlayTableSon_pre>();
			// The page buttons target the page itself, so each copy's buttons talk to that copy.
			pageScr.LeftObj = Button(page, "LeftBtn", page, "OnClickLeft");
			pageScr.RightObj = Button(page, "RightBtn", page, "OnClickRight");
			pageScr.EndObj = Button(page, "BackBtn", page, "OnClickBackToGame");
			Child(page, "Title", true).AddComponent<UILabel>().text = "PAYTABLE";
			tablePanel.PlayTablePre = page;
			tableMgr.PlayTable = table;

			// The back button, the level panel and the free-spin counter.
			GameObject back = Button(root, "BackHome", panel, "OnClickBackChapter");
			GameObject level = Child(root, "LvExpShow", true);
			LvExpShow_pre lvExp = level.AddComponent<LvExpShow_pre>();
			lvExp.HistoryInfo = Child(level, "HistoryInfo", false).AddComponent<RaceScenceHistory_pre>();
			// The history list uses its own transform as the root for rows. Its row template is a
			// bare UILabel under the Prefabs holder.
			lvExp.HistoryInfo.HistoryRoot = lvExp.HistoryInfo.transform;
			lvExp.HistoryInfo.HistoryPre = Child(prefabs, "HistoryPre", true);
			lvExp.HistoryInfo.HistoryPre.AddComponent<UILabel>();
			ShowFreeSpin_pre freeSpin = Child(root, "ShowFreeSpin", true).AddComponent<ShowFreeSpin_pre>();

			// The machine tutorial: the notices stay on the always-active object, the overlay is
			// shown by GameView while the tutorial runs; it raises the real spin and back buttons.
			GameObject tips = Child(root, "NoviceTips", true);
			NoviceTipsGame_pre novice = tips.AddComponent<NoviceTipsGame_pre>();
			// The overlay starts inactive, while tips stays active.
			GameObject overlay = Child(tips, "TipsPanel", false);
			novice.Background = Child(overlay, "Background", true);
			Child(novice.Background, "BackSprite", true).AddComponent<UISprite>();
			novice.Anim1 = Child(overlay, "Anim1", false).AddComponent<Anim_300x300_pre>();
			novice.Anim2 = Child(overlay, "Anim2", false).AddComponent<Anim_300x300_pre>();
			novice.Anim1_Obj = Child(overlay, "Anim1_Obj", false);
			novice.Anim2_Obj = Child(overlay, "Anim2_Obj", false);
			// Sends OnClickOK to the tutorial script on tips, not to the overlay, and is hidden
			// until the tutorial shows it.
			novice.CoinPic = Button(overlay, "CoinPic", tips, "OnClickOK");
			novice.CoinPic.SetActive(false);
			// The tutorial holds the real spin and back buttons, not copies of them.
			novice.SpinBox = spinBox;
			novice.BackHome = back;
			novice.BackHomeRace = backRace;
			novice.DiamondNotice = Child(tips, "DiamondNotice", false);
			Child(novice.DiamondNotice, "Notice", true).AddComponent<DiamondNotice_pre>();
			novice.TellersNotice = Child(tips, "TellersNotice", false);
			Child(novice.TellersNotice, "Notice", true).AddComponent<DiamondNotice_pre>();
			novice.EnterSound = Child(tips, "EnterSound", false);
			Child(novice.EnterSound, "Sound", true).AddComponent<VampireSound_pre>();
			view.NoviceTipsObj = novice;
			view.NoviceTipsActiveObj = overlay;
			console.NoviceTipScr = novice;

			// The TV-cast remote.
			CastMgr cast = Child(root, "CastMgr", true).AddComponent<CastMgr>();
			cast.m_gc = console;
			cast.m_playTableRoot = childRoot;
			cast.m_tableBtn = console.PlayTableBox;
			cast.m_spinBtn = console.SpinBox;
			// Zero-length arrays, so these lists are empty but not null.
			cast.m_hide = new GameObject[0];
			cast.m_label = new LableMove[0];

			// FillBlanks runs before BuildFeatureEffects because that method reads tweens and
			// labels the fill provides, such as the bar's MiniMove and GrandMinBetLab.
			EngineHost.FillBlanks(root);
			BuildFeatureEffects(rewardMgr, barMgr);

			// What the scene file has hidden or still.
			console.BuyEffect.SetActive(false);
			cast.m_touchBox.SetActive(false);
			cast.m_castBg.SetActive(false);
			barMgr.MovePanelTween.enabled = false;
			freeSpin.MoveTOShowAnim.enabled = false;
			foreach( UILabel label in new UILabel[]{ freeSpin.FreeNumLab, freeSpin.FreeNumAllLab, freeSpin.FreeBonusAllLab } ){
				// Each label's parent becomes the tween's object, so the labels move with it.
				// Setting transform.parent this way keeps their world position.
				label.transform.parent = freeSpin.MoveTOShowAnim.transform;
			}
			lvExp.AddExpAnim.enabled = false;
			Finish(lvExp.ShowCountAnim, level, "CountInfoMoveEnd", 0.3f);
			Finish(lvExp.HistoryAnim, level, "OnHistoryEnd", 0.3f);
			// PingPong makes the flash run back and forth instead of once.
			console.WaitSpinAnim.FlashTween.style = UITweener.Style.PingPong;
			// Frame lists of the animations: the coins, the tutorial pointers, the reward boxes'
			// frames and highlights, the free-spin trigger and the anticipation.
			Frames(console.AddCoinAnim.AnimSprite.atlas = NewAtlas(console.AddCoinAnim.gameObject, "AddCoinsAtlas"), 10);
			// Each pointer gets its own atlas named PointAtlas with "01" to "08". The two do not
			// share a list.
			Frames(novice.Anim1.AnimSprite.atlas = NewAtlas(novice.Anim1.gameObject, "PointAtlas"), 8);
			Frames(novice.Anim2.AnimSprite.atlas = NewAtlas(novice.Anim2.gameObject, "PointAtlas"), 8);
			foreach( RewardBoxNew_pre box in rule.RewardBoxs ){
				// Fourteen atlases per box, each given ten frames: seventy lists across the five
				// boxes.
				foreach( UIAtlas atlas in new UIAtlas[]{ box.BoxAtlas, box.SpecWildAtlas, box.SpecIcon8Atlas, box.SpecIcon9Atlas, box.SpecSpinBonusAtlas,
					box.SpecBounsAtlas, box.SpecScatterAtlas, box.SpecWildAtlas256, box.SpecIcon8Atlas256, box.SpecIcon9Atlas256,
					box.SpecSpinBonusAtlas256, box.SpecBounsAtlas256, box.SpecScatterAtlas256, box.LongIconAtlas } ){
					Frames(atlas, 10);
				}
				// The box icons use the reels' atlas, so a cell's sprite name means the same
				// picture in both.
				box.IconImg.atlas = slotsAtlas;
				box.IconImg.enabled = false;
				box.BoxAnimImg.enabled = false;
				box.SpecAnimImg.enabled = false;
				box.IconAnim.enabled = false;
			}
			Frames(rewardMgr.FreeSpinAniAnim_pre.GetComponent<FreeSpinAniAnim_pre>().AnimAtlas, 10);
			Frames(speedUp.GetComponent<SpeedUpAnim_pre>().m_speedUpAtlas, 10);
			Frames(jackPotSon.GetComponent<JackPotSon_pre>().m_speedUpAtlas, 10);
			// Activation comes last, so Unity starts the scripts only now, with every field set.
			root.SetActive(true);
		}

		// A template with its script under the holder; its own widgets are filled with the scene's.
		static GameObject Template<T>(GameObject holder, string name) where T : Component {
			// The child is active under the holder. When the holder is the inactive Prefabs
			// object, the template stays hidden while its copies start active.
			GameObject obj = Child(holder, name, true);
			obj.AddComponent<T>();
			return obj;
		}

		static GameObject DiamondBarTemplate(GameObject holder, string name){
			GameObject bar = Template<DiamondBar_pre>(holder, name);
			DiamondBar_pre barScr = bar.GetComponent<DiamondBar_pre>();
			// Sub-templates are named after the bar. For name "TellersBarPre" they are
			// TellersBarPrePoint, TellersBarPreIcon16 and TellersBarPreTellers.
			barScr.DiamondPre = Template<DiamondPoint_pre>(holder, name + "Point");
			barScr.Icon_16Pre = Template<Icon_16Anim_pre>(holder, name + "Icon16");
			barScr.TellersAnimPre = Template<DelayAnim_pre>(holder, name + "Tellers");
			return bar;
		}

		// The three cells of a reel column, top to bottom (y 368, 184, 0 in the strip).
		static UISprite[] Icons(GameObject column, UIAtlas atlas){
			UISprite[] icons = new UISprite[3];
			for( int i = 0; i < 3; i++ ){
				icons[i] = Sprite(column, "Icon_" + i, atlas, string.Empty);
				// i = 0, 1, 2 gives y = 368, 184, 0, so the cells are 184 apart, top to bottom.
				icons[i].transform.localPosition = new Vector3(0f, 368f - 184f * i, 0f);
			}
			return icons;
		}

		static UISprite Sprite(GameObject parent, string name, UIAtlas atlas, string spriteName){
			UISprite sprite = Child(parent, name, true).AddComponent<UISprite>();
			sprite.atlas = atlas;
			sprite.spriteName = spriteName;
			return sprite;
		}

		// A button (BoxCollider) whose tap sends click to target.
		static GameObject Button(GameObject parent, string name, GameObject target, string click){
			// The collider is what Usable checks, so disabling it switches the button off.
			GameObject obj = Child(parent, name, true);
			obj.AddComponent<BoxCollider>();
			SceneButton btn = obj.AddComponent<SceneButton>();
			btn.Target = target;
			btn.Click = click;
			return obj;
		}
		#endregion
	}

	/// <summary>
	/// A scene button as NGUI's button message wires it: a tap (OnClick) sends Click to Target, a
	/// press and release (OnPress) send Press and Release; a tap of a button with only those sends
	/// both. A disabled collider takes no touch.
	/// </summary>
	public class SceneButton : MonoBehaviour {

		/// <summary>
		/// When Target is null, messages go to the button's own object.
		/// </summary>
		public GameObject Target;
		public string Click = string.Empty;
		public string Press = string.Empty;
		public string Release = string.Empty;

		void OnClick(){
			if( !Usable() ){
				return;
			}
			// A set Click takes precedence. Only when it is empty does a tap send Press, then
			// Release, so press-only buttons still answer a tap.
			if( Click != string.Empty ){
				Send(Click);
				return;
			}
			Send(Press);
			Send(Release);
		}

		void OnPress(bool down){
			if( Usable() ){
				// down true sends Press and down false sends Release. An empty name sends nothing.
				Send(down ? Press : Release);
			}
		}

		bool Usable(){
			BoxCollider box = GetComponent<BoxCollider>();
			// A button with no BoxCollider always counts as usable.
			return box == null || box.enabled;
		}

		void Send(string message){
			// Empty names are skipped. DontRequireReceiver means a missing method raises no error.
			if( message != string.Empty ){
				(Target != null ? Target : gameObject).SendMessage(message, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
