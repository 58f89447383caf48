using System;
using System.IO;
using Example;
using UnityEngine;

namespace Tests {
	/// <summary>
	/// One run of the game as the start program joins it: the server stand-in on 127.0.0.1, a
	/// fresh data folder, the DataMgr object and scene UserLogin.
	/// </summary>
	public sealed class GameRun : IDisposable {

		public readonly GameServer.Server Server = new GameServer.Server();
		public readonly string DataPath;
		int m_Port;

		// A data folder of its own goes with the run; one given by the test is kept for its next run.
		readonly bool m_OwnData;

		public GameRun(string dataPath = null){
			m_OwnData = dataPath == null;
			DataPath = dataPath ?? Path.Combine(Path.GetTempPath(), "slots-test-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(DataPath);
			EngineHost.Reset();
			EngineHost.DataPath = DataPath;
			FB.Logout();
		}

		/// <summary>
		/// Starts the server and the game; settings of the server go before.
		/// </summary>
		public GameRun Start(float seconds = 1f){
			m_Port = Server.Start(0);
			Scenes.CheckVerAdd = "http://127.0.0.1:" + m_Port + "/checkGameVersion";
			Scenes.StartGame();
			EngineHost.Run(seconds);
			return this;
		}

		public int Port {
			get { return m_Port; }
		}

		public void Wait(float seconds){
			EngineHost.Run(seconds);
		}

		public void Do(string command){
			Host.Command(command, s => {});
		}

		public string Screen(){
			return Host.Screen();
		}

		public string Popup {
			get { return ControlManager.instance.m_AlertMgr.F_GetNowAlertName(); }
		}

		public DBMgr DB {
			get { return ControlManager.instance.m_DBMgr; }
		}

		public void Dispose(){
			EngineHost.Reset();
			Server.Stop();
			if( m_OwnData ){
				try {
					Directory.Delete(DataPath, true);
				} catch( IOException ) {
				}
			}
		}
	}
}
