// The machine's actions of the game server stand-in: the spin (getSlotSpin, in the reply format
// src/SlotsMachineDB.cs parses) and the level-up (getSlotLvlUp, as LevelDB.CanLevelUp_CallBack
// reads it). A spin costs lines x bet (a free spin nothing) from the player in memory; the grid is
// random, or the next result queued by a test (QueueSpinResult) or a file (QueueSpinFile, the
// start's --spins): its grid and feature fields; a tutorial spin wins (NoviceGrid). The server pays the grid's line wins from
// Data/paytable.txt on the pay lines of Data/Rule.txt (the client's Resources/Config/Rule).
// It also keeps each machine's jackpot tiers (a result's jpcells move them on), pays a race's end
// (a result's raceend="rank") and answers too few coins with the data file's <notenough>/<offer>.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;

namespace GameServer
{
	public partial class Server
	{
		#region Settings
		/// <summary>Level-up coins per level reached.</summary>
		public int LevelUpBonus = 1000;

		/// <summary>The grid of a tutorial spin (novice=1) when none is queued: pays lines 2 and 3.</summary>
		public string NoviceGrid = "1,2,3,1,4,3,1,6,3,8,9,10,2,3,4";

		/// <summary>The level a new player starts at (0 = the data file's), so a test may open a machine.</summary>
		public int StartLevel;

		/// <summary>
		/// What a spin refused for too few coins offers (EM_NotEnoughType: 1 the shop, then the special
		/// offer; 2 the offer only; 3 the shop only); 0 = the data file's &lt;notenough shop&gt;.
		/// </summary>
		public int NotEnoughShop;
		#endregion

		// Free spins of a player on a machine (key "player:slot").
		class FreeState
		{
			public int Left;
			public int All;
			public float Won;
		}

		readonly Dictionary<string, FreeState> m_Free = new Dictionary<string, FreeState>();
		readonly HashSet<string> m_LvUpPending = new HashSet<string>();

		// A jackpot tier of a player on a machine (key "player:slot"), from the slot's jackpot data.
		class JackPotTier
		{
			public int Type;
			public float Start;
			public float Value;
			public int Go;
			public int All;
		}

		readonly Dictionary<string, List<JackPotTier>> m_JackPots = new Dictionary<string, List<JackPotTier>>();
		Dictionary<int, int[]> m_PayTable;
		Dictionary<int, int[]> m_PayLines;

		partial void AddGameActions()
		{
			m_Actions["getSlotSpin"] = GetSlotSpin;
			m_Actions["getSlotLvlUp"] = GetSlotLvlUp;
		}

		#region Test and start settings
		/// <summary>Queues the results of a file, one a line (blank lines and # comments skipped).</summary>
		public void QueueSpinFile(string path)
		{
			foreach (string line in File.ReadAllLines(path))
			{
				string result = line.Trim();
				if (result.Length > 0 && !result.StartsWith("#"))
					QueueSpinResult(result);
			}
		}

		/// <summary>Sets the balance of every player known so far (a test's too-few-coins case).</summary>
		public void SetAllGold(long gold)
		{
			lock (m_Lock)
			{
				foreach (Player player in m_Players.Values)
					player.Gold = gold;
			}
		}
		#endregion

