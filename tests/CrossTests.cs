using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests {
	/// <summary>
	/// Jobs that cross the scenes: network and server errors, push registration, the debug console.
	/// </summary>
	public class CrossTests {

		static GameRun AtLoginPanel(){
			GameRun run = new GameRun().Start(0.05f);
			run.Do("click UserLoginView ShowLoginPanel");
			run.Wait(1);
			return run;
		}

		[Fact]
		public void NoAnswerShowsNetworkErrorAndTheCallerRetries(){
			using( GameRun run = AtLoginPanel() ){
				run.Server.Stop();
				run.Do("click LoginPanel OnClickGuestLogin");
				run.Wait(1);
				Assert.Equal("errInfo", run.Popup);
				Assert.Contains(run.DB.F_GetStrById(99999), run.Screen());
				// WebHelper's alert, then the loading panel's own one for the empty reply, whose OK asks again.
				run.Do("click errInfo OnClickOK");
				run.Wait(0.1f);
				Assert.Equal("errInfo", run.Popup);
				run.Server.Start(run.Port);
				run.Do("click errInfo OnClickOK");
				run.Wait(1);
				Assert.Contains(run.Server.Requests, r => r.StartsWith("getLoadingInfo"));
			}
		}

		[Fact]
		public void ServerErrorsShowTheirText(){
			using( GameRun run = AtLoginPanel() ){
				run.Server.NextReply["getLoadingInfo"] = "<root><error id=\"20003\"/></root>";
				run.Do("click LoginPanel OnClickGuestLogin");
				run.Wait(1);
				Assert.Equal("errInfo", run.Popup);
				Assert.Contains(run.DB.F_GetStrById(20003), run.Screen());
			}
		}

		[Fact]
		public void PushIsRegisteredAfterLoading(){
			using( GameRun run = new GameRun().Start(2) ){
				Assert.Contains(AndroidBridge.Calls, c => c.Contains("GcmMethod(10001,http://127.0.0.1:" + run.Port + "/slot/"));
			}
		}

		[Fact]
		public void DebugConsoleShowsEachLine(){
			using( GameRun run = new GameRun().Start(0.05f) ){
				DebugManger.instance.MyDebug("first");
				DebugManger.instance.MyDebug("second");
				run.Wait(0.1f);
				string screen = run.Screen();
				Assert.Contains(": first", screen);
				Assert.Contains(": second", screen);
			}
		}
	}
}
