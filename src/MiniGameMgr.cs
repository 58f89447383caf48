using System;
using UnityEngine;

/// <summary>
/// 	小游戏控制 (scenes MiniGame, Redouble, SameDouble, PicksDouble, PicksMutli)<br/>
/// The parent of the boxes (SelectBox_pre). When RedoubleDB has the server's game (miniGameOk) it
/// sets the boxes up and shows the start window; after the start button one box opens at a time
/// (askOpenOther). The box that ends the game sends miniGameEnd once it is shown, the other boxes
/// then open dimmed, and the game goes back to the machine when the server has paid.
/// </summary>
public class MiniGameMgr : ViewBase, EventHandler
{
	public SelectBox_pre[] SelBoxs;	//盒子，都是这个物体的子物体
	public GameInfo_pre GameInfo;	//总分
	public StartWin_pre StartWin;	//开始窗口
	
	public string CovertImgName = "MiniGameCover";	//覆盖图片 (资源包)
	public string ScoreImgName = "MiniGameScore";	//有奖励的图片
	public string FailsImgName = "MiniGameFails";	//无奖励的图片
	public Vector2 TouchSize = new Vector2(150f, 150f);	//盒子点击范围
	
	private bool m_IsInit;		//盒子已初始化
	private bool m_IsStart;		//已点开始
	private bool m_IsNoGame;	//服务器没有小游戏
	private bool m_IsGameEnd;
	private bool m_IsBackGame;	//等结算后回到游戏
	
	private bool m_IsOpening;	//某段时间内只允许打开一个盒子
	private float m_OpenCount;
	private float m_OpenTime = 0.6f;	//盒子翻开(0.5秒)后再显示总分
	
	private float m_BackCount;
	private float m_BackTime = 3f;	//结束后看一会儿再回到游戏
	
	#region 初始化
	void Start()
	{
		safeUseDB();
		RegisterEventHandle( EM_GAMEEVENT.miniGameOk, this );
		// The boxes, the score and the start window read the layout in their Start: the scene keeps
		// them hidden until the server's game is in.
		if( m_ControlMgr.m_DBMgr.m_RedoubleDB.V_IsGameReady )
		{
			InitGame();
		}
	}
	
	public void HandleEventMsg( EM_GAMEEVENT EventId, object Parameter1, object Parameter2 )
	{
		switch( EventId )
		{
		case EM_GAMEEVENT.miniGameOk:
			InitGame();
			break;
		}
	}
	
	private void InitGame()
	{
		if( m_IsInit )
		{
			return;
		}
		m_IsInit = true;
		if( !m_ControlMgr.m_DBMgr.m_RedoubleDB.V_IsGameReady )
		{
			//没有小游戏，关掉提示后回到游戏
			m_IsNoGame = true;
			return;
		}
		int boxNum = Math.Min(SelBoxs.Length, m_ControlMgr.m_DBMgr.m_RedoubleDB.V_BoxNum);
		for( int i = 0; i < boxNum; i++ )
		{
			// F_InitSelBox must run before the box's Start.
			SelBoxs[i].F_InitSelBox(CovertImgName, ScoreImgName, FailsImgName, TouchSize.x, TouchSize.y, i);
			SelBoxs[i].gameObject.SetActive(true);
		}
		GameInfo.gameObject.SetActive(true);
		StartWin.gameObject.SetActive(true);
	}
	#endregion
	
	#region 点击
	//开始按钮
	void OnClickStart()
	{
		if( m_IsInit && !m_IsNoGame && !m_IsStart )
		{
			m_IsStart = true;
			StartWin.gameObject.SetActive(false);
		}
	}
	
	//盒子被点击 (SelectBox_pre.OnClick)
	void askOpenOther( int index )
	{
		if( !m_IsStart || m_IsGameEnd || m_IsOpening || index < 0 || index >= SelBoxs.Length )
		{
			return;
		}
		if( !SelBoxs[index].gameObject.activeSelf || SelBoxs[index].V_IsOpen )
		{
			return;
		}
		SelBoxs[index].F_OpenItem();
		m_IsOpening = true;
		m_OpenCount = 0;
	}
	#endregion
	
	void Update()
	{
		//盒子翻开后，显示总分；结束的盒子发出miniGameEnd，其他盒子暗色翻开
		if( m_IsOpening )
		{
			m_OpenCount += Time.deltaTime;
			if( m_OpenCount >= m_OpenTime )
			{
				m_IsOpening = false;
				GameInfo.F_changeValue();
				if( m_ControlMgr.m_DBMgr.m_RedoubleDB.V_IsGameEnd )
				{
					m_IsGameEnd = true;
					m_IsBackGame = true;
					m_BackCount = 0;
					m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.miniGameEnd, null, null);
				}
			}
		}
		
		//服务器结算后回到游戏
		if( m_IsBackGame )
		{
			m_BackCount += Time.deltaTime;
			if( m_BackCount >= m_BackTime && m_ControlMgr.m_DBMgr.m_RedoubleDB.V_PlayMiniGameGetSpc > 0 )
			{
				m_IsBackGame = false;
				m_ControlMgr.m_DBMgr.F_ChangeScence("Game");
			}
		}
		
		if( m_IsNoGame && !m_ControlMgr.m_AlertMgr.F_IsHasAlert() )
		{
			m_IsNoGame = false;
			m_ControlMgr.m_DBMgr.F_ChangeScence("Game");
		}
	}
}
