/*
 * Alert view that, each time it is enabled, asks CastMgr whether casting is on and shows m_iscast
 * or m_nocast to match. The OK button, the EscCloseAlert event and F_ClosedAlert each close it by
 * setting the alert result to Cancel.
 */
using UnityEngine;

public class CastWindow : ViewBase,AlertHandler,EventHandler 
{
	public GameObject m_iscast;
	public GameObject m_nocast;
	public GameObject m_okBtn;

	/// <summary>
	/// Does nothing; the content is chosen in OnEnable instead.
	/// </summary>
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
	
	void Start () 
	{
		UIEventListener.Get(m_okBtn).onClick += OnClickClose;
		RegisterEventHandle(EM_GAMEEVENT.EscCloseAlert, this);
	}

	void OnEnable()
	{
		if(CastMgr.IsCasting())
		{
			m_iscast.SetActive(true);
			m_nocast.SetActive(false);
		}
		else
		{
			m_nocast.SetActive(true);
			m_iscast.SetActive(false);
		}
	}

	void Update () 
	{
		
	}

	void OnClickClose( GameObject go )
	{
		ControlManager.instance.m_AlertMgr.F_SetAlertRetVal(EM_AlertRetVal.Cancel);
	}
}
