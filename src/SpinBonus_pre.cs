using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The older spin-bonus pick popup (SpinBonus alert, opened by SlotsWinLineMgr when the spin
/// brings pick values but no pick count): one tile (SpinBonusBtn_pre) per value, one pick wins the
/// first value (the amount GameConsole holds back), the other tiles then show the rest, and the
/// popup closes itself a few seconds later (CloseSpinBonus).
/// </summary>
public class SpinBonus_pre : ViewBase, AlertHandler, EventHandler
{
	#region Var
	public GameObject Pre_SelectShowNum;//格子预制件 (SpinBonusBtn_pre)
	public UILabel WinText;//赢得的金币
	public AudioClip CloseSound;

	private List<SpinBonusBtn_pre> m_SpinBonusBtn = new List<SpinBonusBtn_pre>();
	private int m_SelectIndex = -1;
	private bool m_IsShowOther = false;
	private bool m_IsCanClose = false;
	private bool m_IsClosed = false;
	private float m_WaitCount = 0f;
	private float m_ShowOtherTime = 1f;//选中后翻开其他格子
	private float m_CloseTime = 3f;//翻开后自动关闭
	private AudioClip m_PickAudio;
	#endregion

	#region Event
	void Start()
	{
		safeUseDB();
		RegisterEventHandle(EM_GAMEEVENT.EscCloseAlert, this);
		m_PickAudio = m_ControlMgr.m_ResHelper.F_GetAudioClipInResPack(m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.name, "PickSound");
		WinText.text = "0";
		CreateAllSpinBonus();
	}

	void Update()
	{
		if (m_IsShowOther)
		{
			m_WaitCount += Time.deltaTime;
			if (m_WaitCount >= m_ShowOtherTime)
			{
				m_IsShowOther = false;
				m_WaitCount = 0f;
				ShowAnotherSelect();
				m_IsCanClose = true;
			}
		}
		else if (m_IsCanClose)
		{
			m_WaitCount += Time.deltaTime;
			if (m_WaitCount >= m_CloseTime)
			{
				m_IsCanClose = false;
				OnClickClose();
			}
		}
	}

	public void HandleEventMsg(EM_GAMEEVENT EventId, object Parameter1, object Parameter2)
	{
		if (EventId == EM_GAMEEVENT.EscCloseAlert)
		{
			OnClickClose();
		}
	}
	#endregion

	#region Interface
	public void F_ShowAlert(string Parameter)
	{
		safeUseDB();
	}

	public void F_ClosedAlert()
	{
		safeUseDB();
		OnClickClose();
	}
	#endregion

	#region SpinBonus
	/// <summary>
	/// One tile a value, at the positions of V_SpinBonusBtn ("x,y,z|x,y,z...").
	/// </summary>
	private void CreateAllSpinBonus()
	{
		List<int> values = PickValues();
		string[] posList = m_ControlMgr.m_DBMgr.m_slotsDB.V_SpinBonusBtn.Split(new char[] { '|' }, System.StringSplitOptions.RemoveEmptyEntries);
		for (int i = 0; i < values.Count && i < posList.Length; i++)
		{
			string[] pos = posList[i].Split(',');
			GameObject tile = (GameObject)Instantiate(Pre_SelectShowNum);
			tile.name = "old_" + i;
			tile.transform.parent = transform;
			tile.transform.localPosition = new Vector3(float.Parse(pos[0]), float.Parse(pos[1]), float.Parse(pos[2]));
			tile.transform.localScale = Vector3.one;
			SpinBonusBtn_pre btn = tile.GetComponent<SpinBonusBtn_pre>();
			btn.F_InitBox(i, transform);
			m_SpinBonusBtn.Add(btn);
		}
	}

	/// <summary>
	/// The tile's pick: it wins the first value; the others turn over a moment later.
	/// </summary>
	private void ClickSpinBonusBtn(int index)
	{
		if (m_SelectIndex >= 0 || m_IsClosed || index < 0 || index >= m_SpinBonusBtn.Count)
		{
			return;
		}
		m_SelectIndex = index;
		int win = PickValues()[0];
		m_SpinBonusBtn[index].F_SetPicksNum(win.ToString());
		WinText.text = win.ToString("n0");
		if (m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect != 0 && m_PickAudio != null)
		{
			m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(m_PickAudio, false);
		}
		m_WaitCount = 0f;
		m_IsShowOther = true;
	}

	// The values after the first, in tile order.
	private void ShowAnotherSelect()
	{
		List<int> values = PickValues();
		int next = 1;
		for (int i = 0; i < m_SpinBonusBtn.Count; i++)
		{
			if (i != m_SelectIndex && next < values.Count)
			{
				m_SpinBonusBtn[i].F_SetPicksNum(values[next].ToString());
				next++;
			}
		}
	}

	private List<int> PickValues()
	{
		List<int> values;
		if (m_ControlMgr.m_DBMgr.m_slotsDB.v_SpinBonus.TryGetValue((int)EM_SpinBonusType.SpinBonus_Coin, out values))
		{
			return values;
		}
		return new List<int>();
	}
	#endregion

	void OnClickClose()
	{
		if (m_IsClosed)
		{
			return;
		}
		m_IsClosed = true;
		if (m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect != 0)
		{
			m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(CloseSound, false);
		}
		UnregisterObjEvent(this);
		m_ControlMgr.m_AlertMgr.F_SetAlertRetVal(EM_AlertRetVal.forgo, string.Empty, string.Empty);
	}
}
