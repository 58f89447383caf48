using System;
using System.Collections.Generic;
using UnityEngine;

namespace Example {
	/// <summary>
	/// The spin features of scene Game beyond the reels: the jackpot cells and tier popups
	/// (SlotsRewardMgr's JackPotMain template), the bars' roll tweens (SlotsAndRewardMgr's
	/// templates), and what the feature popups hold (the super win's collect button, the older pick
	/// popup's tiles).
	/// </summary>
	public static partial class Scenes {

		#region Game
		// After the scene's blanks are filled: the tweens as the prefabs set them.
		static void BuildFeatureEffects(SlotsRewardMgr rewardMgr, SlotsAndRewardMgr barMgr){
			// A jackpot cell flies a coin to each tier of the bar (1 s), then shows the tier popups.
			GameObject son = rewardMgr.JackPotMainPre.GetComponent<JackPotMain_pre>().IconAdnim;
			JackPotSon_pre sonScr = son.GetComponent<JackPotSon_pre>();
			TweenPosition[] flies = { sonScr.MiniTween, sonScr.MajorTween, sonScr.GrandTween };
			for( int i = 0; i < flies.Length; i++ ){
				Finish(flies[i], son, "OnMoveEnd", 1f);
				flies[i].to = new Vector3(-300f + 300f * i, 420f, -20f);
				flies[i].gameObject.SetActive(false);
			}
			// The tier popup: its collect button under the part that hides on collect.
			JackPotBonus_pre bonus = sonScr.JackPotBonus.GetComponent<JackPotBonus_pre>();
			GameObject collect = Button(bonus.StartObj, "CollectBtn", bonus.gameObject, "OnClickCollect");
			Child(collect, "CollectLab", true).AddComponent<UILabel>().text = "COLLECT";

			// The jackpot bar rolls its values (1 s), then writes them exactly; the Grand hint is
			// shown by the bar below the minimum bet.
			JackPotBar_pre bar = barMgr.JackPotPre.GetComponent<JackPotBar_pre>();
			Finish(bar.MiniMove, bar.gameObject, "OnEndMove", 1f);
			Finish(bar.MajorMove, bar.gameObject, string.Empty, 1f);
			Finish(bar.GrandMove, bar.gameObject, string.Empty, 1f);
			bar.GrandMinBetLab.transform.parent = bar.GrandMinBet.transform;
			bar.GrandMinBet.SetActive(false);
		}
		#endregion

		#region Popups
		static void SetUpFeatureAlert(EM_AlertStyle style, GameObject prefab){
			switch( style ){
			case EM_AlertStyle.SurperWinEff:
				// The collect button shows when the count-up ends; a tap closes the popup.
				GameObject collect = prefab.GetComponent<BigWinNew_pre>().WinCollect;
				collect.AddComponent<BoxCollider>();
				SceneButton btn = collect.AddComponent<SceneButton>();
				btn.Target = prefab;
				btn.Click = "OnClickClose";
				Child(collect, "CollectLab", true).AddComponent<UILabel>().text = "COLLECT";
				collect.SetActive(false);
				break;
			case EM_AlertStyle.DiamondBonus:
				// The title effects of the bars (tellers, named bonus, diamonds, icicles, Cupid's).
				DiamondBonus_Pre diamond = prefab.GetComponent<DiamondBonus_Pre>();
				diamond.TitleEff = new GameObject[5];
				for( int i = 0; i < diamond.TitleEff.Length; i++ ){
					diamond.TitleEff[i] = Child(prefab, "TitleEff_" + i, false);
				}
				break;
			case EM_AlertStyle.SpinBonus:
				// The older pick popup: its tiles, each a button of its own.
				SpinBonus_pre pick = prefab.GetComponent<SpinBonus_pre>();
				GameObject tile = Child(Child(prefab, "Prefabs", false), "SelectShowNum", true);
				SpinBonusBtn_pre tileScr = tile.AddComponent<SpinBonusBtn_pre>();
				tileScr.ClickBox = tile.AddComponent<BoxCollider>();
				pick.Pre_SelectShowNum = tile;
				EngineHost.FillBlanks(prefab);
				Finish(tileScr.CovertTween, tile, string.Empty, 0.3f);
				Finish(tileScr.ScoreTween, tile, string.Empty, 0.3f);
				Finish(tileScr.LabTween, tile, string.Empty, 0.3f);
				Frames(tileScr.m_speedUpAtlas, 10);
				break;
			}
		}
		#endregion
	}
}
