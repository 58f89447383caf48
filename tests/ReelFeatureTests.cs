using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using Example;
using UnityEngine;
using Xunit;

namespace Tests {
	/// <summary>
	/// Scene Game, the features on the reels that a spin result starts: each from the
	/// start with a queued result, on Wonder (tile 12: shooting change wild, standing and multi wilds,
	/// clone, blocks, big icons, the combination movie, reveal, middle big icon, anticipation) or
	/// Ocean (tile 1: lock wilds across free spins).
	/// </summary>
	public class ReelFeatureTests {

		#region Helpers
		/// <summary>
		/// From the start to that machine (GameTests.EnterMachine), at the
		/// smallest bet (30 lines x 1); a key sets that attribute of the machine's config in its pack.
		/// </summary>
		static GameRun EnterMachine(string name, string key = null, string value = null){
			GameRun run = GameTests.EnterMachine(machine: name, before: key == null ? null : (Action<GameRun>)(r => {
				XmlDocument data = new XmlDocument();
				data.Load(GameServer.Packs.DataFile);
				((XmlElement)data.SelectSingleNode("//slot[@name='" + name + "']/config")).SetAttribute(key, value);
				string given = GameServer.Packs.DataFile;
				GameServer.Packs.DataFile = Path.Combine(r.DataPath, "data.xml");
				try {
					data.Save(GameServer.Packs.DataFile);
					File.WriteAllBytes(Path.Combine(r.DataPath, "ms", name + ".assetbundle"), GameServer.Packs.Build(name));
				} finally {
					GameServer.Packs.DataFile = given;
				}
			}));
			Assert.Equal(name, run.DB.m_slotsDB.V_NowMission.name);
			run.Wait(1f);
			run.Do("click AddBox");
			Assert.Equal(30f, run.DB.m_slotsDB.V_PlayCost);
			return run;
		}

		static bool CanSpin(){
			return Host.Find("SpinBox/SpinBG").GetComponent<UISprite>().spriteName == "spin";
		}

		/// <summary>
		/// Taps spin with the result queued, then watches each 0.1 s until the console takes a spin
		/// again (or most seconds); returns the seconds it took.
		/// </summary>
		static float Spin(GameRun run, string result, Action watch = null, float most = 20f){
			run.Server.QueueSpinResult(result);
			run.Do("click SpinBox");
			float t = 0f;
			for( ; t < most && (t < 1f || !CanSpin()); t += 0.1f ){
				run.Wait(0.1f);
				if( watch != null ){
					watch();
				}
			}
			Assert.True(CanSpin(), "the spin never ended");
			return t;
		}

		// The reward effects shown over the reels, by name.
		static T[] Effects<T>(string name) where T : Component {
			GameObject reward = Host.Find("SlotsPanel/SlotsReward");
			return reward.GetComponentsInChildren<T>().Where(c => c.gameObject.name == name).ToArray();
		}

