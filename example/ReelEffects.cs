using System;
using System.Collections.Generic;
using UnityEngine;

namespace Example {
	/// <summary>
	/// The reel effects of scene Game (SlotsRewardMgr's templates): the wild changes, the standing
	/// and locked wilds, the blocks, the big icon, the reveal and the middle big icon. Their frame
	/// sheets share the GameView atlases whose textures GameView swaps for the machine pack's, as
	/// the scene's prefabs do.
	/// </summary>
	public static partial class Scenes {

		// Big-icon sheets the scene holds (GameView.BigIconAdminList): icons 8, 9 and 10 of a machine.
		const int BigIconSheets = 3;

		static void BuildReelEffects(GameView view, SlotsRewardMgr rewardMgr, GameObject prefabs){
			// The atlases GameView fills from the pack (change wild, blocks, big icons).
			view.SpecChangeAtlas = FrameAtlas(view.gameObject, "SpecChangeAtlas", 10);
			view.ChangeingAtlas = FrameAtlas(view.gameObject, "ChangeingAtlas", 20);
			view.Round2x2Atlas = FrameAtlas(view.gameObject, "Round2x2Atlas", 10);
			view.Round3x3Atlas = FrameAtlas(view.gameObject, "Round3x3Atlas", 10);
			view.BigIconAdminList.Clear();
			for( int i = 0; i < BigIconSheets; i++ ){
				view.BigIconAdminList.Add(FrameAtlas(view.gameObject, "BigIconAtlas" + i, 10));
			}

			// A wild on a cell (changed, landed or locked), with the burst of a landing.
			RewardAnim_pre wild = rewardMgr.RewardAnim_pre.GetComponent<RewardAnim_pre>();
			wild.WildSpr = Child(wild.gameObject, "WildSpr", true).AddComponent<UISprite>();
			wild.WildAtlas = FrameAtlas(wild.gameObject, "WildAtlas", 10);
			wild.Boom = Child(wild.gameObject, "Boom", false);

			// The reel-by-reel change plays once over the reels (2 s), then removes itself.
			GameObject changing = rewardMgr.ChangeingAnim_pre;
			changing.AddComponent<ChangeWildAnim_pre>();
			SceneFrames changingFrames = changing.AddComponent<SceneFrames>();
			changingFrames.Sprite = Sprite(changing, "ChangingSpr", view.ChangeingAtlas, "01");
			changingFrames.EndMessage = "PlayAnimEnd";
			// The wild icons that start a change show the machine's "Play" sheet.
			Sprite(rewardMgr.ChangeIconAnim_pre, "ChangeIconSpr", view.SpecChangeAtlas, "01");

			// The standing wild: 11 start frames, then 22 that loop.
			StandWildAnim_pre stand = rewardMgr.StandWildAnim_pre.GetComponent<StandWildAnim_pre>();
			stand.StandWildStart = FrameAtlas(stand.gameObject, "StandWildStart", 11);
			stand.StandWildLoop = FrameAtlas(stand.gameObject, "StandWildLoop", 22);

			CombBlockAnim_pre block = rewardMgr.CombBoxAnim_pre.GetComponent<CombBlockAnim_pre>();
			block.Comb2x2Atlas = view.Round2x2Atlas;
			block.Comb3x3Atlas = view.Round3x3Atlas;
			rewardMgr.BigIconAnim_pre.GetComponent<BigIconAnim_pre>().BigIconAnimAtlasList = view.BigIconAdminList;

			// A reveal cell plays its sheet (10 frames) until the cell turns.
			RevealSon_pre reveal = rewardMgr.RevealMainPre.GetComponent<RevealMain_pre>().IconAdnim.GetComponent<RevealSon_pre>();
			reveal.m_speedUpAtlas = FrameAtlas(reveal.gameObject, "RevealAtlas", 10);
			reveal.SpecAnimImg = Child(reveal.gameObject, "SpecAnimImg", true).AddComponent<UISprite>();
			reveal.SpecAnimImg.enabled = false;
			reveal.EndTween = reveal.SpecAnimImg.gameObject.AddComponent<TweenScale>();
			reveal.EndTween.enabled = false;

			// Anticipation: the frame sheet, or the scene's glow when the pack has none.
			SpeedUpAnim_pre speedUp = rewardMgr.Slot5_3Obj.speedUpAnim_pre.GetComponent<SpeedUpAnim_pre>();
			GameObject glow = Child(prefabs, "SpeedEff", true);
			glow.AddComponent<UISprite>();
			speedUp.SpeedEffList = new List<GameObject>{ glow };

			// A middle big icon fades in, then the next one follows.
			MiddleBigIconSon_pre middle = rewardMgr.MiddleBigIconMainPre.GetComponent<MiddleBigIconMain_pre>().IconAdnim.GetComponent<MiddleBigIconSon_pre>();
			middle.m_BigIcon = Child(middle.gameObject, "BigIcon", true).AddComponent<UISprite>();
			middle.m_BigIcon.enabled = false;
			middle.m_BIgIconAlpha = middle.m_BigIcon.gameObject.AddComponent<TweenAlpha>();
			middle.m_BIgIconAlpha.from = 0f;
			Finish(middle.m_BIgIconAlpha, middle.gameObject, "OnNextPlayAnim", 1f);
		}

		// The combination movie's popup: the movie starts when the popup shows.
		static void SetUpMovieAlert(GameObject prefab){
			PlayGameMovie_pre movie = prefab.GetComponent<PlayGameMovie_pre>();
			movie.PlayMovie = Child(prefab, "PlayMovie", false).AddComponent<MMT.MobileMovieTexture>();
		}

		static UIAtlas FrameAtlas(GameObject owner, string name, int frames){
			UIAtlas atlas = NewAtlas(owner, name);
			Frames(atlas, frames);
			return atlas;
		}
	}

	/// <summary>
	/// A sprite animation of the scene (an animation clip with an end event): plays the frames of
	/// its sprite's atlas once, then sends EndMessage to its object.
	/// </summary>
	public class SceneFrames : MonoBehaviour {

		public UISprite Sprite;
		public string EndMessage = string.Empty;
		public int FramesPerSecond = 10;

		AnimHandle m_Anim = new AnimHandle();

		void Start(){
			m_Anim.F_AddAnimAtlas(Sprite.atlas);
			m_Anim.F_SetPlayAnimObj(Sprite);
			m_Anim.AnimPlaySpeed = FramesPerSecond;
			m_Anim.F_StartPlayAnim(true, false, null, string.Empty);
		}

		void Update(){
			m_Anim.F_Update();
			if( !m_Anim.IsPlayingAnim && EndMessage != string.Empty ){
				string end = EndMessage;
				EndMessage = string.Empty;
				SendMessage(end, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
