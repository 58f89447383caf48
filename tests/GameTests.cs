using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

namespace Tests {
	/// <summary>
	/// Scene Game, the machine: each job from the start (login, lobby, the machine's tile), and the
	/// rules they rest on (the spin's price and result, the server's pay).
	/// </summary>
	public class GameTests {

		// Pays line 2 (three 1s, 2 x bet) and line 3 (three 3s, 3 x bet); nothing else.
		const string TwoLines = "grid=\"1,2,3,1,4,3,1,6,3,8,9,10,2,3,4\"";
		const string NoWin = "grid=\"1,2,3,4,5,6,7,8,9,10,1,2,3,4,5\"";

		#region Helpers
		/// <summary>
		/// From the start to a machine, Pharaoh by default (its pack on disk as if downloaded; a
		/// locked one needs the server's StartLevel): the lobby's popups closed, its tile
		/// (Mission_index) tapped, the cast window's enter button.
		/// </summary>
		internal static GameRun EnterMachine(bool tutorialDone = true, Action<GameRun> before = null, string machine = "Pharaoh", bool facebook = false){
			GameRun run = new GameRun();
			Directory.CreateDirectory(Path.Combine(run.DataPath, "ms"));
			File.WriteAllBytes(Path.Combine(run.DataPath, "ms", machine + ".assetbundle"), GameServer.Packs.Build(machine));
			if( before != null ){
				before(run);
			}
			run.Start(0.05f);
			if( facebook ){
				// Logs in with Facebook on the login panel.
				run.Do("click UserLoginView ShowLoginPanel");
				run.Wait(1);
				run.Do("click LoginPanel OnClickFBLogin");
			}
			if( tutorialDone ){
				run.DB.m_SettingDB.V_NoviceTips = 1;
			}
			for( int i = 0; i < 40 && Application.loadedLevelName != "Scence"; i++ ){
				run.Wait(0.25f);
			}
			run.Wait(1.5f);
			for( int i = 0; i < 4 && run.Popup != string.Empty; i++ ){
				run.Do("key Escape");
				run.Wait(2.5f);
			}
			run.Do("click Mission_" + run.DB.m_MissionDB.F_GetChapterInfoByName(machine).Index);
			Assert.Equal("CastWindow2", run.Popup);
			run.Do("click CastWindow2 EnterGame");
			for( int i = 0; i < 20 && Application.loadedLevelName != "Game"; i++ ){
				run.Wait(0.25f);
			}
			Assert.Equal("Game", Application.loadedLevelName);
			return run;
		}

		// In the machine with the rule card gone and the smallest bet (30 lines x 1).
		internal static GameRun AtSmallBet(){
			GameRun run = EnterMachine();
			run.Wait(5f);
			Assert.Equal(string.Empty, run.Popup);
			run.Do("click AddBox");
			Assert.Equal("30", Label("GameConsole/TotalBet"));
			return run;
		}

		internal static string Label(string path){
			return Host.Find(path).GetComponent<UILabel>().text;
		}

		internal static T Get<T>(string path) where T : Component {
			return Host.Find(path).GetComponent<T>();
		}

		internal static long Gold(GameRun run){
			return run.DB.m_LvDB.V_GetNowPoint;
		}

		// The icons the reels show, cell by cell (reel*3 + row), from the strips in the window.
		static string ReelIcons(){
			List<string> icons = new List<string>();
			for( int reel = 1; reel <= 5; reel++ ){
				Slots_RowPre strip = Host.Find("Slots/Row_" + reel).GetComponentsInChildren<Slots_RowPre>()
					.First(s => Math.Abs(s.transform.localPosition.y + 184f) < 0.01f);
				icons.AddRange(strip.IconImg.Select(i => i.spriteName));
			}
			return string.Join(",", icons);
		}

		internal static int Spins(GameRun run){
			lock( run.Server.RequestsSoFar() ){
				return run.Server.RequestsSoFar().Count(r => r.StartsWith("getSlotSpin"));
			}
		}

		// Waits until the console takes a spin again (the spin button lit).
		internal static void WaitCanSpin(GameRun run, float most = 8f){
			for( float t = 0; t < most && Get<UISprite>("SpinBox/SpinBG").spriteName != "spin"; t += 0.25f ){
				run.Wait(0.25f);
			}
		}
		#endregion

