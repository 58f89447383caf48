using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Example;
using UnityEngine;
using Xunit;
using static Tests.GameTests;

namespace Tests {
	/// <summary>
	/// The spin features of scene Game, each from the start with a queued result: the win popups,
	/// five of a kind, free spins, the jackpot, the collection bar, the pick games, the multiplier,
	/// level up and the new machine, the race end, and too few coins.
	/// </summary>
	public class FeatureTests {

		// Five 10s on line 1 (150 x bet): a big win at the smallest bet (30).
		const string BigWin = "grid=\"1,10,2,3,10,4,5,10,6,7,10,8,2,10,3\" five=\"0\"";
		// Three lines of five (330 x bet): a mega win.
		const string MegaWin = "grid=\"8,9,10,8,9,10,8,9,10,8,9,10,8,9,10\" five=\"0\"";
		// Ten lines of 7s (490 x bet): a super win.
		const string SuperWin = "grid=\"7,7,1,7,7,2,7,7,3,7,7,4,7,7,5\" five=\"0\"";
		const string TwoLines = "grid=\"1,2,3,1,4,3,1,6,3,8,9,10,2,3,4\"";
		const string NoWin = "grid=\"1,2,3,4,5,6,7,8,9,10,1,2,3,4,5\"";
		// Three spin-bonus icons (17): the special win that starts a pick game.
		const string PickIcons = "grid=\"17,2,3,4,17,6,7,8,17,10,1,2,3,4,5\"";

		#region Helpers
		// In the machine (its rule card gone) at the smallest bet, 30 lines x 1.
		static GameRun AtSmallBet(string machine = "Pharaoh", int level = 0){
			GameRun run = EnterMachine(before: r => r.Server.StartLevel = level, machine: machine);
			run.Wait(5f);
			Assert.Equal(string.Empty, run.Popup);
			run.Do("click AddBox");
			Assert.Equal("30", Label("GameConsole/TotalBet"));
			return run;
		}

		// Spins the queued result and runs until that popup opens.
		static void SpinTo(GameRun run, string result, string popup, float most = 15f){
			run.Server.QueueSpinResult(result);
			run.Do("click SpinBox");
			WaitPopup(run, popup, most);
		}

		static void WaitPopup(GameRun run, string popup, float most = 15f){
			for( float t = 0; t < most && run.Popup != popup; t += 0.25f ){
				run.Wait(0.25f);
			}
			Assert.Equal(popup, run.Popup);
		}

		// The big and mega win popups close on a timer of the phone's own clock, not the game's.
		static void WaitPhoneClock(GameRun run, float seconds){
			string popup = run.Popup;
			Thread.Sleep((int)(seconds * 1000));
			for( int i = 0; i < 30 && run.Popup == popup; i++ ){
				Thread.Sleep(50);
				run.Wait(0.05f);
			}
		}

		static bool Playing(string clip){
			return ControlManager.instance.GetComponentsInChildren<AudioSource>().Any(s => s.isPlaying && s.loop && s.clip != null && s.clip.name == clip);
		}
		#endregion

		#region Jobs
		[Fact]
		public void BigMegaAndSuperWinPopups(){
			using( GameRun run = AtSmallBet() ){
				// Big: counts up to the win, then closes itself 2 s (of the phone's clock) later.
				SpinTo(run, BigWin, "BigWinEff");
				run.Wait(2.5f);
				Assert.Equal("150", Label("BigWinEff/WinNum"));
				WaitPhoneClock(run, 2f);
				Assert.Equal(string.Empty, run.Popup);
				WaitCanSpin(run);
				Assert.Equal(50120, Gold(run));
				// Mega: the same.
				SpinTo(run, MegaWin, "MageWinEff");
				run.Wait(2.5f);
				Assert.Equal("330", Label("MageWinEff/WinNum"));
				WaitPhoneClock(run, 2f);
				Assert.Equal(string.Empty, run.Popup);
				WaitCanSpin(run);
				// Super: its collect button shows when the count ends, and closes it.
				SpinTo(run, SuperWin, "SurperWinEff");
				Assert.Null(Host.Find("SurperWinEff/WinCollect"));
				run.Wait(2.5f);
				run.Do("click SurperWinEff/WinCollect");
				Assert.Equal(string.Empty, run.Popup);
				WaitCanSpin(run);
				Assert.Equal(50120 + 300 + 460, Gold(run));
			}
		}

		[Fact]
		public void FiveOfAKindShowsItsPopupThenTheLines(){
			using( GameRun run = AtSmallBet() ){
				SpinTo(run, "grid=\"2,1,3,4,1,5,6,1,7,8,1,9,10,1,2\"", "FiveInARow");
				run.Wait(3.5f);
				Assert.Equal(string.Empty, run.Popup);
				WaitCanSpin(run);
				Assert.Equal(49990, Gold(run));
				Assert.NotNull(Host.Find("WinLine/SlotLine"));
			}
		}

