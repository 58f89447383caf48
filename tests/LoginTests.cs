using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests {
	/// <summary>
	/// Scene UserLogin: the start-up checks, the logins and the popups of the login screen.
	/// </summary>
	public class LoginTests {

		static bool LoadingShown(){
			GameObject loading = Example.Host.Find("UserLoginView/LoadingPanel");
			return loading != null && loading.activeSelf;
		}

		static bool LoadingInfoPosted(GameRun run){
			return run.Server.RequestsSoFar().Any(r => r.StartsWith("getLoadingInfo"));
		}

		[Fact]
		public void StartUpChecksLeadToTheLoadingPanel(){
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
				run.Server.Maintenance = "Back at noon";
				run.Start(2);
				Assert.Equal("errInfo", run.Popup);
				Assert.Contains("Back at noon", run.Screen());
				Assert.False(LoadingShown());

				run.Server.Maintenance = string.Empty;
				run.Do("click errInfo OnClickOK");
				run.Wait(2);
				Assert.True(ControlManager.instance.m_PhoneHelper.V_CheckNewVer);
				Assert.True(LoadingShown());
			}
		}

		[Fact]
		public void NewerVersionShowsTheUpdatePopup(){
			using( GameRun run = new GameRun() ){
				run.Server.Version = "9.0";
				run.Start(2);
				Assert.Equal("NewVersionUpdate", run.Popup);
				// Left open past FBHelper's 8 s timeout, the start waits for the answer.
				run.Wait(9);
				Assert.Equal("NewVersionUpdate", run.Popup);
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
			string data = Path.Combine(Path.GetTempPath(), "slots-test-" + System.Guid.NewGuid().ToString("N"));
			using( GameRun run = new GameRun(data) ){
				run.Start(1);
				run.DB.m_SettingDB.F_FBUserLogin(true, "4242");
				run.DB.m_SettingDB.V_FBNickName = "Ann";
			}
			using( GameRun run = new GameRun(data).Start(3) ){
				Assert.Equal(EM_AccoutStyle.FaceBook, run.DB.m_SettingDB.V_FBState);
				Assert.Equal("4242", run.DB.m_LvDB.V_FBAccount);
				Assert.True(LoadingShown());
				Assert.Contains(run.Server.RequestsSoFar(), r => r.StartsWith("getLoadingInfo") && r.Contains("accType=1"));
			}
		}

		[Fact]
		public void GuestLoginFromTheLoginPanel(){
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
			}
		}

		[Fact]
		public void ContactUsReachesMailAndLike(){
			using( GameRun run = new GameRun().Start(0.05f) ){
				run.Do("click UserLoginView OnClickHelp");
				Assert.Equal("ContactUs", run.Popup);
				run.Do("click ContactUs OnClickEmail");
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
