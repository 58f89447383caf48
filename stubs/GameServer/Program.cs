// Start of the game server stand-in: parses the options, starts GameServer.Server and runs until
// killed or until standard input closes.
//   --port N          port on 127.0.0.1 (0, the default, picks a free one)
//   --version V       version announced by checkGameVersion (default 1.1, the client's)
//   --maintenance T   refuse checkGameVersion with maintenance text T (--btn B sets its button)
//   --ftp HOST:PORT   FTP server of the resource packs (default 127.0.0.1:2121)
//   --data FILE       data file (default Data/data.xml beside the program)
//   --no-stdin        do not stop when standard input closes (for runs in the background)
using System;
using System.Threading;

namespace GameServer
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			Server server = new Server();
			int port = 0;
			bool waitStdin = true;
			for (int i = 0; i < args.Length; i++)
			{
				string value = i + 1 < args.Length ? args[i + 1] : null;
				switch (args[i])
				{
				case "--port": port = int.Parse(value); i++; break;
				case "--version": server.Version = value; i++; break;
				case "--maintenance": server.Maintenance = value; i++; break;
				case "--btn": server.MaintenanceBtn = value; i++; break;
				case "--ftp": server.Ftp = value; i++; break;
				case "--data": server.DataFile = value; i++; break;
				case "--no-stdin": waitStdin = false; break;
				default:
					Console.Error.WriteLine("unknown option " + args[i]);
					return 2;
				}
			}
			port = server.Start(port);
			Console.WriteLine("listening on 127.0.0.1:" + port);
			if (waitStdin)
			{
				while (Console.In.ReadLine() != null)
				{
				}
			}
			else
				Thread.Sleep(Timeout.Infinite);
			server.Stop();
			return 0;
		}
	}
}
