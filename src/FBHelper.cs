/*
 * Wraps the Facebook SDK for the login scenes and the game: SDK start-up, login, reading the
 * player's first name and friends, posting a feed story, checking page likes and requesting a
 * profile picture. Callers hand in a NetManager.RequestCallbackStringTable, which is invoked with
 * an empty string when a step ends. Results are written into the databases under
 * m_ControlMgr.m_DBMgr. Update polls three timeouts each frame, for the init, profile and friend
 * requests. They share one elapsed counter that each start resets, and a step that times out still
 * reports back so the calling flow can go on.
 */
using UnityEngine;
using System.Collections.Generic;
using System;


public class FBHelper : ViewBase {

	//Facebook初始化完成
	public bool V_IsInitSuccess = false;

	//facebook初始化 最大响应时间
	float m_FBCount = 0;
	/// <summary>
	/// m_FBCount adds up Time.deltaTime while a start flag is set, so a step gives up after 8
	/// seconds of frames. The counter is shared, so starting one request restarts the clock for any
	/// other request still pending.
	/// </summary>
	float m_FBTimeOut = 8;
	
	//开始初始化计时
	bool m_StartInit = false;
	//开始请求昵称与头像
	bool m_StartNick = false;
	//开始请求好友
	bool m_StartFriend = false;
	
	//处理请求初始化的结果
	NetManager.RequestCallbackStringTable InitCompleteCallBack;
	//处理登录请求结果
	NetManager.RequestCallbackStringTable LoginCompleteCallBack;
	//处理昵称请求结果
	NetManager.RequestCallbackStringTable NickNameCompleteCallBack;

	#region 检测处理时间是否达到TimeOut
	void Update(){
		CheckInitIsTimeOut();
		CheckNickIsTimeOut();
		CheckFriendIsTimeOut();
	}
	
	#endregion
	
	#region 请求初始化
	// 请求初始化，响应处理回调 初始化成功之后检测是否已经做过记录，并更新右上角信息
	public void FB_CallFBInit(NetManager.RequestCallbackStringTable CompleteCallBack){

		InitCompleteCallBack = CompleteCallBack;
		
		// OnHideUnity only stops the timer and does not call back, which leaves OnInitComplete as
		// the only remaining report.
		FB.Init(OnInitComplete, OnHideUnity, null);
		
		// The timeout is armed with a fresh count. If OnInitComplete has not stopped it,
		// CheckInitIsTimeOut calls the same callback after 8 seconds.
		m_StartInit = true;
		m_FBCount = 0;
	}
	
	//初始化结果回调
	void OnInitComplete(){
		
		Debug.Log("初始化fb完成,用户是否登录：" + FB.IsLoggedIn);
		
		//停止计时
		m_StartInit = false;
		
		//允许登录按钮
		V_IsInitSuccess = true;
		
		if( InitCompleteCallBack == null ){
			
		}else{
			// Success and timeout call the same callback with an empty string; only
			// V_IsInitSuccess tells them apart.
			InitCompleteCallBack(string.Empty);
		}
	}
	
	//初始化完成隐藏 unity界面回调
	void OnHideUnity(bool isGameShown){
		m_StartInit = false;
	}
	
	//处理初始化是否timeOut
	void CheckInitIsTimeOut(){
		if( m_StartInit ) {
			m_FBCount += Time.deltaTime;
			if( m_FBCount >= m_FBTimeOut ) {
				m_FBCount = 0;
				m_StartInit = false;
				//初始化含糊响应，先尝试重新请求，然后再进入游戏
				V_IsInitSuccess = false;
				if( InitCompleteCallBack == null ) {
					
				} else {
					// This is the same call as on success, so the startup sequence keeps going
					// even without a working SDK, while V_IsInitSuccess stays false.
					InitCompleteCallBack(string.Empty);
				}
			}
		}
	}
	#endregion
	
