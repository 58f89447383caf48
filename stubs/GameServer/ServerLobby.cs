// The lobby's actions of the game server stand-in: the hourly collect, the daily wheel, promotions,
// news, statistics, the purchase check, the gift bag, the VIP info, the friends' ranking, invites
// and gifts, answered from the player's state in memory in the shapes src/LevelDB.cs, VIPDB.cs,
// SettingDB.cs, MissionDB.cs, ShopDB.cs, BagDB.cs and FriendGiftDB.cs read.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;

namespace GameServer
{
	public partial class Server
	{
		#region Settings
		/// <summary>Seconds for the full hourly collect, seconds per part, and its coins.</summary>
		public int ClaimTime = 3600;
		public int ClaimPart = 600;
		public int ClaimGold = 3000;

		/// <summary>Coins for each newly invited Facebook friend.</summary>
		public int InviteBonus = 1000;
		#endregion

		// What the lobby keeps per player id beside Player.
		class LobbyState
		{
			public DateTime LastClaim;
			public DateTime LastDaily = DateTime.MinValue;
			public List<XmlElement> Bag = new List<XmlElement>();
			public int NextBagId = 1;
			public readonly HashSet<string> Invited = new HashSet<string>();
			public readonly Dictionary<string, DateTime> GiftSent = new Dictionary<string, DateTime>();
		}

		readonly Dictionary<string, LobbyState> m_Lobby = new Dictionary<string, LobbyState>();
		readonly DateTime m_StartTime = DateTime.Now;
		readonly Random m_Random = new Random();

		partial void AddLobbyActions()
		{
			m_Actions["getSlotDynamicInfo"] = GetSlotDynamicInfo;
			m_Actions["getSlotClaim"] = GetSlotClaim;
			m_Actions["getPlayerDaily"] = GetPlayerDaily;
			m_Actions["getActivityInfo"] = delegate (Dictionary<string, string> fields) { return DataReply("active"); };
			m_Actions["getNewsInfo"] = delegate (Dictionary<string, string> fields) { return DataReply("news"); };
			m_Actions["getSelfLog"] = GetSelfLog;
			m_Actions["checkBuyItem"] = CheckBuyItem;
			m_Actions["getBagList"] = GetBagList;
			m_Actions["getBagGift"] = GetBagGift;
			m_Actions["getPlayerRank"] = GetPlayerRank;
			m_Actions["getFriendsList"] = GetFriendsList;
			m_Actions["fbInviteFriend"] = FbInviteFriend;
			m_Actions["sendFriendGift"] = SendFriendGift;
			m_Actions["getPlayerFBLike"] = GetPlayerFBLike;
		}

		/// <summary>The machine names of the data file (their packs are served by FTP); after Start.</summary>
		public List<string> MachineNames()
		{
			List<string> names = new List<string>();
			foreach (XmlElement slot in m_Data.DocumentElement.SelectNodes("slot"))
				names.Add(slot.GetAttribute("name"));
			return names;
		}

		// A new player's collect is ready, and the data file's gifts are in the bag.
		LobbyState Lobby(Player player)
		{
			LobbyState state;
			if (m_Lobby.TryGetValue(player.Id, out state))
				return state;
			state = new LobbyState();
			state.LastClaim = DateTime.Now.AddSeconds(-ClaimTime);
			XmlDocument doc = new XmlDocument();
			foreach (XmlElement gift in m_Data.DocumentElement.SelectNodes("gift"))
			{
				XmlElement bag = doc.CreateElement("bag");
				foreach (XmlAttribute attribute in gift.Attributes)
					bag.SetAttribute(attribute.Name, attribute.Value);
				bag.SetAttribute("id", (state.NextBagId++).ToString());
				state.Bag.Add(bag);
			}
			m_Lobby[player.Id] = state;
			return state;
		}

		static XmlElement Root(out XmlDocument reply)
		{
			reply = new XmlDocument();
			XmlElement root = reply.CreateElement("root");
			reply.AppendChild(root);
			return root;
		}

