using System;
using UnityEngine;

namespace Example {
	/// <summary>
	/// The start: the game server stand-in on 127.0.0.1, then the game, driven by typed commands
	/// (one a line on standard input).
	/// </summary>
	public static class Program {

		public static int Main(string[] args){
			EngineHost.Verbose = Environment.GetEnvironmentVariable("SLOTS_VERBOSE") == "1";
			GameServer.Server server = new GameServer.Server();
			// Options come in name and value pairs: an unknown name is skipped along with its
			// value, and a last name with no value is ignored.
			for( int i = 0; i + 1 < args.Length; i += 2 ){
				switch( args[i] ){
				case "--data": EngineHost.DataPath = args[i + 1]; break;
				case "--server-version": server.Version = args[i + 1]; break;
				case "--maintenance": server.Maintenance = args[i + 1]; break;
				case "--spins": server.QueueSpinFile(args[i + 1]); break;
				case "--not-enough": server.NotEnoughShop = int.Parse(args[i + 1]); break;
				case "--level": server.StartLevel = int.Parse(args[i + 1]); break;
				}
			}
			int port = server.Start(0);
			Scenes.CheckVerAdd = "http://127.0.0.1:" + port + "/checkGameVersion";
			Console.WriteLine("game server stand-in on 127.0.0.1:" + port);
			// The machine packs, by FTP as ResHelper downloads them.
			GameServer.FtpHost ftp = new GameServer.FtpHost();
			server.Ftp = ftp.Start(System.IO.Path.Combine(System.IO.Path.GetTempPath(), "slots-ftp-" + Guid.NewGuid().ToString("N")), server.MachineNames());
			Console.WriteLine("machine packs by FTP on " + server.Ftp);

			Scenes.StartGame();
			EngineHost.Run(EngineHost.FrameStep);

			string line;
			// ReadLine returns null at the end of input, which ends the loop just as quit does.
			while( !EngineHost.QuitRequested && (line = Console.ReadLine()) != null ){
				if( !Host.Command(line, Console.WriteLine) ){
					break;
				}
			}
			Console.WriteLine("quit");
			server.Stop();
			ftp.Dispose();
			return 0;
		}
	}
}
