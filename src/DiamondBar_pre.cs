/*
 * Drives a collect bar on a slots machine. It shows the per-bet value, the current and full
 * counts, the bonus and a progress slider, and animates collected pieces flying into the bar when
 * a DiamondPoint event arrives. The string V_DiamondBarName picks the variant: "DiamondBar" and
 * "ArcticBar" go straight to timed point rounds, while "TellersBar" first plays one
 * Icon_16Anim_pre per listed position, and each of those calls EndIcon16_Anim back to start the
 * rounds. Update chains three timers (point rounds, finish delay, collect delay), and the last
 * step refreshes the numbers from the slots DB and sends DiamondPointEnd. InitDiamond or
 * InitTellers must run before events are handled, because they set m_myMission.
 */
using UnityEngine;
using System.Collections.Generic;
[AddComponentMenu("Slots/Prefab/DiamondBar_pre")]
public class DiamondBar_pre : ViewBase, EventHandler
{

	public UILabel Bonus;
	public UILabel Diamond;
	public UISprite DiamondBar;
	public UILabel NowDiamond;
	public UILabel FullDiamond;
	public UILabel CollectValue;
	public UISlider DiamondSlide;
	public UILabel TellerPre;
	public GameObject DiamondPre;
	public GameObject Icon_16Pre;
	public GameObject TellersAnimPre;
	public AudioClip DiamondFinishAudioDef;
	public AudioClip DiamondStartAudioDef;
	/// <summary>
	/// Point components spawned in the latest round. The list is cleared at the start of each
	/// round, so it only ever holds one round's points.
	/// </summary>
	private List<DiamondPoint_pre> DiaPointScr = new List<DiamondPoint_pre>();
	private List<Icon_16Anim_pre> Icon_16Scr = new List<Icon_16Anim_pre>();
	private AudioClip m_DiamondFinishAudio;
	private AudioSource m_DiamondFinishSource;
	private AudioClip m_DiamondStartAudio;
	private AudioSource m_DiamondStartSource;
	private bool m_IfDiamondPoint = false;
	private bool m_IfPointFinish = false;
	/// <summary>
	/// Seconds from the first round until the finish sound and collect step. Later rounds do not
	/// reset this timer, so with 3 rounds of 0.4 s the rounds land at about 0.4, 0.8 and 1.2 s and
	/// the finish comes at about 1.6 s.
	/// </summary>
	private float m_DiamondFinishTime = 1.2f;
	private float m_DiamondFinishTimeGo = 0;
	private int m_DiamondPointNums = 3;
	private int m_DiamondPointNumsGo = 0;
	private float m_DiamondPointTime = 0.4f;
	private float m_DiamondPointTimeGo = 0;
	private int m_FullDiamond;
	private int m_NowDiamond;
	private bool m_IsPlayedDiamondFinishEff = false;
	private bool m_IsPlayedDiamondStartEff = false;
	private MissionDB.MissionInfo m_myMission = null;
	private MissionDB.MissionInfo CollectMission = null;
	/// <summary>
	/// The finish step sets this for DiamondBar and ArcticBar; TellersBar waits for EndDelayAnim
	/// instead.
	/// </summary>
	private bool m_IfDelayCollect = false;
	private float m_DelayCollectTimeGo = 0;
	private float m_DelayCollectTime = 1.0f;
	/// <summary>
	/// DB access is prepared first, because initSoundEff and the event handlers read m_ControlMgr's
	/// databases.
	/// </summary>
	void Start()
	{
		safeUseDB();
		RegisterEventHandle(EM_GAMEEVENT.slotsInfoChange,this);
		RegisterEventHandle(EM_GAMEEVENT.slotsResultOk,this);
		RegisterEventHandle(EM_GAMEEVENT.DiamondPoint,this);
		initSoundEff();
	}
	