		[Fact]
		public void FreeSpinsRunByThemselvesThenRestoreTheMachine(){
			using( GameRun run = AtSmallBet("Ocean", 1) ){
				run.Server.QueueSpinResult("grid=\"13,2,3,4,13,6,7,8,13,10,1,2,3,4,5\" newfree=\"3\" freepos=\"0,4,8\"");
				run.Server.QueueSpinResult(TwoLines);
				run.Server.QueueSpinResult(NoWin);
				SpinTo(run, TwoLines, "NewFreeSpin", 30f);
				Assert.Equal("3", Label("NewFreeSpin/FreeSpinNum"));
				run.Do("click NewFreeSpin OnClickStart");
				// Three free spins, none paid for; the skin and the music change.
				WaitPopup(run, "FreeSpinEnd", 40f);
				Assert.Equal(4, Spins(run));
				Assert.Equal(3, run.Server.RequestsSoFar().Count(r => r.StartsWith("getSlotSpin") && r.Contains("free=1")));
				Assert.Equal("slotsFree", Get<UISprite>("GameView/BackGround").atlas.texture.name);
				Assert.True(Playing("BGFreeMusic"));
				Assert.Equal("3", Label("FreeSpinEnd/FreeTime"));
				Assert.Equal("10", Label("FreeSpinEnd/WinGold"));
				Assert.Equal("10", Label("ShowFreeSpin/MoveTOShowAnim/FreeBonusAllLab"));
				run.Do("click FreeSpinEnd OnClickClose");
				WaitCanSpin(run);
				Assert.Equal(49980, Gold(run));
				Assert.Equal("slots", Get<UISprite>("GameView/BackGround").atlas.texture.name);
				Assert.False(Playing("BGFreeMusic"));
				// The machine's music comes back with the next (paid) spin.
				run.Server.QueueSpinResult(NoWin);
				run.Do("click SpinBox");
				Assert.True(Playing("BGMusic"));
				Assert.Equal(49950, Gold(run));
				// A round that ends without a win shows its last spin 2 s before the end popup, the
				// second such round too.
				for( int round = 0; round < 2; round++ ){
					run.Wait(6f);
					WaitCanSpin(run);
					run.Server.QueueSpinResult("grid=\"13,2,3,4,13,6,7,8,13,10,1,2,3,4,5\" newfree=\"1\" freepos=\"0,4,8\"");
					SpinTo(run, NoWin, "NewFreeSpin", 30f);
					int spins = Spins(run);
					run.Do("click NewFreeSpin OnClickStart");
					for( int i = 0; i < 100 && Spins(run) == spins; i++ ){
						run.Wait(0.05f);
					}
					float took = 0f;
					for( ; took < 10f && run.Popup != "FreeSpinEnd"; took += 0.05f ){
						run.Wait(0.05f);
					}
					Assert.InRange(took, 2.5f, 8f);
					run.Do("click FreeSpinEnd OnClickClose");
				}
			}
		}

		[Fact]
		public void WinMultiplierShowsTheWinBeforeAndAfter(){
			using( GameRun run = AtSmallBet() ){
				SpinTo(run, TwoLines + " freebet=\"3\"", "FreeBet");
				Assert.Equal("5", Label("FreeBet/StartLab"));
				Assert.Equal("15", Label("FreeBet/EndLab"));
				WaitPopup(run, string.Empty, 10f);
				WaitCanSpin(run);
				Assert.Equal(49985, Gold(run));
				for( int i = 0; i < 40 && Label("GameConsole/WinNum") != "15"; i++ ){
					run.Wait(0.25f);
				}
				Assert.Equal("15", Label("GameConsole/WinNum"));
			}
		}

