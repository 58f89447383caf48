using System;
using System.Collections.Generic;
using UnityEngine;

namespace Example {
	/// <summary>
	/// Builds what Unity's scene files would hold: the persistent DataMgr object with its popup
	/// templates, and each scene. The only place that knows a scene's layout.
	/// </summary>
	public static partial class Scenes {

		/// <summary>
		/// The version-check address given to PhoneHelper, as its inspector field would be.
		/// </summary>
		public static string CheckVerAdd = "http://127.0.0.1/checkGameVersion";

		/// <summary>
		/// The popup script of each alert style that has one.
		/// </summary>
		static readonly Dictionary<EM_AlertStyle, Type> AlertScripts = new Dictionary<EM_AlertStyle, Type>();

		static readonly Dictionary<EM_AlertStyle, Type> LoginAlertScripts = new Dictionary<EM_AlertStyle, Type> {
			{ EM_AlertStyle.ContactUs, typeof(ContactUs_pre) },
			{ EM_AlertStyle.NewVersionUpdate, typeof(NeedUpdateVer_pre) },
			{ EM_AlertStyle.errInfo, typeof(ErrInfo_pre) },
			{ EM_AlertStyle.Quit, typeof(QuitConfirm_pre) },
			{ EM_AlertStyle.CastWindow, typeof(CastWindow) },
			{ EM_AlertStyle.CastWindow2, typeof(CastWindow2) },
		};

		/// <summary>
		/// Starts the game: the DataMgr object, then scene UserLogin.
		/// </summary>
		public static void StartGame(){
			EngineHost.SceneBuilder = Build;
			BuildDataMgr();
			EngineHost.LoadLevelNow("UserLogin");
		}

		public static void Build(string name){
			bool built = false;
			switch( name ){
			case "UserLogin": BuildUserLogin(); built = true; break;
			}
			BuildLobbyScene(name, ref built);
			BuildGameScene(name, ref built);
			BuildMiniGameScene(name, ref built);
			if( !built ){
				Console.WriteLine("[scene] no scene named " + name);
			}
		}

		// Each part of the game adds its scenes and its popups in its own file.
		static partial void BuildLobbyScene(string name, ref bool built);
		static partial void BuildGameScene(string name, ref bool built);
		static partial void BuildMiniGameScene(string name, ref bool built);
		static partial void AddLobbyAlerts(Dictionary<EM_AlertStyle, Type> scripts);
		static partial void AddGameAlerts(Dictionary<EM_AlertStyle, Type> scripts);
		// Wires what a popup template needs beyond blank widgets (its own prefabs, references).
		static partial void SetUpLobbyAlert(EM_AlertStyle style, GameObject prefab);
		static partial void SetUpGameAlert(EM_AlertStyle style, GameObject prefab);

		#region DataMgr
		public static GameObject BuildDataMgr(){
			AlertScripts.Clear();
			foreach( KeyValuePair<EM_AlertStyle, Type> kv in LoginAlertScripts ){
				AlertScripts[kv.Key] = kv.Value;
			}
			AddLobbyAlerts(AlertScripts);
			AddGameAlerts(AlertScripts);

			GameObject dataMgr = new GameObject("DataMgr");
			dataMgr.SetActive(false);
			dataMgr.AddComponent<ControlManager>();

			AlertMgr alertMgr = dataMgr.AddComponent<AlertMgr>();
			alertMgr.m_AlertRoot = Child(dataMgr, "AlertRoot", true);
			alertMgr.m_AlertBack = Child(alertMgr.m_AlertRoot, "AlertBack", false).AddComponent<UISprite>();
			GameObject templates = Child(dataMgr, "Prefabs", false);
			foreach( EM_AlertStyle style in Enum.GetValues(typeof(EM_AlertStyle)) ){
				Type script;
				GameObject prefab = null;
				if( AlertScripts.TryGetValue(style, out script) ){
					prefab = Child(templates, style.ToString(), true);
					prefab.AddComponent(script);
					EngineHost.FillBlanks(prefab);
					SetUpLobbyAlert(style, prefab);
					SetUpGameAlert(style, prefab);
				}
				alertMgr.m_AlertPrefabs.Add(prefab);
			}

			dataMgr.AddComponent<PhoneHelper>().m_CheckVerAdd = CheckVerAdd;
			// ResHelper's FTP login: the pack server's account.
			ResHelper resHelper = dataMgr.AddComponent<ResHelper>();
			resHelper.m_FtpUserName = GameServer.FtpHost.User;
			resHelper.m_FtpPassWord = GameServer.FtpHost.Password;

			// The on-screen debug console: a label template cloned into a grid.
			DebugManger debug = Child(dataMgr, "DebugConsole", true).AddComponent<DebugManger>();
			EngineHost.FillBlanks(debug.gameObject);
			dataMgr.SetActive(true);
			return dataMgr;
		}
		#endregion

		#region UserLogin
		static void BuildUserLogin(){
			GameObject view = new GameObject("UserLoginView");
			view.SetActive(false);
			UserLoginView loginView = view.AddComponent<UserLoginView>();

			GameObject init = Child(view, "InitPanel", true);
			loginView.InitPanel = init.AddComponent<UserInitMgr>();
			loginView.InitPanel.ViewObj = view;

			GameObject login = Child(view, "LoginPanel", false);
			loginView.LoginPanel = login.AddComponent<UserLoginMgr>();
			loginView.LoginPanel.ViewObj = view;

			GameObject loading = Child(view, "LoadingPanel", false);
			loginView.LoadingPanel = loading.AddComponent<UserLoadingMgr>();
			loginView.LoadingPanel.ViewObj = view;

			EngineHost.FillBlanks(view);
			loginView.LoadingPanel.PrecentObj.SetActive(false);
			view.SetActive(true);
		}
		#endregion

		static GameObject Child(GameObject parent, string name, bool active){
			GameObject obj = new GameObject(name);
			obj.transform.parent = parent.transform;
			obj.SetActive(active);
			return obj;
		}
	}
}
