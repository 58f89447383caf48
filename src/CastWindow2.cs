/*
 * Alert shown by CastMgr.ShowNoCast. Its enter button cancels the alert and then runs the delegate
 * CastMgr stored; the escape event and F_ClosedAlert only cancel, leaving that delegate unrun.
 */
using UnityEngine;

public class CastWindow2 : ViewBase,AlertHandler,EventHandler 
{
	public GameObject m_enterGame;

	void Start () 
	{
		UIEventListener.Get(m_enterGame).onClick += EnterGame;
		RegisterEventHandle(EM_GAMEEVENT.EscCloseAlert, this);
	}

	public void F_ShowAlert(string Parameter = "")
	{
		
	}

	public void HandleEventMsg(EM_GAMEEVENT EventId,object Parameter1,object Parameter2)
	{
		if(EventId == EM_GAMEEVENT.EscCloseAlert)
		{
			ControlManager.instance.m_AlertMgr.F_SetAlertRetVal(EM_AlertRetVal.Cancel);
		}
	}
	
	public void F_ClosedAlert()
	{
		ControlManager.instance.m_AlertMgr.F_SetAlertRetVal(EM_AlertRetVal.Cancel);		
	}

	/// <summary>
	/// The alert result is set before the stored delegate runs.
	/// </summary>
	void EnterGame(GameObject go)
	{
		ControlManager.instance.m_AlertMgr.F_SetAlertRetVal(EM_AlertRetVal.Cancel);
		CastMgr.EnterGame();
	}
}
