/*
 * Builds the lobby, scene "Scence", the same way the machine is built. BuildLobbyScene runs
 * BuildScence only for that name. BuildScence creates the object tree under an inactive root,
 * wires fields, calls EngineHost.FillBlanks, then hides, stills and reparents what the fill
 * produced and activates the root last. AddLobbyAlerts merges the lobby's popup scripts into the
 * shared style table, and SetUpLobbyAlert prepares one popup prefab per style. NewAtlas and
 * Frames, which the game scene also uses, give animations their frame lists. AlertButton opens a
 * popup on a tap and can send one message after it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Example {
	/// <summary>
	/// The lobby (scene Scence) and the popups it opens.
	/// </summary>
	public static partial class Scenes {

		/// <summary>
		/// Pairs each lobby popup style with the script type its prefab carries.
		/// </summary>
		static readonly Dictionary<EM_AlertStyle, Type> LobbyAlertScripts = new Dictionary<EM_AlertStyle, Type> {
			{ EM_AlertStyle.MessageBox, typeof(MessageBox_pre) },
			{ EM_AlertStyle.topRankInfo, typeof(TopRankInfo_pre) },
			{ EM_AlertStyle.AboutUs, typeof(AboutUs_pre) },
			{ EM_AlertStyle.Setting, typeof(SettingGame_pre) },
			{ EM_AlertStyle.GoToRate, typeof(GoToRate_pre) },
			{ EM_AlertStyle.InBox, typeof(InBoxInfo_pre) },
			{ EM_AlertStyle.MoneyNotEnough, typeof(MoneyNotEnough_pre) },
			{ EM_AlertStyle.ActiveInfo, typeof(ActiveInfo_pre) },
			{ EM_AlertStyle.LoadingAnim, typeof(LoadingAnim_pre) },
			{ EM_AlertStyle.Shop, typeof(Shop_pre) },
			{ EM_AlertStyle.NeedFBLogin, typeof(NeedFBLogin_pre) },
			{ EM_AlertStyle.InviteFriend, typeof(InviteFriend_pre) },
			{ EM_AlertStyle.SendGift, typeof(SendGift_pre) },
			{ EM_AlertStyle.ShopPayEnd, typeof(ShopPayEnd_pre) },
			{ EM_AlertStyle.DayBouns, typeof(DayBonusNew_pre) },
			{ EM_AlertStyle.DownLoadConfirm, typeof(DownLoadConfirm_pre) },
			{ EM_AlertStyle.DownLoadInfo, typeof(DownLoadInfo_pre) },
			{ EM_AlertStyle.VipInfo, typeof(VipInfo_pre) },
			{ EM_AlertStyle.CheckBag, typeof(CheckBag_pre) },
			{ EM_AlertStyle.NotEnoughCoinsInfo, typeof(NotEnoughCoinBox_pre) },
			{ EM_AlertStyle.NotEnoughCoinsAd, typeof(MoneyNotEnoughAd_pre) },
		};

		static partial void AddLobbyAlerts(Dictionary<EM_AlertStyle, Type> scripts){
			// Like the game table, this merge overwrites a style that is already present instead
			// of throwing.
			foreach( KeyValuePair<EM_AlertStyle, Type> kv in LobbyAlertScripts ){
				scripts[kv.Key] = kv.Value;
			}
		}

		#region Popups
		static partial void SetUpLobbyAlert(EM_AlertStyle style, GameObject prefab){
			switch( style ){
			case EM_AlertStyle.Shop:
				// Six packs; a tap sends OnSelItem to the window.
				Shop_pre shop = prefab.GetComponent<Shop_pre>();
				ShopItem_pre[] items = new ShopItem_pre[6];
				for( int i = 0; i < 6; i++ ){
					// Items are named and numbered from 1: items[0] is Item1 with ItemIndex 1, and
					// items[5] is Item6 with ItemIndex 6.
					items[i] = Child(prefab, "Item" + (i + 1), true).AddComponent<ShopItem_pre>();
					items[i].ItemIndex = i + 1;
					items[i].ShopObj = prefab;
				}
				shop.Item1 = items[0]; shop.Item2 = items[1]; shop.Item3 = items[2];
				shop.Item4 = items[3]; shop.Item5 = items[4]; shop.Item6 = items[5];
				// Runs after the six items exist and before ShopView is read, since ShopView is
				// set nowhere above.
				EngineHost.FillBlanks(prefab);
				shop.ShopView.SetActive(false);
				break;
			case EM_AlertStyle.DayBouns:
				// 15 wheel slots and 4 VIP wheel lines.
				DayBonusNew_pre day = prefab.GetComponent<DayBonusNew_pre>();
				for( int i = 0; i < 15; i++ ){
					// Add appends, so the 15 slot labels follow whatever the list already holds.
					// They sit under TurntablePre's object.
					day.TurntableList.Add(Child(day.TurntablePre.gameObject, "Slot" + i, true).AddComponent<UILabel>());
				}
				for( int i = 0; i < 4; i++ ){
					// Name and value labels are added in pairs, so index i of each list refers to
					// the same VIP line.
					day.VipNameList.Add(Child(prefab, "VipName" + i, true).AddComponent<UILabel>());
					day.VipValueList.Add(Child(prefab, "VipValue" + i, true).AddComponent<UILabel>());
				}
				// Here the end tween is only disabled; its length and end message are left as the
				// prefab has them.
				day.EndTween.enabled = false;
				day.SecondPre.SetActive(false);
				break;
			case EM_AlertStyle.CheckBag:
				CheckBag_pre bag = prefab.GetComponent<CheckBag_pre>();
				// The row template sits under an inactive Prefabs holder inside the popup, so
				// copies start active. UIDragPanelContents lets a drag on a row move the list.
				GameObject bagRow = Child(Child(prefab, "Prefabs", false), "BagInfoPre", true);
				bagRow.AddComponent<BagInfo_pre>();
				bagRow.AddComponent<UIDragPanelContents>();
				bag.BagInfoPre = bagRow;
				EngineHost.FillBlanks(prefab);
				// The second waiting object is hidden after the fill, which is where it comes
				// from.
				bag.WaitAnimObj2.SetActive(false);
				break;
			case EM_AlertStyle.InBox:
				InBoxInfo_pre inBox = prefab.GetComponent<InBoxInfo_pre>();
				GameObject newsRow = Child(Child(prefab, "Prefabs", false), "InfoPre", true);
				newsRow.AddComponent<InBoxListBox_pre>();
				inBox.InfoPre = newsRow;
				// FillBlanks runs after the row template is attached, as in the other list popups.
				EngineHost.FillBlanks(prefab);
				break;
			case EM_AlertStyle.topRankInfo:
				prefab.GetComponent<TopRankInfo_pre>().WaitAnimObj.SetActive(false);
				break;
			case EM_AlertStyle.NotEnoughCoinsAd:
				// Only the waiting spinner shows until the ad plug-in answers.
				MoneyNotEnoughAd_pre ad = prefab.GetComponent<MoneyNotEnoughAd_pre>();
				// All five states start hidden.
				foreach( GameObject panel in new GameObject[]{ ad.MoneyNotEnoughMainFisrt, ad.MoneyNotEnoughMain, ad.MoneyNotEnoughNoOffer, ad.MoneyNotEnoughNoError, ad.MoneyNotEnoughSuccess } ){
					panel.SetActive(false);
				}
				break;
			}
		}
		#endregion

		#region Scence
		static partial void BuildLobbyScene(string name, ref bool built){
			// The name check matches the game builder. On any other name, built keeps its value.
			if( name != "Scence" ){
				return;
			}
			BuildScence();
			built = true;
		}

		static void BuildScence(){
			GameObject root = new GameObject("ScenceView");
			// The root stays inactive while wired, so no lobby script starts before the final
			// SetActive(true).
			root.SetActive(false);
			ScenceView view = root.AddComponent<ScenceView>();
			// Templates: active objects under an inactive holder, so copies start active.
			GameObject prefabs = Child(root, "Prefabs", false);

			// The settings menu (toggled by OnClickSetting) and its about and rate buttons.
			GameObject setting = Child(root, "SettingPanel", false);
			// The settings panel starts inactive and carries its own script. The view holds it.
			setting.AddComponent<SettingGame_pre>();
			view.SettingPanel = setting;
			// These two buttons only open popups; they send no extra message.
			Child(setting, "AboutBtn", true).AddComponent<AlertButton>().Style = EM_AlertStyle.AboutUs;
			Child(setting, "RateBtn", true).AddComponent<AlertButton>().Style = EM_AlertStyle.GoToRate;

			// The news button clears the badge; the gift bag button.
			AlertButton news = Child(root, "NewsBtn", true).AddComponent<AlertButton>();
			news.Style = EM_AlertStyle.InBox;
			news.Target = root;
			// The tap opens the InBox popup first, then sends SetOff to the root, where ScenceView
			// is.
			news.Message = "SetOff";
			Child(root, "BagBtn", true).AddComponent<AlertButton>().Style = EM_AlertStyle.CheckBag;

			GameObject gold = Child(root, "GoldGiftsFriendBox", true);
			// The coin animation sits inside the gift box, and its atlas and frames are set after
			// the fill.
			gold.AddComponent<GoldGiftsFriendBox_pre>().addCoinsAnim = Child(gold, "AddCoinsAnim", true).AddComponent<ScenceAddCoins_pre>();

			GameObject collect = Child(root, "CollectBox", true);
			CollectBox_pre collectBox = collect.AddComponent<CollectBox_pre>();
			collectBox.BonusAnim = Child(collect, "BonusAnim", true).AddComponent<BonusAnim_pre>();

			GameObject level = Child(root, "LvExpShow", true);
			LvExpShow_pre lvExp = level.AddComponent<LvExpShow_pre>();
			// Same history wiring as the game scene: the list roots at itself and uses a bare
			// UILabel row template.
			lvExp.HistoryInfo = Child(level, "HistoryInfo", false).AddComponent<RaceScenceHistory_pre>();
			lvExp.HistoryInfo.HistoryRoot = lvExp.HistoryInfo.transform;
			lvExp.HistoryInfo.HistoryPre = Child(prefabs, "HistoryPre", true);
			lvExp.HistoryInfo.HistoryPre.AddComponent<UILabel>();

			// The carousel of machine pages and its page dots.
			GameObject sel = Child(root, "SelScence", true);
			SelScenceMgr selMgr = sel.AddComponent<SelScenceMgr>();
			// Unlike the game's pay table, this ChildRoot is active from the start.
			GameObject childRoot = Child(sel, "ChildRoot", true);
			childRoot.AddComponent<UICenterOnChild>();
			childRoot.AddComponent<GroupCenterOnChild>();
			selMgr.ChildRoot = childRoot.transform;
			selMgr.ScenceSelectScr = Child(sel, "ScenceSelect", true).AddComponent<ScenceSelectBGMgr>();
			selMgr.ScenceSelectPre = Child(prefabs, "ScenceSelectPre", true);
			selMgr.ScenceSelectPre.AddComponent<UISprite>();
			GameObject box = Child(prefabs, "MissionBoxPre", true);
			MissionBox_pre missionBox = box.AddComponent<MissionBox_pre>();
			missionBox.MissionAnim = Child(box, "MissionAnim", true).AddComponent<MissionAnim_pre>();
			missionBox.IconEffPre = Child(prefabs, "IconEffPre", true);
			selMgr.MissionGroupPre = Child(prefabs, "MissionGroupPre", true);
			// The group template holds the mission box template. Both sit under the inactive
			// Prefabs holder.
			selMgr.MissionGroupPre.AddComponent<MissionGroup_pre>().MissionBoxObj = box;

			// The lobby tutorial, over the collect box.
			GameObject tips = Child(root, "NoviceTips", false);
			NoviceTipsScence_pre novice = tips.AddComponent<NoviceTipsScence_pre>();
			novice.Anim1 = Child(tips, "Anim1", false).AddComponent<Anim_300x300_pre>();
			novice.Anim2 = Child(tips, "Anim2", false).AddComponent<Anim_300x300_pre>();
			novice.Anim1_Obj = Child(tips, "Anim1_Obj", false);
			novice.Anim2_Obj = Child(tips, "Anim2_Obj", false);
			novice.WelcomeAlert = Child(tips, "WelcomeAlert", true);
			novice.Background = Child(tips, "Background", true);
			Child(novice.Background, "BackSprite", true).AddComponent<UISprite>();
			novice.CollectBox = collect;
			// The tutorial and the collect box each hold the other.
			collectBox.NoviceTipsScr = novice;
			view.NoviceTips = tips;

			// Everything read below, such as SnowDown, BuyEffect and the mission box's parts, is
			// set nowhere above, so the fill must run first.
			EngineHost.FillBlanks(root);

			// What the scene file has hidden or still.
			view.SnowDown.SetActive(false);
			view.BuyEffect.SetActive(false);
			view.waitAnim.SetActive(false);
			lvExp.AddExpAnim.enabled = false;
			lvExp.ShowCountAnim.enabled = false;
			// The tweens are wired by hand instead of through Finish, so their lengths stay as the
			// fill left them. In the game scene they are set to 0.3 s.
			lvExp.ShowCountAnim.eventReceiver = level;
			lvExp.ShowCountAnim.callWhenFinished = "CountInfoMoveEnd";
			lvExp.HistoryAnim.enabled = false;
			lvExp.HistoryAnim.eventReceiver = level;
			lvExp.HistoryAnim.callWhenFinished = "OnHistoryEnd";
			// The tile's lock note, race panel and download marker hold their widgets.
			missionBox.UnLockInfo.transform.parent = missionBox.LockObj.transform;
			missionBox.ShowLockAnim.transform.parent = missionBox.LockObj.transform;
			foreach( Component part in new Component[]{ missionBox.PoolNum, missionBox.PlayerNum, missionBox.CloseTime, missionBox.CloseSlider, missionBox.SliderFontImg } ){
				// The five parts follow the race panel in the same way.
				part.transform.parent = missionBox.RacePanel.transform;
			}
			missionBox.NeedDownImg.transform.parent = missionBox.DownObj.transform;
			missionBox.DownLoadSlider.transform.parent = missionBox.DownObj.transform;
			missionBox.ShowLockAnim.enabled = false;
			// The lock note's tween is stilled, and its end point is set to 60 units above the
			// origin.
			missionBox.ShowLockAnim.to = new Vector3(0f, 60f, 0f);
			foreach( UISprite badge in new UISprite[]{ missionBox.FeatureGameIcon, missionBox.NewGameIcon, missionBox.HighRollerIcon, missionBox.HotIcon, missionBox.VipIcon } ){
				// All five badges start disabled.
				badge.enabled = false;
			}
			// Frame lists of the animations: the tile icon's 18 frames (it counts to 18), the coins'
			// and the tutorial pointer's.
			Frames(missionBox.MissionAnim.AnimAtlas, 19);
			Frames(gold.GetComponent<GoldGiftsFriendBox_pre>().addCoinsAnim.AnimSprite.atlas = NewAtlas(gold, "AddCoinsAtlas"), 10);
			Frames(novice.Anim1.AnimSprite.atlas = NewAtlas(novice.Anim1.gameObject, "PointAtlas"), 8);
			Frames(novice.Anim2.AnimSprite.atlas = NewAtlas(novice.Anim2.gameObject, "PointAtlas"), 8);

			root.SetActive(true);
		}

		static UIAtlas NewAtlas(GameObject owner, string name){
			// The atlas gets an active child of its own under owner.
			return Child(owner, name, true).AddComponent<UIAtlas>();
		}

		/// <summary>
		/// Sprite names "01".."NN", the frames AnimHandle plays.
		/// </summary>
		static void Frames(UIAtlas atlas, int count){
			// Clearing first makes repeated calls replace the list instead of extending it.
			atlas.spriteNames.Clear();
			for( int i = 1; i <= count; i++ ){
				// "00" pads to two digits: 1 gives "01", 9 gives "09", 10 gives "10".
				atlas.spriteNames.Add(i.ToString("00"));
			}
		}
		#endregion
	}

	/// <summary>
	/// A scene button that opens a popup which no script of the game opens (news, gift bag, about,
	/// rate), as the scene's button wiring does; it may also send a message (the news button clears
	/// the lobby's badge).
	/// </summary>
	public class AlertButton : MonoBehaviour {

		/// <summary>
		/// Target and Message are optional. Without both, a tap only opens the popup.
		/// </summary>
		public EM_AlertStyle Style;
		public GameObject Target;
		public string Message = string.Empty;

		void OnClick(){
			// No collider check happens here, and the popup opens before any message is sent.
			ControlManager.instance.m_AlertMgr.F_ShowAlert(Style, string.Empty, null, string.Empty, true);
			// The message is sent only when both a target and a non-empty name are set.
			if( Target != null && !string.IsNullOrEmpty(Message) ){
				Target.SendMessage(Message, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
