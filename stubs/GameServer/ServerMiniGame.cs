// The mini-game's actions of the game server stand-in (the pick-a-box bonus, src/RedoubleDB.cs):
// getMiniGameInfo (the game: its box prizes in opening order and the scene layout) and
// getMiniGameEnd (pays it). The server owns the game: a spin whose reply says minigame="1" starts
// one for the player on that machine, its prizes from the queued result's minigamebox="v,v,..."
// (taken out of the reply) or drawn from the spin's stake. The game stays until getMiniGameEnd pays
// it into the balance, and the machine lists (getLoadingInfo, getSlotDynamicInfo) mark each slot
// leftgame="0|1", so an interrupted game is offered again on entering the machine.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Xml;

namespace GameServer
{
	public partial class Server
	{
		#region Settings
		/// <summary>Boxes of a mini-game (the scenes have as many); missing prizes are empty boxes.</summary>
		public int MiniGameBoxNum = 12;
		#endregion

		// Prizes of a drawn game as multiples of the spin's stake; the zeros are the empty boxes.
		static readonly float[] s_MiniGameRate = { 10f, 5f, 3f, 2f, 2f, 1f, 1f, 0.5f, 0f, 0f, 0f, 0f };

		// The unfinished mini-game of a player on a machine (key "player:slot"): the prizes in opening order.
		readonly Dictionary<string, long[]> m_MiniGames = new Dictionary<string, long[]>();

		partial void AddMiniGameActions()
		{
			m_Actions["getMiniGameInfo"] = GetMiniGameInfo;
			m_Actions["getMiniGameEnd"] = GetMiniGameEnd;
			// Added after the lobby's and the machine's actions: the spin starts a game, the machine
			// lists tell which one is left.
			AfterAction("getSlotSpin", StartMiniGame);
			AfterAction("getLoadingInfo", MarkLeftMiniGame);
			AfterAction("getSlotDynamicInfo", MarkLeftMiniGame);
		}

		// Passes the action's reply through after(fields, reply).
		void AfterAction(string action, Func<Dictionary<string, string>, string, string> after)
		{
			Func<Dictionary<string, string>, string> answer;
			if (m_Actions.TryGetValue(action, out answer))
				m_Actions[action] = delegate (Dictionary<string, string> fields) { return after(fields, answer(fields)); };
		}

		string MiniGameKey(Dictionary<string, string> fields)
		{
			return FindPlayer(fields).Id + ":" + Get(fields, "slotId", "0");
		}

		#region getSlotSpin, getLoadingInfo, getSlotDynamicInfo
		// A spin that won the mini-game starts it (an unfinished one is kept).
		string StartMiniGame(Dictionary<string, string> fields, string reply)
		{
			XmlDocument doc = new XmlDocument();
			doc.XmlResolver = null;
			doc.LoadXml(reply);
			XmlElement spin = doc.SelectSingleNode("root/spin") as XmlElement;
			if (spin == null)
				return reply;
			string queued = spin.GetAttribute("minigamebox");
			if (queued != string.Empty)
			{
				spin.RemoveAttribute("minigamebox");
				reply = doc.DocumentElement.OuterXml;
			}
			string key = MiniGameKey(fields);
			if (spin.GetAttribute("minigame") == "1" && !m_MiniGames.ContainsKey(key))
			{
				long[] boxes = new long[MiniGameBoxNum];
				if (queued != string.Empty)
				{
					string[] prizes = queued.Split(',');
					for (int i = 0; i < boxes.Length && i < prizes.Length; i++)
						boxes[i] = ParseLong(prizes[i]);
				}
				else
				{
					float stake = ParseFloat(Get(fields, "lines", "30")) * ParseFloat(Get(fields, "bet", "1"));
					List<long> draw = new List<long>();
					for (int i = 0; i < boxes.Length; i++)
						draw.Insert(m_Random.Next(draw.Count + 1), (long)(s_MiniGameRate[i % s_MiniGameRate.Length] * stake));
					draw.CopyTo(boxes);
				}
				m_MiniGames[key] = boxes;
			}
			return reply;
		}

		// Every slot of a machine list: leftgame="1" when the player has an unfinished game there.
		string MarkLeftMiniGame(Dictionary<string, string> fields, string reply)
		{
			XmlDocument doc = new XmlDocument();
			doc.XmlResolver = null;
			doc.LoadXml(reply);
			string player = FindPlayer(fields).Id;
			foreach (XmlElement slot in doc.SelectNodes("root/slot"))
				slot.SetAttribute("leftgame", m_MiniGames.ContainsKey(player + ":" + slot.GetAttribute("id")) ? "1" : "0");
			return doc.DocumentElement.OuterXml;
		}
		#endregion

		#region getMiniGameInfo
		/// <summary>
		/// Request: slotId. Reply: &lt;root&gt;&lt;minigame id box="v,v,..."/&gt;&lt;gamepos uplabpos uplabsize
		/// labsize scor startwinpos startbtnpos startinfopos zoom scorecolor notselcolor labcolor
		/// labfails/&gt;&lt;/root&gt; (positions "x,y", colours "r,g,b" 0..1, zoom one a box). No game:
		/// error 20003 (already played).
		/// </summary>
		string GetMiniGameInfo(Dictionary<string, string> fields)
		{
			long[] boxes;
			if (!m_MiniGames.TryGetValue(MiniGameKey(fields), out boxes))
				return "<root><error id=\"20003\"/></root>";
			string[] zoom = new string[boxes.Length];
			for (int i = 0; i < zoom.Length; i++)
				zoom[i] = "1";
			StringBuilder reply = new StringBuilder("<root>");
			reply.Append("<minigame id=\"").Append(Esc(Get(fields, "slotId", "0"))).Append("\" box=\"")
				.Append(string.Join(",", Array.ConvertAll(boxes, b => b.ToString(CultureInfo.InvariantCulture)))).Append("\"/>");
			reply.Append("<gamepos uplabpos=\"0,40\" uplabsize=\"36,36\" labsize=\"48,48\" scor=\"0,300\" startwinpos=\"0,0\"")
				.Append(" startbtnpos=\"0,-160\" startinfopos=\"0,60\" zoom=\"").Append(string.Join(",", zoom)).Append('"')
				.Append(" scorecolor=\"1,0.85,0.2\" notselcolor=\"0.5,0.5,0.5\" labcolor=\"1,1,1\" labfails=\"X\"/>");
			reply.Append("</root>");
			return reply.ToString();
		}
		#endregion

		#region getMiniGameEnd
		/// <summary>
		/// Request: slotId. Pays the prizes before the first empty box into the balance and ends the
		/// game. Reply: &lt;root&gt;&lt;minigame id win gold/&gt;&lt;/root&gt;. No game: error 20003.
		/// </summary>
		string GetMiniGameEnd(Dictionary<string, string> fields)
		{
			string key = MiniGameKey(fields);
			long[] boxes;
			if (!m_MiniGames.TryGetValue(key, out boxes))
				return "<root><error id=\"20003\"/></root>";
			long win = 0;
			foreach (long box in boxes)
			{
				if (box <= 0)
					break;
				win += box;
			}
			m_MiniGames.Remove(key);
			Player player = FindPlayer(fields);
			player.Gold += win;
			player.MiniGames++;
			return "<root><minigame id=\"" + Esc(Get(fields, "slotId", "0")) + "\" win=\"" + win.ToString(CultureInfo.InvariantCulture)
				+ "\" gold=\"" + player.Gold.ToString(CultureInfo.InvariantCulture) + "\"/></root>";
		}
		#endregion
	}
}
