// Stand-in for the slot game's server: answers the client's version check and its /slot/<action>
// posts over HTTP on 127.0.0.1, in the XML shapes the client's parsers read. Player state lives in
// memory. Machines, shop, promotions and news come from Data/data.xml, whose comment lists the
// element shapes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Xml;

namespace GameServer
{
	public partial class Server
	{
		#region Settings (command line, admin requests, or set directly in-process)
		/// <summary>Version announced by checkGameVersion; a higher one than the client's asks for an update.</summary>
		public string Version = "1.1";

		/// <summary>Maintenance text; when not empty checkGameVersion refuses with it (errInfo 99994).</summary>
		public string Maintenance = string.Empty;

		/// <summary>Button text of the maintenance alert.</summary>
		public string MaintenanceBtn = "Retry";

		/// <summary>The Facebook page and like addresses; empty means pages of this server.</summary>
		public string FbApp = string.Empty;
		public string FbFans = string.Empty;
		public string Release = "A new version is out.\\nUpdate now for new machines!";
		public string Theme = "0";
		public string Desc = "Spin to win!|Collect your bonus every hour.|Level up to open new machines.";

		/// <summary>host:port of the FTP server holding the resource packs (slot downurl).</summary>
		public string Ftp = "127.0.0.1:2121";

		/// <summary>The stand-in cannot ask the store: checkBuyItem refuses every purchase (stu 0) unless a
		/// test's own call sets this, as AndroidBridge.PayAnswerForTests does for the billing plug-in.</summary>
		public bool PayCheckForTests;

		/// <summary>The data file; read at Start.</summary>
		public string DataFile = Path.Combine(AppContext.BaseDirectory, "Data", "data.xml");
		#endregion

		/// <summary>Every request, as logged: "&lt;action&gt; key=value ...".</summary>
		public readonly List<string> Requests = new List<string>();

		public int Port { get; private set; }

		HttpListener m_Listener;
		XmlDocument m_Data;
		readonly object m_Lock = new object();
		readonly Dictionary<string, Player> m_Players = new Dictionary<string, Player>();
		readonly Dictionary<string, string> m_PlayerKeys = new Dictionary<string, string>();
		long m_NextId = 10001;

		class Player
		{
			public string Id;
			public long Gold;
			public int Lv;
			public long Exp;
			public long VipExp;
			public bool FirstFb;
			public bool FbLike;
			public int Days = 1;
			public bool DailyTaken;
			// Statistics of getSelfLog, kept by the machine's actions.
			public long HighWin;
			public long HighRatio;
			public int FreeSpins;
			public int MiniGames;
			public long RaceWin;
		}

		#region Start / Stop
		/// <summary>Listens on 127.0.0.1:port (0 = a free port) and returns the port.</summary>
		public int Start(int port)
		{
			m_Data = new XmlDocument();
			m_Data.XmlResolver = null;
			m_Data.Load(DataFile);
			for (int tries = 0; ; tries++)
			{
				int tryPort = port != 0 ? port : FreePort();
				HttpListener listener = new HttpListener();
				listener.Prefixes.Add("http://127.0.0.1:" + tryPort + "/");
				try
				{
					listener.Start();
				}
				catch (HttpListenerException)
				{
					listener.Close();
					if (port != 0 || tries >= 10)
						throw;
					continue;
				}
				m_Listener = listener;
				Port = tryPort;
				break;
			}
			Thread thread = new Thread(Loop);
			thread.IsBackground = true;
			thread.Start(m_Listener);
			return Port;
		}

		public void Stop()
		{
			if (m_Listener != null)
				m_Listener.Close();
			m_Listener = null;
		}

		static int FreePort()
		{
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			return port;
		}

		void Loop(object state)
		{
			HttpListener listener = (HttpListener)state;
			while (true)
			{
				HttpListenerContext context;
				try
				{
					context = listener.GetContext();
				}
				catch (Exception)
				{
					return;
				}
				ThreadPool.QueueUserWorkItem(delegate { Handle(context); });
			}
		}
		#endregion

