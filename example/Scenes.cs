using System;
using System.Collections.Generic;
using UnityEngine;

namespace Example {
	/// <summary>
	/// Builds what Unity's scene files would hold: the persistent DataMgr object with its popup
	/// templates, and each scene. The only place that knows a scene's layout.
	/// </summary>
	public static class Scenes {

		/// <summary>
		/// The version-check address given to PhoneHelper, as its inspector field would be.
		/// </summary>
		public static string CheckVerAdd = "http://127.0.0.1/checkGameVersion";

		/// <summary>
		/// The popup script of each alert style that has one.
		/// </summary>
		static readonly Dictionary<EM_AlertStyle, Type> AlertScripts = new Dictionary<EM_AlertStyle, Type> {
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
			switch( name ){
			case "UserLogin": BuildUserLogin(); break;
			default: Console.WriteLine("[scene] no scene named " + name); break;
			}
		}

		#region DataMgr
		public static GameObject BuildDataMgr(){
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
				}
				alertMgr.m_AlertPrefabs.Add(prefab);
			}

			dataMgr.AddComponent<PhoneHelper>().m_CheckVerAdd = CheckVerAdd;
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
