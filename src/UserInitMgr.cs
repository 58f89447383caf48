/*
 * Runs the startup checks of the login scene: free storage, a new-version check and Facebook SDK
 * start-up, then picks the panel from the previous login type. Callbacks and the CheckVerOk event
 * only set flags or bump m_FinshNum, and Update gathers them in the main loop. Once three checks
 * have counted and V_CheckNewVer is true, CheckShowPanel runs once. The version check and the SDK
 * start begin only after the space check passes.
 */
using UnityEngine;
using System;
using System.Security.Cryptography;


/// <summary>
/// 
/// 初始化的管理
/// 
/// 手机的预先配置
/// 
/// 帐号的登录
/// 
/// </summary>
public class UserInitMgr : ViewBase, EventHandler {

	public GameObject ViewObj;

	// 完成之后的动作的开放标记
	bool m_CheckFreePlace = false;
	bool m_CheckFBFinsh = false;
	int m_FinshNum = 0;
	/// <summary>
	/// Counts the free-space, version and FB init steps; reaching three opens the panel choice.
	/// </summary>
	int m_NeedFinshNum = 3;

	#region 初始化
	void Start(){
		RegisterEventHandle(EM_GAMEEVENT.CheckVerOk,this);

		CheckFreePlace();
	}

	void Update(){

		//完成检测空间
		if( m_CheckFreePlace ){
			m_CheckFreePlace = false;
			m_FinshNum ++;
		}
		
		//完成fb完成
		if( m_CheckFBFinsh ){
			m_CheckFBFinsh = false;
			m_FinshNum ++;
		}
		
		//完成 检测空间,检测版本,检测FB
		if( m_FinshNum == m_NeedFinshNum ){
			if( m_ControlMgr.m_PhoneHelper.V_CheckNewVer ){
				CheckShowPanel();
				// Pushes the count past three, so the equality test fails on later frames and the
				// panel is chosen only once.
				m_FinshNum ++;
			}
		}
	}

	public void HandleEventMsg(EM_GAMEEVENT EventId,object Parameter1,object Parameter2){
		// On CheckVerOk, only a true V_CheckNewVer counts. Otherwise an alert offers a retry
		// through CheckVerAgain, which reruns the check and leads back here.
		if( m_ControlMgr.m_PhoneHelper.V_CheckNewVer ){
			// 完成 检测版本
			m_FinshNum ++;
		}else{
			int TextId = 99994;
			m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.errInfo,TextId.ToString(),gameObject,"CheckVerAgain",true);
		}
	}

	// 重新检测版本
	void CheckVerAgain(){
		m_ControlMgr.m_PhoneHelper.F_CheckNewVersion();
	}

	//检测剩余内存
	void CheckFreePlace(){
		//检测手机内存
		if( m_ControlMgr.m_PhoneHelper.F_GetCanUseSpace() < 1 * 1024 * 1024 ){
			
			// 重试或关闭游戏
			int TextId = 30002;
			m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.errInfo,TextId.ToString(),gameObject,"CallBack_FreeSpace",true);
			
		}else{
			m_CheckFreePlace = true;
			
			CheckOtherNeed();
		}
	}

	// 检查其他需要的功能
	void CheckOtherNeed(){

		// 检测版本
		m_ControlMgr.m_PhoneHelper.F_CheckNewVersion();
		
		// FB初始化
		CallFBInit();
	}

	//看到 检测空间 重新检测 回调
	void CallBack_FreeSpace(){
		CheckFreePlace();
	}
	#endregion

	#region FB初始化
	void CallFBInit () {

		// Counted once, from OnInitComplete; FBHelper's timeout calls back if the SDK does not.
		m_ControlMgr.m_FbHelper.FB_CallFBInit(OnInitComplete);
	}
	
	void OnInitComplete(string xml) {

		//初始化fb完成
		m_CheckFBFinsh = true;
	}

	// 根据上次的登录方式显示界面
	void CheckShowPanel(){

		// The FaceBook state uses the SDK session when there is one; otherwise it uses the saved
		// Facebook id and nickname with V_IsFbLogin false. Every other state is handled as a
		// guest. Each branch then asks ViewObj, through SendMessage, to run ShowGetServerInfo.
		switch( m_ControlMgr.m_DBMgr.m_SettingDB.V_FBState ){
		case EM_AccoutStyle.FaceBook:{

			//以前是faceBook登录过
			if( FB.IsLoggedIn && FB.UserId != string.Empty){
				Debug.Log("玩家登录过,fbid=" + FB.UserId + "是否登陆过：" + FB.IsLoggedIn + "玩家旧id为：" + m_ControlMgr.m_DBMgr.m_SettingDB.V_UsedFBId);
				m_ControlMgr.m_DBMgr.m_SettingDB.F_FBUserLogin(true,FB.UserId);
				m_ControlMgr.m_DBMgr.m_LvDB.V_FBAccount = FB.UserId;
				m_ControlMgr.m_DBMgr.m_LvDB.V_IsFbLogin = true;
				m_ControlMgr.m_DBMgr.m_SettingDB.V_FBState = EM_AccoutStyle.FaceBook;
				ViewObj.SendMessage("ShowGetServerInfo");
			}else{
				
				m_ControlMgr.m_DBMgr.m_LvDB.V_UserId = "0";

				//上次是fb登录，本次初始化fb有问题，没有正常登陆
				Debug.LogWarning("上次是fb登录，本次初始化fb有问题，没有正常登陆");
				m_ControlMgr.m_DBMgr.m_SettingDB.F_FBUserLogin(true,m_ControlMgr.m_DBMgr.m_SettingDB.V_UsedFBId);
				m_ControlMgr.m_DBMgr.m_LvDB.V_FBAccount = m_ControlMgr.m_DBMgr.m_SettingDB.V_UsedFBId;
				m_ControlMgr.m_DBMgr.m_LvDB.V_UserNickName = m_ControlMgr.m_DBMgr.m_SettingDB.V_FBNickName;
				
				// With V_IsFbLogin false, UserLoadingMgr skips the Facebook profile request and
				// waits for six results instead of seven.
				m_ControlMgr.m_DBMgr.m_LvDB.V_IsFbLogin = false;
				m_ControlMgr.m_DBMgr.m_SettingDB.V_FBState = EM_AccoutStyle.FaceBook;

				ViewObj.SendMessage("ShowGetServerInfo");
			}

		}break;

		default :{

			//以前是guest登录过
			Debug.Log("以前匿名登录过，直接获得信息");
			
			m_ControlMgr.m_DBMgr.m_LvDB.V_UserId = m_ControlMgr.m_DBMgr.m_SettingDB.V_UsedUserId;
			m_ControlMgr.m_DBMgr.m_LvDB.V_UserNickName = "0";
			m_ControlMgr.m_DBMgr.m_LvDB.V_FBAccount = "0";
			m_ControlMgr.m_DBMgr.m_LvDB.V_IsFbLogin = false;
			m_ControlMgr.m_DBMgr.m_SettingDB.F_FBUserLogin(false,"0");
			m_ControlMgr.m_DBMgr.m_SettingDB.V_FBState = EM_AccoutStyle.Guest;

			ViewObj.SendMessage("ShowGetServerInfo");

		}break;
		}
	}
	#endregion
}
