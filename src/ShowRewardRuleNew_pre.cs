using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One winning line of the last spin (a pool item of SlotsWinLineMgr): a RewardBoxNew_pre on each
/// winning cell for the icon highlight and the cell frame, plus the line id and the line's win for
/// the side labels. A special win (bonus, scatter, spin bonus) lists its cells itself.
/// </summary>
public class ShowRewardRuleNew_pre : ViewBase
{
	#region Var
	public RewardBoxNew_pre[] RewardBoxs;//5 cell boxes

	int m_LineId;
	string m_LineBonus = "0";
	int m_BoxNum = 0;//使用中的box数
	bool m_IsSpec = false;
	int m_SpecIconId;
	bool m_IsPlayedSound = false;//一次旋转只播放一次
	#endregion

	#region Interface
	/// <summary>
	/// Hides every box before the item is filled again.
	/// </summary>
	public void F_Close()
	{
		safeUseDB();
		for (int i = 0; i < m_BoxNum && i < RewardBoxs.Length; i++)
		{
			RewardBoxs[i].F_PlayAnimEnd();
			RewardBoxs[i].F_CloseThisBox();
		}
		foreach (RewardBoxNew_pre box in RewardBoxs)
		{
			box.gameObject.SetActive(false);
		}
		m_BoxNum = 0;
	}

	/// <summary>
	/// An ordinary line: boxes on cells 0..iconCount-1 of the line (lineId 0: cellList holds them).
	/// </summary>
	public void F_InitNewReward(int lineId, int iconCount, string cellList, string lineWin)
	{
		safeUseDB();
		m_IsSpec = false;
		m_LineId = lineId;
		m_LineBonus = lineWin;
		m_BoxNum = Mathf.Min(iconCount, RewardBoxs.Length);
		for (int i = 0; i < m_BoxNum; i++)
		{
			RewardBoxs[i].gameObject.SetActive(true);
			RewardBoxs[i].F_InitBox(lineId, i, cellList);
			RewardBoxs[i].F_ActiveThisBox();
		}
	}

	/// <summary>
	/// A special win: a box on each cell of cellList, animated as its icon (12 bonus, 13 scatter,
	/// 17 spin bonus). It carries no line win.
	/// </summary>
	public void F_InitSpecReward(int lineId, string cellList, int iconId)
	{
		safeUseDB();
		m_IsSpec = true;
		m_LineId = lineId;
		m_LineBonus = "0";
		m_SpecIconId = iconId;
		List<int> cells = new List<int>();
		foreach (string cellText in cellList.Split(','))
		{
			int cell;
			if (int.TryParse(cellText.Trim(), out cell))
			{
				cells.Add(cell);
			}
		}
		m_BoxNum = Mathf.Min(cells.Count, RewardBoxs.Length);
		for (int i = 0; i < m_BoxNum; i++)
		{
			RewardBoxs[i].gameObject.SetActive(true);
			RewardBoxs[i].F_InitBoxSpec(lineId, cells[i]);
			RewardBoxs[i].F_ActiveThisBox();
		}
		if (!m_IsPlayedSound && m_BoxNum > 0)
		{
			m_IsPlayedSound = true;
			PlaySpecSound();
		}
	}

	/// <summary>
	/// 显示所有图标的高亮动画
	/// </summary>
	public void F_ShowAllAnim()
	{
		for (int i = 0; i < m_BoxNum; i++)
		{
			if (m_IsSpec)
			{
				switch ((EM_SoltsIconInfo)m_SpecIconId)
				{
					case EM_SoltsIconInfo.icon_bonus:
						RewardBoxs[i].F_PlaySpecAnim(true);
						break;
					case EM_SoltsIconInfo.icon_scattee:
						RewardBoxs[i].F_PlaySpecAnim(false);
						break;
					case EM_SoltsIconInfo.icon_SpinBonus:
						RewardBoxs[i].F_PlaySpinBonusAnim();
						break;
					default:
						RewardBoxs[i].F_SetBoxShow(true);
						break;
				}
			}
			else
			{
				RewardBoxs[i].F_SetBoxShow(true);
			}
		}
	}

	/// <summary>
	/// 显示格子的边框
	/// </summary>
	public void F_ShowBoxAnim()
	{
		for (int i = 0; i < m_BoxNum; i++)
		{
			RewardBoxs[i].F_SetOnlyBoxShow(true);
		}
	}

	/// <summary>
	/// 隐藏格子的边框
	/// </summary>
	public void F_CloseBox()
	{
		for (int i = 0; i < m_BoxNum; i++)
		{
			RewardBoxs[i].F_PlayBoxAnimEnd();
		}
	}

	public string F_GetLineId()
	{
		return m_LineId.ToString();
	}

	public string F_GetLineBonus()
	{
		return m_LineBonus;
	}
	#endregion

	void PlaySpecSound()
	{
		SlotsWinLineMgr lineMgr = transform.parent != null ? transform.parent.GetComponent<SlotsWinLineMgr>() : null;
		if (lineMgr == null || m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect == 0)
		{
			return;
		}
		if (m_SpecIconId == (int)EM_SoltsIconInfo.icon_scattee)
		{
			lineMgr.PlayScatterSound();
		}
		else if (m_SpecIconId == (int)EM_SoltsIconInfo.icon_bonus || m_SpecIconId == (int)EM_SoltsIconInfo.icon_SpinBonus)
		{
			lineMgr.PlayBonusSound();
		}
	}
}