	#region 登录fb,如果成功CompleteCallBack 不为空，回调CompleteCallBack，为空,则登录，并写入数据库 返回用户界面
	public void FB_CallFBLogin(NetManager.RequestCallbackStringTable CompleteCallBack){
		LoginCompleteCallBack = CompleteCallBack;
		// Asks for the email and publish_actions permissions, then LoginCallback checks the
		// result.
		FB.Login("email,publish_actions", LoginCallback);
	}
	
	// 登录处理结果
	void LoginCallback(FBResult result) {
		// On error the attempt ends with a log line, and LoginCompleteCallBack is never called.
		if( result.Error == null ) {
			IfIsLogin();
		} else {
			Debug.Log("登录回调后错误，错误信息为：" + result.Error + "\n");
		}
	}
	
	//确实是否登录
	void IfIsLogin(){
		// A login counts only when the SDK reports logged in and has a non-empty user id;
		// otherwise nothing further happens and no callback runs.
		if (FB.IsLoggedIn && FB.UserId != string.Empty){
			
			Debug.Log("登录成功，获得玩家信息");
			
			// Without a caller callback, the login is recorded here much as
			// UserLoginMgr.IfIsLoginSucce records it, and the scene changes to UserLogin. With a
			// callback, recording is left to the caller.
			if( LoginCompleteCallBack == null ){
				m_ControlMgr.m_DBMgr.m_SettingDB.F_FBUserLogin(true,FB.UserId);
				m_ControlMgr.m_DBMgr.m_LvDB.V_FBAccount = FB.UserId;
				m_ControlMgr.m_DBMgr.m_LvDB.V_IsFbLogin = true;
				m_ControlMgr.m_DBMgr.F_ChangeScence("UserLogin");
			}else{
				LoginCompleteCallBack(string.Empty);
			}
		}
	}
	#endregion
	
	#region FB FEED
	// 发送分享内容到FB
	public void  F_SendFeed(EM_ShareStyle style){
		
		string strDescription = string.Empty;
		string strCaption = string.Empty;
		string strTitle = string.Empty;
		string strLink = string.Empty;
		string strPicture = "http://www.belravex.com/fbimgs/" + m_ControlMgr.m_PhoneHelper.m_CheckVerId+ "/feedicon.png" ;
		string strNickName = m_ControlMgr.m_DBMgr.m_LvDB.V_UserNickName;
		string strLevel = m_ControlMgr.m_DBMgr.m_LvDB.V_Level.ToString();
		// n0 formats with group separators and no decimals, e.g. 1234567 becomes 1,234,567 under
		// an English culture.
		string strLastWin = m_ControlMgr.m_DBMgr.m_slotsDB.V_LastWin.ToString("n0");
		string strRaceRewardRMB = m_ControlMgr.m_DBMgr.m_RaceDB.V_GetRaceEndInfo.Reward;
		string strRaceRank = m_ControlMgr.m_DBMgr.m_RaceDB.V_GetRaceEndInfo.Rank.ToString();
		string strGameName = m_ControlMgr.m_PhoneHelper.m_GameName;
		
		
		// Each style fills the title, caption and description from text templates looked up by id
		// and completed with string.Format. A style not listed leaves all the strings empty and
		// still posts.
		switch(style){
		case EM_ShareStyle.LevelUp:{
			
			strTitle = m_ControlMgr.m_DBMgr.F_GetStrById(40003);
			strCaption = string.Format(m_ControlMgr.m_DBMgr.F_GetStrById(40004),strNickName,strLevel,strGameName);
			strDescription = string.Format(m_ControlMgr.m_DBMgr.F_GetStrById(40005),strNickName,strLevel,strGameName);
			
			// The post message repeats the caption.
			strLink = strCaption;
		}break;
			
		case EM_ShareStyle.Same5:{
			
			strTitle = m_ControlMgr.m_DBMgr.F_GetStrById(40000);
			strCaption = string.Format(m_ControlMgr.m_DBMgr.F_GetStrById(40001),strNickName,strLastWin,strGameName);
			strDescription = string.Format(m_ControlMgr.m_DBMgr.F_GetStrById(40002),strNickName,strGameName);
			
			strLink = strCaption;
		}break;
			
		case EM_ShareStyle.WinRace:{
			
			strTitle = m_ControlMgr.m_DBMgr.F_GetStrById(40006);
			strCaption = string.Format(m_ControlMgr.m_DBMgr.F_GetStrById(40007),
			                           strNickName,strRaceRewardRMB,strRaceRank,strGameName);
			strDescription = string.Format(m_ControlMgr.m_DBMgr.F_GetStrById(40008),
			                               strNickName,strRaceRewardRMB,strGameName);
			
			strLink = strCaption;
		}break;
		}
		
		Dictionary<string, string> SendFeedData = new Dictionary<string, string>();
		SendFeedData["message"] = strLink;
		// DateTime.Now.Ticks makes the link query different on each post.
		SendFeedData["link"] = m_ControlMgr.m_PhoneHelper.m_GooglePlayAdd + "&tc=" + DateTime.Now.Ticks;
		SendFeedData["name"]    = strTitle;
		SendFeedData["caption"] = strCaption;
		SendFeedData["description"] = strDescription;
		SendFeedData["picture"] = strPicture;
		
		
		// Posted as the player to me/feed; SendFeedCallback only logs the new post id or the
		// error.
		FB.API("me/feed", Facebook.HttpMethod.POST, SendFeedCallback, SendFeedData);
	}
	