		#region Spin results
		readonly Queue<string> m_SpinQueue = new Queue<string>();

		/// <summary>Queues a spin result for the spin action: the grid and the feature
		/// fields its reply will carry. Also reachable as POST /admin/queueSpin with the field result.</summary>
		public void QueueSpinResult(string result)
		{
			lock (m_Lock)
				m_SpinQueue.Enqueue(result);
		}
		#endregion

		#region HTTP
		void Handle(HttpListenerContext context)
		{
			string path = context.Request.Url.AbsolutePath;
			int status = 200;
			string type = "text/xml; charset=utf-8";
			byte[] body;
			try
			{
				List<KeyValuePair<string, string>> fields = ReadFields(context.Request);
				if (path.StartsWith("/img/"))
				{
					Log("img " + path.Substring(5), null);
					type = "image/png";
					body = s_BlankPng;
				}
				else
				{
					string text;
					if (path == "/checkGameVersion")
					{
						Log("checkGameVersion", fields);
						text = CheckGameVersion();
					}
					else if (path.StartsWith("/admin/"))
					{
						Log(path.Substring(1), fields);
						text = Admin(path.Substring(7), fields);
					}
					else if (path.StartsWith("/slot/"))
					{
						string action = path.Substring(6);
						Log(action, fields);
						text = Action(action, Fields(fields));
					}
					else
					{
						Log(path, fields);
						status = 404;
						text = "<root><error id=\"404\"/></root>";
					}
					body = Encoding.UTF8.GetBytes(text);
				}
			}
			catch (Exception e)
			{
				Console.WriteLine("[server] error " + e);
				status = 500;
				body = Encoding.UTF8.GetBytes("<root><error id=\"500\" msg=\"" + Esc(e.Message) + "\"/></root>");
			}
			try
			{
				context.Response.StatusCode = status;
				context.Response.ContentType = type;
				context.Response.ContentLength64 = body.Length;
				context.Response.OutputStream.Write(body, 0, body.Length);
				context.Response.Close();
			}
			catch (Exception)
			{
			}
		}

		void Log(string action, List<KeyValuePair<string, string>> fields)
		{
			StringBuilder line = new StringBuilder(action);
			if (fields != null)
			{
				foreach (KeyValuePair<string, string> field in fields)
					line.Append(' ').Append(field.Key).Append('=').Append(field.Value);
			}
			lock (Requests)
				Requests.Add(line.ToString());
			Console.WriteLine("[server] " + line);
		}