		#region getSlotSpin
		/// <summary>
		/// Request: slotId, bet (multiple), lines, free (1 = a free spin), novice. Reply:
		/// &lt;root&gt;&lt;spin grid gold exp cutexp lvup free isfree freeend freeall freewin win ...&gt;&lt;line id num cells bonus/&gt;...&lt;/spin&gt;&lt;/root&gt;
		/// with the queued result's other attributes and children passed on. Too few coins:
		/// error 20001 (msg = the balance) with the not-enough-coins offer (notenough, offer).
		/// </summary>
		string GetSlotSpin(Dictionary<string, string> fields)
		{
			Player player = FindPlayer(fields);
			string slotId = Get(fields, "slotId", "0");
			int lines = Math.Max(1, Math.Min(PayLines().Count, int.Parse(Get(fields, "lines", "30"), CultureInfo.InvariantCulture)));
			float bet = float.Parse(Get(fields, "bet", "1"), CultureInfo.InvariantCulture);
			string key = player.Id + ":" + slotId;
			FreeState free;
			if (!m_Free.TryGetValue(key, out free))
			{
				free = new FreeState();
				m_Free[key] = free;
			}
			bool isFree = free.Left > 0;
			long cost = (long)Math.Round(lines * bet);
			if (!isFree && player.Gold < cost)
				return NotEnoughCoins(player);

			// The result: queued, else random plain icons and wilds.
			XmlDocument doc = new XmlDocument();
			doc.XmlResolver = null;
			XmlElement spin = null;
			if (m_SpinQueue.Count > 0)
			{
				string queued = m_SpinQueue.Dequeue().Trim();
				doc.LoadXml(queued.StartsWith("<") ? queued : "<spin " + queued + " />");
				spin = doc.DocumentElement;
			}
			else if (Get(fields, "novice", "0") == "1")
			{
				// The tutorial's spin wins (two lines), so the player sees coins come in.
				doc.LoadXml("<spin grid=\"" + NoviceGrid + "\" />");
				spin = doc.DocumentElement;
			}
			else
			{
				spin = doc.CreateElement("spin");
				string[] grid = new string[15];
				for (int i = 0; i < grid.Length; i++)
					grid[i] = m_Random.Next(1, 12).ToString();
				spin.SetAttribute("grid", string.Join(",", grid));
			}
			int[] cells = ParseGrid(spin.GetAttribute("grid"));
			spin.SetAttribute("grid", string.Join(",", Array.ConvertAll(cells, c => c.ToString())));

			// Line wins, unless the result lists its own lines.
			float win = 0f;
			if (spin.SelectNodes("line").Count > 0)
			{
				foreach (XmlElement line in spin.SelectNodes("line"))
					win += float.Parse(line.GetAttribute("bonus"), CultureInfo.InvariantCulture);
			}
			else
			{
				// Revealed cells pay as the icon they turn into.
				int[] payCells = Revealed(spin, cells);
				for (int id = 1; id <= lines; id++)
					win += PayLine(spin, payCells, id, bet);
			}
			if (spin.HasAttribute("win"))
				win = float.Parse(spin.GetAttribute("win"), CultureInfo.InvariantCulture);
			// The win multiplier (freebet 2, 3 or 5) multiplies the whole win.
			long freeBet = ParseLong(spin.GetAttribute("freebet"));
			if (freeBet > 1)
				win *= freeBet;
			if (spin.SelectNodes("spec").Count == 0)
			{
				AddSpec(spin, cells, 12);
				AddSpec(spin, cells, 13);
				AddSpec(spin, cells, 17);
			}

			// The jackpot symbols move the machine's tiers on; a full tier pays its pot.
			XmlElement slot = SlotData(slotId);
			if (slot != null && spin.HasAttribute("jpcells") && spin.SelectNodes("jackpot").Count == 0)
				AddJackPots(spin, slot, key, cost);

			// Coins the result carries beside the lines: diamond bar, jackpot, pick bonus.
			long extra = ParseLong(spin.GetAttribute("iconcoll"));
			foreach (XmlElement jackpot in spin.SelectNodes("jackpot"))
				extra += (long)ParseFloat(jackpot.GetAttribute("bonus"));
			// The pick game wins its first picks (spinbonusnum; the older one-pick game the first value).
			string[] picks = spin.GetAttribute("spinbonus").Split(',');
			long pickNum = Math.Max(1, ParseLong(spin.GetAttribute("spinbonusnum")));
			for (int i = 0; i < picks.Length && i < pickNum; i++)
				extra += ParseLong(picks[i]);

			// Free spins: this one used, the new ones added.
			int newFree = (int)ParseLong(spin.GetAttribute("newfree"));
			if (isFree)
			{
				free.Left--;
				free.Won += win;
			}
			if (newFree > 0)
			{
				if (!isFree)
				{
					free.All = 0;
					free.Won = 0f;
				}
				free.Left += newFree;
				free.All += newFree;
				player.FreeSpins += newFree;
			}
			spin.SetAttribute("free", free.Left.ToString());
			spin.SetAttribute("isfree", isFree ? "1" : "0");
			spin.SetAttribute("freeend", isFree && free.Left == 0 ? "1" : "0");
			spin.SetAttribute("freeall", free.All.ToString());
			spin.SetAttribute("freewin", free.Won.ToString(CultureInfo.InvariantCulture));
			if (!isFree && free.Left == 0)
			{
				free.All = 0;
				free.Won = 0f;
			}

			// Balance and exp (a free spin counts its stake as exp too).
			if (!isFree)
				player.Gold -= cost;
			player.Gold += (long)win + extra;
			player.Exp += cost;
			if (win > player.HighWin)
				player.HighWin = (long)win;
			if (cost > 0 && win / cost > player.HighRatio)
				player.HighRatio = (long)(win / cost);
			bool lvUp = player.Exp >= TotalExpUpTo(player.Lv + 1);
			if (lvUp)
				m_LvUpPending.Add(player.Id);
			spin.SetAttribute("win", win.ToString(CultureInfo.InvariantCulture));
			spin.SetAttribute("gold", player.Gold.ToString(CultureInfo.InvariantCulture));
			spin.SetAttribute("exp", player.Exp.ToString(CultureInfo.InvariantCulture));
			spin.SetAttribute("cutexp", (player.Exp - TotalExpUpTo(player.Lv)).ToString(CultureInfo.InvariantCulture));
			spin.SetAttribute("lvup", lvUp ? "1" : "0");
			// A race of this machine that ended (the queued rank): its prize with the reply.
			string raceEnd = spin.HasAttribute("raceend") ? RaceEnd(player, slot, spin.GetAttribute("raceend")) : string.Empty;
			spin.RemoveAttribute("raceend");
			if (raceEnd.Length > 0)
				spin.SetAttribute("gold", player.Gold.ToString(CultureInfo.InvariantCulture));
			return "<root>" + spin.OuterXml + raceEnd + "</root>";
		}

