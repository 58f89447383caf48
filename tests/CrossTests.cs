/*
 * Each test starts a GameRun, either directly, through AtLoginPanel or through LobbyTests.ToLobby,
 * and disposes it in a using block. It drives the game with text commands ("click", "alert",
 * "key") and timed Waits. It then checks the popup name, the screen text, the requests the local
 * server saw, AndroidBridge calls, opened URLs or DB values. The server can be stopped and started
 * again on the same port during a run. The static FB.LikedPages is changed for one test and
 * restored afterwards.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests {
	/// <summary>
	/// Jobs that cross the scenes: network and server errors, push registration, the debug console.
	/// </summary>
	public class CrossTests {

		/// <summary>
		/// Starts the game, opens the login panel and waits one second so the panel is up; the
		/// caller owns the returned run and must dispose it.
		/// </summary>
		static GameRun AtLoginPanel(){
			GameRun run = new GameRun().Start(0.05f);
			run.Do("click UserLoginView ShowLoginPanel");
			run.Wait(1);
			return run;
		}

		[Fact]
		public void NoAnswerShowsNetworkErrorAndTheCallerRetries(){
			using( GameRun run = AtLoginPanel() ){
				// With the server stopped, the guest login gets no answer, so the first alert
				// shows the DB string with id 99999.
				run.Server.Stop();
				run.Do("click LoginPanel OnClickGuestLogin");
				run.Wait(1);
				Assert.Equal("errInfo", run.Popup);
				Assert.Contains(run.DB.F_GetStrById(99999), run.Screen());
				// WebHelper's alert, then the loading panel's own one for the empty reply, whose OK asks again.
				run.Do("click errInfo OnClickOK");
				run.Wait(0.1f);
				Assert.Equal("errInfo", run.Popup);
				// Restarted on run.Port, the port the game already talks to, so the request sent
				// by the second OK reaches it.
				run.Server.Start(run.Port);
				run.Do("click errInfo OnClickOK");
				run.Wait(1);
				// The retry is proven only by the server's request log, which holds a
				// getLoadingInfo call once the server is back.
				Assert.Contains(run.Server.RequestsSoFar(), r => r.StartsWith("getLoadingInfo"));
			}
		}

		[Fact]
		public void ServerErrorsShowTheirText(){
			using( GameRun run = AtLoginPanel() ){
				// Only the next getLoadingInfo reply carries the error element; the screen must
				// then show the DB string with the same id, 20003.
				run.Server.SetNextReply("getLoadingInfo", "<root><error id=\"20003\"/></root>");
				run.Do("click LoginPanel OnClickGuestLogin");
				run.Wait(1);
				Assert.Equal("errInfo", run.Popup);
				Assert.Contains(run.DB.F_GetStrById(20003), run.Screen());
			}
		}

		[Fact]
		public void PushIsRegisteredAfterLoading(){
			using( GameRun run = new GameRun().Start(2) ){
				// Two seconds of start-up are enough to finish loading; the registration call
				// carries 10001 and the slot URL on this run's port.
				Assert.Contains(AndroidBridge.Calls, c => c.Contains("GcmMethod(10001,http://127.0.0.1:" + run.Port + "/slot/"));
			}
		}

		[Fact]
		public void DebugConsoleShowsEachLine(){
			using( GameRun run = new GameRun().Start(0.05f) ){
				// Two lines are written straight after start and given 0.1 seconds to draw; the
				// screen shows each one after a ": " prefix.
				DebugManger.instance.MyDebug("first");
				DebugManger.instance.MyDebug("second");
				run.Wait(0.1f);
				string screen = run.Screen();
				Assert.Contains(": first", screen);
				Assert.Contains(": second", screen);
			}
		}
	
		[Fact]
		public void FacebookLikeRewardIsPaidOnce(){
			// FB.LikedPages is static and shared with other tests, so it is saved here and put
			// back in finally, even when an assert fails.
			string[] pages = FB.LikedPages;
			FB.LikedPages = new[]{ "Slots" };
			try {
				using( GameRun run = LobbyTests.ToLobby() ){
					FB.Login("email", null);
					run.Wait(0.1f);
					// Gold is read after login and before the first check, so the 5000 reward is
					// measured from this value.
					long gold = run.DB.m_LvDB.V_GetNowPoint;
					// Nothing in the game asks yet: the check is called as a caller would.
					ControlManager.instance.m_FbHelper.F_CheckIsLike();
					run.Wait(1);
					Assert.Equal("errInfo", run.Popup);
					Assert.Equal(gold + 5000, run.DB.m_LvDB.V_GetNowPoint);
					run.Do("click errInfo OnClickOK");
					// A second check after the alert is closed must show no popup and leave gold
					// at gold + 5000, so the reward is paid only once.
					ControlManager.instance.m_FbHelper.F_CheckIsLike();
					run.Wait(1);
					Assert.Equal(string.Empty, run.Popup);
					Assert.Equal(gold + 5000, run.DB.m_LvDB.V_GetNowPoint);
				}
			} finally {
				FB.LikedPages = pages;
			}
		}

		[Fact]
		public void RateOpensTheStorePage(){
			using( GameRun run = LobbyTests.ToLobby() ){
				run.Do("click ScenceView OnClickSetting");
				run.Do("click RateBtn");
				Assert.Equal("GoToRate", run.Popup);
				run.Do("click GoToRate OnClickOk");
				// The OK click sets V_IsVistPlay and opens the store page on the local server;
				// OpenedUrls records that page.
				Assert.True(run.DB.m_SettingDB.V_IsVistPlay);
				Assert.Contains("http://127.0.0.1:" + run.Port + "/store", EngineHost.OpenedUrls);
			}
		}

		[Fact]
		public void AboutUsShowsTheVersionAndGooglePlayAnswersFalse(){
			using( GameRun run = LobbyTests.ToLobby() ){
				run.Do("click ScenceView OnClickSetting");
				run.Do("click AboutBtn");
				Assert.Equal("AboutUs", run.Popup);
				run.Wait(0.1f);
				Assert.Contains("Version 1.1", run.Screen());
				// Never authenticated: the boards are asked for and nothing more happens.
				run.Do("click AboutUs OnClickLead");
				run.Do("click AboutUs OnClickAche");
				Assert.Equal("AboutUs", run.Popup);
				run.Do("click AboutUs OnClickClose");
				Assert.Equal(string.Empty, run.Popup);
			}
		}

		[Fact]
		public void MessageBoxShowsTitleAndText(){
			using( GameRun run = new GameRun().Start(0.05f) ){
				// The test expects "Hello" and "World", the two sides of the ^, each on screen
				// after ": ". Escape then makes the last alert result Cancel.
				run.Do("alert MessageBox Hello^World");
				run.Wait(0.1f);
				string screen = run.Screen();
				Assert.Contains(": Hello", screen);
				Assert.Contains(": World", screen);
				run.Do("key Escape");
				Assert.Equal(EM_AlertRetVal.Cancel, ControlManager.instance.m_AlertMgr.V_getLastAlertRetVal);
			}
		}

		[Fact]
		public void SpinnerTurnsAndStaysOpen(){
			using( GameRun run = new GameRun().Start(0.05f) ){
				run.Do("alert LoadingAnim");
				run.Wait(1);
				Assert.Equal("LoadingAnim", run.Popup);
				// After one second the spinner's z angle is no longer 0, which shows it turned,
				// and the popup is still open.
				Assert.NotEqual(0f, Example.Host.Find("LoadingAnim").transform.localEulerAngles.z);
			}
		}

		[Fact]
		public void VideoCoinsShowTheNoOfferPanel(){
			using( GameRun run = new GameRun().Start(0.05f) ){
				run.Do("alert NotEnoughCoinsAd");
				run.Wait(0.1f);
				MoneyNotEnoughAd_pre ad = Example.Host.Find("NotEnoughCoinsAd").GetComponent<MoneyNotEnoughAd_pre>();
				// The no-offer panel must be active while the wait panel stays inactive.
				Assert.True(ad.MoneyNotEnoughNoOffer.activeSelf);
				Assert.False(ad.WaitAdmin.activeSelf);
			}
		}
	}
}
