using System;
using UnityEngine;

namespace Example {
	/// <summary>
	/// The bonus mini-game scenes (MiniGame, Redouble, SameDouble, PicksDouble, PicksMutli): one
	/// pick-a-box layout, as the scripts are the same for each.
	/// </summary>
	public static partial class Scenes {

		static readonly string[] MiniGameScenes = { "MiniGame", "Redouble", "SameDouble", "PicksDouble", "PicksMutli" };

		/// <summary>
		/// Boxes of the scene, as many as the server's game has (GameServer.Server.MiniGameBoxNum).
		/// </summary>
		public const int MiniGameBoxNum = 12;

		static partial void BuildMiniGameScene(string name, ref bool built){
			if( Array.IndexOf(MiniGameScenes, name) < 0 ){
				return;
			}
			BuildMiniGame();
			built = true;
		}

		// MiniGameView: the boxes under their controller (4 x 3), the total and the start window.
		// The boxes, the total and the window are hidden until the controller has the server's game.
		static void BuildMiniGame(){
			GameObject root = new GameObject("MiniGameView");
			root.SetActive(false);
			Child(root, "BackGround", true).AddComponent<UISprite>().spriteName = "MiniGameBack";

			GameObject boxRoot = Child(root, "SelBoxs", true);
			MiniGameMgr mgr = boxRoot.AddComponent<MiniGameMgr>();
			mgr.SelBoxs = new SelectBox_pre[MiniGameBoxNum];
			for( int i = 0; i < MiniGameBoxNum; i++ ){
				GameObject box = Child(boxRoot, "Box_" + i, false);
				box.transform.localPosition = new Vector3((i % 4 - 1.5f) * 200f, 120f - i / 4 * 200f, 0f);
				mgr.SelBoxs[i] = box.AddComponent<SelectBox_pre>();
				mgr.SelBoxs[i].SelectClickBox = box.AddComponent<BoxCollider>();
			}

			GameObject info = Child(root, "GameInfo", false);
			mgr.GameInfo = info.AddComponent<GameInfo_pre>();

			GameObject startWin = Child(root, "StartWin", false);
			mgr.StartWin = startWin.AddComponent<StartWin_pre>();
			GameObject startBtn = Child(startWin, "StartBtn", true);
			mgr.StartWin.StartBtn = startBtn.AddComponent<BoxCollider>();
			SceneButton btn = startBtn.AddComponent<SceneButton>();
			btn.Target = boxRoot;
			btn.Click = "OnClickStart";
			mgr.StartWin.ImgStartBtn = Child(startBtn, "ImgStartBtn", true).AddComponent<UISprite>();
			mgr.StartWin.ImgStartWin = Child(startWin, "ImgStartWin", true).AddComponent<UISprite>();
			// The words of the window's art.
			Child(mgr.StartWin.ImgStartWin.gameObject, "Info", true).AddComponent<UILabel>().text = "PICK A BOX";
			Child(startBtn, "StartLab", true).AddComponent<UILabel>().text = "START";

			EngineHost.FillBlanks(root);

			// What the scene file has still: the reveal tweens play when a box opens.
			foreach( SelectBox_pre box in mgr.SelBoxs ){
				foreach( UITweener tween in new UITweener[]{ box.m_covertTweenShow, box.ContentTween, box.ScoreTween } ){
					tween.enabled = false;
					tween.duration = 0.3f;
				}
			}
			root.SetActive(true);
		}
	}
}