		// 3, 4 or 5 of a kind from the first reel on pay line id; wilds (11) stand for plain icons.
		float PayLine(XmlElement spin, int[] grid, int id, float bet)
		{
			int[] line = PayLines()[id];
			int symbol = 11;
			foreach (int cell in line)
			{
				if (grid[cell] != 11)
				{
					symbol = grid[cell];
					break;
				}
			}
			int[] pays;
			if (!PayTable().TryGetValue(symbol, out pays))
				return 0f;
			int count = 0;
			while (count < line.Length && (grid[line[count]] == symbol || (grid[line[count]] == 11 && symbol <= 10)))
				count++;
			if (count < 3)
				return 0f;
			float win = pays[Math.Min(count, 5) - 3] * bet;
			XmlElement node = spin.OwnerDocument.CreateElement("line");
			node.SetAttribute("id", id.ToString());
			node.SetAttribute("num", count.ToString());
			node.SetAttribute("cells", string.Join(",", Array.ConvertAll(line, c => c.ToString())));
			node.SetAttribute("bonus", win.ToString(CultureInfo.InvariantCulture));
			spin.AppendChild(node);
			return win;
		}

		// The grid after the reveal: the cells of "reveal" hold "revealicon".
		static int[] Revealed(XmlElement spin, int[] grid)
		{
			int[] cells = (int[])grid.Clone();
			int icon = (int)ParseLong(spin.GetAttribute("revealicon"));
			foreach (string cell in spin.GetAttribute("reveal").Split(','))
			{
				int index;
				if (icon > 0 && int.TryParse(cell.Trim(), out index) && index >= 0 && index < cells.Length)
					cells[index] = icon;
			}
			return cells;
		}

		// Three or more bonus (12), scatter (13) or spin-bonus (17) icons anywhere: a special win.
		static void AddSpec(XmlElement spin, int[] grid, int icon)
		{
			List<string> cells = new List<string>();
			for (int i = 0; i < grid.Length; i++)
			{
				if (grid[i] == icon)
					cells.Add(i.ToString());
			}
			if (cells.Count < 3)
				return;
			XmlElement node = spin.OwnerDocument.CreateElement("spec");
			node.SetAttribute("id", "0");
			node.SetAttribute("cells", string.Join(",", cells));
			node.SetAttribute("icon", icon.ToString());
			spin.AppendChild(node);
		}

