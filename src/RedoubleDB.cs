using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The pick-a-box bonus game (scenes MiniGame, Redouble, SameDouble, PicksDouble, PicksMutli): the
/// box prizes of one game, the running win, and the totals the game scene rolls in afterwards.
/// Boxes are opened until an empty one ends the game; later openings only reveal what was left.
/// </summary>
public class RedoubleDB : DataBase
{
	#region Var

	/// <summary>
	/// 小游戏界面布局
	/// </summary>
	public class GamePos
	{
		public Vector2 UpLabPos = new Vector2(0f, 40f);//盒子上分数的位置
		public Vector2 UpLabSize = new Vector2(36f, 36f);
		public Vector2 LabSize = new Vector2(48f, 48f);//总分字体大小
		public Vector2 scor = new Vector2(0f, 300f);//总分位置
		public Vector2 startWinPos = new Vector2(0f, 0f);
		public Vector2 startBtnPos = new Vector2(0f, -160f);
		public Vector2 startInfoPos = new Vector2(0f, 60f);
		public List<float> CovertImgZoom = new List<float>();//每个盒子的缩放
		public Color ScoreColor = new Color(1f, 0.85f, 0.2f);
		public Color NotSelColor = new Color(0.5f, 0.5f, 0.5f);
		public Color LabColor = new Color(1f, 1f, 1f);
		public string LabFails = "X";//空盒子显示
	}

	/// <summary>
	/// Prizes of the boxes as multiples of the bet; the zeros are the empty boxes.
	/// </summary>
	private static readonly int[] BoxBetRate = { 50, 30, 20, 15, 12, 10, 8, 6, 5, 4, 3, 0, 0, 0, 0 };

	GamePos m_GamePos = new GamePos();
	List<int> m_BoxScore = new List<int>();//按打开顺序
	private bool m_IsGameEnd = true;
	private int m_SelectReward;
	private int m_PlayMiniGameGet;
	private int m_PlayMiniGameGetSpc;
	private int m_GetAllReward;
	private bool m_IsPlayedMiniGame;
	System.Random m_Random = new System.Random();

	#endregion

	public RedoubleDB()
	{
		for (int i = 0; i < BoxBetRate.Length; i++)
		{
			m_GamePos.CovertImgZoom.Add(1f);
		}
	}

	#region Override

	public override void F_InitData()
	{
	}

	protected override void CheckAllDataReal()
	{
	}

	public override void F_GetGameDataFromServer()
	{
	}

	public override void F_ReSetData()
	{
		m_BoxScore.Clear();
		m_IsGameEnd = true;
		m_SelectReward = 0;
	}

	#endregion

	#region Interface

	public GamePos V_GetGamePos { get { return m_GamePos; } }

	/// <summary>
	/// 本局小游戏已赢的金币
	/// </summary>
	public int V_SelectReward { get { return m_SelectReward; } }

	/// <summary>
	/// Winnings already in the balance but not yet rolled in by the game HUD.
	/// </summary>
	public int V_PlayMiniGameGet { get { return m_PlayMiniGameGet; } set { m_PlayMiniGameGet = value; } }

	/// <summary>
	/// Above 0 right after a finished game; the game scene reads and resets it.
	/// </summary>
	public int V_PlayMiniGameGetSpc { get { return m_PlayMiniGameGetSpc; } set { m_PlayMiniGameGetSpc = value; } }

	/// <summary>
	/// Total of the last game for the win pop-up; 0 afterwards.
	/// </summary>
	public int V_GetAllReward { get { return m_GetAllReward; } set { m_GetAllReward = value; } }

	public bool V_IsPlayedMiniGame { get { return m_IsPlayedMiniGame; } set { m_IsPlayedMiniGame = value; } }

	/// <summary>
	/// 进入小游戏前准备: shuffles the box prizes for the current bet.
	/// </summary>
	public void F_InitMiniGame()
	{
		float bet = m_ControlMgr.m_DBMgr.m_LvDB.V_UseBet;
		m_BoxScore.Clear();
		for (int i = 0; i < BoxBetRate.Length; i++)
		{
			m_BoxScore.Insert(m_Random.Next(m_BoxScore.Count + 1), (int)(BoxBetRate[i] * bet));
		}
		m_SelectReward = 0;
		m_IsGameEnd = false;
		m_IsPlayedMiniGame = true;
	}

	/// <summary>
	/// Prize of the next box opened, 0 for an empty one. While the game runs a prize adds to
	/// V_SelectReward and an empty box ends the game (miniGameEnd); afterwards it only reveals.
	/// </summary>
	public int F_GetShowScore()
	{
		int score = 0;
		if (m_BoxScore.Count > 0)
		{
			score = m_BoxScore[0];
			m_BoxScore.RemoveAt(0);
		}
		if (!m_IsGameEnd)
		{
			if (score > 0)
			{
				m_SelectReward += score;
			}
			if (score <= 0 || m_BoxScore.Count == 0)
			{
				EndMiniGame();
			}
		}
		return score;
	}

	#endregion

	#region Private

	/// <summary>
	/// The win goes to the balance now and is held back by the HUD until it rolls it in.
	/// </summary>
	private void EndMiniGame()
	{
		m_IsGameEnd = true;
		m_GetAllReward = m_SelectReward;
		m_PlayMiniGameGet = m_SelectReward;
		m_PlayMiniGameGetSpc = 1;
		if (m_SelectReward > 0)
		{
			m_ControlMgr.m_DBMgr.m_LvDB.F_ChangePlayerPoint(m_SelectReward);
		}
		m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.miniGameEnd, null, null);
	}

	#endregion
}
