using System.Collections.Generic;
using System.IO;
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

namespace Tests {
	/// <summary>
	/// The TV cast remote, shake to spin and the Facebook share of a level-up: each job from the start.
	/// </summary>
	public class CastTests {

		const string NoWin = "grid=\"1,2,3,4,5,6,7,8,9,10,1,2,3,4,5\"";

		#region Helpers
		static string Label(string path){
			return Host.Find(path).GetComponent<UILabel>().text;
		}

		static int Spins(GameRun run){
			return run.Server.RequestsSoFar().Count(r => r.StartsWith("getSlotSpin"));
		}

		static void WaitCanSpin(GameRun run){
			for( int i = 0; i < 40 && Host.Find("SpinBox/SpinBG").GetComponent<UISprite>().spriteName != "spin"; i++ ){
				run.Wait(0.25f);
			}
		}
		#endregion

		[Fact]
		public void CastRemoteDrivesTheMachine(){
			// Entered through CastWindow2 (the plug-in answers not casting); the TV's messages come by name.
			using( GameRun run = GameTests.EnterMachine() ){
				Assert.False(CastMgr.m_isCast);
				run.Wait(5f);
				run.Do("click CastMgr JavaCallBack casting");
				Assert.True(CastMgr.m_isCast);
				Assert.NotNull(Host.Find("CastMgr/m_touchBox"));
				Assert.NotNull(Host.Find("CastMgr/m_castBg"));
				run.Do("click CastMgr JavaCallBack add");
				Assert.Equal("30", Label("GameConsole/TotalBet"));
				run.Do("click CastMgr JavaCallBack sub");
				Assert.Equal("3,000", Label("GameConsole/TotalBet"));
				run.Do("click CastMgr JavaCallBack add");
				run.Server.QueueSpinResult(NoWin);
				run.Do("click CastMgr JavaCallBack spin");
				WaitCanSpin(run);
				Assert.Equal(1, Spins(run));
				Assert.Equal("49,970", Label("GameConsole/GoldNum"));

				// The pay table: one page a second at most; "close" shows it on the TV again.
				run.Do("click CastMgr JavaCallBack table");
				run.Wait(0.5f);
				Assert.Contains("PAYTABLE", run.Screen());
				run.Do("click CastMgr JavaCallBack right");
				run.Do("click CastMgr JavaCallBack right");
				Assert.Same(Host.Find("ChildRoot/MissionGroup_1"), Host.Find("PlayTable/ChildRoot").GetComponent<UICenterOnChild>().centeredObject);
				run.Do("click CastMgr JavaCallBack close");
				Assert.Equal("ShowPlayTable(True)", AndroidBridge.Calls.Last());
				run.Do("click CastMgr JavaCallBack backgame");
				run.Wait(0.5f);
				Assert.DoesNotContain("PAYTABLE", run.Screen());

				run.Do("click CastMgr JavaCallBack remove");
				Assert.False(CastMgr.m_isCast);
				Assert.Null(Host.Find("CastMgr/m_touchBox"));
				run.Do("click CastMgr JavaCallBack back");
				run.Wait(1.5f);
				Assert.Equal("Scence", Application.loadedLevelName);
				Assert.Contains("RemoveCast()", AndroidBridge.Calls);
			}
		}

		[Fact]
		public void ShakeClosesThePopupThenSpins(){
			// The phone held upright reads gravity before the machine opens: no shake at its start.
			using( GameRun run = GameTests.EnterMachine(before: r => EngineHost.Acceleration = new Vector3(0, -1, 0)) ){
				run.Wait(0.5f);
				Assert.Equal("SpecRuleShow", run.Popup);
				Assert.DoesNotContain("ShowCollectBtn(False,0)", AndroidBridge.Calls);
				// The first jolt closes the rule card (and the TV's collect button); no spin while it shows.
				run.Do("shake 0 0 0");
				Assert.Equal(string.Empty, run.Popup);
				Assert.Contains("ShowCollectBtn(False,0)", AndroidBridge.Calls);
				WaitCanSpin(run);
				Assert.Equal(0, Spins(run));
				// A change of 0.5 is no shake; one of 1.0 is.
				run.Do("shake 0 -0.5 0");
				Assert.Equal("spin", Host.Find("SpinBox/SpinBG").GetComponent<UISprite>().spriteName);
				run.Do("shake 0 0.5 0");
				Assert.Equal("spinNot", Host.Find("SpinBox/SpinBG").GetComponent<UISprite>().spriteName);
				WaitCanSpin(run);
				Assert.Equal(1, Spins(run));
			}
		}

		[Fact]
		public void LevelUpIsSharedOnTheWall(){
			using( GameRun run = GameTests.EnterMachine(facebook: true) ){
				run.Wait(5f);
				// One spin at the start bet (3,000) brings exp 3,000: level 3.
				run.Server.QueueSpinResult(NoWin);
				FB.LastFormData = null;
				run.Do("click SpinBox");
				for( int i = 0; i < 40 && run.Popup != "PlayerLvUp"; i++ ){
					run.Wait(0.25f);
				}
				Assert.Equal("PlayerLvUp", run.Popup);
				Assert.NotNull(Host.Find("PlayerLvUp/FaceBookObj"));
				run.Do("click PlayerLvUp OnClickShowBonus");
				Dictionary<string, string> post = FB.LastFormData;
				Assert.Equal("Level up!", post["name"]);
				Assert.Equal("Local I just reached level 3 in Slots!", post["caption"]);
				Assert.Equal("Local Join me in Slots!", post["description"]);
				Assert.Equal(post["caption"], post["message"]);
				Assert.StartsWith("http://127.0.0.1:" + run.Port + "/store&tc=", post["link"]);
			}
		}
	}
}