		#region Jobs
		[Fact]
		public void EnterMachineShowsPackArtMusicAndRuleCard(){
			using( GameRun run = EnterMachine() ){
				run.Wait(0.5f);
				Assert.Equal("SpecRuleShow", run.Popup);
				Assert.Equal("slots", Get<UISprite>("GameView/BackGround").atlas.texture.name);
				Assert.Contains(ControlManager.instance.GetComponentsInChildren<AudioSource>(), s => s.isPlaying && s.loop && s.clip.name == "BGMusic");
				Assert.Equal("50,000", Label("GameConsole/GoldNum"));
				Assert.Equal("3,000", Label("GameConsole/TotalBet"));
				Assert.Equal("1,2,3,4,5,6,7,8,9,10,1,2,3,4,5", ReelIcons());
				// The card goes by itself; then the spin button is lit.
				run.Wait(5f);
				Assert.Equal(string.Empty, run.Popup);
				Assert.Equal("spin", Get<UISprite>("SpinBox/SpinBG").spriteName);
				Assert.True(Get<BoxCollider>("SpinBox").enabled);
			}
		}

		[Fact]
		public void SpinOnceCostsTheBetAndStopsOnTheServersGrid(){
			using( GameRun run = AtSmallBet() ){
				run.Server.QueueSpinResult(NoWin);
				run.Do("click SpinBox");
				Assert.False(Get<BoxCollider>("SpinBox").enabled);
				run.Wait(0.6f);
				Assert.Equal("49,970", Label("GameConsole/GoldNum"));
				WaitCanSpin(run);
				Assert.Equal("1,2,3,4,5,6,7,8,9,10,1,2,3,4,5", ReelIcons());
				Assert.Contains(run.Server.RequestsSoFar(), r => r.StartsWith("getSlotSpin") && r.Contains("bet=1 ") && r.Contains("lines=30") && r.Contains("free=0"));
				Assert.Equal(49970, Gold(run));
				Assert.Equal("49,970", Label("GameConsole/GoldNum"));
				Assert.Equal("0", Label("GameConsole/WinNum"));
				// A random grid next: the reels show what the server drew.
				run.Do("click SpinBox");
				WaitCanSpin(run);
				run.Wait(5f);
				Assert.Equal(string.Join(",", Enumerable.Range(0, 15).Select(c => run.DB.m_slotsDB.F_GetIconByIndex(c))), ReelIcons());
			}
		}

		[Fact]
		public void WinOnLinesShowsEachLineAndRollsTheCounters(){
			using( GameRun run = AtSmallBet() ){
				run.Server.QueueSpinResult(TwoLines);
				run.Do("click SpinBox");
				HashSet<string> shown = new HashSet<string>();
				bool rolling = false;
				for( int i = 0; i < 60; i++ ){
					run.Wait(0.1f);
					GameObject line = Host.Find("WinLine/SlotLine");
					if( line != null ){
						shown.Add(Label("SlotLine/LineId") + ":" + Label("SlotLine/LineBonus"));
					}
					string win = Label("GameConsole/WinNum");
					rolling |= win != "0" && win != "5";
				}
				run.Wait(3f);
				Assert.Equal(new HashSet<string>{ "2:2", "3:3" }, shown);
				Assert.True(rolling);
				Assert.Equal("5", Label("GameConsole/WinNum"));
				Assert.Equal(49975, Gold(run));
				Assert.Equal("49,975", Label("GameConsole/GoldNum"));
				Assert.Equal(EM_RewardStyle.goldReward, run.DB.m_slotsDB.V_RewardStyle);
			}
		}

		[Fact]
		public void TooFewCoinsRefusesTheSpinAndOpensTheShop(){
			using( GameRun run = AtSmallBet() ){
				run.Server.SetAllGold(20);
				run.Do("click SpinBox");
				run.Wait(3f);
				Assert.Equal("Shop", run.Popup);
				Assert.True(run.DB.m_slotsDB.V_NotEnoughMoney);
				Assert.Equal(20, Gold(run));
				Assert.Equal("20", Label("GameConsole/GoldNum"));
				// Closing the shop drops to a bet the balance pays for, here none: the smallest.
				Assert.Equal(1, Spins(run));
				Assert.Equal("spin", Get<UISprite>("SpinBox/SpinBG").spriteName);
			}
		}