		// The error the client's WebHelper handles: the balance, then what the data file's <notenough>
		// (or NotEnoughShop) offers, with the data file's special offers.
		string NotEnoughCoins(Player player)
		{
			StringBuilder reply = new StringBuilder("<root><error id=\"20001\" msg=\"" + player.Gold.ToString(CultureInfo.InvariantCulture) + "\"/>");
			foreach (XmlElement data in m_Data.DocumentElement.SelectNodes("notenough|offer"))
			{
				XmlElement node = (XmlElement)data.CloneNode(true);
				if (node.Name == "notenough" && NotEnoughShop > 0)
					node.SetAttribute("shop", NotEnoughShop.ToString());
				reply.Append(node.OuterXml);
			}
			return reply.Append("</root>").ToString().Replace("{host}", Host);
		}

		// <slot id> of the data file, or null.
		XmlElement SlotData(string slotId)
		{
			foreach (XmlElement slot in m_Data.DocumentElement.SelectNodes("slot"))
			{
				if (slot.GetAttribute("id") == slotId)
					return slot;
			}
			return null;
		}

		// The tiers of the slot's jackpot data ("type_value_go_all,..."): each jackpot cell of the
		// result takes every tier one step on (Grand only from the config's JackPotMinBet); a tier that
		// reaches its target pays its pot and starts again. The reply carries every tier.
		void AddJackPots(XmlElement spin, XmlElement slot, string key, long cost)
		{
			List<JackPotTier> tiers;
			if (!m_JackPots.TryGetValue(key, out tiers))
			{
				tiers = new List<JackPotTier>();
				foreach (string tier in slot.GetAttribute("jackpot").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
				{
					string[] parts = tier.Split('_');
					if (parts.Length < 4)
						continue;
					JackPotTier data = new JackPotTier();
					data.Type = (int)ParseLong(parts[0]);
					data.Start = data.Value = ParseFloat(parts[1]);
					data.Go = (int)ParseLong(parts[2]);
					data.All = (int)ParseLong(parts[3]);
					tiers.Add(data);
				}
				m_JackPots[key] = tiers;
			}
			XmlElement config = slot.SelectSingleNode("config") as XmlElement;
			float minBet = config != null ? ParseFloat(config.GetAttribute("JackPotMinBet")) : 0f;
			int symbols = spin.GetAttribute("jpcells").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Length;
			// The symbols fly to the bar even when no tier is full.
			if (symbols > 0 && !spin.HasAttribute("jphit"))
				spin.SetAttribute("jphit", "1");
			foreach (JackPotTier tier in tiers)
			{
				float bonus = 0f;
				if (tier.Type != 4 || cost >= minBet)
				{
					tier.Go += symbols;
					if (tier.All > 0 && tier.Go >= tier.All)
					{
						bonus = tier.Value;
						tier.Go = 0;
						tier.Value = tier.Start;
					}
				}
				XmlElement node = spin.OwnerDocument.CreateElement("jackpot");
				node.SetAttribute("type", tier.Type.ToString());
				node.SetAttribute("value", tier.Value.ToString(CultureInfo.InvariantCulture));
				node.SetAttribute("go", tier.Go.ToString());
				node.SetAttribute("all", tier.All.ToString());
				node.SetAttribute("bonus", bonus.ToString(CultureInfo.InvariantCulture));
				spin.AppendChild(node);
			}
		}

		// The end of the machine's race at that rank: the pool shared 50/30/20 by the first three
		// (1% from the fourth on), plus the VIP level's race perk; paid into the balance.
		string RaceEnd(Player player, XmlElement slot, string rankText)
		{
			int rank = (int)ParseLong(rankText);
			if (slot == null || rank <= 0)
				return string.Empty;
			float[] shares = { 0.5f, 0.3f, 0.2f };
			long reward = (long)(ParseLong(slot.GetAttribute("racepool")) * (rank <= shares.Length ? shares[rank - 1] : 0.01f));
			string[] perks = ((XmlElement)m_Data.DocumentElement.SelectNodes("vip")[VipLevel(player)]).GetAttribute("perks").Split(',');
			long vipMore = (long)(reward * (perks.Length > 2 ? ParseFloat(perks[2]) : 0f));
			player.Gold += reward + vipMore;
			player.RaceWin += reward + vipMore;
			return "<raceend rank=\"" + rank + "\" reward=\"" + reward + "\" vipmore=\"" + vipMore + "\" mission=\"" + Esc(slot.GetAttribute("name")) + "\"/>";
		}
		#endregion

		#region getSlotLvlUp
		/// <summary>
		/// The level reached by the exp of the last spins: level-up coins, the machine it opens, the
		/// bets (root/player as LevelDB.CanLevelUp_CallBack reads it).
		/// </summary>
		string GetSlotLvlUp(Dictionary<string, string> fields)
		{
			Player player = FindPlayer(fields);
			int bonus = 0;
			string openLevel = string.Empty;
			if (m_LvUpPending.Remove(player.Id))
			{
				while (player.Exp >= TotalExpUpTo(player.Lv + 1))
				{
					player.Lv++;
					bonus += LevelUpBonus * player.Lv;
					foreach (XmlElement slot in m_Data.DocumentElement.SelectNodes("slot"))
					{
						if (slot.GetAttribute("asktype") == "1" && slot.GetAttribute("askvalue") == player.Lv.ToString())
							openLevel = slot.GetAttribute("name");
					}
				}
				player.Gold += bonus;
			}
			long levelStart = TotalExpUpTo(player.Lv);
			StringBuilder reply = new StringBuilder("<root><player");
			reply.Append(" gold=\"").Append(player.Gold).Append('"');
			reply.Append(" lv=\"").Append(player.Lv).Append('"');
			reply.Append(" cutexp=\"").Append(player.Exp - levelStart).Append('"');
			reply.Append(" exp=\"").Append(player.Exp).Append('"');
			reply.Append(" expup=\"").Append(levelStart + ExpInLevel(player.Lv)).Append('"');
			reply.Append(" cutexpup=\"").Append(ExpInLevel(player.Lv)).Append('"');
			reply.Append(" pay=\"").Append(ClaimGold).Append('"');
			reply.Append(" lvbonus=\"").Append(bonus).Append('"');
			reply.Append(" openLevel=\"").Append(Esc(openLevel)).Append('"');
			reply.Append(" bet=\"").Append(Esc(BetsAt(player.Lv))).Append('"');
			reply.Append("/></root>");
			return reply.ToString();
		}

		// The bets open at a level: the data file's start bets, then one of its levelbet a level above 1.
		string BetsAt(int lv)
		{
			XmlElement start = (XmlElement)m_Data.DocumentElement.SelectSingleNode("player");
			List<string> bets = new List<string>(start.GetAttribute("bet").Split(','));
			string[] more = start.GetAttribute("levelbet").Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
			for (int i = 0; i < more.Length && i < lv - 1; i++)
				bets.Add(more[i]);
			return string.Join(",", bets);
		}
		#endregion

		#region Tables
		// Data/paytable.txt: "icon<TAB>pay3,pay4,pay5".
		Dictionary<int, int[]> PayTable()
		{
			if (m_PayTable == null)
			{
				m_PayTable = new Dictionary<int, int[]>();
				foreach (string[] row in ReadTable("paytable.txt"))
					m_PayTable[int.Parse(row[0])] = Array.ConvertAll(row[1].Split(','), int.Parse);
			}
			return m_PayTable;
		}

		// Data/Rule.txt: "id<TAB>c1,c2,c3,c4,c5", the client's pay lines.
		Dictionary<int, int[]> PayLines()
		{
			if (m_PayLines == null)
			{
				m_PayLines = new Dictionary<int, int[]>();
				foreach (string[] row in ReadTable("Rule.txt"))
					m_PayLines[int.Parse(row[0])] = Array.ConvertAll(row[1].Split(','), int.Parse);
			}
			return m_PayLines;
		}

		IEnumerable<string[]> ReadTable(string name)
		{
			foreach (string line in File.ReadAllLines(Path.Combine(Path.GetDirectoryName(DataFile), name)))
			{
				string[] row = line.Trim().Split('\t');
				if (row.Length == 2 && !row[0].StartsWith("#"))
					yield return row;
			}
		}

		// 15 icon ids; missing or bad entries are plain icon 1.
		static int[] ParseGrid(string grid)
		{
			int[] cells = new int[15];
			string[] parts = grid.Split(',');
			for (int i = 0; i < cells.Length; i++)
			{
				int icon;
				cells[i] = i < parts.Length && int.TryParse(parts[i].Trim(), out icon) ? icon : 1;
			}
			return cells;
		}

		static long ParseLong(string text)
		{
			long value;
			return long.TryParse(text.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : 0;
		}

		static float ParseFloat(string text)
		{
			float value;
			return float.TryParse(text.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : 0f;
		}
		#endregion
	}
}