		static string Atlas(UISprite sprite){
			return sprite.atlas != null && sprite.atlas.texture != null ? sprite.atlas.texture.name : string.Empty;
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
		#endregion

		#region Wilds
		[Fact]
		public void ChangeWildShootsWildsOntoTheCells(){
			using( GameRun run = EnterMachine("Wonder") ){
				// Cells 4 and 9 turn wild; line 1 (cells 1,4,7) pays three 5s with the wild.
				HashSet<string> flying = new HashSet<string>(), changing = new HashSet<string>();
				Spin(run, "grid=\"1,5,2,3,11,4,6,5,7,11,2,8,9,10,3\" changewild=\"4,9\"", () => {
					foreach( ShootWild_pre shot in Host.Find("SlotsReward").GetComponentsInChildren<ShootWild_pre>() ){
						flying.Add(shot.name);
					}
					changing.UnionWith(Effects<UISprite>("ChangeIconSpr").Select(s => s.transform.parent.name));
				});
				Assert.Equal(new HashSet<string>{ "wildAnimShoot_4", "wildAnimShoot_9" }, flying);
				// The wild icons (11) on the grid start the change with its sheet.
				Assert.Equal(new HashSet<string>{ "wildAnim_4", "wildAnim_9" }, changing);
				Assert.Empty(Host.Find("SlotsReward").GetComponentsInChildren<ShootWild_pre>());
				// The landed wilds stay with their burst until the next spin.
				foreach( string cell in new[]{ "wildAnim_4", "wildAnim_9" } ){
					RewardAnim_pre wild = Effects<RewardAnim_pre>(cell).Single();
					Assert.True(wild.Boom.activeSelf);
					Assert.Equal("WildAnim", Atlas(wild.WildSpr));
				}
				run.Wait(3f);
				Assert.Equal("4", Host.Find("SlotLine/LineBonus").GetComponent<UILabel>().text);
				Spin(run, "grid=\"1,2,3,4,5,6,7,8,9,10,1,2,3,4,5\"");
				Assert.Empty(Effects<RewardAnim_pre>("wildAnim_4"));
			}
			// A machine that shoots three at a time turns each cell of a listed reel once.
			using( GameRun run = EnterMachine("Wonder", "WildShootThree", "1") ){
				int most = 0;
				Spin(run, "grid=\"1,5,2,3,5,4,6,5,7,8,2,9,10,3,1\" changewildrow=\"1\"", () => {
					most = Math.Max(most, Effects<UISprite>("ChangeIconSpr").Count(s => s.transform.parent.name == "wildAnim_4"));
				});
				Assert.Equal(1, most);
			}
		}

		[Fact]
		public void StandWildStandsOnItsReelAndThenLoops(){
			using( GameRun run = EnterMachine("Wonder") ){
				HashSet<string> sheets = new HashSet<string>();
				float took = Spin(run, "grid=\"1,2,3,11,11,11,1,6,7,8,9,10,2,3,4\" standwild=\"3\"", () => {
					foreach( StandWildAnim_pre stand in Effects<StandWildAnim_pre>("StandWild_3") ){
						sheets.Add(Atlas(stand.AnimSprite));
						sheets.Remove(string.Empty);
					}
				});
				// It stands from the reel's top cell: the start sheet, then the loop; the lines wait for it.
				Assert.Equal(new HashSet<string>{ "StandWild0", "StandWildLoop" }, sheets);
				Assert.InRange(took, 3.5f, 6f);
				Assert.Equal(new List<int>{ 3, 4, 5 }, run.DB.m_slotsDB.V_StandWildIconIndex);
				Assert.Equal(string.Empty, run.DB.m_slotsDB.V_StandWildPos);
				Spin(run, "grid=\"1,2,3,4,5,6,7,8,9,10,1,2,3,4,5\"");
				Assert.Empty(Effects<StandWildAnim_pre>("StandWild_3"));
				Assert.Empty(run.DB.m_slotsDB.V_StandWildIconIndex);
			}
		}

		[Fact]
		public void LockWildsStayAcrossTheFreeSpins(){
			using( GameRun run = EnterMachine("Ocean") ){
				// The spin that wins 2 free spins locks a wild on cell 7; the first free spin keeps it,
				// the last adds cell 4.
				run.Server.QueueSpinResult("grid=\"1,2,3,4,5,6,7,11,9,10,1,2,3,4,5\" newfree=\"2\" lockwild=\"7\"");
				run.Server.QueueSpinResult("grid=\"1,2,3,4,5,6,7,11,9,10,1,2,3,4,5\" lockwild=\"7\"");
				run.Server.QueueSpinResult("grid=\"1,2,3,4,11,6,7,11,9,10,1,2,3,4,5\" lockwild=\"4,7\"");
				run.Do("click SpinBox");
				Dictionary<int, HashSet<string>> seen = new Dictionary<int, HashSet<string>>();
				for( int i = 0; i < 150 && run.Popup != "FreeSpinEnd"; i++ ){
					run.Wait(0.1f);
					int spins = run.Server.RequestsSoFar().Count(r => r.StartsWith("getSlotSpin"));
					if( !seen.ContainsKey(spins) ){
						seen[spins] = new HashSet<string>();
					}
					seen[spins].UnionWith(Host.Find("SlotsReward").GetComponentsInChildren<RewardAnim_pre>().Select(w => w.name));
				}
				Assert.Equal("FreeSpinEnd", run.Popup);
				Assert.Equal(new HashSet<string>{ "wildAnim_7" }, seen[2]);
				Assert.Equal(new HashSet<string>{ "wildAnim_4", "wildAnim_7" }, seen[3]);
				Assert.Single(Effects<RewardAnim_pre>("wildAnim_7"));
				// The round over, a result without locks clears them.
				run.Do("click FreeSpinEnd OnClickClose");
				run.Wait(2f);
				Spin(run, "grid=\"1,2,3,4,5,6,7,8,9,10,1,2,3,4,5\"");
				Assert.Empty(Host.Find("SlotsReward").GetComponentsInChildren<RewardAnim_pre>());
			}
		}

		[Fact]
		public void MultiWildPlaysTheSheetOfItsMultiplier(){
			using( GameRun run = EnterMachine("Wonder") ){
				HashSet<string> sheets = new HashSet<string>();
				// Line 1 (cells 1,4,7): 5, wild x2, 5.
				Spin(run, "grid=\"1,5,2,3,11,4,6,5,7,8,2,9,10,3,1\" multiwild=\"2\"", () => {
					foreach( RewardBoxNew_pre box in Host.Find("WinLine").GetComponentsInChildren<RewardBoxNew_pre>() ){
						sheets.Add(Atlas(box.SpecAnimImg));
					}
				});
				run.Wait(2f);
				foreach( RewardBoxNew_pre box in Host.Find("WinLine").GetComponentsInChildren<RewardBoxNew_pre>() ){
					sheets.Add(Atlas(box.SpecAnimImg));
				}
				Assert.Contains("WildX2", sheets);
				Assert.DoesNotContain("WildX1", sheets);
				Assert.DoesNotContain("WildAnim", sheets);
			}
		}

		[Fact]
		public void CloneCopiesAReelOntoTheNext(){
			using( GameRun run = EnterMachine("Wonder") ){
				HashSet<string> clones = new HashSet<string>();
				// Reel 0's sevens move onto reel 1.
				Spin(run, "grid=\"7,7,7,7,7,7,1,2,3,4,5,6,8,9,10\" clone=\"0:7\"", () => {
					foreach( Slots_Clone clone in Host.Find("Slots").GetComponentsInChildren<Slots_Clone>() ){
						clones.Add(clone.name + ":" + string.Join(",", clone.IconImg.Select(i => i.spriteName)));
					}
				});
				Assert.Equal(new HashSet<string>{ "Clone_0:7,7,7" }, clones);
				run.Wait(1f);
				Assert.Empty(Host.Find("Slots").GetComponentsInChildren<Slots_Clone>());
				Assert.Equal("7,7,7,7,7,7,1,2,3,4,5,6,8,9,10", ReelIcons());
			}
		}
		#endregion

		#region Blocks, big icon, movie
		[Fact]
		public void BlockFramesTwoByTwoAndTheThreeByThreePlaysTheMovie(){
			using( GameRun run = EnterMachine("Wonder") ){
				Spin(run, "grid=\"8,8,3,8,8,6,7,1,9,10,1,2,3,4,5\" block=\"2\" blockcell=\"0\"");
				run.Wait(0.5f);
				CombBlockAnim_pre block = Effects<CombBlockAnim_pre>("block").Single();
				Assert.Equal("Round2x2", Atlas(block.AnimSprite));
				Assert.Equal(368f, block.AnimSprite.transform.localScale.x);

				// A 3x3 block first plays the machine's movie in its popup, which closes when it ends.
				HashSet<string> movies = new HashSet<string>();
				Spin(run, "grid=\"1,2,3,4,5,6,7,8,9,10,1,2,3,4,5\" block=\"3\" blockcell=\"0\" combmovie=\"1\"", () => {
					if( run.Popup == "PlayGameMovie" ){
						movies.UnionWith(ControlManager.instance.GetComponentsInChildren<PlayGameMovie_pre>().Select(m => m.PlayMovie.Path));
					}
				});
				Assert.Contains("Comb3x3.mp4", movies);
				Assert.Equal(string.Empty, run.Popup);
				run.Wait(0.5f);
				block = Effects<CombBlockAnim_pre>("block").Single();
				Assert.Equal("Round3x3", Atlas(block.AnimSprite));
				Assert.Equal(552f, block.AnimSprite.transform.localScale.x);
			}
		}

		[Fact]
		public void BigIconPlaysItsSheetBeforeTheLines(){
			using( GameRun run = EnterMachine("Wonder") ){
				HashSet<string> sheets = new HashSet<string>();
				// A 2x2 nine on cells 0,1,3,4.
				float took = Spin(run, "grid=\"9,9,3,9,9,6,7,1,2,10,1,2,3,4,5\" bigicon=\"1\" bigiconcell=\"0\"", () => {
					foreach( BigIconAnim_pre big in Effects<BigIconAnim_pre>("BigIconAnim") ){
						sheets.Add(Atlas(big.AnimSprite));
						sheets.Remove(string.Empty);
					}
				});
				Assert.Equal(new HashSet<string>{ "BigIcon9" }, sheets);
				// Four rounds of 15 frames at 10 a second.
				Assert.InRange(took, 7f, 10f);
				Assert.Empty(Effects<BigIconAnim_pre>("BigIconAnim"));
			}
		}
		#endregion

		#region Reveal, middle big icon, anticipation
		[Fact]
		public void RevealTurnsTheMysteryCellsIntoOneIcon(){
			using( GameRun run = EnterMachine("Wonder") ){
				int sons = 0;
				// Cells 1, 4 and 7 (line 1) hide fives: three 5s pay 4.
				Spin(run, "grid=\"1,14,2,3,14,6,7,14,8,10,1,2,3,4,9\" reveal=\"1,4,7\" revealicon=\"5\"", () => {
					sons = Math.Max(sons, Effects<RevealSon_pre>("RevealSon").Length);
				});
				Assert.Equal(3, sons);
				Assert.Empty(Effects<RevealSon_pre>("RevealSon"));
				Assert.Equal("1,5,2,3,5,6,7,5,8,10,1,2,3,4,9", ReelIcons());
				Assert.Equal(5, run.DB.m_slotsDB.F_GetIconIntByIndex(4));
				run.Wait(5f);
				Assert.Equal("4", Host.Find("GameConsole/WinNum").GetComponent<UILabel>().text);
			}
		}

		[Fact]
		public void MiddleBigIconsShowOneAfterAnotherBeforeTheReelsStop(){
			using( GameRun run = EnterMachine("Wonder") ){
				List<string> shown = new List<string>();
				bool stoppedUnder = false;
				Spin(run, "grid=\"1,2,3,4,5,6,7,8,9,10,1,2,3,4,5\" middlebig=\"BigIcon8,BigIcon9\"", () => {
					foreach( MiddleBigIconSon_pre son in Effects<MiddleBigIconSon_pre>("MiddleBigIconSon") ){
						if( son.m_BigIcon.enabled && (shown.Count == 0 || shown.Last() != son.m_BigIcon.spriteName) ){
							shown.Add(son.m_BigIcon.spriteName);
							stoppedUnder |= ReelIcons() == "1,2,3,4,5,6,7,8,9,10,1,2,3,4,5";
						}
					}
				});
				Assert.Equal(new List<string>{ "BigIcon8", "BigIcon9" }, shown);
				Assert.False(stoppedUnder);
				Assert.Empty(Effects<MiddleBigIconMain_pre>("MiddleBigIcon"));
				Assert.Equal("1,2,3,4,5,6,7,8,9,10,1,2,3,4,5", ReelIcons());
			}
		}

		[Fact]
		public void TwoScattersSlowTheReelsThatFollow(){
			using( GameRun run = EnterMachine("Wonder") ){
				float plain = Spin(run, "grid=\"1,2,3,4,5,6,7,8,9,10,1,2,3,4,5\"");
				HashSet<string> glowing = new HashSet<string>();
				float slowed = Spin(run, "grid=\"13,2,3,13,5,6,7,8,9,10,1,2,3,4,5\"", () => {
					foreach( SpeedUpAnim_pre glow in Host.Find("SlotsPanel/Slots").GetComponentsInChildren<SpeedUpAnim_pre>() ){
						glowing.Add(glow.name + ":" + Atlas(glow.SpecAnimImg));
					}
				});
				Assert.Contains(glowing, g => g.EndsWith(":SpeedUp"));
				Assert.True(slowed > plain + 1.5f, plain + " / " + slowed);
				Assert.Empty(Host.Find("SlotsPanel/Slots").GetComponentsInChildren<SpeedUpAnim_pre>());
				Assert.Equal("13,2,3,13,5,6,7,8,9,10,1,2,3,4,5", ReelIcons());
			}
		}
		#endregion
	}
}
