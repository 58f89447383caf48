/*
 * Each test starts a GameRun and checks what the loading step leaves behind: the data classes
 * filled from the getLoadingInfo reply and the lobby scene "Scence". Every run sits in a using
 * block so it is disposed before the next test. The Facebook test changes the static
 * FB.LocalUserName and sets it back after its run. The last test gives two runs in a row the same
 * temporary data directory, so the second run finds the guest id that the first one saved.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests {
	/// <summary>
	/// The loading panel after login: the getLoadingInfo reply fills the data classes, then the
	/// lobby is loaded.
	/// </summary>
	public class LoadingTests {

		[Fact]
		public void GuestLoadingFillsTheDataAndLoadsTheLobby(){
			// Start returns the run itself, so it can be created inside the using. The
			// "LoadingNum:" check comes 2.5 s in, while the loading panel is still up; the wait of
			// 3 s then lets the lobby load.
			using( GameRun run = new GameRun().Start(2.5f) ){
				Assert.Contains("LoadingNum:", run.Screen());
				run.Wait(3);
				Assert.Equal("Scence", Application.loadedLevelName);
				Assert.Equal("10001", run.DB.m_LvDB.V_UserId);
				Assert.Equal("10001", run.DB.m_SettingDB.V_UsedUserId);
				Assert.Equal("Pharaoh", run.DB.m_MissionDB.F_GetChapterInfoByIndex(0).name);
				Assert.Equal("coins_1", run.DB.m_ShopDB.F_GetItemByIndex(1).Pid);
				Assert.True(run.DB.m_SettingDB.V_ActivityInfoNum > 0);
				Assert.True(run.DB.m_SettingDB.V_NewInfoNum > 0);
				Assert.Equal(50000, run.DB.m_LvDB.V_GetNowPoint);
			}
		}

		[Fact]
		public void FacebookLoadingWaitsForTheNicknameFirst(){
			// FB.LocalUserName is static and shared by every test, so its value is kept here and
			// put back after the run.
			string name = FB.LocalUserName;
			FB.LocalUserName = "Ann Smith";
			using( GameRun run = new GameRun() ){
				run.Start(0.05f);
				run.Do("click UserLoginView ShowLoginPanel");
				run.Wait(1);
				run.Do("click LoginPanel OnClickFBLogin");
				run.Wait(6);
				// From "Ann Smith" only "Ann" is kept as the nickname, and that same value goes
				// out as acc= in the getLoadingInfo request.
				Assert.Equal("Ann", run.DB.m_SettingDB.V_FBNickName);
				Assert.Contains(run.Server.RequestsSoFar(), r => r.StartsWith("getLoadingInfo") && r.Contains("acc=Ann"));
				Assert.Equal("Scence", Application.loadedLevelName);
			}
			FB.LocalUserName = name;
		}

		[Fact]
		public void EmptyReplyShowsErrorAndOkAsksAgain(){
			using( GameRun run = new GameRun() ){
				// Only the next getLoadingInfo gets the empty root. The retry after OK gets the
				// normal reply, which is why two requests are counted and the lobby still loads.
				run.Server.SetNextReply("getLoadingInfo", "<root></root>");
				run.Start(2);
				Assert.Equal("errInfo", run.Popup);
				Assert.Contains(run.DB.F_GetStrById(99999), run.Screen());
				run.Do("click errInfo OnClickOK");
				run.Wait(5);
				Assert.Equal(2, run.Server.RequestsSoFar().Count(r => r.StartsWith("getLoadingInfo")));
				Assert.Equal("Scence", Application.loadedLevelName);
			}
		}

		[Fact]
		public void SecondStartLogsTheSameGuestIn(){
			// The new directory keeps saved state from other tests out. Both runs below are given
			// the same path on purpose.
			string data = Path.Combine(Path.GetTempPath(), "slots-test-" + System.Guid.NewGuid().ToString("N"));
			using( GameRun run = new GameRun(data).Start(3) ){
				Assert.Equal("10001", run.DB.m_SettingDB.V_UsedUserId);
			}
			using( GameRun run = new GameRun(data).Start(3) ){
				// The second start sends the saved guest id as id=10001 instead of creating a new
				// guest.
				Assert.Contains(run.Server.RequestsSoFar(), r => r.StartsWith("getLoadingInfo") && r.Contains("id=10001"));
				Assert.Equal("10001", run.DB.m_LvDB.V_UserId);
			}
		}
	}
}