		[Fact]
		public void AutoSpinRunsItsCountAndStopsOnTap(){
			using( GameRun run = AtSmallBet() ){
				for( int i = 0; i < 12; i++ ){
					run.Server.QueueSpinResult(NoWin);
				}
				// A long press opens the choices.
				run.Do("press SpinBox");
				run.Wait(1.2f);
				run.Do("release SpinBox");
				Assert.NotNull(Host.Find("GameConsole/AutoSpinPlane"));
				run.Do("click Auto5");
				Assert.Null(Host.Find("GameConsole/AutoSpinPlane"));
				Assert.Equal("5", Label("SpinBox/AutoSpinNum"));
				Assert.Equal("AutoStop", Get<UISprite>("SpinBox/SpinBG").spriteName);
				for( int i = 0; i < 60 && Spins(run) < 5; i++ ){
					run.Wait(0.5f);
				}
				run.Wait(10f);
				Assert.Equal(5, Spins(run));
				Assert.Equal("spin", Get<UISprite>("SpinBox/SpinBG").spriteName);
				Assert.False(Get<UILabel>("SpinBox/AutoSpinNum").enabled);

				// 100 spins, stopped by a tap after the second.
				run.Do("press SpinBox");
				run.Wait(1.2f);
				run.Do("release SpinBox");
				run.Do("click Auto100");
				for( int i = 0; i < 40 && Spins(run) < 7; i++ ){
					run.Wait(0.25f);
				}
				run.Do("click SpinBox");
				Assert.Equal("AutoSpinNot", Get<UISprite>("SpinBox/SpinBG").spriteName);
				run.Wait(12f);
				Assert.InRange(Spins(run), 7, 8);
				Assert.Equal(0, run.DB.m_slotsDB.V_AutoSpinNum);
				Assert.Equal("spin", Get<UISprite>("SpinBox/SpinBG").spriteName);
			}
		}

		[Fact]
		public void BetStepsWrapAndKeepTheMachinesMinimum(){
			using( GameRun run = EnterMachine() ){
				run.Wait(5f);
				Assert.Equal("3,000", Label("GameConsole/TotalBet"));
				run.Do("click AddBox");
				Assert.Equal("30", Label("GameConsole/TotalBet"));
				run.Do("click AddBox");
				Assert.Equal("60", Label("GameConsole/TotalBet"));
				run.Do("click MinBox");
				run.Do("click MinBox");
				Assert.Equal("3,000", Label("GameConsole/TotalBet"));
				run.Do("click MinBox");
				Assert.Equal("1,500", Label("GameConsole/TotalBet"));
				// With a minimum bet of 20 the steps skip 1, 2, 5 and 10.
				run.DB.m_slotsDB.V_NowMission.MinBet = 20f;
				run.Do("click AddBox");
				run.Do("click AddBox");
				Assert.Equal("600", Label("GameConsole/TotalBet"));
				run.Do("click MinBox");
				Assert.Equal("3,000", Label("GameConsole/TotalBet"));
				Assert.Equal(100f, run.DB.m_slotsDB.V_SelMult);
				// A minimum above every multiple: the steps go on as without one.
				run.DB.m_slotsDB.V_NowMission.MinBet = 1000f;
				run.Do("click AddBox");
				Assert.Equal("30", Label("GameConsole/TotalBet"));
				run.Do("click MinBox");
				Assert.Equal("3,000", Label("GameConsole/TotalBet"));
				// The spin is priced at what the console shows.
				run.Do("click SpinBox");
				WaitCanSpin(run);
				Assert.Contains(run.Server.RequestsSoFar(), r => r.StartsWith("getSlotSpin") && r.Contains("bet=100 "));
			}
		}