		// Query fields, then the posted form (url-encoded or multipart), in order.
		static List<KeyValuePair<string, string>> ReadFields(HttpListenerRequest request)
		{
			List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
			AddUrlEncoded(fields, request.Url.Query.TrimStart('?'));
			if (!request.HasEntityBody)
				return fields;
			string body;
			using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8))
				body = reader.ReadToEnd();
			string contentType = request.ContentType ?? string.Empty;
			int mark = contentType.IndexOf("boundary=", StringComparison.OrdinalIgnoreCase);
			if (contentType.StartsWith("multipart/form-data", StringComparison.OrdinalIgnoreCase) && mark >= 0)
			{
				string boundary = "--" + contentType.Substring(mark + 9).Trim('"');
				foreach (string part in body.Split(new string[] { boundary }, StringSplitOptions.None))
				{
					int split = part.IndexOf("\r\n\r\n", StringComparison.Ordinal);
					int name = part.IndexOf("name=\"", StringComparison.Ordinal);
					if (split < 0 || name < 0 || name > split)
						continue;
					name += 6;
					string key = part.Substring(name, part.IndexOf('"', name) - name);
					string value = part.Substring(split + 4);
					if (value.EndsWith("\r\n"))
						value = value.Substring(0, value.Length - 2);
					fields.Add(new KeyValuePair<string, string>(key, value));
				}
			}
			else if (contentType.StartsWith("application/x-www-form-urlencoded", StringComparison.OrdinalIgnoreCase) || contentType == string.Empty)
				AddUrlEncoded(fields, body);
			return fields;
		}

		static void AddUrlEncoded(List<KeyValuePair<string, string>> fields, string text)
		{
			foreach (string pair in text.Split('&'))
			{
				if (pair.Length == 0)
					continue;
				int eq = pair.IndexOf('=');
				string key = eq < 0 ? pair : pair.Substring(0, eq);
				string value = eq < 0 ? string.Empty : pair.Substring(eq + 1);
				fields.Add(new KeyValuePair<string, string>(WebUtility.UrlDecode(key), WebUtility.UrlDecode(value)));
			}
		}

		static Dictionary<string, string> Fields(List<KeyValuePair<string, string>> fields)
		{
			Dictionary<string, string> dict = new Dictionary<string, string>();
			foreach (KeyValuePair<string, string> field in fields)
				dict[field.Key] = field.Value;
			return dict;
		}

		static string Get(Dictionary<string, string> fields, string key, string empty)
		{
			string value;
			return fields.TryGetValue(key, out value) && value != string.Empty ? value : empty;
		}

		static string Esc(string text)
		{
			return System.Security.SecurityElement.Escape(text ?? string.Empty);
		}

		string Host { get { return "127.0.0.1:" + Port; } }
		#endregion

		#region checkGameVersion and admin
		// <result .../> is the document element (PhoneHelper.NewVersion_CallBack reads "result"); with
		// an id attribute it is the maintenance refusal, with msg and btn.
		string CheckGameVersion()
		{
			lock (m_Lock)
			{
				if (!string.IsNullOrEmpty(Maintenance))
					return "<result id=\"1001\" msg=\"" + Esc(Maintenance) + "\" btn=\"" + Esc(MaintenanceBtn) + "\"/>";
				return "<result version=\"" + Esc(Version) + "\" server=\"" + Host + "\" rate=\"http://" + Host + "/store\" fbapp=\""
					+ Esc(FbApp != string.Empty ? FbApp : "http://" + Host + "/fbpage") + "\" fbfans=\"" + Esc(FbFans != string.Empty ? FbFans : "http://" + Host + "/fblike") + "\" release=\"" + Esc(Release) + "\" newurl=\"http://" + Host
					+ "/update\" theme=\"" + Esc(Theme) + "\" desc=\"" + Esc(Desc) + "\"/>";
			}
		}

		// POST /admin/set?key=value&... sets version, maintenance, btn, theme, desc, release, fbapp,
		// fbfans or ftp; POST /admin/queueSpin with field result=... queues a spin result.
		string Admin(string command, List<KeyValuePair<string, string>> fields)
		{
			if (command == "queueSpin")
			{
				foreach (KeyValuePair<string, string> field in fields)
				{
					if (field.Key == "result")
						QueueSpinResult(field.Value);
				}
				return "<ok/>";
			}
			if (command != "set")
				return "<root><error id=\"404\"/></root>";
			lock (m_Lock)
			{
				foreach (KeyValuePair<string, string> field in fields)
				{
					switch (field.Key)
					{
					case "version": Version = field.Value; break;
					case "maintenance": Maintenance = field.Value; break;
					case "btn": MaintenanceBtn = field.Value; break;
					case "theme": Theme = field.Value; break;
					case "desc": Desc = field.Value; break;
					case "release": Release = field.Value; break;
					case "fbapp": FbApp = field.Value; break;
					case "fbfans": FbFans = field.Value; break;
					case "ftp": Ftp = field.Value; break;
					default: return "<root><error id=\"400\" msg=\"unknown setting " + Esc(field.Key) + "\"/></root>";
					}
				}
			}
			return "<ok/>";
		}
		#endregion

		#region /slot/<action>
		// The answer of each action; the lobby's and the machine's are added in their own files.
		readonly Dictionary<string, Func<Dictionary<string, string>, string>> m_Actions = new Dictionary<string, Func<Dictionary<string, string>, string>>();

		// The next reply to an action, given by a test's call (an empty root, an error element...).
		readonly Dictionary<string, string> m_NextReply = new Dictionary<string, string>();

		public void SetNextReply(string action, string reply)
		{
			lock (m_Lock)
				m_NextReply[action] = reply;
		}

		/// <summary>A copy of the requests so far, taken while the server goes on logging.</summary>
		public List<string> RequestsSoFar()
		{
			lock (Requests)
				return new List<string>(Requests);
		}

		partial void AddLobbyActions();

		partial void AddGameActions();

		partial void AddMiniGameActions();

		string Action(string action, Dictionary<string, string> fields)
		{
			lock (m_Lock)
			{
				if (m_Actions.Count == 0)
				{
					m_Actions["getLoadingInfo"] = GetLoadingInfo;
					AddLobbyActions();
					AddGameActions();
					AddMiniGameActions();
				}
				string next;
				if (m_NextReply.TryGetValue(action, out next))
				{
					m_NextReply.Remove(action);
					return next;
				}
				Func<Dictionary<string, string>, string> answer;
				if (m_Actions.TryGetValue(action, out answer))
					return answer(fields);
				return "<root><error id=\"404\" msg=\"unknown action " + Esc(action) + "\"/></root>";
			}
		}

		// The returning player: by the posted id, else by FB id (accType 1) or uuid (guest); a new one
		// gets the next numeric id (or keeps a posted id the server does not know yet).
		Player FindPlayer(Dictionary<string, string> fields)
		{
			bool fb = Get(fields, "accType", "0") == "1";
			string key = fb ? "fb:" + Get(fields, "aid", "0") : "guest:" + Get(fields, "uuid", string.Empty);
			string id = Get(fields, "id", "0");
			Player player;
			if (id != "0" && m_Players.TryGetValue(id, out player))
			{
				m_PlayerKeys[key] = player.Id;
				return player;
			}
			string known;
			if (m_PlayerKeys.TryGetValue(key, out known))
				return m_Players[known];
			long number;
			if (id == "0" || !long.TryParse(id, out number))
				id = (m_NextId++).ToString();
			XmlElement start = (XmlElement)m_Data.DocumentElement.SelectSingleNode("player");
			player = new Player();
			player.Id = id;
			player.Gold = long.Parse(start.GetAttribute("gold"));
			player.Lv = StartLevel > 0 ? StartLevel : int.Parse(start.GetAttribute("lv"));
			player.Exp = TotalExpUpTo(player.Lv);
			player.FirstFb = fb;
			m_Players[id] = player;
			m_PlayerKeys[key] = id;
			return player;
		}

		// Level L needs 1000*L exp; TotalExpUpTo(L) is the total exp at which level L starts.
		static long ExpInLevel(int lv) { return 1000L * lv; }

		static long TotalExpUpTo(int lv)
		{
			long total = 0;
			for (int i = 1; i < lv; i++)
				total += ExpInLevel(i);
			return total;
		}

		int VipLevel(Player player)
		{
			int level = 0;
			XmlNodeList vips = m_Data.DocumentElement.SelectNodes("vip");
			for (int i = 0; i < vips.Count; i++)
			{
				if (player.VipExp >= long.Parse(((XmlElement)vips[i]).GetAttribute("exp")))
					level = i;
			}
			return level;
		}

		/// <summary>
		/// Reply of getLoadingInfo: root/player carries the union of UserInfo_CallBack's attributes and
		/// DayBonusNew_CallBack's (a query, stu="0"; gold must fit an int there); root/vip as
		/// VipInfo_CallBack reads it (vipvalue = the player's VIP exp and the level's perks, nextvip = the
		/// next level's start exp and perks); then the data file's elements (slot, come, shop, active,
		/// news, startbag, bagbonus) as src/MissionDB.cs, ShopDB.cs, SettingDB.cs and BagDB.cs read them,
		/// each slot with lock computed for the player.
		/// </summary>
		string GetLoadingInfo(Dictionary<string, string> fields)
		{
			Player player = FindPlayer(fields);
			bool fb = Get(fields, "accType", "0") == "1";
			XmlElement start = (XmlElement)m_Data.DocumentElement.SelectSingleNode("player");
			string[] daily = start.GetAttribute("dailyBonus").Split(',');

			XmlDocument reply = new XmlDocument();
			XmlElement root = reply.CreateElement("root");
			reply.AppendChild(root);

			long levelStart = TotalExpUpTo(player.Lv);
			XmlElement node = reply.CreateElement("player");
			node.SetAttribute("id", player.Id);
			node.SetAttribute("gold", player.Gold.ToString(CultureInfo.InvariantCulture));
			node.SetAttribute("lv", player.Lv.ToString());
			node.SetAttribute("cutexp", (player.Exp - levelStart).ToString());
			node.SetAttribute("exp", player.Exp.ToString());
			node.SetAttribute("expup", (levelStart + ExpInLevel(player.Lv)).ToString());
			node.SetAttribute("cutexpup", ExpInLevel(player.Lv).ToString());
			node.SetAttribute("isfb", player.FirstFb ? "1" : "0");
			node.SetAttribute("isfblike", player.FbLike ? "1" : "0");
			node.SetAttribute("bet", BetsAt(player.Lv));
			node.SetAttribute("stu", "0");
			node.SetAttribute("dailyBonus", start.GetAttribute("dailyBonus"));
			node.SetAttribute("days", player.Days.ToString());
			node.SetAttribute("bonus", daily[(player.Days - 1) % daily.Length]);
			node.SetAttribute("isdaily", player.DailyTaken ? "1" : "0");
			root.AppendChild(node);
			player.FirstFb = false;

			XmlNodeList vips = m_Data.DocumentElement.SelectNodes("vip");
			int vip = VipLevel(player);
			XmlElement next = (XmlElement)vips[Math.Min(vip + 1, vips.Count - 1)];
			node = reply.CreateElement("vip");
			node.SetAttribute("vipid", vip.ToString());
			node.SetAttribute("vipvalue", player.VipExp + "," + ((XmlElement)vips[vip]).GetAttribute("perks"));
			node.SetAttribute("nextvip", next.GetAttribute("exp") + "," + next.GetAttribute("perks"));
			root.AppendChild(node);

			foreach (XmlNode data in m_Data.DocumentElement.ChildNodes)
			{
				XmlElement element = data as XmlElement;
				if (element == null || element.Name == "player" || element.Name == "vip")
					continue;
				XmlElement copy = (XmlElement)reply.ImportNode(element, true);
				if (copy.Name == "slot")
				{
					// asktype is LvSys.ELvSys: 1 level, 2 fb, 3 vipLv.
					int askValue = int.Parse(copy.GetAttribute("askvalue"));
					bool locked;
					switch (copy.GetAttribute("asktype"))
					{
					case "2": locked = !fb; break;
					case "3": locked = vip < askValue; break;
					default: locked = player.Lv < askValue; break;
					}
					copy.SetAttribute("lock", locked ? "1" : "0");
				}
				root.AppendChild(copy);
			}
			return Xml(reply);
		}

		string Xml(XmlDocument doc)
		{
			return doc.DocumentElement.OuterXml.Replace("{host}", Host).Replace("{ftp}", Ftp);
		}
		#endregion

		// A 1x1 transparent PNG: the blank placeholder image served under /img/.
		static readonly byte[] s_BlankPng = Convert.FromBase64String(
			"iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg==");
	}
}
