/*
 * Drives the login scene through a GameRun that starts the game, advances time in seconds, and
 * records every request made to its test server. Each test starts a run, sometimes after setting
 * server fields or saved data, and then checks three things: which requests were posted, the flags
 * on the ControlManager helpers, and the popup that is open. The two helpers read the login view's
 * loading panel and the request log. Every run is disposed by its using block.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests {
	/// <summary>
	/// Scene UserLogin: the start-up checks, the logins and the popups of the login screen.
	/// </summary>
	public class LoginTests {

		/// <summary>
		/// Returns false when the panel is missing, so an unbuilt view counts as not loading.
		/// </summary>
		static bool LoadingShown(){
			GameObject loading = Example.Host.Find("UserLoginView/LoadingPanel");
			return loading != null && loading.activeSelf;
		}

		static bool LoadingInfoPosted(GameRun run){
			// Requests begin with the call's name, so a prefix match finds getLoadingInfo whatever
			// parameters follow.
			return run.Server.RequestsSoFar().Any(r => r.StartsWith("getLoadingInfo"));
		}

		[Fact]
		public void StartUpChecksLeadToTheLoadingPanel(){
			// Start returns the run itself; here it plays three seconds before the checks.
			using( GameRun run = new GameRun().Start(3) ){
				Assert.Contains(run.Server.RequestsSoFar(), r => r.StartsWith("checkGameVersion"));
				Assert.True(ControlManager.instance.m_PhoneHelper.V_CheckNewVer);
				Assert.True(ControlManager.instance.m_FbHelper.V_IsInitSuccess);
				// A first start has no saved login: it goes on as a guest.
				Assert.True(LoadingShown());
				Assert.True(LoadingInfoPosted(run));
			}
		}

		[Fact]
		public void MaintenanceShowsTheServersTextAndOkRetries(){
			using( GameRun run = new GameRun() ){
				// Set before Start so that the very first version check already meets the
				// maintenance answer.
				run.Server.Maintenance = "Back at noon";
				run.Start(2);
				Assert.Equal("errInfo", run.Popup);
				Assert.Contains("Back at noon", run.Screen());
				Assert.False(LoadingShown());

				// Clearing the text lets the retry started by OK pass the check.
				run.Server.Maintenance = string.Empty;
				run.Do("click errInfo OnClickOK");
				run.Wait(2);
				Assert.True(ControlManager.instance.m_PhoneHelper.V_CheckNewVer);
				Assert.True(LoadingShown());
			}
		}

		[Fact]
		public void NewerVersionShowsTheUpdatePopup(){
			// Kept so the finally block can restore it even if Start throws, leaving no fr-FR
			// culture behind for other tests.
			System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CurrentCulture;
			using( GameRun run = new GameRun() ){
				// A phone whose locale writes decimals with a comma reads the versions the same.
				System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("fr-FR");
				run.Server.Version = "1.2";
				try {
					run.Start(2);
				} finally {
					System.Globalization.CultureInfo.CurrentCulture = culture;
				}
				// Under fr-FR the client still sends the version with a dot, and no exception is
				// logged.
				Assert.Contains(run.Server.RequestsSoFar(), r => r.StartsWith("checkGameVersion") && r.Contains("version=1.1"));
				Assert.DoesNotContain(EngineHost.LogLines, l => l.StartsWith("[Exception]"));
				Assert.Equal("NewVersionUpdate", run.Popup);
				// Left open past FBHelper's 8 s timeout, the start waits for the answer.
				run.Wait(9);
				Assert.Equal("NewVersionUpdate", run.Popup);
				// No getLoadingInfo request yet shows the start is still held by the open popup.
				Assert.False(LoadingInfoPosted(run));
				run.Do("click NewVersionUpdate OnClickYes");
				Assert.Contains(EngineHost.OpenedUrls, u => u.EndsWith("/update"));
				// Closing it lets the start go on.
				run.Do("click NewVersionUpdate OnClickNo");
				run.Wait(2);
				Assert.True(LoadingShown());
			}
		}

		[Fact]
		public void ReturningFacebookUserLogsInAsFacebook(){
			// A fresh temp folder that both runs share, so the second run reads what the first one
			// saved.
			string data = Path.Combine(Path.GetTempPath(), "slots-test-" + System.Guid.NewGuid().ToString("N"));
			using( GameRun run = new GameRun(data) ){
				run.Start(1);
				run.DB.m_SettingDB.F_FBUserLogin(true, "4242");
				run.DB.m_SettingDB.V_FBNickName = "Ann";
			}
			// A new run on the same folder, as on a second launch of the game.
			using( GameRun run = new GameRun(data).Start(3) ){
				Assert.Equal(EM_AccoutStyle.FaceBook, run.DB.m_SettingDB.V_FBState);
				Assert.Equal("4242", run.DB.m_LvDB.V_FBAccount);
				Assert.True(LoadingShown());
				// accType=1 goes with the Facebook account; the guest test expects accType=0.
				Assert.Contains(run.Server.RequestsSoFar(), r => r.StartsWith("getLoadingInfo") && r.Contains("accType=1"));
			}
		}

		[Fact]
		public void GuestLoginFromTheLoginPanel(){
			// Only 0.05 s is played, so the login screen is checked before the start reaches the
			// loading panel on its own.
			using( GameRun run = new GameRun().Start(0.05f) ){
				run.Do("click UserLoginView ShowLoginPanel");
				// The version check gives the server's address first.
				run.Wait(1);
				run.Do("click LoginPanel OnClickGuestLogin");
				run.Wait(2);
				Assert.Equal(EM_AccoutStyle.Guest, run.DB.m_SettingDB.V_FBState);
				Assert.True(LoadingShown());
				Assert.Contains(run.Server.RequestsSoFar(), r => r.StartsWith("getLoadingInfo") && r.Contains("accType=0"));
			}
		}

		[Fact]
		public void FacebookLoginFromTheLoginPanel(){
			using( GameRun run = new GameRun().Start(0.05f) ){
				run.Do("click UserLoginView ShowLoginPanel");
				// The version check gives the server's address first.
				run.Wait(1);
				run.Do("click LoginPanel OnClickFBLogin");
				run.Wait(3);
				Assert.True(FB.IsLoggedIn);
				Assert.True(run.DB.m_LvDB.V_IsFbLogin);
				Assert.Equal(FB.UserId, run.DB.m_SettingDB.V_UsedFBId);
				Assert.Contains(run.Server.RequestsSoFar(), r => r.StartsWith("getLoadingInfo") && r.Contains("accType=1"));
				// A profile without a first name keeps the saved nickname, and calls back once: a
				// second reply (the SDK's own, after this one) is not handed on again.
				int calls = 0;
				FBHelper fb = ControlManager.instance.m_FbHelper;
				fb.FB_GetUserNickNameAndFriend(s => calls++);
				// A reply with an id but no first name, sent as the SDK's callback would arrive.
				fb.gameObject.SendMessage("JustMe_Callback", new FBResult("{\"id\":\"" + FB.UserId + "\"}", null));
				Assert.Equal(1, calls);
				Assert.Equal(run.DB.m_SettingDB.V_FBNickName, run.DB.m_LvDB.V_UserNickName);
				// Half a second lets any later reply come in; the count must still be one.
				run.Wait(0.5f);
				Assert.Equal(1, calls);
			}
		}

		[Fact]
		public void ContactUsReachesMailAndLike(){
			using( GameRun run = new GameRun().Start(0.05f) ){
				run.Do("click UserLoginView OnClickHelp");
				Assert.Equal("ContactUs", run.Popup);
				run.Do("click ContactUs OnClickEmail");
				// The email request goes out through the Android bridge, which records each call.
				Assert.Contains(AndroidBridge.Calls, c => c.Contains("SendEmail"));
				run.Do("click ContactUs OnClickFB");
				Assert.Contains(EngineHost.OpenedUrls, u => u == ControlManager.instance.m_PhoneHelper.m_FBLikeAdd);
			}
		}

		[Fact]
		public void BackKeyClosesThePopupThenAsksToQuit(){
			using( GameRun run = new GameRun().Start(0.05f) ){
				run.Do("click UserLoginView OnClickHelp");
				run.Do("key Escape");
				// The first Escape only closes the open popup; the next one opens Quit.
				Assert.Equal(string.Empty, run.Popup);
				run.Wait(0.1f);
				run.Do("key Escape");
				Assert.Equal("Quit", run.Popup);
				run.Do("click Quit OnClickYes");
				Assert.True(EngineHost.QuitRequested);
			}
		}
	}
}