	void Update()
	{
		// Collect delay: one second after the finish step, the bar numbers are refreshed and
		// DiamondPointEnd is sent. ArcticBar also hides its collect value here.
		if (m_IfDelayCollect)
		{
			m_DelayCollectTimeGo += Time.deltaTime;
			if (m_DelayCollectTimeGo > m_DelayCollectTime)
			{
				if (m_ControlMgr.m_DBMgr.m_slotsDB.V_DiamondBarName == "ArcticBar")
				{
					EndShowCollectValue();
				}
				m_IfDelayCollect = false;
				m_DelayCollectTimeGo = 0;
				ChangeDiamondValue();
				m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.DiamondPointEnd,null,null);
			}
		}
		
		// Point rounds: every 0.4 s one round spawns a flying point at each listed position whose
		// icon code is 16, up to m_DiamondPointNums rounds. The frame after the last round, the
		// flag is cleared.
		if (m_IfDiamondPoint)
		{
			if (m_DiamondPointNumsGo < m_DiamondPointNums)
			{
				m_DiamondPointTimeGo += Time.deltaTime;
				if (m_DiamondPointTimeGo > m_DiamondPointTime)
				{
					m_DiamondPointTimeGo = 0;
					m_DiamondPointNumsGo ++;
					
					// Only the newest round's points are kept in the list; earlier point objects
					// stay parented to the bar.
					DiaPointScr.Clear();
					
					for (int i = 0; i < m_ControlMgr.m_DBMgr.m_slotsDB.V_DiamondList.Count; i++)
					{
						// V_DiamondList holds board indices, and F_GetIconIntByIndex gives the
						// icon code at that index; only code 16 spawns a point.
						int listIndex = (int)(m_ControlMgr.m_DBMgr.m_slotsDB.V_DiamondList[i]);
						int j=m_ControlMgr.m_DBMgr.m_slotsDB.F_GetIconIntByIndex(listIndex);
						if(j==16)
						{
							Vector3 pos = m_ControlMgr.m_DBMgr.m_RewardConfig.F_GetPosByIconIndex(listIndex);
							CreateDiamondPoint(pos);
						}
					}
					
					// This is set on every round, but the finish timer keeps counting from the
					// first one.
					m_IfPointFinish = true;
				}
			}
			else
			{
				m_DiamondPointNumsGo = 0;
				m_IfDiamondPoint = false;
			}
		}
		