		static XmlElement Add(XmlElement parent, string name, params object[] attributes)
		{
			XmlElement node = parent.OwnerDocument.CreateElement(name);
			for (int i = 0; i + 1 < attributes.Length; i += 2)
				node.SetAttribute((string)attributes[i], Convert.ToString(attributes[i + 1], CultureInfo.InvariantCulture));
			parent.AppendChild(node);
			return node;
		}

		// The data file's elements of that name under root.
		string DataReply(string name)
		{
			XmlDocument reply;
			XmlElement root = Root(out reply);
			foreach (XmlElement element in m_Data.DocumentElement.SelectNodes(name))
				root.AppendChild(reply.ImportNode(element, true));
			return Xml(reply);
		}

		bool IsFb(Player player)
		{
			foreach (KeyValuePair<string, string> key in m_PlayerKeys)
			{
				if (key.Value == player.Id && key.Key.StartsWith("fb:"))
					return true;
			}
			return false;
		}

		#region Collect
		// The collect node (LevelDB.UserCollect_CallBack): parts of ClaimPart seconds; all parts give
		// ClaimGold, fewer give part coins each.
		void AddCollect(XmlElement root, Player player, int stu, int bonus)
		{
			LobbyState state = Lobby(player);
			int passed = (int)Math.Min(ClaimTime, (DateTime.Now - state.LastClaim).TotalSeconds);
			Add(root, "player", "claimtime", ClaimTime, "lasttime", passed, "onetime", ClaimPart, "claimgold", ClaimGold,
				"onegold", (float)ClaimGold / (ClaimTime / ClaimPart), "bonus", bonus, "stu", stu, "bagnum", state.Bag.Count, "gold", player.Gold);
		}

		int CollectNow(Player player)
		{
			LobbyState state = Lobby(player);
			int passed = (int)Math.Min(ClaimTime, (DateTime.Now - state.LastClaim).TotalSeconds);
			int parts = passed / ClaimPart;
			if (parts <= 0)
				return 0;
			int bonus = parts >= ClaimTime / ClaimPart ? ClaimGold : parts * (ClaimGold / (ClaimTime / ClaimPart));
			state.LastClaim = DateTime.Now;
			player.Gold += bonus;
			return bonus;
		}

		// stu=1 collects when at least one part has passed (else bonus 0: the client shows 30004).
		string GetSlotClaim(Dictionary<string, string> fields)
		{
			Player player = FindPlayer(fields);
			bool collect = Get(fields, "stu", "0") == "1";
			int bonus = collect ? CollectNow(player) : 0;
			XmlDocument reply;
			AddCollect(Root(out reply), player, collect ? 1 : 0, bonus);
			return Xml(reply);
		}

		// The collect state and each machine's lock and race state.
		string GetSlotDynamicInfo(Dictionary<string, string> fields)
		{
			Player player = FindPlayer(fields);
			XmlDocument reply;
			XmlElement root = Root(out reply);
			AddCollect(root, player, 0, 0);
			int passed = (int)(DateTime.Now - m_StartTime).TotalSeconds;
			int vip = VipLevel(player);
			foreach (XmlElement slot in m_Data.DocumentElement.SelectNodes("slot"))
			{
				int askValue = int.Parse(slot.GetAttribute("askvalue"));
				bool locked;
				switch (slot.GetAttribute("asktype"))
				{
				case "2": locked = !IsFb(player); break;
				case "3": locked = vip < askValue; break;
				default: locked = player.Lv < askValue; break;
				}
				int closeTime = Math.Max(0, int.Parse(slot.GetAttribute("closetime")) - passed);
				Add(root, "slot", "id", slot.GetAttribute("id"), "lock", locked ? "1" : "0",
					"race", slot.GetAttribute("race") == "1" && closeTime > 0 ? "1" : "0", "closetime", closeTime,
					"people", slot.GetAttribute("people"), "racepool", slot.GetAttribute("racepool"));
			}
			return Xml(reply);
		}
		#endregion