		[Fact]
		public void PayTableOpensAndGoesBack(){
			using( GameRun run = EnterMachine() ){
				run.Wait(5f);
				run.Do("click PlayTableBox");
				run.Wait(0.5f);
				Assert.Contains("PAYTABLE", run.Screen());
				Assert.False(Get<BoxCollider>("SpinBox").enabled);
				Assert.Equal("PlayTableGray", Get<UISprite>("PlayTableBox/PlayTableBG").spriteName);
				// Two pages, padded to four; the arrow moves on.
				Assert.Equal(4, Host.Find("PlayTable/ChildRoot").transform.childCount);
				run.Do("click MissionGroup_0/RightBtn");
				Assert.Same(Host.Find("ChildRoot/MissionGroup_1"), Get<UICenterOnChild>("PlayTable/ChildRoot").centeredObject);
				run.Do("click MissionGroup_1/BackBtn");
				run.Wait(0.5f);
				Assert.DoesNotContain("PAYTABLE", run.Screen());
				Assert.True(Get<BoxCollider>("SpinBox").enabled);
				Assert.Equal("spin", Get<UISprite>("SpinBox/SpinBG").spriteName);
			}
		}

		[Fact]
		public void BackGoesToTheLobby(){
			using( GameRun run = AtSmallBet() ){
				run.Do("click SpinBox");
				WaitCanSpin(run);
				long gold = Gold(run);
				run.Do("click BackHome");
				run.Wait(1.5f);
				Assert.Equal("Scence", Application.loadedLevelName);
				Assert.Equal(gold.ToString("n0"), Label("GoldGiftsFriendBox/GoldNum"));
				Assert.DoesNotContain(ControlManager.instance.GetComponentsInChildren<AudioSource>(), s => s.isPlaying && s.loop && s.clip.name == "BGMusic");
			}
		}

		[Fact]
		public void MachineTutorialSpinsCollectsAndLetsThePlayerGoBack(){
			using( GameRun run = EnterMachine(tutorialDone: false) ){
				run.Wait(0.5f);
				// No rule card in the tutorial; the pointer shows the spin button.
				Assert.Equal(string.Empty, run.Popup);
				Assert.NotNull(Host.Find("NoviceTips/TipsPanel/Anim1"));
				run.Do("click BackHome");
				Assert.Equal("Game", Application.loadedLevelName);
				run.Do("click SpinBox");
				Assert.Null(Host.Find("NoviceTips/TipsPanel/Anim1"));
				run.Wait(3f);
				Assert.Equal(0, Spins(run));
				run.Wait(5f);
				Assert.Contains(run.Server.RequestsSoFar(), r => r.StartsWith("getSlotSpin") && r.Contains("novice=1"));
				Assert.NotNull(Host.Find("TipsPanel/CoinPic"));
				run.Do("click CoinPic");
				Assert.NotNull(Host.Find("TipsPanel/Anim2"));
				Assert.Equal(1, run.DB.m_SettingDB.V_NoviceTips);
				run.Do("click BackHome");
				run.Wait(1.5f);
				Assert.Equal("Scence", Application.loadedLevelName);
			}
		}
		#endregion

		#region Rules
		[Fact]
		public void SpinReplyFillsTheMachineAndTriggersAreReadOnce(){
			using( GameRun run = AtSmallBet() ){
				SlotsMachineDB slots = run.DB.m_slotsDB;
				Assert.Equal(30f, slots.V_PlayCost);
				// Five of a kind on a line: the popup's trigger is read once, and the popup closes itself.
				run.Server.QueueSpinResult("grid=\"2,1,3,4,1,5,6,1,7,8,1,9,10,1,2\"");
				run.Do("click SpinBox");
				run.Wait(2f);
				Assert.Equal(1, slots.V_WinRuleNum);
				Assert.Equal(1, slots.F_GetLineIdByIndex(0));
				Assert.Equal(5, slots.F_GetWinIconNumByLine(0));
				Assert.Equal("20", slots.F_GetLineBonusByIndex(0));
				run.Wait(1f);
				Assert.Equal("FiveInARow", run.Popup);
				Assert.False(slots.V_IsMaxIconShow);
				run.Wait(4f);
				Assert.Equal(string.Empty, run.Popup);
				WaitCanSpin(run);
				// A refused spin: the reels stop at once and nothing is shown.
				run.Server.SetNextReply("getSlotSpin", "<root></root>");
				run.Do("click SpinBox");
				run.Wait(2f);
				Assert.True(slots.V_NotEnoughMoney);
				Assert.Equal(0, slots.V_WinRuleNum);
				Assert.Equal(EM_RewardStyle.noReward, slots.V_RewardStyle);
				WaitCanSpin(run);
				Assert.Equal("spin", Get<UISprite>("SpinBox/SpinBG").spriteName);
			}
		}
		#endregion
	}
}
