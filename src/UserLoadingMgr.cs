/*
 * Drives the loading panel. It asks the server for the base player data in one getLoadingInfo
 * request and counts finished parts as game events arrive. Once all parts are in, it fills the
 * progress bar and then switches to the Scence scene. A Facebook login first waits for FBHelper's
 * profile request, so the nickname and icon can go into the server request. Completions are
 * counted in m_complateNum against m_needInfoNum, which is 6 for guests and 7 for Facebook, and
 * Update acts on the count each frame.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Security.Cryptography;
using System.Collections.Generic;
using SimpleJSON;


/// <summary>
/// 读取界面管理
/// </summary>
public class UserLoadingMgr : ViewBase,EventHandler {

	public GameObject ViewObj;
	
	public GameObject LoadingAnim;
	
	public UISlider prog_Load;
	
	public UILabel fbState;
	
	public UILabel LoadingNum;
	
	public GameObject PrecentObj;

	//已经完成的数量
	int m_complateNum = 0;
	//是否收到数据
	bool m_NewInfoOk = false;
	//是否fb登录，等待昵称返回
	bool m_IsFBLogin = false;
	
	// 不同登录方式之间完成的数量
	int m_needInfoNum = 4;
	
	//下一个场景是否已经开启
	bool m_IfStartPrecent = false;
	bool m_IfChangeScence = false;

	//删除动画文件时间
	public float DeleteTimeAct = 15;

	//删除资源文件的时间
	public float DeleteTimeRes = 20;

	#region 读取界面的数据

	void Start(){
		RegisterEventHandle(EM_GAMEEVENT.playerInfoOk,this);
		RegisterEventHandle(EM_GAMEEVENT.missionInfoOk,this);
		RegisterEventHandle(EM_GAMEEVENT.ActiveOk,this);
		RegisterEventHandle(EM_GAMEEVENT.CheckDayBonus,this);
		RegisterEventHandle(EM_GAMEEVENT.AllNewsOk,this);
		RegisterEventHandle(EM_GAMEEVENT.ShopOk,this);
		
		prog_Load.sliderValue = 0;
		
		CheckLoginStateLoading();


		string[] Descs = m_ControlMgr.m_PhoneHelper.m_Desc.Split('|');
		foreach(string Desc in Descs)
		{
			m_DescList.Add(Desc);
		}

		// Integer Random.Range excludes its upper bound, so the first tip index runs from 0 to
		// Count-2, or is 0 with a single tip.
		m_DescIndex = UnityEngine.Random.Range(0, m_DescList.Count-1);
	}

	int m_DescIndex = 0;
	int m_DescIndexGo = 0;
	
	private List<string> m_DescList = new List<string>(); 

	void Update(){

		//开始读条
		if( m_IfStartPrecent ){
			// The bar starts only after every part has counted, so the ratio is then at least 1.
			// The bar fills at 1/3.5 per second, about 3.5 seconds in all.
			if( prog_Load.sliderValue <= (float)m_complateNum/((float)m_needInfoNum)){
				prog_Load.sliderValue += Time.deltaTime/3.5f;

				// The tip changes at 0.3 and at 0.6, moving to the next entry and then the one
				// after, wrapping around. With 3 tips and index 2 it shows 2, then 0, then 1.
				if( prog_Load.sliderValue > 0 && prog_Load.sliderValue <= 0.3f )
				{
					m_DescIndex %= m_DescList.Count;
					LoadingNum.text = m_DescList[m_DescIndex];
				}
				else if(prog_Load.sliderValue > 0.3f && prog_Load.sliderValue <= 0.6f)
				{
					m_DescIndexGo = m_DescIndex + 1;
					m_DescIndexGo %= m_DescList.Count;
					LoadingNum.text = m_DescList[m_DescIndexGo];
				}
				else
				{
					m_DescIndexGo = m_DescIndex + 2;
					m_DescIndexGo %= m_DescList.Count;
					LoadingNum.text = m_DescList[m_DescIndexGo];
				}
				
			}
		}else{
			if( m_complateNum >= m_needInfoNum ){
				m_IfStartPrecent = true;
				LoadingAnim.SetActive(false);
				PrecentObj.SetActive(true);
			}
		}

		// The flag makes the resource check and the scene change happen only once.
		if( !m_IfChangeScence && prog_Load.sliderValue >= 1 ){
			m_IfChangeScence = true;
			m_ControlMgr.m_ResHelper.F_CheckResFileNoWrite();
			m_ControlMgr.m_DBMgr.F_ChangeScence("Scence");
		}


		if( m_NewInfoOk ){
			m_NewInfoOk = false;
			// For Facebook logins the first completion is the profile reply, so the server request
			// waits for it. m_IsFBLogin is cleared so the request is sent only once.
			if( m_IsFBLogin && m_complateNum >= 1 ){
				m_IsFBLogin = false;
				LoadingAllBaseInfo();
			}
		}
	}
	
	public void HandleEventMsg(EM_GAMEEVENT EventId,object Parameter1,object Parameter2){

		switch(EventId){
		case EM_GAMEEVENT.playerInfoOk:{
			// The player id from the server becomes the saved id, and a Facebook player's nickname
			// is saved as well.
			m_ControlMgr.m_DBMgr.m_SettingDB.V_UsedUserId = m_ControlMgr.m_DBMgr.m_LvDB.V_UserId;
			if( m_ControlMgr.m_DBMgr.m_LvDB.V_IsFbLogin ){
				m_ControlMgr.m_DBMgr.m_SettingDB.V_FBNickName = m_ControlMgr.m_DBMgr.m_LvDB.V_UserNickName;
			}
			m_complateNum ++;
			m_NewInfoOk = true;
		}break;

		case EM_GAMEEVENT.missionInfoOk:{
			m_complateNum ++;
			m_NewInfoOk = true;

			// 关卡信息加载完成后删除远方资源
			m_ControlMgr.m_ResHelper.F_DeleteFileNearRes("ms",DeleteTimeRes);

		}break;

		case EM_GAMEEVENT.ActiveOk:{

			//删除动画文件
			m_ControlMgr.m_ResHelper.F_DeleteFileNearActive("active",DeleteTimeAct);

			m_complateNum ++;
			m_NewInfoOk = true;
		}break;

		case EM_GAMEEVENT.CheckDayBonus:{
			m_complateNum ++;
			m_NewInfoOk = true;
		}break;

		case EM_GAMEEVENT.AllNewsOk:{
			m_complateNum ++;
			m_NewInfoOk = true;
		}break;
		case EM_GAMEEVENT.ShopOk:{
			m_complateNum ++;
			m_NewInfoOk = true;
		}break;
		}
	}

	// 检测登录状态来读取基础信息
	void CheckLoginStateLoading(){
		// Facebook logins need one extra completion, from the profile request; guests start the
		// server request at once. The six events registered in Start supply the rest.
		if( m_ControlMgr.m_DBMgr.m_LvDB.V_IsFbLogin ){
			// fb登录 +1 +FB好友数组
			m_needInfoNum = 7;
			
			//开始获取FB昵称
			m_IsFBLogin = true;
			GetFBUserInfo();
		}else{
			m_needInfoNum = 6;

			LoadingAllBaseInfo();
		}
	}
	
	// 得到FB昵称
	void GetFBUserInfo(){

		Debug.Log("玩家fbID为：" + FB.UserId + "开始请求玩家昵称好友");
		
		m_ControlMgr.m_FbHelper.FB_GetUserNickNameAndFriend(NickNameAndFriend_CallBack);
	}


	void NickNameAndFriend_CallBack( string json ){
		// FBHelper calls this on a reply, an error or a timeout, so the profile step counts once
		// whichever way it ends.
		m_NewInfoOk = true;
		m_complateNum++;
	}


	#endregion

	#region 加载基础信息
	void LoadingAllBaseInfo(){
		Hashtable Params = new Hashtable();
		Params.Add("v",m_ControlMgr.m_PhoneHelper.V_GameVer);
		// acc carries the saved Facebook nickname, and icon carries the text stored by
		// JustMe_Callback.
		Params.Add("acc",m_ControlMgr.m_DBMgr.m_SettingDB.V_FBNickName);
		Params.Add("accType",(int)m_ControlMgr.m_DBMgr.m_SettingDB.V_FBState);
		Params.Add("aid",m_ControlMgr.m_DBMgr.m_SettingDB.V_UsedFBId );
		Params.Add("icon",m_ControlMgr.m_DBMgr.m_LvDB.V_FBHeadImgAddress);

		m_ControlMgr.m_WebHelper.F_PostInfoGetResult("getLoadingInfo",Params,BaseInfo_CallBack,true);
	}

	void BaseInfo_CallBack( string xml ){

		// An empty root element is treated as a failed load: nothing is parsed, and the alert
		// retries through GetBaseInfoAgain.
		if( xml == "<root></root>" ){
			
			int TextId = 99999;
			m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.errInfo,TextId.ToString(),gameObject,"GetBaseInfoAgain",true);
			
			return;
		}

		//玩家信息
		Debug.Log("解析玩家信息");
		// The same reply text is passed to every parser below.
		m_ControlMgr.m_DBMgr.m_LvDB.UserInfo_CallBack(xml);

		//关卡
		Debug.Log("解析关卡");
		m_ControlMgr.m_DBMgr.m_MissionDB.SlotsInfo_CallBack(xml);

		//商城信息
		Debug.Log("商城信息");
		m_ControlMgr.m_DBMgr.m_ShopDB.ShopInfo_CallBack(xml);

		//运营活动
		Debug.Log("活动信息");
		m_ControlMgr.m_DBMgr.m_SettingDB.PreferentialInfo_CallBack(xml);

		//签到
		Debug.Log("签到信息");
		m_ControlMgr.m_DBMgr.m_LvDB.DayBonusNew_CallBack(xml);

		//新闻
		Debug.Log("新闻信息");
		m_ControlMgr.m_DBMgr.m_SettingDB.newInfo_CallBack(xml);


		//vip
		Debug.Log("vip信息");
		m_ControlMgr.m_DBMgr.m_VipDB.VipInfo_CallBack(xml);

		
		//开始游戏... 玩家登录完成之后的奖励（属于背包）
		Debug.Log("开始游戏的奖励（归类于背包）");
		m_ControlMgr.m_DBMgr.m_BagDB.StartGameBagInfo_CallBack(xml);

		//初始化推送
		m_ControlMgr.m_PhoneHelper.F_InitGcm( m_ControlMgr.m_DBMgr.m_SettingDB.V_UsedUserId );
		
	}

	void GetBaseInfoAgain(){
		LoadingAllBaseInfo();
	}

	#endregion
}