		#region Daily wheel
		// stu=0 asks; stu=1 spins once a day: a random slot of the wheel, plus 10% a VIP level.
		string GetPlayerDaily(Dictionary<string, string> fields)
		{
			Player player = FindPlayer(fields);
			LobbyState state = Lobby(player);
			if (state.LastDaily.Date < DateTime.Now.Date && player.DailyTaken)
			{
				player.DailyTaken = false;
				player.Days++;
			}
			string[] daily = ((XmlElement)m_Data.DocumentElement.SelectSingleNode("player")).GetAttribute("dailyBonus").Split(',');
			bool collect = Get(fields, "stu", "0") == "1";
			int bonus = 0, vipBonus = 0;
			if (collect && !player.DailyTaken)
			{
				bonus = int.Parse(daily[m_Random.Next(daily.Length)]);
				vipBonus = bonus * VipLevel(player) / 10;
				player.Gold += bonus + vipBonus;
				player.DailyTaken = true;
				state.LastDaily = DateTime.Now;
			}
			else if (!collect)
				bonus = int.Parse(daily[(player.Days - 1) % daily.Length]);
			XmlDocument reply;
			Add(Root(out reply), "player", "stu", collect ? 1 : 0, "dailyBonus", string.Join(",", daily), "days", player.Days,
				"bonus", bonus, "vipBonus", vipBonus, "isdaily", player.DailyTaken ? 1 : 0, "gold", player.Gold);
			return Xml(reply);
		}
		#endregion

		#region Statistics, VIP, shop
		// The next level's exp still needed, its coins (1000 a level) and its highest bet (BetsAt).
		string GetSelfLog(Dictionary<string, string> fields)
		{
			Player player = FindPlayer(fields);
			string[] bets = BetsAt(player.Lv + 1).Split(',');
			long next = TotalExpUpTo(player.Lv) + ExpInLevel(player.Lv) - player.Exp;
			XmlDocument reply;
			Add(Root(out reply), "log", "highwin", player.HighWin, "highratio", player.HighRatio, "freespin", player.FreeSpins,
				"minigame", player.MiniGames, "nextexp", next, "nextbonus", 1000 * (player.Lv + 1),
				"nextbet", bets[bets.Length - 1], "racewin", player.RaceWin);
			return Xml(reply);
		}

		string GetPlayerRank(Dictionary<string, string> fields)
		{
			Player player = FindPlayer(fields);
			XmlNodeList vips = m_Data.DocumentElement.SelectNodes("vip");
			int vip = VipLevel(player);
			XmlElement next = (XmlElement)vips[Math.Min(vip + 1, vips.Count - 1)];
			XmlDocument reply;
			Add(Root(out reply), "vip", "vipid", vip, "vipvalue", player.VipExp + "," + ((XmlElement)vips[vip]).GetAttribute("perks"),
				"nextvip", next.GetAttribute("exp") + "," + next.GetAttribute("perks"));
			return Xml(reply);
		}

		// A paid Google purchase (with a token) of a known pack adds its coins; VIP exp grows by a
		// hundredth of them.
		string CheckBuyItem(Dictionary<string, string> fields)
		{
			Player player = FindPlayer(fields);
			XmlElement item = (XmlElement)m_Data.DocumentElement.SelectSingleNode("shop/item[@pid='" + Get(fields, "pid", string.Empty).Replace("'", string.Empty) + "']");
			XmlDocument reply;
			XmlElement root = Root(out reply);
			if (item == null || !PayCheckForTests || Get(fields, "token", string.Empty) == string.Empty)
			{
				Add(root, "pay", "stu", 0, "gold", player.Gold);
				return Xml(reply);
			}
			long gold = long.Parse(item.GetAttribute("gold"));
			player.Gold += gold;
			player.VipExp += gold / 100;
			Add(root, "pay", "stu", 1, "gold", player.Gold);
			return Xml(reply);
		}
		#endregion

		#region Facebook like
		const long LikeBonus = 5000;

		// The like reward is paid once; its reply is a bare player element (LevelDB.FBLikeBonus_CallBack).
		string GetPlayerFBLike(Dictionary<string, string> fields)
		{
			Player player = FindPlayer(fields);
			long bonus = 0;
			if (!player.FbLike && Get(fields, "like", "0") == "1")
			{
				player.FbLike = true;
				bonus = LikeBonus;
				player.Gold += bonus;
			}
			return "<player bonus=\"" + bonus + "\" gold=\"" + player.Gold + "\"/>";
		}
		#endregion

