using UnityEngine;

/// <summary>
/// One reel strip (a column of 3 cells) under Slots_5_3Pre's Row_n panel. A strip in the window
/// spins on F_RunOut and lands on the result on F_RecvEnd, then tells recvObj RowStartEnd (the
/// next reel may stop) and RowInEnd (the landing is done). After a landing the panel parks a fresh
/// strip above the window: on the next F_RunOut that one rolls in and spins while the old one
/// leaves downwards. Every call goes to every strip of the panel, so a strip ignores the calls that
/// do not fit its state.
/// </summary>
public class Slots_RowPre : ViewBase
{
	#region Var
	public GameObject recvObj;//Slots_5_3Pre, receives RowStartEnd / RowInEnd
	public UISprite[] IconImg;//3 cells, top to bottom

	enum EM_RowState
	{
		Idle,//停在窗口中
		Parked,//停在窗口上方，等待下次旋转
		RollIn,//从上方滚入
		Spinning,//旋转中
		Stopping,//停止中
		Leaving,//向下滚出
	}

	const int ICON_IN_ROW = 3;
	const float WIN_POS_Y = -184f;//窗口中的位置
	const float OUT_POS_Y = -1104f;//滚出后的位置
	const float MOVE_TIME = 0.1f;//滚入滚出时间
	const float STOP_TIME = 0.1f;//普通停止
	const float SPEED_STOP_TIME = 1.2f;//加速提示时的停止
	const float BOUNCE_TIME = 0.1f;//回弹

	EM_RowState m_State = EM_RowState.Idle;
	int m_RowNum;
	bool m_IsFreeSpin;
	float m_TimeGo;
	float m_StopTime;
	float m_ChangeGo;
	float m_StartY;
	bool m_IsDelayEnd = false;//克隆：只发送RowInEnd
	bool m_IsSpeedUp = false;
	int m_ChangeIconId = 0;//克隆：落下时全部换成此图标
	#endregion

	#region Event
	void Update()
	{
		switch (m_State)
		{
			case EM_RowState.RollIn:
				m_TimeGo += Time.deltaTime;
				SetPosY(Mathf.Lerp(m_StartY, WIN_POS_Y, m_TimeGo / MOVE_TIME));
				SpinIcon();
				if (m_TimeGo >= MOVE_TIME)
				{
					SetPosY(WIN_POS_Y);
					m_State = EM_RowState.Spinning;
				}
				break;
			case EM_RowState.Spinning:
				SpinIcon();
				break;
			case EM_RowState.Stopping:
				m_TimeGo += Time.deltaTime;
				if (m_TimeGo < m_StopTime)
				{
					SpinIcon();
				}
				else if (m_TimeGo < m_StopTime + BOUNCE_TIME)
				{
					//落下结果后回弹
					ShowResultIcon();
					SetPosY(WIN_POS_Y - 20f * (float)System.Math.Sin((m_TimeGo - m_StopTime) / BOUNCE_TIME * Mathf.PI));
				}
				else
				{
					LandEnd();
				}
				break;
			case EM_RowState.Leaving:
				m_TimeGo += Time.deltaTime;
				SetPosY(Mathf.Lerp(WIN_POS_Y, OUT_POS_Y, m_TimeGo / MOVE_TIME));
				if (m_TimeGo >= MOVE_TIME)
				{
					Destroy(gameObject);
				}
				break;
		}
	}
	#endregion

	#region Interface
	/// <summary>
	/// rowNum 0..4; isFirst: the start layout, already in the window with the grid's icons.
	/// </summary>
	public void F_InitImg(int rowNum, bool isFirst)
	{
		safeUseDB();
		m_RowNum = rowNum;
		if (isFirst)
		{
			m_State = EM_RowState.Idle;
			ShowResultIcon();
		}
		else
		{
			m_State = EM_RowState.Parked;
			SpinIcon();
		}
	}

	/// <summary>
	/// 开始旋转; freeSpin spins faster.
	/// </summary>
	public void F_RunOut(bool freeSpin)
	{
		m_IsFreeSpin = freeSpin;
		m_TimeGo = 0f;
		m_IsDelayEnd = false;
		m_IsSpeedUp = false;
		m_ChangeIconId = 0;
		if (m_State == EM_RowState.Parked)
		{
			m_StartY = transform.localPosition.y;
			m_State = EM_RowState.RollIn;
		}
		else if (m_State == EM_RowState.Idle)
		{
			F_ShowHideIcon();
			// The parked strip takes over; without one (the first spin) this strip spins itself.
			if (HasParkedRow())
			{
				m_State = EM_RowState.Leaving;
			}
			else
			{
				m_State = EM_RowState.Spinning;
			}
		}
	}

	/// <summary>
	/// 停在结果上; speedUp: the long anticipation stop.
	/// </summary>
	public void F_RecvEnd(bool speedUp)
	{
		if (m_State != EM_RowState.Spinning && m_State != EM_RowState.RollIn)
		{
			return;
		}
		if (m_State == EM_RowState.RollIn)
		{
			SetPosY(WIN_POS_Y);
		}
		m_IsSpeedUp = speedUp;
		m_StopTime = speedUp ? SPEED_STOP_TIME : STOP_TIME;
		m_TimeGo = 0f;
		m_State = EM_RowState.Stopping;
	}

	/// <summary>
	/// A clone comes onto this reel: the landing sends only RowInEnd.
	/// </summary>
	public void F_RecvEndDelay()
	{
		if (IsRunning())
		{
			m_IsDelayEnd = true;
		}
	}

