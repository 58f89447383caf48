/*
 * Shows the doubled-reward score in a label whose position, colour and scale come from the
 * redouble layout data, starting at "0". Once miniGameEnd arrives, m_IsGameEnd freezes the label,
 * and later calls to F_changeValue or F_ChangeToValue are ignored.
 */
using UnityEngine;

/// <summary>
/// 	游戏信息模块，显示加倍奖励<br/>
/// </summary>
public class GameInfo_pre : ViewBase, EventHandler
{
	public UILabel Scorelab;
	private Vector2 m_labPos;
	private bool m_IsGameEnd;
	
	void Start()
	{
		RegisterEventHandle( EM_GAMEEVENT.miniGameEnd, this );
		
		m_labPos = m_ControlMgr.m_DBMgr.m_RedoubleDB.V_GetGamePos.scor;
		Scorelab.color = m_ControlMgr.m_DBMgr.m_RedoubleDB.V_GetGamePos.LabColor;
		Scorelab.transform.localScale = new Vector3(m_ControlMgr.m_DBMgr.m_RedoubleDB.V_GetGamePos.LabSize.x,m_ControlMgr.m_DBMgr.m_RedoubleDB.V_GetGamePos.LabSize.y, 1);
		initScoreInfo();
	}
	
	public void HandleEventMsg( EM_GAMEEVENT EventId, object Parameter1, object Parameter2 )
	{
		switch( EventId )
		{
		case EM_GAMEEVENT.miniGameEnd:
			m_IsGameEnd = true;
			break;
		}
	}
	
	private void initScoreInfo()
	{
		Scorelab.transform.localPosition = new Vector3(m_labPos.x, m_labPos.y, Scorelab.transform.localPosition.z);
		Scorelab.enabled = true;
		Scorelab.text = "0";
	}
	
	public void F_changeValue()
	{
		if( !m_IsGameEnd )
		{
			// The "n0" format adds group separators and drops decimals, so 12345 becomes "12,345"
			// under an en-US culture.
			Scorelab.text = m_ControlMgr.m_DBMgr.m_RedoubleDB.V_SelectReward.ToString("n0");
		}
	}
	
	public void F_ChangeToValue( int num )
	{
		if( !m_IsGameEnd )
		{
			Scorelab.text = num.ToString();
		}
	}
	
}
