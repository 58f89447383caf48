/*
 * Gathers the game's device-side services behind one component: Android plugin calls for billing,
 * device id, email and push status; Facebook invite and gift requests; link opening; and a startup
 * version check against a server. Start must run first, because it reads the plugin class names,
 * the public key, the links and the local version from the string table by id, and loads the price
 * list. The Android bridges are then created lazily from those values. The version check
 * overwrites several links and sets the server address used by web requests and push registration.
 * Purchase and invite replies come back through callbacks that parse JSON and hand the outcome to
 * the database managers, the event manager or alerts.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using Facebook;
using Facebook.MiniJSON;
using LitJson;
using System.Xml;
using System.Globalization;
 

public class PhoneHelper : ViewBase
{ 
    private AndroidJavaClass m_javaC; 
	private AndroidJavaObject m_PayJaveObj;
    
    #region My propertys
    /// <summary>
    /// 是否已检查过版本
    /// </summary>
    private bool m_IsCheckVer;
    /// <summary>
    /// 游戏版本号
    /// </summary>
    private float m_gameVer = 1.1f;
    /// <summary>
    /// 请求URL
    /// </summary>
    private string m_serverUrl = string.Empty;
    /// <summary>
    /// 设备ID
    /// </summary>
    private string m_UUID = string.Empty;
	/// <summary>
	/// 安卓接口插件类型（未加密）
	/// </summary>
	private string AndroidSlotUitlsClass=string.Empty;
	/// <summary>
	/// 安卓计费插件类型（未加密）
	/// </summary>
	private string AndroidBillingClass= string.Empty;
	/// <summary>
	/// 当前主题
	/// </summary>
	public int m_Theme;
	/// <summary>
	/// GooglePlay好评地址（加密）
	/// </summary>
	public string m_GooglePlayAdd=string.Empty;	
	/// <summary>
	/// Facebook分享信息地址（加密）
	/// </summary>
	public string m_FBHomeAdd=string.Empty;
	/// <summary>
	/// 网站Like信息地址（加密）
	/// </summary>
	public string m_FBLikeAdd=string.Empty;
    /// <summary>
    /// 游戏名称
    /// </summary>
    public string m_GameName=string.Empty;
    /// <summary>
    /// 更新信息
    /// </summary>
    public string m_UpdateMsg=string.Empty;

    /// <summary>
    /// 更新地址
    /// </summary>
    public string m_UpdateUrl = string.Empty;
    /// <summary>
    /// Welcome text taken from the version reply's desc attribute, or Welcome! when the server
    /// omits it.
    /// </summary>
    public string m_Desc= string.Empty;
	#endregion
	#region AntiCracker proptertys
	/// <summary>
	/// 发送邮件地址（加密）
	/// </summary>
	private string m_EmailAdd="support@slots.example"; 
    /// <summary>
    /// 检查版本号地址
    /// </summary>
    public string m_CheckVerAdd = "https://c.slots.example/checkGameVersion";
	/// <summary>
	/// 游戏固定ID
	/// </summary>
    public string m_CheckVerId = "21350";
	/// <summary>
	/// GooglePlay的公钥地址（加密）
	/// </summary>
	private string m_PublicKey=string.Empty;
    /// <summary>
    /// Message and button text from the version server's error reply, exposed through
    /// V_MaintainText and V_ManitainBtn.
    /// </summary>
    private string m_maintainText = string.Empty;
    private string m_manitainBtn = string.Empty;

    /// <summary>
    /// Price rows from the Config/Price resource, keyed by productId and rebuilt in Start.
    /// </summary>
    private Dictionary<string, PriceInfo> m_PriceDictionaryList = new Dictionary<string, PriceInfo>();

    /// <summary>
    /// Product id of the last purchase started by F_BuyItem. The purchase callback passes it to the
    /// shop database, so only the most recent request is remembered.
    /// </summary>
    private string m_NowPidId = string.Empty;
    #endregion
	void Start()
    {
        // Runs before any of the string-table reads below.
        safeUseDB();
            
		// Each value comes from the string table by a fixed id and replaces the field's initial
		// value, so these fields hold table data only after Start.
		m_CheckVerId= m_ControlMgr.m_DBMgr.F_GetStrById(50000);
		m_GameName=m_ControlMgr.m_DBMgr.F_GetStrById(50001);
		m_GooglePlayAdd=m_ControlMgr.m_DBMgr.F_GetStrById(50002);
		m_FBHomeAdd=m_ControlMgr.m_DBMgr.F_GetStrById(50003);
		m_FBLikeAdd=m_ControlMgr.m_DBMgr.F_GetStrById(50004);
		m_EmailAdd=m_ControlMgr.m_DBMgr.F_GetStrById(50005);
		AndroidSlotUitlsClass=m_ControlMgr.m_DBMgr.F_GetStrById(50006);
		AndroidBillingClass=m_ControlMgr.m_DBMgr.F_GetStrById(50007);
		m_PublicKey=m_ControlMgr.m_DBMgr.F_GetStrById(50008);
		// Parsed with the invariant culture, so a value such as 1.2 reads the same under any
		// device locale. A value float.Parse cannot read throws and stops the rest of Start.
		m_gameVer=float.Parse(m_ControlMgr.m_DBMgr.F_GetStrById(50009), CultureInfo.InvariantCulture);

        // The Config/Price text asset must exist, and LitJson maps each JSON object into a
        // PriceInfo. Dictionary.Add throws on a repeated productId, so each id may appear only
        // once in the file.
        TextAsset jsonTextAsset = (TextAsset)Resources.Load("Config/Price", typeof(TextAsset));
        string jsonstr = jsonTextAsset.text;

        List<PriceInfo> listPrice = new List<PriceInfo>();
        listPrice = JsonMapper.ToObject<List<PriceInfo>>(jsonstr);
        m_PriceDictionaryList.Clear();
        foreach (PriceInfo info in listPrice)
        {
            m_PriceDictionaryList.Add(info.productId, info);
        }
    }

    /// <summary>
    /// One price-list row as read by LitJson; all three values stay strings.
    /// </summary>
    public class PriceInfo
    {
        public string productId;
        public string gold;
        public string price;
    }


    #region 安卓操作
    /// <summary>
    /// Built on first use from the class name read in Start, then reused, so it must not be read
    /// before Start.
    /// </summary>
    AndroidJavaClass findJavaClass
    {
        get
        {
            if (m_javaC == null)
            {
				m_javaC = new AndroidJavaClass(AndroidSlotUitlsClass);
                if (m_javaC == null)
                    throw new MissingReferenceException("BelravexSlotUtils failed to load "+ AndroidSlotUitlsClass + " class");
            }
            return m_javaC;
        }
    }

	/// <summary>
	/// Builds the billing object from the public key and the string DataMgr only when
	/// F_InitShopItem has not already built one; later calls reuse it.
	/// </summary>
	AndroidJavaObject findJavaBillingClass
	{
		get
		{
			if (m_PayJaveObj == null)
			{
				//GooglePlay公钥
				m_PayJaveObj =new AndroidJavaObject(AndroidBillingClass,m_PublicKey,"DataMgr");
			}
			return m_PayJaveObj;
		}
	}
    #endregion
	
	
    #region unitTools method

    #region 在Google上交易
    /// <summary>
    /// Google商店交易
    /// </summary>
    public void F_GooglePlayPay()
    {       
        // The return value is set to forgo before the Shop alert opens, so the alert starts from
        // that value.
        m_ControlMgr.m_AlertMgr.F_SetAlertRetVal(EM_AlertRetVal.forgo,string.Empty, string.Empty);
        m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.Shop, "0", null,string.Empty);
    }
    #endregion
    #region 好评
    public void F_GotoNewPlayLike()
    {
		// Opens the update address stored by the version check; it stays empty until a check
		// succeeds.
		Application.OpenURL(m_UpdateUrl);
    }
    #endregion

    #region 安卓主题

		/// <summary>
		/// 初始化商店对象（需在使用购买功能前执行）
		/// </summary>
		/// <param name="BuyId">安卓应用谷歌端包名.计费信息checkbuyItem</param>
		public void F_InitShopItem(string BuyId)
		{
			if (Application.platform == RuntimePlatform.Android)
			{		
				// Replaces any billing object held so far with one that also receives BuyId.
				// Calling this before F_BuyItem keeps the lazy getter from building its
				// three-argument version.
				m_PayJaveObj =new AndroidJavaObject(AndroidBillingClass,m_PublicKey,"DataMgr",BuyId);
				if(m_PayJaveObj==null)
					Debug.LogError("初始化支付信息出错！");
			}
		}
		/// <summary>
		/// 发送购买指令
		/// </summary>
		/// <param name="pid">商品ID</param>
		/// <param name="reqCode">请求代号</param>
		/// <param name="payload">秘钥</param>
		public void F_BuyItem(string pid, int reqCode=1, string payload="")
		{
			if (Application.platform == RuntimePlatform.Android)
			{
				// reqCode is sent as a decimal string, so the default goes over as 1. The product
				// id is saved for the purchase callback.
				findJavaBillingClass.Call("purchase", pid, reqCode.ToString(), payload);  
				m_NowPidId=pid; 
			}
		}
        public void F_BuyItemUnSuccess(string pid, string sign)
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                // Asks the plugin to consume an in-app item by sku and purchase token; the
                // purchase callback calls this after each successful purchase.
                findJavaBillingClass.Call("consume", "inapp", pid, sign);
            }
        }
		/// <summary>
		/// Google计费回调信息处理
		/// </summary>
		/// <param name="msg"></param>
		private void BuyItemInfo_CallBack(string msg)
		{
			// The message is a JSON object whose ret and code values are read as strings. TryParse
			// turns a non-numeric code into 0, and then neither branch runs. Code 2 carries a
			// purchase result and code 3 a consume result.
			var Data = Facebook.MiniJSON.Json.Deserialize(msg) as Dictionary<string, object>;
			Debug.LogWarning("收到底层返回值，信息爲："+msg);
			if(Data.ContainsKey("ret"))
			{
				int iCode=0;
				int.TryParse((string)Data["code"],out iCode);
				string BuyResult=(string)Data["ret"];
				if(iCode==2)
				{
					// On success the item is consumed first. The shop database then checks the
					// purchase using the id saved by F_BuyItem, the sku from desc and the token
					// from sign. On failure the CheckPay event is sent and the pay-end alert shows
					// false.
					if(BuyResult=="true")
                    {
                        string Sku=(string)Data["desc"];
						string token=(string)Data["sign"];
						F_BuyItemUnSuccess(Sku, token);
                        m_ControlMgr.m_DBMgr.m_ShopDB.F_CheckBuyIsSuccess(m_NowPidId,Sku,token);
                        
					}
					else
                    {                       
                        m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.CheckPay, null, null);
                        m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.ShopPayEnd, "false", null,string.Empty);
                    }
				}

				// Consume results are only logged.
				if(iCode==3)
				{
					if(BuyResult=="true")
						Debug.Log("消耗成功");
					else
						Debug.Log("消耗失败");
				}
                                 
            }
        }

        #endregion


        #endregion

        #region mango method
        public string F_GetUUID()
        {
			if (Application.platform == RuntimePlatform.Android)
			{ 
				// Built once per instance from the game id, an underscore and the plugin's getUUID
				// value; game id 7 and device id abc give 7_abc. It depends on Start having loaded
				// the game id.
				if(m_UUID==string.Empty)
				{
					//商店ID_id
					m_UUID=m_CheckVerId+"_"+ findJavaClass.CallStatic<string>("getUUID");
				}
				return m_UUID;
			}
			else
			{
				//ios平台硬编码
				return "21346_ffffffff-cbfe-f7c5-0033-cdd587003dt87";
			}
		}
        #endregion

        #region AntiCracker机制

        #region 在谷歌操作
        public void F_GotoPlayLike()
        {
            Debug.Log("3333");
			// Opens the rate link, read in Start and replaced by the version reply's rate
			// attribute.
			Application.OpenURL(m_GooglePlayAdd);
        } 

        public void F_GotoFBHome()
        {
            Application.OpenURL(m_FBHomeAdd);
        }
        #endregion

        #region 发送邮件模块
        public void F_SendEmail()
        {
            
	        // The body template (id 30019) takes the user id as {0}, the game version as {1} and
	        // the game id as {2}; the subject comes from id 30020. Only Android passes the message
	        // to the plugin.
	        string strBody =m_ControlMgr.m_DBMgr.F_GetStrById(30019);
			strBody=string.Format(strBody,m_ControlMgr.m_DBMgr.m_LvDB.V_UserId,m_gameVer,m_CheckVerId);

            string subject = m_ControlMgr.m_DBMgr.F_GetStrById(30020); 
             
            if (Application.platform == RuntimePlatform.Android)
            {
                findJavaClass.CallStatic("SendEmail", m_EmailAdd, subject,strBody);
            }            
        }
        #endregion

        #region 支持模块
        public void F_SupportUser()
        {
			
			Application.OpenURL("http://support.slots.example");
        }
        #endregion

        #region （谷歌）Facebook专页赞
        public void F_LikeUs()
        { 
			Application.OpenURL(m_FBLikeAdd);
        }
        #endregion

        #region GCM模块
        public void F_InitGcm(string UserId)
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                // m_serverUrl is set only by a successful version check, so registering earlier
                // passes an empty server address.
                findJavaClass.CallStatic("GcmMethod", UserId, m_serverUrl,m_CheckVerId);
            }
        }

        public bool F_GetGcmState()
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                int iOpen = 0;
                // The plugin reports status as an int: 1 means on and any other value means off.
                // Non-Android platforms always read as off.
                iOpen = findJavaClass.CallStatic<int>("getGcmOpenStatus");
                if (iOpen == 1)
                {
                    return true;
                }
                else
                {
                    return false;
                } 
                
            }
            else
            {
                return false;
            }
        }
        public void F_SetGcmState(bool isOpen)
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                int iOpen = 0;
                // Encodes true as 1 and false as 0, the same encoding F_GetGcmState reads back.
                // Nothing is stored on other platforms.
                if (isOpen == true)
                {
                    iOpen = 1;
                }
                findJavaClass.CallStatic("setGcmOpenStatus",iOpen);
            }
        }
        #endregion

        #region FB模块
        /// <summary>
        /// 邀请好友朋友（Android可以屏蔽）
        /// </summary>
        /// <param name="FBIDInvite"></param>
        public void F_FBInvitFriend(string[] FBIDInvite = null)
        {
            // Title and message are templates from ids 40009 and 40010, each filled with the game
            // name from id 50001.
            string subTitle = string.Format(m_ControlMgr.m_DBMgr.F_GetStrById(40009),m_ControlMgr.m_DBMgr.F_GetStrById(50001));
            string describesg = string.Format(m_ControlMgr.m_DBMgr.F_GetStrById(40010), m_ControlMgr.m_DBMgr.F_GetStrById(50001));
            string message = describesg;
            string sFilters = "[\"all\",\"app_users\",\"app_non_users\"]";
            string actionType = "{}";
            string objectId = string.Empty;
            string sMaxRecipients = string.Empty;
            int? maxRecipients = null;
            // sMaxRecipients and objectId start empty, so maxRecipients and filters both stay
            // null. A non-numeric count would be logged and left null.
            if (sMaxRecipients != string.Empty)
            {
                try
                {
                    maxRecipients = int.Parse(sMaxRecipients);
                }
                catch (Exception ex)
                {
                    Debug.LogError("上限数目出错：" + ex.Message); 
                }
            }
            
            string[] filters = (objectId == string.Empty) ? null : objectId.Split(',');
            FB.AppRequest(
                message,
                FBIDInvite,
                sFilters,
                filters,
                maxRecipients,
                actionType,
                subTitle,
                InvitFriend_Callback
            );
        }
        private void InvitFriend_Callback(FBResult result)
        {
            if (result.Error != null)
            {
                Debug.LogError("邀请好友出错：" + result.Error);
            }
            else
            {
                Debug.LogWarning("选择好友成功：" + result.Text);
                string request = string.Empty;
                string ToFriendFbId=string.Empty;
				string InvitFriendFbId=string.Empty;
                List<object> tos = new List<object>();
                string responseText = result.Text;
                // Builds two comma-separated lists from the reply's to array: one with each id
                // prefixed by the request id and an underscore, and one with the bare ids. For
                // request r and to [a, b], this gives r_a,r_b and a,b.
                var responseObject = Json.Deserialize(responseText) as Dictionary<string, object>;
                if (responseObject.ContainsKey("request"))
                {
                    request = (string)responseObject["request"];
                }
                if (responseObject.ContainsKey("to"))
                {
                    tos = (List<object>)responseObject["to"];
                    bool first = true;
                    for (int i = 0; i < tos.Count; i++)
                    {
                        if (first)
                        {
                            first = false;
                        }
                        else
                        {
                            {
                                ToFriendFbId = ToFriendFbId + ",";
                                InvitFriendFbId=InvitFriendFbId +",";
							}
                        }
                        ToFriendFbId = ToFriendFbId + request + "_" + (string)tos[i];
                        InvitFriendFbId=InvitFriendFbId+(string)tos[i];
						 
                    }
                    Debug.Log("收到好友信息" + ToFriendFbId);
                    Debug.Log("收到invitFriend好友信息" + InvitFriendFbId);
                    // Only the bare id list goes to the friend-gift database. An empty to array,
                    // or a reply without to, sends InviteSuccessNotOk instead.
                    if (InvitFriendFbId != string.Empty)
                    {
                        m_ControlMgr.m_DBMgr.m_FriendGiftDB.F_FBInviteFriend(InvitFriendFbId);
                    }
                    else
                    {
                        m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.InviteSuccessNotOk, null, null);
                    }
                }
                else
                {
                    m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.InviteSuccessNotOk, null, null);
                }
            }
        }
        /// <summary>
        /// 选择送礼好友（安卓屏蔽）
        /// </summary>
        public void F_FBSendGift()
        {
            
        }
        
        /// <summary>
        /// （送出礼物后回调）
        /// </summary>
        /// <param name="result"></param>
        private void SendGift_Callback(FBResult result)
        {
            if (result.Error != null)
            {
                 Debug.LogError("送礼物出错：" + result.Error);
            }
            else
            {
                Debug.LogError("送礼物成功：" + result.Text);
                string ToFriendFbId = string.Empty; 
                List<object> tos = new List<object>();
                string responseText = result.Text;
                var responseObject = Json.Deserialize(responseText) as Dictionary<string, object>;
                // Joins the to ids with commas, as the invite callback does. F_SendFriendGift is
                // still called with an empty list when the reply has no to key.
                if (responseObject.ContainsKey("to"))
                {
                    tos = (List<object>)responseObject["to"];
                    bool first = true;
                    for (int i = 0; i < tos.Count; i++)
                    {
                        if (first)
                        {
                            first = false;
                        }
                        else
                        {
                            {
                                ToFriendFbId = ToFriendFbId + ",";
                            }
                        }
                        ToFriendFbId = ToFriendFbId + (string)tos[i]; 
                    }
                }
                m_ControlMgr.m_DBMgr.m_FriendGiftDB.F_SendFriendGift(ToFriendFbId);
                
            }
        }
        
        private void Request_Send(string InfoTitle, string msg, string toWho)
        {
            if (toWho != string.Empty)
            {
                FacebookDelegate myCallBack = new FacebookDelegate(Send_CallBack);
                // toWho is a comma-separated id list split into the recipient array; an empty list
                // is only logged.
                FB.AppRequest(msg, toWho.Split(','), string.Empty, null, null, string.Empty, string.Empty, myCallBack);
            }
            else
            {
                Debug.LogWarning("玩家没有选择好友");
            }
        }

        private void Send_CallBack(FBResult result)
        {
            if (result.Error != null)
            {
                Debug.LogError("确认信息发送出错：" + result.Error);
            }
            else
            {
                Debug.LogError("确认信息发送成功：" + result.Text);
            }
        }
        #endregion

        #region 检查版本模块
        /// <summary>
        /// 游戏核心版本
        /// </summary>
        public float V_GameVer
        {
            get { return m_gameVer; }
        }
        /// <summary>
        /// 是否检查版本过
        /// </summary>
        public bool V_CheckNewVer
        {
            get { return m_IsCheckVer; }
        }
        /// <summary>
        /// 游戏服务器ID
        /// </summary>
        public string V_GameId
        {
            get
            {
                return m_CheckVerId;
            }
        }
        public string V_MaintainText
        {
            get
            {
                return m_maintainText;
            }
        }
        public string V_ManitainBtn
        {
            get
            {
                return m_manitainBtn;
            }
        }

        /// <summary>
        /// 检查是否有新版本的请求接口
        /// </summary>
        public void F_CheckNewVersion()
        { 
            // After one successful check, later calls skip the request and send CheckVerOk at
            // once. Otherwise the post carries the game id, device id and local version, and the
            // reply goes to NewVersion_CallBack.
            if (m_IsCheckVer == false)
            {
                NetManager.RequestCallbackStringTable Func = new NetManager.RequestCallbackStringTable(NewVersion_CallBack);
                Hashtable param = new Hashtable();
                param.Add("id", m_CheckVerId);
                param.Add("UUID", m_ControlMgr.m_PhoneHelper.F_GetUUID());
                param.Add("version", m_gameVer);
                m_ControlMgr.m_WebHelper.F_PostInfoGetResultByUrl(m_CheckVerAdd, param, Func);
            }
            else
            {
                m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.CheckVerOk, null, null);
            }
            
        }
        private void NewVersion_CallBack(string xml)
        {
            Debug.Log("检查版本号内容返回"+xml);
            XmlDocument backXml = new XmlDocument();
            // With XmlResolver set to null, external references in the reply are not resolved
            // while loading. The reply is read from a result root element, or from root/error when
            // that is missing.
            backXml.XmlResolver = null;
            backXml.LoadXml(xml);
            XmlNode node = backXml.SelectSingleNode("result");
            if (node == null)
            {
                node = backXml.SelectSingleNode("root/error");
            }
            float serverVer = 0f;
            if (node != null)
            {
                // An id attribute marks an error reply. Its msg and btn values are stored, and the
                // alert receives this object and the method name F_CheckNewVersion. When the check
                // address equals one particular address, it is switched to another for the next
                // request.
                if (node.Attributes["id"] != null)
                {
                    int code = 0;
                    int.TryParse(node.Attributes["id"].Value, out code);
                    code =99994;
                    m_maintainText = node.Attributes["msg"].Value;
                    m_manitainBtn = node.Attributes["btn"].Value;
                    m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.errInfo, code.ToString(),this.gameObject, "F_CheckNewVersion");
					if(m_CheckVerAdd=="http://192.168.1.134:8080/checkGameVersion")
					{
						m_CheckVerAdd="http://203.0.113.74:8080/checkGameVersion";
					}
                }
                else
                {
                    //获取数据
                    m_IsCheckVer = true;
                    // m_IsCheckVer is set before the attributes are read. The server, rate, fbapp,
                    // fbfans, release and newurl attributes must all be present, since .Value on a
                    // missing attribute throws. Literal backslash-n sequences in release become
                    // line breaks, and the server value is wrapped into an http address ending in
                    // /slot/.
                    float.TryParse(node.Attributes["version"].Value, NumberStyles.Float, CultureInfo.InvariantCulture, out serverVer);
                    m_serverUrl = "http://" + node.Attributes["server"].Value + "/slot/";
                    m_GooglePlayAdd = node.Attributes["rate"].Value;
                    m_FBHomeAdd = node.Attributes["fbapp"].Value;
                    m_FBLikeAdd = node.Attributes["fbfans"].Value;
                    m_UpdateMsg = node.Attributes["release"].Value.Replace("\\n", "\n");
                    m_UpdateUrl = node.Attributes["newurl"].Value;
                    if (node.Attributes["theme"] != null)
                    {
                        // theme and desc are optional: theme defaults to 0 and desc to Welcome!. A
                        // theme that is not an integer makes int.Parse throw.
                        m_Theme = int.Parse(node.Attributes["theme"].Value);
                    }
                    else
                    {
                        m_Theme = 0;
                    }
                    //游戏主题
                    if (node.Attributes["desc"] != null)
                    {
                        m_Desc=node.Attributes["desc"].Value;
                    }
                    else
                    {
                        m_Desc = "Welcome!";
                    }
                    // The web helper's base address is set before the alert or event, so any later
                    // request goes to the returned server.
                    m_ControlMgr.m_WebHelper.V_WebUrl = m_serverUrl;

                    // Only a strictly newer server version opens the update alert. With local 1.1,
                    // a server value of 1.2 shows it, while 1.1 or an unreadable value (parsed as
                    // 0) sends CheckVerOk.
                    if (serverVer > m_gameVer)
                    {
                        m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.NewVersionUpdate, "0", null,string.Empty);
                    }
                    else
                    {

                        m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.CheckVerOk, null, null);
                    } 
                }
                
            }
            else
            {
				// A reply with neither element still sends CheckVerOk, so startup continues
				// without server data and m_IsCheckVer stays false.
				if(m_CheckVerAdd=="http://192.168.1.134:8080/checkGameVersion")
				{
					m_CheckVerAdd="http://203.0.113.74:8080/checkGameVersion";
				}
                
                m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.CheckVerOk, null, null);
            }
        }
        #endregion
        #endregion

        #region 可用存储器大小
        public long F_GetCanUseSpace()
        {
			long iCanUseSpace = 0;
			// Both branches return the same fixed value; no device query is made.
			if(Application.platform == RuntimePlatform.Android)
			{
				iCanUseSpace=31457280;
			}
			else
            {
				iCanUseSpace=31457280;
            }
			return iCanUseSpace;
        }

        #endregion

    #region
    public void F_MoneyNotEnoughVideoRequest()
    {
        // These three forward to the control manager's ad methods with no checks of their own.
        m_ControlMgr.StartAd();
    }
    public void F_MoneyNotEnoughVideoFisrtRequest()
    {
        m_ControlMgr.StartAdFirst();
    }
    public void F_MoneyNotEnoughVideo()
    {
        m_ControlMgr.StartBrandEngage();
    }
    #endregion

    #region appsflyer

    public void F_SendAppsFlyer(string PurchaseValue)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
        }
    }
    #endregion

    #region chartboost
    public void F_SendChartboost(string sku,string Data,string token)
    {
    }
    #endregion
}