	void SendFeedCallback(FBResult result) {
		if( result.Error == null ) {
			Debug.Log( "feed 成功，返回id为" + result.Text );
		} else {
			Debug.Log("登录回调后错误，错误信息为：" + result.Error + "\n");
		}
	}
	
	#endregion
	
	#region FB LIKE
	
	public void F_CheckIsLike(){
		// The reply lists the player's liked pages, and CheckIsLike looks for the game among them.
		FB.API("me/likes", Facebook.HttpMethod.GET, SeachLikeCallback);
	}
	
	//检测玩家是否Like这个游戏
	void SeachLikeCallback(FBResult result){

		if( result.Error == null ) {
			
			CheckIsLike(result.Text);
			
		} else {
			Debug.Log("登录回调后错误，错误信息为：" + result.Error + "\n");
		}
	}
	
	void CheckIsLike(string json){
		var dict = Facebook.MiniJSON.Json.Deserialize(json) as Dictionary<string, object>;
		object obj;
		
		List<object> Datas = new List<object>();
		
		// Without a data list the loop runs zero times and no bonus is asked for.
		if( dict.TryGetValue("data",out obj) ){
			Datas = (List<object>)obj;
		}
		
		string itemName = string.Empty;
		
		// The game name is only lowercased; a page named "My Slots" is compared as "myslots".
		string curGameName =  m_ControlMgr.m_PhoneHelper.m_GameName.ToLower();
		
		for(int i = 0; i < Datas.Count; i++ ){
			dict = (Dictionary<string, object>)Datas[i];
			
			itemName = (string)dict["name"];
			// The page name has its spaces removed and is lowercased before the compare; the first
			// match asks for the bonus.
			itemName =  itemName.Replace(" ",string.Empty);
			itemName = itemName.ToLower();
			
			if( itemName == curGameName ){
				Debug.Log("发现已经like,发送请求增加金币");
				//请求服务器加金币
				
				m_ControlMgr.m_DBMgr.m_LvDB.F_GetUserFBLikeBonus();
				break;
			}
		}
		
	}
	#endregion
	
	#region FB请求头像与昵称
	// 请求fb的信息
	public void FB_GetUserNickNameAndFriend(NetManager.RequestCallbackStringTable CompleteCallBack){
		// Starts the profile timeout with a fresh shared count. Only the me node is requested, and
		// JustMe_Callback reads its first_name.
		m_StartNick = true;
		m_FBCount = 0;
		// 得到响应之后通知关注该事件的ViewMgr
		NickNameCompleteCallBack = CompleteCallBack;
		FB.API("me", Facebook.HttpMethod.GET, JustMe_Callback,null);
	}
	