	/// <summary>
	/// The reel after a clone lands with all its cells as iconId.
	/// </summary>
	public void F_EndChangeIcon(int iconId)
	{
		if (IsRunning())
		{
			m_ChangeIconId = iconId;
		}
	}

	/// <summary>
	/// The same on a reel that has already stopped (the clone of the last reel).
	/// </summary>
	public void F_RealEndChangeIcon(int iconId)
	{
		if (m_State == EM_RowState.Idle)
		{
			m_ChangeIconId = iconId;
			ShowResultIcon();
		}
	}

	/// <summary>
	/// 加速提示音
	/// </summary>
	public void F_ChangeSpeedSound()
	{
		if (IsRunning() && recvObj != null)
		{
			recvObj.SendMessage("PlayBonusScatterEff", SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>
	/// The icon atlas' texture was swapped: redraw.
	/// </summary>
	public void F_RefrushIcon()
	{
		foreach (UISprite icon in IconImg)
		{
			icon.MarkAsChangedLite();
		}
	}

	/// <summary>
	/// Hides cell 0..2 while a reward animation covers it.
	/// </summary>
	public void F_HideIconByIndex(int index)
	{
		if (m_State == EM_RowState.Idle && index >= 0 && index < IconImg.Length)
		{
			IconImg[index].enabled = false;
		}
	}

	/// <summary>
	/// Hides cell 0..2 under a clone (the reel may still be landing).
	/// </summary>
	public void F_HideIconByIndexSpec(int index)
	{
		if (m_State != EM_RowState.Parked && m_State != EM_RowState.Leaving && index >= 0 && index < IconImg.Length)
		{
			IconImg[index].enabled = false;
		}
	}

	public void F_ShowHideIcon()
	{
		foreach (UISprite icon in IconImg)
		{
			icon.enabled = true;
		}
	}

	/// <summary>
	/// Swaps one cell's picture (reveal).
	/// </summary>
	public void F_ChangeIconPicByIndex(int index, int iconId)
	{
		if (m_State == EM_RowState.Idle && index >= 0 && index < IconImg.Length)
		{
			IconImg[index].spriteName = iconId.ToString();
		}
	}
	#endregion

	#region Private
	bool IsRunning()
	{
		return m_State == EM_RowState.RollIn || m_State == EM_RowState.Spinning || m_State == EM_RowState.Stopping;
	}

	bool HasParkedRow()
	{
		if (transform.parent == null)
		{
			return false;
		}
		foreach (Slots_RowPre row in transform.parent.GetComponentsInChildren<Slots_RowPre>())
		{
			if (row != this && row.m_State == EM_RowState.Parked)
			{
				return true;
			}
		}
		return false;
	}

	// Blurred strip: plain icons running by.
	void SpinIcon()
	{
		m_ChangeGo += Time.deltaTime;
		float step = m_IsFreeSpin ? 0.03f : 0.05f;
		if (m_ChangeGo < step && IconImg[0].spriteName != string.Empty)
		{
			return;
		}
		m_ChangeGo = 0f;
		for (int i = 0; i < IconImg.Length; i++)
		{
			IconImg[i].spriteName = Random.Range(1, 11).ToString();
		}
	}

	// The reel's cells from the spin result (reel*3 + cell).
	void ShowResultIcon()
	{
		for (int i = 0; i < ICON_IN_ROW && i < IconImg.Length; i++)
		{
			if (m_ChangeIconId != 0)
			{
				IconImg[i].spriteName = m_ChangeIconId.ToString();
			}
			else
			{
				IconImg[i].spriteName = m_ControlMgr.m_DBMgr.m_slotsDB.F_GetIconByIndex(m_RowNum * ICON_IN_ROW + i);
			}
		}
	}

	void LandEnd()
	{
		SetPosY(WIN_POS_Y);
		ShowResultIcon();
		m_State = EM_RowState.Idle;
		if (m_IsSpeedUp && recvObj != null)
		{
			recvObj.SendMessage("PlayNewSpeedEff", SendMessageOptions.DontRequireReceiver);
		}
		PlayWildSound();
		if (recvObj != null)
		{
			if (!m_IsDelayEnd)
			{
				recvObj.SendMessage("RowStartEnd", SendMessageOptions.DontRequireReceiver);
			}
			recvObj.SendMessage("RowInEnd", m_RowNum, SendMessageOptions.DontRequireReceiver);
		}
		m_IsDelayEnd = false;
	}

	// A locked wild, or a wild landing in a free spin, rings as it lands.
	void PlayWildSound()
	{
		SlotsMachineDB slotsDB = m_ControlMgr.m_DBMgr.m_slotsDB;
		if (recvObj == null || slotsDB.V_NotEnoughMoney)
		{
			return;
		}
		for (int i = 0; i < ICON_IN_ROW; i++)
		{
			int cell = m_RowNum * ICON_IN_ROW + i;
			if (slotsDB.V_LockWildSound != string.Empty && slotsDB.V_LockWildIndex.Contains(cell))
			{
				recvObj.SendMessage("PlayLockWildEff", SendMessageOptions.DontRequireReceiver);
				return;
			}
			if (slotsDB.V_FreespinWildSound != string.Empty && m_IsFreeSpin && slotsDB.F_GetIconIntByIndex(cell) == (int)EM_SoltsIconInfo.icon_wild)
			{
				recvObj.SendMessage("PlayFreeSpinWildEff", SendMessageOptions.DontRequireReceiver);
				return;
			}
		}
	}

	void SetPosY(float y)
	{
		Vector3 pos = transform.localPosition;
		transform.localPosition = new Vector3(pos.x, y, pos.z);
	}
	#endregion
}
