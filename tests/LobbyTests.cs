/*
 * Lobby tests reach the lobby through ToLobby and then drive the UI with run.Do commands ("click
 * <object> <method>", "key Escape") and run.Wait. They read the scene through Example.Host.Find
 * and the state through run.DB and the server's request log. The small helpers Get, Text, Gold and
 * Count wrap those lookups. Many tests first change server data, queue replies or edit MissionInfo
 * fields in memory, so that one particular rule is hit. The news test runs twice on one data path
 * to check what is kept between starts.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests {
	/// <summary>
	/// Scene Scence, the lobby: each job from the start (login, loading, lobby), and the server's
	/// rules the jobs rest on.
	/// </summary>
	public class LobbyTests {

		/// <summary>
		/// Login as a guest, loading, then the lobby. With tutorialDone the tutorial is marked done
		/// first; with closePopups the opening popups (daily wheel, promotion) are closed.
		/// </summary>
		internal static GameRun ToLobby(bool tutorialDone = true, bool closePopups = true, Action<GameRun> before = null){
			// The before callback runs on the run before Start, so the files and server settings
			// it adds are already in place when loading reads them.
			GameRun run = new GameRun();
			if( before != null ){
				before(run);
			}
			run.Start(0.05f);
			if( tutorialDone ){
				// The flag is set right after Start, before the lobby opens, so the lobby skips
				// its tutorial. The tutorial test passes false and expects NoviceTips to be shown.
				run.DB.m_SettingDB.V_NoviceTips = 1;
			}
			// Polls at most 40 × 0.25 s = 10 s of game time and stops as soon as the lobby scene
			// is loaded. The assert after the loop fails the test if it never loads.
			for( int i = 0; i < 40 && Application.loadedLevelName != "Scence"; i++ ){
				run.Wait(0.25f);
			}
			Assert.Equal("Scence", Application.loadedLevelName);
			// The lobby's first replies (collect state, promotions).
			run.Wait(1.5f);
			// Closes at most four popups with the back key. The 2.5 s wait gives each popup time
			// to close and the next one time to open. The loop stops early once Popup is empty.
			for( int i = 0; closePopups && i < 4 && run.Popup != string.Empty; i++ ){
				run.Do("key Escape");
				run.Wait(2.5f);
			}
			return run;
		}

		static T Get<T>(string path) where T : Component {
			return Example.Host.Find(path).GetComponent<T>();
		}

		static string Text(string path){
			return Get<UILabel>(path).text;
		}

		static long Gold(GameRun run){
			return run.DB.m_LvDB.V_GetNowPoint;
		}

		/// <summary>
		/// The request log holds lines of the form "action arguments". Adding the space keeps one
		/// action name from matching a longer name that begins with it.
		/// </summary>
		static int Count(GameRun run, string action){
			return run.Server.RequestsSoFar().Count(r => r.StartsWith(action + " "));
		}

		[Fact]
		public void BrowseMachinePagesWrapsAround(){
			using( GameRun run = ToLobby() ){
				GroupCenterOnChild pages = Get<GroupCenterOnChild>("SelScence/ChildRoot");
				ScenceSelectBGMgr dots = Get<ScenceSelectBGMgr>("SelScence/ScenceSelect");
				// The machine tiles sit in three pages. The dots widget has to follow the same
				// page index.
				Assert.Equal(3, pages.transform.childCount);
				Assert.Contains("Unlocks at level 2", run.Screen());
				// Down goes from page 0 to page 1. The two Up clicks go back to 0 and then wrap to
				// 2, and both indexes must follow each step.
				run.Do("click MissionGroup_0 OnClickDown");
				Assert.Equal(1, pages.V_NowIndex);
				Assert.Equal(1, dots.V_NowIndex);
				run.Do("click MissionGroup_1 OnClickUp");
				run.Do("click MissionGroup_0 OnClickUp");
				Assert.Equal(2, pages.V_NowIndex);
				Assert.Equal(2, dots.V_NowIndex);
				// The page left of page 2 is page 1, the right one wrapped round to page 0.
				Assert.True(Example.Host.Find("MissionGroup_1").activeSelf);
				Assert.True(Example.Host.Find("MissionGroup_0").activeSelf);
			}
		}

		[Fact]
		public void LockedMachineShowsWhyForTwoSeconds(){
			using( GameRun run = ToLobby() ){
				// Tapping a locked tile plays ShowLockAnim. It is fully out after 1.2 s and back
				// under 0.01 by 3.7 s, so the note holds for about two seconds. No popup opens.
				run.Do("click Mission_2");
				TweenPosition note = Get<TweenPosition>("Mission_2/LockObj/ShowLockAnim");
				Assert.Equal("Unlocks at level 2", Text("Mission_2/LockObj/UnLockInfo"));
				// Each lock rule has its own text: a level for Mission_2, a Facebook login for
				// Mission_7.
				Assert.Equal("Log in with Facebook to unlock", Text("Mission_7/LockObj/UnLockInfo"));
				run.Wait(1.2f);
				Assert.True(note.tweenFactor > 0.99f);
				run.Wait(2.5f);
				Assert.True(note.tweenFactor < 0.01f);
				Assert.Equal(string.Empty, run.Popup);
			}
		}

		[Fact]
		public void EnterMachineChecksVersionAndBetThenAsksForGame(){
			using( GameRun run = ToLobby(before: r => {
				// Writing the Pharaoh pack into DataPath/ms ahead of time lets the click reach the
				// version and bet checks instead of offering a download.
				Directory.CreateDirectory(Path.Combine(r.DataPath, "ms"));
				File.WriteAllBytes(Path.Combine(r.DataPath, "ms", "Pharaoh.assetbundle"), GameServer.Packs.Build("Pharaoh"));
			}) ){
				MissionDB.MissionInfo pharaoh = run.DB.m_MissionDB.F_GetChapterInfoByIndex(0);
				// With NeedVer at 9 the click leads to NewVersionUpdate. Dropping it to 1 lets the
				// next check run.
				pharaoh.NeedVer = 9f;
				run.Do("click Mission_0");
				Assert.Equal("NewVersionUpdate", run.Popup);
				run.Do("click NewVersionUpdate OnClickNo");
				pharaoh.NeedVer = 1f;
				// The expected 5,000 is MinBet 500 × OpenRule 10. The same 5,000 is stored as
				// V_HighRoller.
				pharaoh.MinBet = 500f;
				pharaoh.OpenRule = 10f;
				// The short waits let each closed popup finish closing before the tile is tapped
				// again.
				run.Wait(0.1f);
				run.Do("click Mission_0");
				Assert.Equal("errInfo", run.Popup);
				Assert.Contains("Reach a bet of 5,000 to play it.", run.Screen());
				Assert.Equal(5000, run.DB.m_LvDB.V_HighRoller);
				run.Do("click errInfo OnClickOK");
				pharaoh.MinBet = 0f;
				run.Wait(0.1f);
				run.Do("click Mission_0");
				Assert.Equal("CastWindow2", run.Popup);
				run.Do("click CastWindow2 EnterGame");
				run.Wait(1);
				// The machine is entered: its scene clears the pending choice (GameView.Awake).
				Assert.Equal("Game", Application.loadedLevelName);
				Assert.Equal(-1, run.DB.m_MissionDB.V_WantEnterMission);
			}
		}

		[Fact]
		public void DownloadPackByFtpWithProgressAndRefusals(){
			using( GameServer.FtpHost ftp = new GameServer.FtpHost() )
			using( GameRun run = ToLobby(before: r => r.Server.Ftp = ftp.Start(Path.Combine(r.DataPath, "..", Path.GetFileName(r.DataPath) + "-ftp"), new[]{ "Ocean" })) ){
				MissionDB.MissionInfo ocean = run.DB.m_MissionDB.F_GetChapterInfoByIndex(1);
				// 40L << 20 is 40 MiB, which is refused for free space. 1 << 20 is 1 MiB, which
				// passes and leads to the download confirm.
				ocean.FileSize = 40L << 20;
				run.Do("click Mission_1");
				Assert.Equal("errInfo", run.Popup);
				Assert.Contains("Not enough free space", run.Screen());
				run.Do("click errInfo OnClickOK");
				ocean.FileSize = 1 << 20;
				run.Wait(0.1f);
				run.Do("click Mission_1");
				Assert.Equal("DownLoadConfirm", run.Popup);
				Assert.Contains("Download Ocean?", run.Screen());
				run.Do("click DownLoadConfirm OnClickOK");
				ResHelper res = ControlManager.instance.m_ResHelper;
				string pack = Path.Combine(run.DataPath, "ms", "Ocean.assetbundle");
				// The pack file shows up while the test thread sleeps, without run.Wait. The loop
				// polls in real time for up to 100 × 50 ms = 5 s, then waits 1 s of game time so
				// the lobby can react.
				for( int i = 0; i < 100 && !File.Exists(pack); i++ ){
					System.Threading.Thread.Sleep(50);
				}
				run.Wait(1);
				Assert.True(File.Exists(pack));
				Assert.False(res.V_IsDownFile);
				// After the download the tile's DownObj overlay is removed and ResHelper is no
				// longer busy.
				Assert.False(Example.Host.Find("Mission_1/DownObj") != null);
				// A coming-soon tile (Volcano) shows no download after one, and a tap offers none.
				run.Do("click MissionGroup_0 OnClickUp");
				Assert.Null(Example.Host.Find("Mission_13/DownObj"));
				run.Do("click Mission_13");
				Assert.Equal(string.Empty, run.Popup);
				run.Do("click MissionGroup_2 OnClickDown");
				// While a pack downloads no other starts.
				res.V_IsDownFile = true;
				res.V_DownLoadName = "Ocean";
				run.Do("click Mission_2");
				run.Do("click Mission_8");
				Assert.Equal(string.Empty, run.Popup);
				// Mission_2 is locked, so the earlier tap stopped at the lock. Unlocking it in
				// memory gets the tap past the lock, where the busy download refuses with
				// DownLoadInfo.
				run.DB.m_MissionDB.F_GetChapterInfoByIndex(2).islcok = false;
				run.Do("click Mission_2");
				Assert.Equal("DownLoadInfo", run.Popup);
				Assert.Contains("Another machine is downloading", run.Screen());
				// ControlManager.instance is shared, so the busy flag is cleared here.
				res.V_IsDownFile = false;
			}
		}

		[Fact]
		public void CollectHourlyBonusOnceThenTooEarly(){
			using( GameRun run = ToLobby() ){
				// The first collect gives 3,000. After it, the box counts down to the next 500.
				Assert.Contains("COLLECT 3,000", run.Screen());
				long gold = Gold(run);
				run.Do("click CollectBox");
				run.Wait(1);
				Assert.Equal(gold + 3000, Gold(run));
				Assert.Contains("500 coins ready in", run.Screen());
				// Too early: the server gives nothing and says so.
				run.DB.m_LvDB.F_GetUserCollect(1);
				run.Wait(1);
				Assert.Equal("errInfo", run.Popup);
				Assert.Contains("The bonus is not ready yet.", run.Screen());
				Assert.Equal(gold + 3000, Gold(run));
				// A decimal interval, as in the documented reply, is read in whole seconds.
				run.Do("click errInfo OnClickOK");
				run.Server.SetNextReply("getSlotClaim", "<root><player claimtime=\"1800\" lasttime=\"0\" onetime=\"3.6\" claimgold=\"30\" onegold=\"0.06\" stu=\"0\" bonus=\"0\"/></root>");
				run.DB.m_LvDB.F_GetUserCollect();
				run.Wait(1);
				// The onetime of 3.6 comes out as 4 in m_PayInterval, and claimgold 30 becomes
				// m_PayNum.
				Assert.Equal(4, run.DB.m_LvDB.V_PlayerPay.m_PayInterval);
				Assert.Equal(30, run.DB.m_LvDB.V_PlayerPay.m_PayNum);
			}
		}

		[Fact]
		public void DailyWheelOnceADay(){
			using( GameRun run = ToLobby(closePopups: false) ){
				// closePopups is false, so the daily wheel opened by the lobby is still up.
				Assert.Equal("DayBouns", run.Popup);
				Assert.Contains("25,000", run.Screen());
				long gold = Gold(run);
				run.Do("click DayBouns OnClickSpin");
				run.Wait(1);
				// The prize is read back from the data class, not fixed. Only a floor of 500 is
				// checked, and the label is compared in "n0" format with thousands separators.
				int bonus = run.DB.m_LvDB.V_PlayerDayPayBonus.Bonus;
				Assert.True(bonus >= 500);
				Assert.Equal(bonus.ToString("n0"), Text("DayBouns/BonusText"));
				run.Do("click DayBouns OnClickCollect");
				// Collect credits the prize at once, before any wait.
				Assert.Equal(gold + bonus, Gold(run));
				run.Wait(2.5f);
				run.Do("key Escape");
				// A second spin the same day gives nothing.
				run.DB.m_LvDB.F_GetUserDayBonusNew(true);
				run.Wait(1);
				Assert.Equal(0, run.DB.m_LvDB.V_PlayerDayPayBonus.Bonus);
				Assert.Equal(gold + bonus, Gold(run));
				Assert.Contains("The bonus is not ready yet.", run.Screen());
				// A balance past the 32-bit range is taken whole.
				run.Server.SetNextReply("getPlayerDaily", "<root><player stu=\"1\" days=\"1\" bonus=\"500\" isdaily=\"1\" gold=\"3000000000\"/></root>");
				run.DB.m_LvDB.F_GetUserDayBonusNew(true);
				run.Wait(1);
				// 3,000,000,000 is above int.MaxValue (2,147,483,647), so it only fits whole in a
				// long.
				Assert.Equal(3000000000L, run.DB.m_LvDB.V_PlayerDayPayBonus.gold);
			}
		}

		[Fact]
		public void LobbyTutorialLeadsToCollectAndAMachine(){
			using( GameRun run = ToLobby(tutorialDone: false) ){
				// With tutorialDone false, ToLobby never set V_NoviceTips, so the tips panel is
				// present.
				GameObject tips = Example.Host.Find("NoviceTips");
				Assert.NotNull(tips);
				run.Do("click NoviceTips OnClickStart");
				Assert.True(Example.Host.Find("NoviceTips/Anim1") != null);
				// During the tutorial step CollectBox is pulled forward to z -90. After the
				// collect it goes back to -1 and the second animation shows.
				Assert.Equal(-90f, Example.Host.Find("ScenceView/CollectBox").transform.localPosition.z);
				run.Do("click CollectBox");
				run.Wait(1);
				Assert.True(Example.Host.Find("NoviceTips/Anim2") != null);
				Assert.Equal(-1f, Example.Host.Find("ScenceView/CollectBox").transform.localPosition.z);
				run.Do("click NoviceTips OnClickClosed");
				Assert.False(tips.activeSelf);
				// Closing the tips stores 1, the same value ToLobby sets to skip them.
				Assert.Equal(1, run.DB.m_SettingDB.V_NoviceTips);
			}
		}

		[Fact]
		public void PromotionShowsAndItsOfferGoesToBilling(){
			// A promotion of rate 0 comes first: it is never shown, and the next one is.
			using( GameRun run = ToLobby(closePopups: false, before: r => {
				string data = Path.Combine(r.DataPath, "data.xml");
				// A copy of the server's data file is made in the run's directory, with a rate-0
				// promotion (id 2) put in front of id 1. The server is then pointed at the copy.
				File.WriteAllText(data, File.ReadAllText(r.Server.DataFile).Replace("<active id=\"1\"", "<active id=\"2\" rate=\"0\" back=\"\" goto=\"\" close=\"\" pid=\"coins_2\" gotoinfo=\"0,0,1,1\" closeinfo=\"0,0,1,1\" limit=\"0\" /><active id=\"1\""));
				r.Server.DataFile = data;
			}) ){
				run.Do("click DayBouns OnClickClose");
				run.Wait(2.5f);
				Assert.Equal("ActiveInfo", run.Popup);
				// Index 1 is the id-1 promotion, because the rate-0 entry inserted at index 0 is
				// skipped.
				Assert.Equal(1, run.DB.m_SettingDB.V_ShowActiveIndex);
				Assert.Equal("active/1_back.png", Get<UISprite>("ActiveInfo/ActiveBackImg").spriteName);
				long gold = Gold(run);
				run.Do("click ActiveInfo OnClickGoto");
				run.Wait(1);
				// The offer's goto calls the Android billing bridge with coins_3. Billing does not
				// pay here, so the balance stays the same.
				Assert.Contains(AndroidBridge.Calls, c => c.Contains("purchase(coins_3"));
				Assert.Equal("ShopPayEnd", run.Popup);
				Assert.Equal(gold, Gold(run));
			}
		}

		[Fact]
		public void ShopBuyIsUnpaidUnlessBillingPays(){
			using( GameRun run = ToLobby() ){
				long gold = Gold(run);
				run.Do("click GoldGiftsFriendBox OnClickBuy");
				run.Wait(1);
				Assert.Equal("Shop", run.Popup);
				// The shop opens with Item3 selected. Tapping Item1 moves the single check mark.
				Assert.True(Get<UISprite>("Shop/Item3/CheckImg").enabled);
				Assert.Contains("Shop/Item6/PriceNum: $99.99", run.Screen());
				run.Do("click Shop/Item1");
				Assert.True(Get<UISprite>("Shop/Item1/CheckImg").enabled);
				Assert.False(Get<UISprite>("Shop/Item3/CheckImg").enabled);
				run.Do("click Shop OnClickBuy");
				run.Wait(1);
				Assert.Equal("ShopPayEnd", run.Popup);
				Assert.Contains("The purchase did not go through.", run.Screen());
				Assert.Equal(gold, Gold(run));
				// Billing failed, so the server's purchase check is never asked.
				Assert.Equal(0, Count(run, "checkBuyItem"));
				run.Do("click ShopPayEnd OnClickOK");

				// A purchase the server's check refuses (stu 0) pays nothing.
				run.Do("click DataMgr BuyItemInfo_CallBack {\"ret\":\"true\",\"code\":\"2\",\"desc\":\"coins_6\",\"sign\":\"forged\"}");
				run.Wait(1);
				// The forged callback still goes to checkBuyItem once. The server refuses it, so
				// nothing is paid.
				Assert.Equal(1, Count(run, "checkBuyItem"));
				Assert.Contains("The purchase did not go through.", run.Screen());
				Assert.Equal(gold, Gold(run));
				run.Do("click ShopPayEnd OnClickOK");

				// With both flags on, billing answers paid and the server's check agrees, so the
				// next buy credits 120,000.
				AndroidBridge.PayAnswerForTests = true;
				run.Server.PayCheckForTests = true;
				run.Do("click GoldGiftsFriendBox OnClickBuy");
				run.Wait(1);
				run.Do("click Shop OnClickBuy");
				run.Wait(1);
				Assert.Contains("Your coins are in", run.Screen());
				Assert.Equal(gold + 120000, Gold(run));
			}
		}

		[Fact]
		public void GetMoreGoldAdds2000Locally(){
			using( GameRun run = ToLobby() ){
				long gold = Gold(run);
				run.Do("click ScenceView OnClickGetMoreGold");
				run.Wait(3);
				// The balance label shows the new total with thousands separators.
				Assert.Equal(gold + 2000, Gold(run));
				Assert.Equal((gold + 2000).ToString("n0"), Text("GoldGiftsFriendBox/GoldNum"));
				// A balance past 16,777,216 is shown to the coin.
				run.DB.m_LvDB.F_ChangePlayerPoint(20000001L - Gold(run));
				run.Wait(1);
				run.Do("click ScenceView OnClickGetMoreGold");
				run.Wait(3);
				Assert.Equal("20,002,001", Text("GoldGiftsFriendBox/GoldNum"));
			}
		}

		[Fact]
		public void SettingsSoundNotificationsAndFacebookSwitch(){
			using( GameRun run = ToLobby() ){
				run.Do("click ScenceView OnClickSetting");
				Assert.Equal("ON", Text("SettingPanel/SoundStr"));
				// A guest account is shown as GUEST_ plus the user id 10001.
				Assert.Equal("GUEST_10001", Text("SettingPanel/AccountStr"));
				run.Do("click SettingPanel OnClickSound");
				Assert.Equal("OFF", Text("SettingPanel/SoundStr"));
				Assert.Equal(0, run.DB.m_SettingDB.V_Sound);
				// Sound off updates both the stored setting and the background volume.
				Assert.Equal(0, ControlManager.instance.m_SoundMgr.V_BGSoundVolume);
				run.Do("click SettingPanel OnClickNotif");
				Assert.Equal("OFF", Text("SettingPanel/NotifStr"));
				// Notifications off is passed to the Android bridge as setGcmOpenStatus(0).
				Assert.Contains(AndroidBridge.Calls, c => c.Contains("setGcmOpenStatus(0)"));
				run.Do("click SettingPanel OnClickFB");
				// The switch logs in again: a new getLoadingInfo with accType=1, then back to the
				// lobby.
				run.Wait(8);
				Assert.Equal(EM_AccoutStyle.FaceBook, run.DB.m_SettingDB.V_FBState);
				Assert.Contains(run.Server.RequestsSoFar(), r => r.StartsWith("getLoadingInfo") && r.Contains("accType=1"));
				Assert.Equal("Scence", Application.loadedLevelName);
			}
		}

		[Fact]
		public void RankingAndVipInfo(){
			using( GameRun run = ToLobby() ){
				run.Do("click ScenceView OnClickRank");
				run.Wait(1);
				Assert.Equal("topRankInfo", run.Popup);
				// Carriage returns are removed so the label compares the same whatever the line
				// endings.
				Assert.Equal("1. Anna  Lv 12\n2. Ben  Lv 3\n3. You  Lv 1", Text("topRankInfo/RankLab").Replace("\r", ""));
				run.Do("key Escape");
				run.Wait(0.1f);
				run.Do("click ScenceView OnClickOpenVip");
				run.Wait(1);
				Assert.Equal("VipInfo", run.Popup);
				// Opening VIP sends no further getPlayerRank; the one request came from the
				// ranking panel.
				Assert.Equal(1, Count(run, "getPlayerRank"));
				Assert.Equal("0", Text("VipInfo/VipLvNum"));
				Assert.Equal("5%", Text("VipInfo/NextDiscountNum"));
				Assert.Equal("0 / 1,000", Text("VipInfo/VipExpNum"));
			}
		}

		[Fact]
		public void NewsBadgeGoesOffOnceRead(){
			// The test uses its own data directory so the second run reads the news time the first
			// one saved.
			string data = Path.Combine(Path.GetTempPath(), "slots-test-" + Guid.NewGuid().ToString("N"));
			using( GameRun run = new GameRun(data) ){
				run.Start(0.05f);
				run.DB.m_SettingDB.V_NoviceTips = 1;
				// This run does not use ToLobby, so the tutorial flag is set by hand and the
				// opening popups are closed by the two back presses below.
				run.Wait(5);
				Assert.True(Get<UISprite>("ScenceView/SetNewImg").enabled);
				run.Do("key Escape");
				run.Wait(2.5f);
				run.Do("key Escape");
				run.Wait(0.1f);
				run.Do("click NewsBtn");
				run.Wait(0.1f);
				Assert.Equal("InBox", run.Popup);
				Assert.Contains("InBox/ListRoot/new_0/TitleLab: New machine", run.Screen());
				Assert.Contains("InBox/ListRoot/new_1/InfoLab: Thanks for playing.", run.Screen());
				Assert.False(Get<UISprite>("ScenceView/SetNewImg").enabled);
				// Reading the inbox stores the news time, which turns the badge off.
				Assert.Equal("2015_6_1_10_0_0", run.DB.m_SettingDB.V_NewsTime);
			}
			using( GameRun run = new GameRun(data) ){
				run.Start(6);
				Assert.Equal("Scence", Application.loadedLevelName);
				// On the second start, the saved time keeps the badge off.
				Assert.False(Get<UISprite>("ScenceView/SetNewImg").enabled);
			}
		}

		[Fact]
		public void InviteFriendsAndSendGiftsNeedFacebook(){
			using( GameRun run = ToLobby() ){
				run.Do("click GoldGiftsFriendBox OnClickGift");
				Assert.Equal("NeedFBLogin", run.Popup);
				Assert.Contains("Log in with Facebook to send gifts", run.Screen());
				run.Do("click NeedFBLogin OnClickOK");
				// OK on NeedFBLogin starts the Facebook login. The 8 s wait covers the reload, and
				// the loop after it closes up to three popups that open again.
				run.Wait(8);
				Assert.True(run.DB.m_LvDB.V_IsFbLogin);
				for( int i = 0; i < 3 && run.Popup != string.Empty; i++ ){
					run.Do("key Escape");
					run.Wait(2.5f);
				}
				long gold = Gold(run);
				run.Do("click GoldGiftsFriendBox OnClickFriend");
				Assert.Equal("InviteFriend", run.Popup);
				run.Do("click InviteFriend OnClickOK");
				run.Wait(1);
				// The invited friend ids go out in aids, and the invite pays 2,000 once.
				Assert.Contains(run.Server.RequestsSoFar(), r => r.StartsWith("fbInviteFriend") && r.Contains("aids=100000002,100000003"));
				Assert.Equal(gold + 2000, Gold(run));
				// The same friends again bring nothing more.
				run.Do("click GoldGiftsFriendBox OnClickFriend");
				run.Do("click InviteFriend OnClickOK");
				run.Wait(1);
				Assert.Equal(gold + 2000, Gold(run));
				// Now that Facebook is logged in, Gift opens SendGift instead of NeedFBLogin.
				run.Do("click GoldGiftsFriendBox OnClickGift");
				Assert.Equal("SendGift", run.Popup);
				run.Do("click SendGift OnClickOK");
				run.Wait(1);
				// Choosing gift friends is switched off on Android (PhoneHelper.F_FBSendGift).
				Assert.Equal(string.Empty, run.Popup);
				Assert.DoesNotContain(run.Server.RequestsSoFar(), r => r.StartsWith("sendFriendGift"));
			}
		}

		[Fact]
		public void GiftBagClaimsOneGift(){
			using( GameRun run = ToLobby() ){
				// The bag starts with two gifts: Anna's first, and 2,000 in the second.
				Assert.Equal("2", Text("GoldGiftsFriendBox/BagNumLab"));
				run.Do("click BagBtn");
				run.Wait(1);
				Assert.Equal("CheckBag", run.Popup);
				Assert.Equal("Anna", Text("CheckBag/BagRoot/bag_0/NameLab"));
				Assert.Equal("2,000", Text("CheckBag/BagRoot/bag_1/BonusLab"));
				long gold = Gold(run);
				run.Do("click bag_0 OnClickGet");
				run.Wait(1);
				run.Wait(1);
				// Claiming bag_0 pays 1,000. The list shifts so Ben becomes bag_0, and both counts
				// drop to 1.
				Assert.Equal(gold + 1000, Gold(run));
				Assert.Equal(1, run.DB.m_BagDB.V_BagInfoNum);
				Assert.Equal("Ben", Text("CheckBag/BagRoot/bag_0/NameLab"));
				Assert.Equal(1, run.DB.m_LvDB.V_BagNum);
				// A gift already claimed is refused.
				run.DB.m_BagDB.F_GetGiftById(1, 0);
				run.Wait(1);
				Assert.Equal(gold + 1000, Gold(run));
			}
		}

		[Fact]
		public void LevelPanelShowsStatsAndRaces(){
			using( GameRun run = ToLobby() ){
				Assert.Equal("1", Text("LvExpShow/LvNum"));
				run.Do("click LvExpShow");
				run.Wait(1.2f);
				// Opening the level panel sends getSelfLog once and fills in the exp and bonus
				// labels.
				Assert.Equal(1, Count(run, "getSelfLog"));
				Assert.Equal("1000", Text("LvExpShow/LevelExp"));
				Assert.Equal("2000", Text("LvExpShow/LevelBonus"));
				run.Do("click LvExpShow OnClickHistory");
				run.Wait(1.2f);
				Assert.Contains("HistoryInfo/History_0: Ocean: pool 500000, 12 players", run.Screen());
				// A second tap on History closes the history list.
				run.Do("click LvExpShow OnClickHistory");
				run.Wait(1.2f);
				Assert.Null(Example.Host.Find("LvExpShow/HistoryInfo"));
				// The panel closes by itself.
				run.Wait(3);
				Assert.True(Get<TweenPosition>("LvExpShow/ShowCountAnim").tweenFactor < 0.01f);
			}
		}

		[Fact]
		public void BackKeyAsksToQuitAndQuitButtonQuits(){
			using( GameRun run = ToLobby() ){
				run.Do("key Escape");
				Assert.Equal("Quit", run.Popup);
				// A second back press only closes the Quit popup. The app quits only from
				// OnClickQuit.
				run.Do("key Escape");
				Assert.Equal(string.Empty, run.Popup);
				Assert.False(EngineHost.QuitRequested);
				run.Do("click ScenceView OnClickQuit");
				Assert.True(EngineHost.QuitRequested);
			}
		}
	}
}
