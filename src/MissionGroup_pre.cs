/*
 * Builds one page of six mission tiles in a 3-by-2 grid and times a visual effect across them.
 * F_InitGroup creates tiles for indexes GroupIndex*6 through GroupIndex*6+5. ScenceTouchStart
 * turns touch on and starts the timers: Update adds an effect to one tile every 3 seconds in
 * order, and every 19 seconds starts the sequence again from the first tile. ScenceTouchStop
 * cancels the timers and removes effects. ShowGroupMission and HideGroupMission show or hide the
 * page and start or stop each tile's icon loading. Hiding also deletes atlas resources tagged with
 * the icon id and sends MissionGroupDelName.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Timers;

public class MissionGroup_pre : ViewBase
{

	public GameObject MissionBoxObj;
	public GameObject LeftImg;
	public GameObject RightImg;
	
	private int m_GroupMaxMissionNum = 6;
	private int m_GroupIndex = 0;
	
	private List<Vector2> m_pos = new List<Vector2>();
	private List<MissionBox_pre> m_missionBoxScr = new List<MissionBox_pre>();
	
	private bool m_ifStartShow = false;
	private bool m_ifStartShowEach = false;
	/// <summary>
	/// Full cycle length. Six effects at 3-second steps take 18 seconds, so the restart at 19
	/// seconds comes after the last one.
	/// </summary>
	private float m_IconShowTime = 10 +9;
	private float m_IconShowEachTime = 3;
	private float m_IconShowGo = 0;
	private float m_IconShowEachGo = 0;
	private int m_missionAniIndex = 0;
	private string m_IconId = string.Empty;
	public GameObject BGGray;
	public void F_InitGroup(int GroupIndex)
	{
		m_GroupIndex = GroupIndex;

		InitPos();
		
		// For example, group 2 creates missions 12 through 17.
		int indexStart = m_GroupIndex * m_GroupMaxMissionNum;
		int missionIndexEnd = indexStart + m_GroupMaxMissionNum;
		
		for (int index = indexStart; index < missionIndexEnd; index ++)
		{
			CreateMission(index);
		}
	}

	// Use this for initialization
	void Start ()
	{
		safeUseDB();
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (m_ifStartShow == true)
		{
			m_IconShowGo += Time.deltaTime;
			if (m_IconShowGo > m_IconShowTime)
			{
				m_IconShowGo = 0;
				m_missionAniIndex = 0;
				m_ifStartShowEach = true;
				m_IconShowEachGo = 0;
			}
		}

		if (m_ifStartShowEach == true)
		{
			m_IconShowEachGo += Time.deltaTime;
			if (m_IconShowEachGo > m_IconShowEachTime)
			{
				m_IconShowEachGo = 0;
				// m_missionAniIndex runs 0 to 5, matching the six tiles added by F_InitGroup.
				m_missionBoxScr[m_missionAniIndex].CreateEff();
				m_missionAniIndex ++;
				if (m_missionAniIndex >= m_GroupMaxMissionNum)
				{
					m_ifStartShowEach = false;
					m_IconShowEachGo = 0;
				}
			}
		}

	}

	public void ScenceTouchStop()
	{
		m_ifStartShow = false;
		m_ifStartShowEach = false;
		m_IconShowGo = 0;
		m_IconShowEachGo = 0;
		m_missionAniIndex = 0;
		foreach (MissionBox_pre ms in m_missionBoxScr)
		{
			ms.SetBox(false);
			ms.DeleteEff();
		}
		LeftImg.SetActive(false);
		RightImg.SetActive(false);
	}

	public void ScenceTouchStart()
	{
		RightImg.SetActive(true);
		LeftImg.SetActive(true);
		foreach (MissionBox_pre ms in m_missionBoxScr)
		{
			ms.SetBox(true);
		}
		m_ifStartShow = true;
		m_ifStartShowEach = true;
		m_IconShowGo = 0;
		m_IconShowEachGo = 0;
		m_missionAniIndex = 0;
	}

	/// <summary>
	/// Matches the signature of a System.Timers Elapsed handler; it only sets the flag that Update
	/// reads.
	/// </summary>
	public void StartShow(object source, ElapsedEventArgs e)
	{
		m_ifStartShow = true;
	}
	
	public void StartShowEach(object source, ElapsedEventArgs e)
	{
		m_ifStartShowEach = true;
	}
	void CreateMission(int MissionIndex)
	{
		// The position slot and depth come from the index mod 6. For example, index 13 uses slot 1
		// at (0, 165) with z -2.
		Vector2 pos = m_pos[MissionIndex % m_GroupMaxMissionNum];
		GameObject mission = null;
		
		mission = Instantiate(MissionBoxObj) as GameObject;
		MissionBox_pre tempScr = mission.GetComponent<MissionBox_pre>();
		if (tempScr != null)
		{
			tempScr.F_InitMission(MissionIndex, m_GroupIndex);
		}
		else
		{
			Debug.LogError("场景预制件中没有找到对应脚本，场景序号为：" + MissionIndex);
		}
		
		// The entry is added even when the tile has no script, so list positions still match
		// slots.
		m_missionBoxScr.Add(tempScr);
		
		mission.name = "Mission_" + MissionIndex;
		mission.transform.parent = this.transform;
		int zPos = MissionIndex % m_GroupMaxMissionNum + 1;
		mission.transform.localPosition = new Vector3(pos.x, pos.y, -zPos);
		mission.transform.localScale = new Vector3(1,1,1);
	}
	
	void InitPos()
	{
		m_pos.Clear();
		m_pos.Add(new Vector2(-340, 165));
		m_pos.Add(new Vector2(0, 165));
		m_pos.Add(new Vector2(348, 165));
		m_pos.Add(new Vector2(-340, -115));
		m_pos.Add(new Vector2(0, -115));
		m_pos.Add(new Vector2(348, -115));
	}
	
	void OnClickDown()
	{
		// The parent is expected to have a ChangeNextGroup method, which SendMessage calls by
		// name.
		transform.parent.SendMessage("ChangeNextGroup");
	}
	
	void OnClickUp()
	{
		transform.parent.SendMessage("ChangeUpGroup");
	}

	void EndThisMissionAni()
	{
		foreach (MissionBox_pre ms in m_missionBoxScr)
		{
			ms.MissionStopAnim();
		}
	}

	public void ShowGroupMission(string IconId)
	{
		this.gameObject.SetActive(true);

		foreach (MissionBox_pre ms in m_missionBoxScr)
		{
			ms.ShowMissonIcon(IconId);
		}
		m_IconId = IconId;
	}

	public void HideGroupMission()
	{
		this.gameObject.SetActive(false);
		foreach (MissionBox_pre ms in m_missionBoxScr)
		{
			ms.HideMissionIcon();
		}

		// Deletes atlas entries tagged with the id that ShowGroupMission gave the tiles, then
		// tells listeners that id was removed.
		m_ControlMgr.m_AtlasMgr.F_DelResByTagetStr(m_IconId);
		m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.MissionGroupDelName, m_IconId, null);
	}
}
