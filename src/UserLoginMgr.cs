/*
 * Handles the login-choice panel, with a Facebook button and a guest button. The Facebook button
 * reuses a live SDK session or runs FBHelper's login. Both buttons record the account type and ask
 * ViewObj to show the loading panel.
 */
using UnityEngine;

public class UserLoginMgr : ViewBase {

	public GameObject ViewObj;

	#region 选择登录方式界面
	void OnClickFBLogin(){
		//如果facebook登录过，直接得到fb的信息，否则调用fb的登录

		if( FB.IsLoggedIn && FB.UserId != string.Empty){
			IfIsLoginSucce(string.Empty);
		}else{
			CallFBLogin();
		}
	}
	
	void OnClickGuestLogin(){	
		
		m_ControlMgr.m_DBMgr.m_LvDB.V_UserId = "0";
		
		m_ControlMgr.m_DBMgr.m_SettingDB.F_FBUserLogin(false,"0");
		
		m_ControlMgr.m_DBMgr.m_LvDB.V_FBAccount = "0";
		
		m_ControlMgr.m_DBMgr.m_LvDB.V_IsFbLogin = false;
		
		m_ControlMgr.m_DBMgr.m_SettingDB.V_FBState = EM_AccoutStyle.Guest;
		
		ViewObj.SendMessage("ShowGetServerInfo");
	}
	#endregion
	
	#region FB登录
	void CallFBLogin(){
		// FBHelper calls IfIsLoginSucce only after a login with a non-empty user id, so FB.UserId
		// is set when it runs.
		m_ControlMgr.m_FbHelper.FB_CallFBLogin(IfIsLoginSucce);
	}
	
	void IfIsLoginSucce(string xml){

		m_ControlMgr.m_DBMgr.m_LvDB.V_UserId = "0";

		m_ControlMgr.m_DBMgr.m_SettingDB.F_FBUserLogin(true,FB.UserId);

		m_ControlMgr.m_DBMgr.m_LvDB.V_FBAccount = FB.UserId;

		m_ControlMgr.m_DBMgr.m_LvDB.V_IsFbLogin = true;

		ViewObj.SendMessage("ShowGetServerInfo");
	}

	#endregion
}
