// The FTP server of the resource packs: writes each machine's pack (Packs.Build) to
// <root>/ms/<name>.assetbundle and serves the folder with Debian's python3-pyftpdlib
// (run by /usr/bin/python3) on 127.0.0.1, a free port, with the login src/ResHelper.cs uses.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace GameServer
{
	public sealed class FtpHost : IDisposable
	{
		public const string User = "ftp_user";
		public const string Password = "FTP_PASSWORD";

		public string Root { get; private set; }
		public int Port { get; private set; }

		Process m_Process;

		// pyftpdlib's server with one read-only user; binary from the start, since .NET's FtpWebRequest
		// asks SIZE before it sets a type and pyftpdlib refuses SIZE in ASCII mode.
		const string Script = "import sys\n"
			+ "from pyftpdlib.authorizers import DummyAuthorizer\n"
			+ "from pyftpdlib.handlers import FTPHandler\n"
			+ "from pyftpdlib.servers import FTPServer\n"
			+ "root, port, user, password = sys.argv[1], int(sys.argv[2]), sys.argv[3], sys.argv[4]\n"
			+ "auth = DummyAuthorizer()\n"
			+ "auth.add_user(user, password, root, perm='elr')\n"
			+ "class Handler(FTPHandler):\n"
			+ "    authorizer = auth\n"
			+ "    def on_connect(self):\n"
			+ "        self._current_type = 'i'\n"
			+ "FTPServer(('127.0.0.1', port), Handler).serve_forever()\n";

		/// <summary>Writes the packs under root and starts the FTP server; returns "127.0.0.1:port"
		/// for the game server's Ftp setting.</summary>
		public string Start(string root, IEnumerable<string> machineNames)
		{
			Root = Path.GetFullPath(root);
			string dir = Path.Combine(Root, "ms");
			Directory.CreateDirectory(dir);
			foreach (string name in machineNames)
				File.WriteAllBytes(Path.Combine(dir, name + ".assetbundle"), Packs.Build(name));

			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			Port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();

			ProcessStartInfo info = new ProcessStartInfo("/usr/bin/python3");
			foreach (string arg in new string[] { "-c", Script, Root, Port.ToString(), User, Password })
				info.ArgumentList.Add(arg);
			info.UseShellExecute = false;
			info.RedirectStandardOutput = true;
			info.RedirectStandardError = true;
			m_Process = Process.Start(info);
			m_Process.OutputDataReceived += delegate { };
			m_Process.ErrorDataReceived += delegate { };
			m_Process.BeginOutputReadLine();
			m_Process.BeginErrorReadLine();

			// Ready when it accepts a connection (at most ~5 s).
			for (int i = 0; i < 100; i++)
			{
				try
				{
					using (TcpClient client = new TcpClient())
					{
						client.Connect(IPAddress.Loopback, Port);
						break;
					}
				}
				catch (SocketException)
				{
					if (m_Process.HasExited)
						throw new InvalidOperationException("the FTP server did not start (apt-get install python3-pyftpdlib)");
					Thread.Sleep(50);
				}
			}
			return "127.0.0.1:" + Port;
		}

		public void Dispose()
		{
			if (m_Process != null && !m_Process.HasExited)
			{
				m_Process.Kill();
				m_Process.WaitForExit(2000);
			}
			m_Process = null;
		}
	}
}
