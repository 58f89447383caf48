using System;
using System.Collections.Generic;
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

namespace Tests {
	/// <summary>
	/// The bonus mini-game (scene MiniGame of the machine Pharaoh): each job from the start with a
	/// queued spin result, and the server's rules for the game it owns.
	/// </summary>
	public class MiniGameTests {

		// Wins the mini-game (three bonus icons, special style); the boxes open 150, then an empty
		// one (the game's win: 150, a big win at the bet of 30), then 80 and 40 left unpicked.
		const string WinMiniGame = "grid=\"12,2,3,4,12,6,7,8,12,10,1,2,3,4,5\" style=\"3\" minigame=\"1\" minigamebox=\"150,0,80,40\"";

		#region Helpers
		// In the machine at the bet of 30, the spin that wins the mini-game played: in its scene.
		static GameRun SpinToMiniGame(){
			GameRun run = GameTests.EnterMachine();
			run.Wait(5f);
			run.Do("click AddBox");
			run.Server.QueueSpinResult(WinMiniGame);
			run.Do("click SpinBox");
			WaitScene(run, "MiniGame", 15f);
			return run;
		}

		static void WaitScene(GameRun run, string scene, float most){
			for( float t = 0; t < most && Application.loadedLevelName != scene; t += 0.25f ){
				run.Wait(0.25f);
			}
			run.Wait(0.5f);
			Assert.Equal(scene, Application.loadedLevelName);
		}

		static string Label(string path){
			GameObject obj = Host.Find(path);
			return obj != null ? obj.GetComponent<UILabel>().text : null;
		}

		// Start, a box with 150, a failing box: the rest open dimmed, then back to the machine.
		static void PlayBoxes(GameRun run){
			// The boxes show when the server's game is in.
			for( float t = 0; t < 2f && Label("GameInfo/Scorelab") != "0"; t += 0.1f ){
				run.Wait(0.1f);
			}
			Assert.Equal("0", Label("GameInfo/Scorelab"));
			Assert.Equal("PICK A BOX", Label("StartWin/ImgStartWin/Info"));
			// Boxes open only after the start, one at a time.
			run.Do("click Box_3");
			run.Do("click StartBtn");
			Assert.Null(Host.Find("StartWin"));
			run.Do("click Box_5");
			run.Do("click Box_7");
			run.Wait(0.7f);
			Assert.Equal("150", Label("Box_5/ScoreNum"));
			Assert.Equal(string.Empty, Label("Box_7/ScoreNum"));
			Assert.Equal("150", Label("GameInfo/Scorelab"));
			run.Do("click Box_2");
			run.Wait(1.5f);
			Assert.Equal("X", Label("Box_2/ScoreNum"));
			Assert.Equal("80", Label("Box_0/ScoreNum"));
			Assert.Equal("40", Label("Box_1/ScoreNum"));
			Assert.Equal("X", Label("Box_11/ScoreNum"));
			Assert.Equal("150", Label("GameInfo/Scorelab"));
			Assert.Equal(run.DB.m_RedoubleDB.V_GetGamePos.NotSelColor, Host.Find("Box_0/ScoreNum").GetComponent<UILabel>().color);
			WaitScene(run, "Game", 6f);
		}

		// Back in the machine with the win in the balance: the big-win popup (the coins held back)
		// when the win is 4 bets or more, then the coins rolled in.
		static void BackWithWin(GameRun run, long before, bool bigWin){
			Assert.Equal(before + 150, run.DB.m_LvDB.V_GetNowPoint);
			Assert.Equal(bigWin ? "BigWinEff" : string.Empty, run.Popup);
			if( bigWin ){
				Assert.Equal(before.ToString("n0"), Label("GameConsole/GoldNum"));
				run.Wait(2.1f);
				Assert.Equal("150", Label("BigWinEff/WinNum"));
				run.Do("click BigWinEff OnClickClose");
			}
			run.Wait(12f);
			Assert.Equal(string.Empty, run.Popup);
			Assert.Equal((before + 150).ToString("n0"), Label("GameConsole/GoldNum"));
		}
		#endregion

		#region Jobs
		[Fact]
		public void WinTheMiniGamePickBoxesAndComeBackWithTheWin(){
			using( GameRun run = SpinToMiniGame() ){
				Assert.Equal(49970L, run.DB.m_LvDB.V_GetNowPoint);
				PlayBoxes(run);
				BackWithWin(run, 49970L, true);
				lock( run.Server.RequestsSoFar() ){
					Assert.Equal(1, run.Server.RequestsSoFar().Count(r => r.StartsWith("getMiniGameInfo slotId=1")));
					Assert.Equal(1, run.Server.RequestsSoFar().Count(r => r.StartsWith("getMiniGameEnd slotId=1")));
				}
			}
		}

		[Fact]
		public void InterruptedMiniGameIsResumedOnEnteringTheMachine(){
			using( GameRun run = SpinToMiniGame() ){
				// The phone goes off in the mini-game; the game starts again on the same data.
				EngineHost.Reset();
				EngineHost.DataPath = run.DataPath;
				Scenes.StartGame();
				WaitScene(run, "Scence", 10f);
				run.Wait(1.5f);
				for( int i = 0; i < 4 && run.Popup != string.Empty; i++ ){
					run.Do("key Escape");
					run.Wait(2.5f);
				}
				run.Do("click Mission_0");
				run.Do("click CastWindow2 EnterGame");
				WaitScene(run, "Game", 5f);
				run.Wait(5f);
				Assert.Equal("errInfo", run.Popup);
				Assert.Equal("Your last bonus game is not finished. Let us go back to it.", Label("errInfo/InfoLab"));
				run.Do("click errInfo OnClickOK");
				WaitScene(run, "MiniGame", 3f);
				PlayBoxes(run);
				// The machine's bet kept on the phone comes back (30): 150 is a big win again.
				Assert.Equal("30", Label("GameConsole/TotalBet"));
				BackWithWin(run, 49970L, true);
			}
		}
		#endregion

		#region Rules
		[Fact]
		public void RefusedGameGoesBackToTheMachine(){
			using( GameRun run = GameTests.EnterMachine() ){
				run.Wait(5f);
				// A mini-game scene (any of the five) opened with no game on the server: its error,
				// then the machine.
				run.DB.m_RedoubleDB.F_InitMiniGame();
				run.DB.F_ChangeScence("PicksMutli");
				run.Wait(1f);
				Assert.Equal("PicksMutli", Application.loadedLevelName);
				Assert.NotNull(Host.Find("MiniGameView/SelBoxs"));
				Assert.Equal("This game has already been played.", Label("errInfo/InfoLab"));
				Assert.Null(Host.Find("Box_0"));
				run.Do("click errInfo OnClickOK");
				WaitScene(run, "Game", 2f);
				Assert.Equal(string.Empty, run.Popup);
			}
		}
		#endregion
	}
}