		[Fact]
		public void JackPotPaysEachTierOnCollectAndGrandNeedsItsMinimumBet(){
			using( GameRun run = EnterMachine(before: r => r.Server.StartLevel = 5, machine: "Dragon") ){
				run.Wait(5f);
				Assert.Equal("8", Label("JackPotBar/MiniGo"));
				// From the highest bet (levels 2 and 3 opened 200 and 500) down to 100.
				run.Do("click MinBox");
				run.Do("click MinBox");
				Assert.Equal("3,000", Label("GameConsole/TotalBet"));
				// Three jackpot symbols fill all three tiers at this bet: one popup a tier.
				run.Server.QueueSpinResult(NoWin + " jpcells=\"1,4,7\"");
				run.Do("click SpinBox");
				foreach( string tier in new[]{ "Mini:40,000.00", "Major:400,000.00", "Grand:4,000,000.00" } ){
					for( int i = 0; i < 40 && Host.Find("JackPotBonus/StartObj/CollectBtn") == null; i++ ){
						run.Wait(0.25f);
					}
					JackPotBonus_pre bonus = Host.Find("JackPotBonus/StartObj/CollectBtn").transform.parent.parent.GetComponent<JackPotBonus_pre>();
					Assert.Equal(tier, bonus.m_BonusLab.text + ":" + bonus.m_BonusValue.text);
					run.Do("click JackPotBonus/StartObj/CollectBtn");
					run.Wait(3.5f);
				}
				WaitCanSpin(run);
				Assert.Equal(50000 - 3000 + 4440000, Gold(run));
				Assert.Equal("0", Label("JackPotBar/MiniGo"));
				Assert.Equal("0", Label("JackPotBar/GrandGo"));
				// Below the minimum bet (60) Grand is off: its hint shows and it does not move on.
				run.Do("click AddBox");
				run.Do("click AddBox");
				run.Do("click AddBox");
				Assert.NotNull(Host.Find("JackPotBar/GrandMinBet"));
				run.Server.QueueSpinResult(NoWin + " jpcells=\"1,4,7\"");
				run.Do("click SpinBox");
				run.Wait(8f);
				WaitCanSpin(run);
				Assert.Equal("3", Label("JackPotBar/MiniGo"));
				Assert.Equal("3", Label("JackPotBar/MajorGo"));
				Assert.Equal("0", Label("JackPotBar/GrandGo"));
			}
		}

		[Fact]
		public void CollectionBarFillsAndPaysItsBonus(){
			using( GameRun run = AtSmallBet("Jungle", 3) ){
				// Filled on entry at level 3's highest bet, 500: the machine's iconbet holds every bet.
				Assert.Equal("0", Label("DiamondBar/NowDiamond"));
				Assert.Equal("5000", Label("DiamondBar/Bonus"));
				run.Server.QueueSpinResult("grid=\"16,2,3,4,5,6,7,8,9,10,1,2,3,4,5\" diamond=\"0\" iconnow=\"9\"");
				run.Do("click SpinBox");
				run.Wait(6f);
				WaitCanSpin(run);
				Assert.Equal("9", Label("DiamondBar/NowDiamond"));
				Assert.Equal("10", Label("DiamondBar/FullDiamond"));
				// The tenth fills the bar: the bonus popup, then its coins.
				SpinTo(run, "grid=\"1,2,3,4,16,6,7,8,9,10,1,2,3,4,5\" diamond=\"4\" iconnow=\"0\" iconfull=\"12\" diamondbonus=\"1\" iconcoll=\"5000\"", "DiamondBonus");
				Assert.Equal("10", Label("DiamondBonus/DiamondLab"));
				Assert.Equal("5000", Label("DiamondBonus/BonusLab"));
				run.Do("click DiamondBonus OnClickClose");
				run.Wait(6f);
				WaitCanSpin(run);
				Assert.Equal(50000 - 60 + 5000, Gold(run));
				Assert.Equal("12", Label("DiamondBar/FullDiamond"));
			}
		}

		[Fact]
		public void PickBonusWinsThePickedValues(){
			using( GameRun run = AtSmallBet("Cowboy", 5) ){
				// The newer game: two picks of five tiles.
				SpinTo(run, PickIcons + " spinbonus=\"100,200,300,400,500\" spinbonusnum=\"2\"", "SpinBonusNew", 20f);
				run.Wait(3f);
				run.Do("click SpinBonusNew/new_4");
				run.Wait(1.5f);
				// A picked tile takes no second pick.
				run.Do("click SpinBonusNew/new_4");
				run.Wait(1.5f);
				Assert.Equal("1", Label("SpinBonusNew/LifeText"));
				run.Do("click SpinBonusNew/new_0");
				run.Wait(4.5f);
				Assert.Equal("300", Label("SpinBonusEnd/WinNum"));
				WaitPopup(run, string.Empty, 6f);
				WaitCanSpin(run);
				Assert.Equal(50000 - 30 + 300, Gold(run));
				// The older game: one pick wins the first value.
				SpinTo(run, PickIcons + " spinbonus=\"700,50,80\"", "SpinBonus", 20f);
				run.Wait(0.5f);
				run.Do("click SpinBonus/old_2");
				Assert.Equal("700", Label("SpinBonus/WinText"));
				run.Wait(1.5f);
				Assert.Equal("50", Label("SpinBonus/old_0/ScoreLab"));
				WaitPopup(run, string.Empty, 6f);
				WaitCanSpin(run);
				Assert.Equal(50000 - 60 + 1000, Gold(run));
			}
		}