		// Finish step: after m_DiamondFinishTime the finish sound plays and the variant chooses
		// the next stage.
		if (m_IfPointFinish)
		{
			m_DiamondFinishTimeGo += Time.deltaTime;
			
			if (m_DiamondFinishTimeGo > m_DiamondFinishTime)
			{
				m_DiamondFinishTimeGo = 0;
				m_IfPointFinish = false;
				// The flag is cleared first so that PlayDiamondFinishEff plays again on each
				// collect, not just once per bar.
				m_IsPlayedDiamondFinishEff = false;
				PlayDiamondFinishEff();
				if (m_ControlMgr.m_DBMgr.m_slotsDB.V_DiamondBarName == "DiamondBar")
				{
					m_IfDelayCollect = true;
				}
				else if (m_ControlMgr.m_DBMgr.m_slotsDB.V_DiamondBarName == "ArcticBar")
				{
					m_IfDelayCollect = true;
					ShowCollectValue();
				}
				else if (m_ControlMgr.m_DBMgr.m_slotsDB.V_DiamondBarName == "TellersBar")
				{
					ShowCollectValue();
					InitDelayAnim();
				}
			}
		}
	}
	
	public void HandleEventMsg(EM_GAMEEVENT EventId,object Parameter1,object Parameter2)
	{
		switch(EventId)
		{
		// Result events need nothing from this bar.
		case EM_GAMEEVENT.slotsResultOk:
			break;
		case EM_GAMEEVENT.slotsInfoChange:
			ChangeDiamondBet();
			break;
		case EM_GAMEEVENT.DiamondPoint:
			if(m_ControlMgr.m_DBMgr.m_slotsDB.V_DiamondBarName == "DiamondBar" || m_ControlMgr.m_DBMgr.m_slotsDB.V_DiamondBarName == "ArcticBar")
			{
				InitDiamondPoint();
			}
			else if(m_ControlMgr.m_DBMgr.m_slotsDB.V_DiamondBarName == "TellersBar")
			{
				InitIcon_16Point();
			}
			break;
		}
	}
	
	
	/// <summary>
	/// Picks the start and finish sounds from the current mission's resource pack. When the pack
	/// has no clip of that name, it falls back to the inspector defaults; a clip that is found is
	/// looked up twice.
	/// </summary>
	private void initSoundEff()
	{
		string missionName=m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.name;
		if(m_ControlMgr.m_ResHelper.F_GetAudioClipInResPack(missionName,"CollectStart")!=null)
		{
			m_DiamondStartAudio=m_ControlMgr.m_ResHelper.F_GetAudioClipInResPack(missionName,"CollectStart");
		}else
		{
			m_DiamondStartAudio=DiamondStartAudioDef;
		}
		if(m_ControlMgr.m_ResHelper.F_GetAudioClipInResPack(missionName,"CollectFinish")!=null)
		{
			m_DiamondFinishAudio = m_ControlMgr.m_ResHelper.F_GetAudioClipInResPack(missionName,"CollectFinish");
		}else
		{
			m_DiamondFinishAudio=DiamondFinishAudioDef;
		}
	}
	
	/// <summary>
	/// Fills the bar from the current mission and stores the counts in the slots DB so that
	/// ChangeDiamondValue can compare against them later. It differs from InitTellers only in
	/// giving the bar sprite a fixed 335 by 20 scale instead of its pixel size.
	/// </summary>
	public void InitDiamond()
	{
		safeUseDB();
		
		if(m_ControlMgr.m_DBMgr.m_slotsDB.V_DiamondBarName!=string.Empty)
		{
			string spriteName=m_ControlMgr.m_DBMgr.m_slotsDB.V_DiamondBarName;
			string theme_name=m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.name;
			
			Texture2D tex_sprite =  m_ControlMgr.m_ResHelper.F_GetTextureInResPack(theme_name,spriteName);
			
			m_ControlMgr.m_AtlasMgr.F_ChangeImageAtlasFromResPack(DiamondBar,spriteName,tex_sprite,"AllPngWH",string.Empty);
			
			float x = 335;
			float y = 20;
			DiamondBar.transform.localScale = new Vector3(x,y,1);
		}
		
		m_myMission = m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission;
		
		// V_SelMult is truncated to an int to index IconBet, so it must lie within the bet array.
		float i = m_ControlMgr.m_DBMgr.m_slotsDB.V_SelMult;
		
		Diamond.text = m_myMission.IconBet[(int)i].ToString();
		
		m_NowDiamond = m_myMission.IconNowNum;
		NowDiamond.text = m_NowDiamond.ToString();
		m_ControlMgr.m_DBMgr.m_slotsDB.V_IconNowNum = m_myMission.IconNowNum;
		
		m_FullDiamond = m_myMission.IconFullNum;
		m_ControlMgr.m_DBMgr.m_slotsDB.V_IconFullNumOld = m_myMission.IconFullNum;
		FullDiamond.text = m_FullDiamond.ToString();
		
		// A zero full count leaves the slider and percent untouched, which avoids dividing by
		// zero.
		if (m_myMission.IconFullNum != 0)
		{
			float value = (float)(m_myMission.IconNowNum)/(float)(m_myMission.IconFullNum);
			if(m_ControlMgr.m_DBMgr.m_slotsDB.V_DiamondBarName == "TellersBar" || m_ControlMgr.m_DBMgr.m_slotsDB.V_DiamondBarName == "ArcticBar")
			{
				// The percent is truncated: 37 of 50 gives 0.74, so the label shows 74.
				TellerPre.text = ((int)(value * 100)).ToString();
			}
			// Any nonzero fill is shown at no less than 8 percent: 3 of 100 gives 0.03, raised to
			// 0.08, while 0 stays empty.
			if(value!=0 && value<0.08f)
			{
				value = 0.08f;
			}
			DiamondSlide.sliderValue =  value;
		}
		
		Bonus.text = m_myMission.IconBonus.ToString();
	}
	
		/// <summary>
		/// Same fill as InitDiamond, except the bar sprite keeps its pixel size and ArcticBar is
		/// moved to y 28.
		/// </summary>
		public void InitTellers()
	{
		safeUseDB();
		
		if(m_ControlMgr.m_DBMgr.m_slotsDB.V_DiamondBarName!=string.Empty)
		{
			string spriteName=m_ControlMgr.m_DBMgr.m_slotsDB.V_DiamondBarName;
			string theme_name=m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.name;
			
			Texture2D tex_sprite =  m_ControlMgr.m_ResHelper.F_GetTextureInResPack(theme_name,spriteName);
			
			m_ControlMgr.m_AtlasMgr.F_ChangeImageAtlasFromResPack(DiamondBar,spriteName,tex_sprite,"AllPngWH",string.Empty);
			DiamondBar.MakePixelPerfect();
			
			if(m_ControlMgr.m_DBMgr.m_slotsDB.V_DiamondBarName == "ArcticBar")
			{
				DiamondBar.transform.localPosition = new Vector3(0,28,0);
			}
		}
		
		m_myMission = m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission;
		
		float i = m_ControlMgr.m_DBMgr.m_slotsDB.V_SelMult;
		
		Diamond.text = m_myMission.IconBet[(int)i].ToString();
		
		m_NowDiamond = m_myMission.IconNowNum;
		NowDiamond.text = m_NowDiamond.ToString();
		m_ControlMgr.m_DBMgr.m_slotsDB.V_IconNowNum = m_myMission.IconNowNum;
		
		m_FullDiamond = m_myMission.IconFullNum;
		m_ControlMgr.m_DBMgr.m_slotsDB.V_IconFullNumOld = m_myMission.IconFullNum;
		FullDiamond.text = m_FullDiamond.ToString();
		
		if (m_myMission.IconFullNum != 0)
		{
			float value = (float)(m_myMission.IconNowNum)/(float)(m_myMission.IconFullNum);
			if(m_ControlMgr.m_DBMgr.m_slotsDB.V_DiamondBarName == "TellersBar" || m_ControlMgr.m_DBMgr.m_slotsDB.V_DiamondBarName == "ArcticBar")
			{
				TellerPre.text = ((int)(value * 100)).ToString();
			}
			if(value!=0 && value<0.08f)
			{
				value = 0.08f;
			}
			DiamondSlide.sliderValue =  value;
		}
		
		Bonus.text = m_myMission.IconBonus.ToString();
	}
	
	private void PlayDiamondFinishEff()
	{
		// An effects setting of 0 mutes both collect sounds.
		if(m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect==0) return;
		// The played flag stops repeated calls from stacking the clip; callers clear it before
		// each new play.
		if (!m_IsPlayedDiamondFinishEff)
		{
			m_IsPlayedDiamondFinishEff = true;
			m_DiamondFinishSource = m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(m_DiamondFinishAudio,false);
		}
	}
	
	private void PlayDiamondStartEff()
	{
		if(m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect==0) return;
		if (!m_IsPlayedDiamondStartEff)
		{
			m_IsPlayedDiamondStartEff = true;
			m_DiamondStartSource = m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(m_DiamondStartAudio,false);
		}
	}
	
	/// <summary>
	/// Acts only on the source from the last play, and only if that source is still playing.
	/// </summary>
	private void StopDiamondFinishEff()
	{
		if (m_DiamondFinishSource!=null && m_DiamondFinishSource.isPlaying)
		{
			m_DiamondFinishSource.Stop();
		}
	}
	
	private void StopDiamondStartEff()
	{
		if (m_DiamondStartSource!=null && m_DiamondStartSource.isPlaying)
		{
			m_DiamondStartSource.Stop();
		}
	}
	
	/// <summary>
	/// Shows the collect amount as the current bet times the number of listed positions: bet 5 with
	/// 4 entries shows 20. Every entry counts, not only those with code 16.
	/// </summary>
	private void ShowCollectValue()
	{
		float i = m_ControlMgr.m_DBMgr.m_slotsDB.V_SelMult;
		
		int m = m_myMission.IconBet[(int)i];
		
		int n = m_ControlMgr.m_DBMgr.m_slotsDB.V_DiamondList.Count;
		
		n = m * n;
		
		CollectValue.text = n.ToString();
		
		CollectValue.gameObject.SetActive(true);
		
	}
	
	private void EndShowCollectValue()
	{
		CollectValue.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Needs m_myMission, so a bet change must come after InitDiamond or InitTellers.
	/// </summary>
	private void ChangeDiamondBet()
	{
		float i = m_ControlMgr.m_DBMgr.m_slotsDB.V_SelMult;
		
		Diamond.text = m_myMission.IconBet[(int)i].ToString();
		
	}
	
	/// <summary>
	/// Copies the counts and bonus now held in the slots DB into the labels and writes them back
	/// into the mission, so a later InitDiamond starts from them. The slider math and 8 percent
	/// floor match InitDiamond.
	/// </summary>
	private void ChangeDiamondValue()
	{
		if (m_NowDiamond != m_ControlMgr.m_DBMgr.m_slotsDB.V_IconNowNum)
		{
			m_NowDiamond = m_ControlMgr.m_DBMgr.m_slotsDB.V_IconNowNum;
			NowDiamond.text = m_NowDiamond.ToString();
			m_myMission.IconNowNum = m_NowDiamond;
		}
		else
		{
			NowDiamond.text = m_NowDiamond.ToString();
		}
		
		m_FullDiamond = m_ControlMgr.m_DBMgr.m_slotsDB.V_IconFullNum;
		FullDiamond.text = m_FullDiamond.ToString();
		m_myMission.IconFullNum = m_FullDiamond;
		
		if (m_myMission.IconFullNum != 0)
		{
			float value = (float)(m_NowDiamond)/(float)(m_FullDiamond);
			if(m_ControlMgr.m_DBMgr.m_slotsDB.V_DiamondBarName == "TellersBar" || m_ControlMgr.m_DBMgr.m_slotsDB.V_DiamondBarName == "ArcticBar")
			{
				TellerPre.text = ((int)(value * 100)).ToString();
			}
			if(value!=0 && value<0.08f)
			{
				value = 0.08f;
			}
			DiamondSlide.sliderValue =  value;
		}
		
		Bonus.text = m_ControlMgr.m_DBMgr.m_slotsDB.V_IconBonus.ToString();
		m_myMission.IconBonus = m_ControlMgr.m_DBMgr.m_slotsDB.V_IconBonus;
	}
	
	//获得图片的坐标，创建宝石落下效果的flash
	private void CreateDiamondPoint(Vector3 Pos)
	{
		// Each point is parented to the bar at the icon's world position with z -20. It receives
		// the bar's local position as an offset and the Diamond label's local position as its
		// target.
		GameObject prefabIns = (GameObject)Instantiate(DiamondPre);
		prefabIns.name = "new_" + m_DiamondPointNumsGo;
		prefabIns.transform.parent = transform;
		prefabIns.transform.position = new Vector3(Pos.x, Pos.y, -20);
		prefabIns.transform.localScale = new Vector3(1,1,1);
		DiamondPoint_pre DiaF = prefabIns.GetComponent<DiamondPoint_pre>();
		
		float DiaX = transform.localPosition.x;
		float DiaY = transform.localPosition.y;
		float ToX = Diamond.transform.localPosition.x;
		float ToY = Diamond.transform.localPosition.y;
		if(DiaF != null)
		{
			DiaF.F_Init(DiaX, DiaY, ToX, ToY);
			DiaPointScr.Add(DiaF);
		}
	}
	
	/// <summary>
	/// Restarts the round counter and timer, so a call while rounds are running starts them over;
	/// the start sound replays on each call.
	/// </summary>
	private void InitDiamondPoint()
	{
		m_IsPlayedDiamondStartEff = false;
		PlayDiamondStartEff();
		
		m_IfDiamondPoint = true;
		m_DiamondPointNumsGo = 0;
		m_DiamondPointTimeGo = 0;
		
	}
	
	/// <summary>
	/// With no listed positions, DiamondPointEnd is sent at once, since no icon animation would
	/// call back. With N positions, N animations each call EndIcon16_Anim, and each call restarts
	/// the point rounds.
	/// </summary>
	private void InitIcon_16Point()
	{
		if(m_ControlMgr.m_DBMgr.m_slotsDB.V_DiamondList.Count==0)
			m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.DiamondPointEnd,null,null);
			
		Icon_16Scr.Clear();
		
		for (int i = 0; i < m_ControlMgr.m_DBMgr.m_slotsDB.V_DiamondList.Count; i++)
		{
			int listIndex = (int)(m_ControlMgr.m_DBMgr.m_slotsDB.V_DiamondList[i]);
			Vector3 pos = m_ControlMgr.m_DBMgr.m_RewardConfig.F_GetPosByIconIndex(listIndex);
			CreateIcon_16Point(pos);
		}
	}
	
	
	//16图标的动画
	private void CreateIcon_16Point(Vector3 Pos)
	{
		GameObject prefabIns = (GameObject)Instantiate(Icon_16Pre);
		prefabIns.name = "new_Icon_16";
		prefabIns.transform.parent = transform;
		prefabIns.transform.position = new Vector3(Pos.x, Pos.y, -20);
		prefabIns.transform.localScale = new Vector3(1,1f,1);
		Icon_16Anim_pre DiaF = prefabIns.GetComponent<Icon_16Anim_pre>();
		
		float DiaX = transform.localPosition.x;
		float DiaY = transform.localPosition.y;
		if(DiaF != null)
		{
			DiaF.F_Init(DiaX, DiaY);
			Icon_16Scr.Add(DiaF);
		}
	}
	
	/// <summary>
	/// Each Icon_16Anim_pre calls this when its animation ends.
	/// </summary>
	public void EndIcon16_Anim()
	{
		InitDiamondPoint();
	}
	
	/// <summary>
	/// TellersBar delay animation: spawned at the Bonus label, scaled by 2 and placed 5 units
	/// behind it on z.
	/// </summary>
	private void InitDelayAnim()
	{
		Vector3 pos = Bonus.transform.position;
		CreateDelayAnim(pos);
	}
	
	private void CreateDelayAnim(Vector3 Pos)
	{
		GameObject prefabIns = (GameObject)Instantiate(TellersAnimPre);
		prefabIns.name = "DelayAnim";
		prefabIns.transform.parent = transform;
		prefabIns.transform.position = new Vector3(Pos.x, Pos.y, Pos.z+5);
		prefabIns.transform.localScale = new Vector3(2,2,2);
		DelayAnim_pre DiaF = prefabIns.GetComponent<DelayAnim_pre>();
		float DiaX = 0;
		float DiaY = 0;
		if(DiaF != null)
		{
			DiaF.F_Init(DiaX, DiaY);
		}
	}
	
	/// <summary>
	/// Ends the TellersBar collect: hides the collect value, refreshes the numbers and sends
	/// DiamondPointEnd.
	/// </summary>
	public void EndDelayAnim()
	{
		EndShowCollectValue();
		ChangeDiamondValue();
		m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.DiamondPointEnd,null,null);
	}
}