	// 单独获取好友请求
	public void FB_GetUserFriend(){
		
		Debug.LogError("FB_GetUserFriend");
		
		// Starts the friend timeout with a fresh shared count.
		m_StartFriend = true;
		m_FBCount = 0;
		
		// One call returns the player's id and first name, plus up to 50 friends with their first
		// names and ids, nested under friends.data.
		FB.API("me?fields=id,first_name,friends.limit(50).fields(first_name,id)", Facebook.HttpMethod.GET, Friend_Callback, null);
	}

	//处理个人信息返回
	void JustMe_Callback(FBResult result){
		// An error still calls back, so loading goes on with the saved nickname; a reply after the
		// timeout is ignored, as the timeout has called back already.
		if( !m_StartNick ){
			return;
		}
		m_StartNick = false;
		//如果错误一样继续完成请求
		if( result.Error != null ){
			Debug.Log("收到个人信息返回错误信息：" + result.Error);
			m_ControlMgr.m_DBMgr.m_LvDB.V_UserNickName = m_ControlMgr.m_DBMgr.m_SettingDB.V_FBNickName;
			m_ControlMgr.m_DBMgr.m_LvDB.V_FBHeadImgAddress = string.Empty;
		}else{
			Debug.Log("收到个人信息返回信息：" + result.Text);
			var dict = NickNameJSON(result.Text);
			//写入昵称; without a first name the saved nickname stays
			string firstName;
			m_ControlMgr.m_DBMgr.m_LvDB.V_UserNickName = dict.TryGetValue("first_name", out firstName) ? firstName : m_ControlMgr.m_DBMgr.m_SettingDB.V_FBNickName;
			Debug.Log(m_ControlMgr.m_DBMgr.m_LvDB.V_UserNickName);
			
			m_ControlMgr.m_DBMgr.m_SettingDB.V_FBNickName = m_ControlMgr.m_DBMgr.m_LvDB.V_UserNickName ;
			
			// The whole response text is kept in V_FBHeadImgAddress, which UserLoadingMgr sends to
			// the server as icon.
			m_ControlMgr.m_DBMgr.m_LvDB.V_FBHeadImgAddress = result.Text;

		}
		
		if( NickNameCompleteCallBack != null ){
			NickNameCompleteCallBack(string.Empty);
		}
	}