		[Fact]
		public void LevelUpPaysItsCoinsAndOpensTheNewMachineToPlay(){
			using( GameRun run = EnterMachine(before: r => File.WriteAllBytes(Path.Combine(r.DataPath, "ms", "Dragon.assetbundle"), GameServer.Packs.Build("Dragon"))) ){
				run.Wait(5f);
				// 3,000 exp from level 1: levels 2 and 3 (5,000 coins), and Dragon opens.
				SpinTo(run, NoWin, "PlayerLvUp");
				Assert.Equal("3", Label("PlayerLvUp/LvNum"));
				Assert.Equal("5,000", Label("PlayerLvUp/BonusNum"));
				Assert.Equal("New bet: 500", Label("PlayerLvUp/BetNUm"));
				run.Do("click PlayerLvUp OnClickShowBonus");
				WaitPopup(run, "OpenNewMission", 6f);
				Assert.Equal(52000, Gold(run));
				Assert.Equal("52,000", Label("GameConsole/GoldNum"));
				// Its pack is not loaded yet: to the lobby at its page, then its tile.
				run.Do("click OpenNewMission OnClickToPlay");
				for( int i = 0; i < 20 && Application.loadedLevelName != "Scence"; i++ ){
					run.Wait(0.25f);
				}
				run.Wait(1.5f);
				for( int i = 0; i < 4 && run.Popup != string.Empty; i++ ){
					run.Do("key Escape");
					run.Wait(2.5f);
				}
				Assert.Null(Host.Find("Mission_3/LockObj"));
				run.Do("click Mission_3");
				run.Do("click CastWindow2 EnterGame");
				for( int i = 0; i < 20 && Application.loadedLevelName != "Game"; i++ ){
					run.Wait(0.25f);
				}
				Assert.Equal("Dragon", run.DB.m_slotsDB.V_NowMission.name);
				Assert.NotNull(Host.Find("JackPotBar/MiniValue"));
				// A machine node without iconbet keeps its bets; the next node's are still read.
				run.Server.SetNextReply("getSlotLvlUp", "<root><slot id=\"2\"/><slot id=\"3\" iconbet=\"7_3\"/></root>");
				run.DB.m_LvDB.F_GetUserCanLevelUp();
				run.Wait(1);
				Assert.Equal(3, run.DB.m_MissionDB.F_GetChapterInfoById(3).IconBet[7f]);
			}
		}

		[Fact]
		public void RaceEndShowsTheRankAndPaysThePrize(){
			using( GameRun run = AtSmallBet("Ocean", 1) ){
				SpinTo(run, NoWin + " raceend=\"2\"", "RaceEndIsWin");
				Assert.Equal("2", Label("RaceEndIsWin/rankNum"));
				Assert.Equal("150,000", Label("RaceEndIsWin/WinNum"));
				Assert.Equal("150,000", Label("RaceEndIsWin/AllBonus"));
				Assert.Equal(49970 + 150000, Gold(run));
				run.Do("click RaceEndIsWin OnClickShowBonus");
				run.Wait(4f);
				Assert.Equal(string.Empty, run.Popup);
				WaitCanSpin(run);
				Assert.Equal("199,970", Label("GameConsole/GoldNum"));
			}
		}

		[Fact]
		public void TooFewCoinsOffersShopThenOfferOrTheOfferAsTheServerSays(){
			using( GameRun run = AtSmallBet() ){
				// The data file's setting: the shop, then on its close the special offer.
				run.Server.SetAllGold(20);
				run.Do("click SpinBox");
				WaitPopup(run, "Shop", 5f);
				run.Do("click Shop OnClickClose");
				WaitPopup(run, "NotEnoughCoinsInfo", 5f);
				Assert.Equal("coins_2", run.DB.m_SettingDB.F_GetNotEnoughCoinsByIndex(1).info);
				run.Do("click NotEnoughCoinsInfo OnClickClose");
				run.Wait(1f);
				// Offer only.
				run.Server.NotEnoughShop = 2;
				run.Do("click SpinBox");
				WaitPopup(run, "NotEnoughCoinsInfo", 5f);
				run.Do("click NotEnoughCoinsInfo OnClickClose");
				Assert.Equal(string.Empty, run.Popup);
				Assert.Equal(20, Gold(run));
			}
		}

		[Fact]
		public void LowBalanceNoticeDropsTheBet(){
			using( GameRun run = EnterMachine(before: r => r.Server.StartLevel = 5) ){
				run.Wait(5f);
				run.Do("click MinBox");
				run.Do("click MinBox");
				Assert.Equal("3,000", Label("GameConsole/TotalBet"));
				run.Server.SetAllGold(3500);
				SpinTo(run, NoWin, "MoneyNotEnough", 5f);
				run.Do("click MoneyNotEnough OnClickBack");
				Assert.Equal(string.Empty, run.Popup);
				Assert.Equal("300", Label("GameConsole/TotalBet"));
				WaitCanSpin(run);
				Assert.Equal(500, Gold(run));
			}
		}
		#endregion
	}
}
