/*
 * Holds the three login-scene panels and switches which one is active. Its ShowGetServerInfo
 * method bears the name that UserInitMgr and UserLoginMgr send through SendMessage. It also maps
 * the Escape key to closing an open alert or asking to quit.
 */
using UnityEngine;


public class UserLoginView : ViewBase {

	public UserInitMgr InitPanel;
	public UserLoginMgr LoginPanel;
	public UserLoadingMgr LoadingPanel;
	
	#region 界面切换
	void Start(){
		safeUseDB();
	}
	
	void Update(){
		// When an alert is open, Escape sends the EscCloseAlert event; otherwise it shows the quit
		// prompt.
		if(Input.GetKeyDown(KeyCode.Escape)) {
			if( m_ControlMgr.m_AlertMgr.F_IsHasAlert() ) {
				m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.EscCloseAlert,null,null);
			} else {
				m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.Quit,string.Empty, null, string.Empty, true);
			}
		}
	}

	// 显示登录界面
	void ShowLoginPanel(){
		InitPanel.transform.gameObject.SetActive(false);
		LoginPanel.transform.gameObject.SetActive(true);
		LoadingPanel.transform.gameObject.SetActive(false);
	}
	
	// 显示获取服务器信息界面
	void ShowGetServerInfo(){
		// Leaves only the loading panel active.
		InitPanel.transform.gameObject.SetActive(false);
		LoginPanel.transform.gameObject.SetActive(false);
		LoadingPanel.transform.gameObject.SetActive(true);
	}
	#endregion


	#region 界面通用功能
	// 联系客服
	void OnClickHelp(){
		
		m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.ContactUs,string.Empty,null,string.Empty,true);
	}
	#endregion
}