	//处理朋友信息返回
	void Friend_Callback(FBResult result){
		Debug.LogError("Friend_Callback");

		// A reply that arrives after CheckFriendIsTimeOut has cleared the flag is dropped, because
		// the timeout already sent GetFBFriendNotOK.
		if( m_StartFriend ){
			m_StartFriend = false;
			if( result.Error != null ){
				Debug.Log("收到好友信息返回错误信息：" + result.Error);
				// On error the friend map is set to null and listeners get GetFBFriendNotOK.
				m_ControlMgr.m_DBMgr.m_LvDB.V_Friend = null;
				m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.GetFBFriendNotOK,null,null);
			}else{
				Debug.Log("收到好友信息返回信息：" + result.Text);
				//fb返回好友之后显示,更新到fb对应的数据库
				m_ControlMgr.m_DBMgr.m_LvDB.V_Friend = FriendJson(result.Text);
				Debug.Log("玩家好友数量为：" + m_ControlMgr.m_DBMgr.m_LvDB.V_Friend.Count);
				
				// An empty friend list is reported as GetFBFriendNotOK, just like an error.
				if( m_ControlMgr.m_DBMgr.m_LvDB.V_Friend.Count > 0 ){
					m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.GetFBFriendOK,null,null);
				}else{
					m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.GetFBFriendNotOK,null,null);
				}
			}
		}
	}
	
	// 处理请求好友的结果
	Dictionary<string,string > FriendJson(string json){
		var dict = Facebook.MiniJSON.Json.Deserialize(json) as Dictionary<string, object>;
		object obj;
		List<object> returnList = new List<object>();
		
		// A missing friends key leaves an empty list, and so an empty map.
		if( dict.TryGetValue("friends",out obj) ) {
			returnList = (List<object>)((Dictionary<string,object>)obj)["data"];
		}
		
		Dictionary<string,string> dictInfo = new Dictionary<string, string>();
		
		string itemId = string.Empty;
		string itemName = string.Empty;
		for( int i = 0 ; i < returnList.Count ; i++ ) {
			dict = (Dictionary<string,object>)returnList[i];
			
			itemId = (string)dict["id"];
			itemName = (string)dict["first_name"];
			Debug.LogError(itemId);
			Debug.LogError(itemName);
			
			// Maps each friend id to a first name; Dictionary.Add throws ArgumentException if an
			// id repeats.
			dictInfo.Add(itemId,itemName);
		}
		return dictInfo;
	}
	
	// 处理昵称请求结果
	Dictionary<string,string> NickNameJSON(string response) {
		var dict = Facebook.MiniJSON.Json.Deserialize(response) as Dictionary<string, object>;
		object obj;

		Dictionary<string,string> dictInfo = new Dictionary<string, string>();
		// Only first_name is copied. If it is absent the map stays empty, and JustMe_Callback
		// falls back to the saved nickname.
		if( dict.TryGetValue("first_name",out obj) ) {
			dictInfo["first_name"] = (string)obj;
		}
		return dictInfo;
	}
	
	// 处理名字是否timeOut
	void CheckNickIsTimeOut(){
		if( m_StartNick ){
			m_FBCount += Time.deltaTime;
			if( m_FBCount >= m_FBTimeOut ){
				m_FBCount = 0;
				m_StartNick = false;
				// Unlike the error path in JustMe_Callback, no nickname fallback is written here;
				// the callback only lets loading continue.
				if( NickNameCompleteCallBack != null ){
					NickNameCompleteCallBack(string.Empty);
				}
			}
		}
	} 

	void CheckFriendIsTimeOut(){
		if( m_StartFriend ){
			m_FBCount += Time.deltaTime;
			if( m_FBCount >= m_FBTimeOut ){
				m_FBCount = 0;
				m_StartFriend = false;
				// The friend timeout reports failure through the event manager, as an error reply
				// would.
				m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.GetFBFriendNotOK,null,null);
			}
		}
	}
	#endregion
	
	#region FB请求头像
	// 获取玩家头像
	public void FB_GetUserHeadPic(string FBId,int size,NetManager.RequestCallbackStringTable CompleteCallBack){
		// Width and height both get size, asking for a square image; Picture_Callback only logs
		// the outcome.
		string photoUrl = GetPictureURL(FBId, size, size);
		FB.API(photoUrl, Facebook.HttpMethod.GET, Picture_Callback, null);
	}

	//处理图片返回结果
	void Picture_Callback(FBResult result){
		if( result.Error != null ){
			Debug.LogError("头像获取失败，错误信息为：" + result.Error);
		}else{
			Debug.Log("头像加载完成");
		}
	}
	
	string GetPictureURL(string facebookID, int? width = null, int? height = null, string type = null){
		string url = string.Format("/{0}/picture", facebookID);
		string query = width != null ? "&width=" + width.ToString() : string.Empty;
		query += height != null ? "&height=" + height.ToString() : string.Empty;
		query += type != null ? "&type=" + type : string.Empty;
		// Example: GetPictureURL("123", 50, 50) builds /123/picture and the query
		// &width=50&height=50, giving /123/picture?g&width=50&height=50. With no size or type, the
		// bare path is returned.
		if (query != string.Empty)
			url += ("?g" + query);
		return url;
	}
	
	#endregion
}