		#region Bag
		string GetBagList(Dictionary<string, string> fields)
		{
			Player player = FindPlayer(fields);
			XmlDocument reply;
			XmlElement root = Root(out reply);
			foreach (XmlElement bag in Lobby(player).Bag)
				root.AppendChild(reply.ImportNode(bag, true));
			return Xml(reply);
		}

		string GetBagGift(Dictionary<string, string> fields)
		{
			Player player = FindPlayer(fields);
			LobbyState state = Lobby(player);
			string id = Get(fields, "bagid", "0");
			XmlElement gift = state.Bag.Find(delegate (XmlElement bag) { return bag.GetAttribute("id") == id; });
			XmlDocument reply;
			XmlElement root = Root(out reply);
			if (gift == null)
			{
				Add(root, "bag", "id", id, "stu", 0);
				return Xml(reply);
			}
			state.Bag.Remove(gift);
			long bonus = long.Parse(gift.GetAttribute("bonus"));
			player.Gold += bonus;
			Add(root, "bag", "id", id, "stu", 1, "bonus", bonus, "gold", player.Gold, "bagnum", state.Bag.Count);
			return Xml(reply);
		}
		#endregion

		#region Friends
		// The data file's friends and the player, most exp first.
		string GetFriendsList(Dictionary<string, string> fields)
		{
			Player player = FindPlayer(fields);
			List<XmlElement> list = new List<XmlElement>();
			XmlDocument doc = new XmlDocument();
			foreach (XmlElement friend in m_Data.DocumentElement.SelectNodes("friend"))
				list.Add((XmlElement)doc.ImportNode(friend, true));
			XmlElement me = doc.CreateElement("friend");
			me.SetAttribute("aid", player.Id);
			me.SetAttribute("acc", "You");
			me.SetAttribute("lvl", player.Lv.ToString());
			me.SetAttribute("exp", player.Exp.ToString());
			me.SetAttribute("vipid", VipLevel(player).ToString());
			list.Add(me);
			list.Sort(delegate (XmlElement a, XmlElement b) { return long.Parse(b.GetAttribute("exp")).CompareTo(long.Parse(a.GetAttribute("exp"))); });
			XmlDocument reply;
			XmlElement root = Root(out reply);
			for (int i = 0; i < list.Count; i++)
				Add(root, "player", "sort", i + 1, "vipid", list[i].GetAttribute("vipid"), "aid", list[i].GetAttribute("aid"),
					"lvl", list[i].GetAttribute("lvl"), "exp", list[i].GetAttribute("exp"), "acc", list[i].GetAttribute("acc"));
			return Xml(reply);
		}

		// Each friend counts once: the bonus is for the newly invited ones.
		string FbInviteFriend(Dictionary<string, string> fields)
		{
			Player player = FindPlayer(fields);
			LobbyState state = Lobby(player);
			string[] aids = Get(fields, "aids", string.Empty).Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
			int num = 0;
			foreach (string aid in aids)
			{
				if (state.Invited.Add(aid))
					num++;
			}
			player.Gold += num * InviteBonus;
			XmlDocument reply;
			Add(Root(out reply), "invite", "stu", aids.Length > 0 ? 1 : 0, "num", num, "bonus", num * InviteBonus, "gold", player.Gold);
			return Xml(reply);
		}

		// A friend gets one gift a day from the player.
		string SendFriendGift(Dictionary<string, string> fields)
		{
			Player player = FindPlayer(fields);
			LobbyState state = Lobby(player);
			string[] aids = Get(fields, "aids", string.Empty).Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
			int num = 0;
			foreach (string aid in aids)
			{
				DateTime last;
				if (state.GiftSent.TryGetValue(aid, out last) && last.Date == DateTime.Now.Date)
					continue;
				state.GiftSent[aid] = DateTime.Now;
				num++;
			}
			XmlDocument reply;
			Add(Root(out reply), "gift", "stu", num > 0 ? 1 : 0, "num", num);
			return Xml(reply);
		}
		#endregion
	}
}
