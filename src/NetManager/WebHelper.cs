/*
 * Sends game requests to a server through Unity's WWW and hands each reply to a string callback.
 * POST goes through PostInfo, which adds device and user fields, while GET goes through GetInfo
 * with parameters in the query string. Both wait inside IsNetTimeOut, which polls every half
 * second and answers an empty <root></root> on timeout. Replies carrying a root/error element go
 * to HandleErrInfo, which shows alerts through the alert manager, and callers then get
 * <root></root> instead of the reply. The timeout counter and the not-enough-coin settings are
 * fields shared across calls, filled by checkErrXml before HandleErrInfo reads them.
 */
using UnityEngine;
using System.Collections;
using System.Xml;
using System.Globalization;

namespace NetManager {
    public class WebHelper : ViewBase {

        /// <summary>
        /// 服务器地址
        /// </summary>
        private string m_ServerAdd = "http://game.example/checkGameVersion";

        /// <summary>
        /// 网络等待时间
        /// </summary>
        private float m_TimeOutWait = 300000000.0f;
        /// <summary>
        /// Both limits are compared with differences of DateTime.Ticks, which count 100-nanosecond
        /// units, so 300000000 is 30 seconds before a timeout is reported and 600000000 is 60
        /// seconds before the login scene is loaded.
        /// </summary>
        private float m_TimeOutReload = 600000000.0f;

        /// <summary>
        /// Counts lost-connection reports; with m_TryMaxCount at 0 the alert in HandleErrInfo shows
        /// on every report, because the count is at least 1 after its increment.
        /// </summary>
        int m_TimeOutCount = 0;
        int m_TryMaxCount = 0;

        /// <summary>
        /// These three copy the not-enough-coin settings out of m_SettingDB in checkErrXml;
        /// HandleErrInfo and CallBack_GoldNotEnough read them later to choose which alert to show.
        /// </summary>
        int m_notEnoughId = 0;
        int m_ifShop = 0;
        bool m_IfAd=false;

        /// <summary>
        /// Write-only: replaces the base address that F_PostInfoGetResult prefixes to each action
        /// name.
        /// </summary>
        public string V_WebUrl {
            set {
                m_ServerAdd = value;
            }
        }
        /// <summary>
        /// 根据ActionName发送请求
        /// </summary>
        public void F_PostInfoGetResult(string ActionName, Hashtable Parameter, RequestCallbackStringTable callBackFun, bool NetLostAlert = true) {
            // The action name is appended to the base address with no separator, so a base ending
            // in '/' with action 'login' posts to '.../login'.
            F_PostInfoToUrlGetResult(m_ServerAdd, ActionName, Parameter, callBackFun, NetLostAlert);
        }
        /// <summary>
        /// 根据ActionName发送请求
        /// </summary>
        public void F_PostInfoToUrlGetResult(string url, string ActionName, Hashtable Parameter, RequestCallbackStringTable callBackFun, bool NetLostAlert) {
            // Only starts the coroutine; the reply arrives later through callBackFun, never before
            // this method returns.
            StartCoroutine(PostInfo(url + ActionName, Parameter, callBackFun, NetLostAlert));
        }
        /// <summary>
        /// 向服务器发送Post信息
        /// </summary>
        IEnumerator PostInfo(string url, Hashtable Parameter, RequestCallbackStringTable callBackFun, bool NetLostAlert) {
            WWWForm par = new WWWForm();

            if (Parameter != null) {
                // Each value is written with the invariant culture, so a float 1.5 is sent as
                // "1.5" whatever the device locale.
                foreach (DictionaryEntry de in Parameter) {
                   
                    par.AddField(de.Key.ToString(), System.Convert.ToString(de.Value, CultureInfo.InvariantCulture));
                }
            }
            // Device uuid, user id and game id are appended to every POST after the caller's
            // fields.
            par.AddField("uuid", m_ControlMgr.m_PhoneHelper.F_GetUUID());
            par.AddField("id", m_ControlMgr.m_DBMgr.m_LvDB.V_UserId);
            par.AddField("gameId", m_ControlMgr.m_PhoneHelper.V_GameId);
            // Taken just before the request is created; it is the base for both limits checked in
            // IsNetTimeOut.
            long starttime = System.DateTime.Now.Ticks;
            WWW PostUrl = new WWW(url, par);


            // Resumes once the request has finished or IsNetTimeOut has ended on its timeout
            // branch; in the latter case isDone below is normally false and the block is skipped.
            yield return StartCoroutine(IsNetTimeOut(PostUrl, starttime, callBackFun, NetLostAlert));
            if (PostUrl.isDone) {
                if (PostUrl.error == null) {
                    // A reply that parses and has no root/error element resets the timeout counter
                    // and is passed on as is; an error reply or unparsable text was already
                    // handled by checkErrXml, so the callback gets an empty root and callers can
                    // always parse what they receive.
                    if (!checkErrXml(PostUrl.text)) {
                        m_TimeOutCount = 0;
                        if (callBackFun != null)
                            callBackFun(PostUrl.text);
                    }
                    else {
                        if (callBackFun != null)
                            callBackFun("<root></root>");
                    }
                }
                else {
                    Debug.LogError("请求发生网络错误，url为：" + url+"\n错误信息为：" + PostUrl.error);

                    // With NetLostAlert false the error is only logged and the counter is not
                    // raised, but the callback still gets the empty root.
                    if (NetLostAlert) {
                        HandleErrInfo((int)EM_ErrType.NetConnectLost, string.Empty);
                    }
                    if (callBackFun != null)
                        callBackFun("<root></root>");
                }
            }
        }

        /// <summary>
        /// Get根据url请求
        /// </summary>
        public void F_PostInfoGetResultByUrl(string Url, Hashtable Parameter, RequestCallbackStringTable callBackFun) {
            // Builds a query string: the first entry adds '?', later ones '&'; values are
            // converted with the invariant culture and escaped while keys are used as given, so
            // url "u" with {page: 2, q: "a b"} becomes "u?page=2&q=a%20b", in whatever order the
            // Hashtable yields.
            if (Parameter != null) {
                bool isFirst = true;
                foreach (DictionaryEntry de in Parameter) {
                    if (isFirst) {
                        isFirst = false;
                        Url += "?";
                    }
                    else {
                        Url += "&";
                    }
                    Url = Url + de.Key.ToString() + "=" + System.Uri.EscapeDataString(System.Convert.ToString(de.Value, CultureInfo.InvariantCulture));
                }
            }
            StartCoroutine(GetInfo(Url, callBackFun));
        }
        /// <summary>
        /// 向服务器发送Get信息
        /// </summary>
        IEnumerator GetInfo(string url, RequestCallbackStringTable callBackFun) {
            // GET has no NetLostAlert option: both the timeout path and a WWW error below always
            // go through the lost-connection handling.
            WWW GetUrl = new WWW(url);
            long starttime = System.DateTime.Now.Ticks;
            yield return StartCoroutine(IsNetTimeOut(GetUrl, starttime, callBackFun, true));
            // Not done here means IsNetTimeOut ended on timeout and has already answered the
            // callback.
            if (!GetUrl.isDone) {
                yield break;
            }
            if (GetUrl.error == null) {
                if (callBackFun != null)
                    callBackFun(GetUrl.text);
            }
            else {
                Debug.LogError("请求发生网络错误，url为：" + url + "\n错误信息为：" + GetUrl.error);

                HandleErrInfo((int)EM_ErrType.NetConnectLost,string.Empty);
                if (callBackFun != null)
                    callBackFun("<root></root>");
            }
        }
        /// <summary>
        /// 是否出错
        /// </summary>
        bool checkErrXml(string xml) {
            // With XmlResolver set to null, LoadXml does not fetch external resources such as DTDs
            // referenced by the reply.
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            Debug.LogWarning("收到网络消息，内容是：" + xml);
            try {
                doc.LoadXml(xml);
                // The error element is found only as a direct child of root, e.g. <root><error
                // id="12002"/></root>.
                XmlNode error = doc.SelectSingleNode("root/error");
                if (error != null) {
                    // A missing or non-numeric id throws here; the catch below logs it and the
                    // reply is treated as an error.
                    int errId = int.Parse(error.Attributes["id"].Value);
                    string errData = string.Empty;
                    if (error.Attributes["msg"] != null) {
                        errData = error.Attributes["msg"].Value;
                    }

                    // Order matters: the settings are loaded from this reply and copied into the
                    // fields before HandleErrInfo reads them.
                    if (errId == (int)EM_ErrType.MontyNotEnought) {
                        m_ControlMgr.m_DBMgr.m_SettingDB.NotEnoughCoinsInfo_CallBack(xml);
                        m_notEnoughId = m_ControlMgr.m_DBMgr.m_SettingDB.V_NotEnoughCoinId;
                        m_ifShop = m_ControlMgr.m_DBMgr.m_SettingDB.V_IfShopFirst;
                        m_IfAd = m_ControlMgr.m_DBMgr.m_SettingDB.V_IfAd;
                    }
                    // HandleErrInfo runs inside the try, so an exception there, such as a
                    // non-numeric msg in the coin case, is caught too and still counts as an error
                    // reply.
                    HandleErrInfo(errId, errData);
                    return true;
                }
            }
            catch (System.Exception e) {
                Debug.LogError("网络解析发生错误，错误信息为：" + e.Message);
                return true;
            }
            return false;
        }
        /// <summary>
        /// 处理错误信息
        /// </summary>
        void HandleErrInfo(int errId,string val) {
            // Codes without a case here, including ones the enum does not name, show nothing;
            // PostInfo still hands the callback an empty root.
            switch ((EM_ErrType)errId) {
                case EM_ErrType.MontyNotEnought://金币不足
                    // For this code msg carries the player's new point total; when msg is absent
                    // val is empty and int.Parse throws, which checkErrXml catches before the
                    // points are set.
                    int moneyNum = int.Parse(val);
                    m_ControlMgr.m_DBMgr.m_LvDB.F_SetPlayerPoint(moneyNum);
                    // The ad and casting states both fall back to the plain error alert with key
                    // "50003" and skip the shop choices below.
                    if (m_IfAd) {
                        m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.errInfo, "50003", null, string.Empty, true);
                        return;
                    }
                    if (CastMgr.IsCasting()) {
                        m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.errInfo, "50003", null, string.Empty, true);
                        return;
                    }
                    // m_ifShop picks the follow-up: shop with a return callback, the coin info
                    // alert directly, or the shop alone; any other value shows nothing after the
                    // points update.
                    switch ((EM_NotEnoughType)m_ifShop) {
                        case EM_NotEnoughType.ShopAndActive:
                            // Hands this GameObject and the method name CallBack_GoldNotEnough to
                            // the alert manager as the return target of the shop alert.
                            m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.Shop, "1", this.gameObject, "CallBack_GoldNotEnough", true);
                            break;
                        case EM_NotEnoughType.OnlyActive:
                            m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.NotEnoughCoinsInfo, m_notEnoughId.ToString(), null, string.Empty, true);
                            break;
                        case EM_NotEnoughType.OnlyShop:
                            m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.Shop, "1", null, string.Empty, true);
                            break;
                        default:
                            break;
                    }
                    
                    break;
                case EM_ErrType.GameIsPlayed://12002游戏已经结束
                    
                    m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.errInfo, errId.ToString(), null, string.Empty, true);
                    break;
                case EM_ErrType.HadGetReward://12003当前状态无法获得奖励

                    m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.errInfo, errId.ToString(), null, string.Empty, true);
                    break;
                case EM_ErrType.NetConnectLost://网络超时

                    // Reached from IsNetTimeOut, from PostInfo's WWW errors and from GetInfo; each
                    // report raises the counter, which only a PostInfo reply without an error
                    // element resets.
                    m_TimeOutCount++;
                    if (m_TimeOutCount >= m_TryMaxCount) {
                        m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.errInfo, errId.ToString(), null, string.Empty, true);
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 重试网络请求
        /// </summary>
        void RetryNetQuest() {
            // Loads the UserLogin scene through the DB manager; no request is resent here.
            m_ControlMgr.m_DBMgr.F_ChangeScence("UserLogin");
        }

        #region 网络处理
        /// <summary>
        /// 检查是否网络超时
        /// </summary>
        IEnumerator IsNetTimeOut(WWW NetRequest, long startTime, RequestCallbackStringTable callBackFun, bool NetLostAlert = true) {

            // Polls every 0.5 s; between 30 and 60 s after the start the caller gets an empty
            // root, plus the lost-connection handling if enabled, and the wait ends.
            while (!NetRequest.isDone) {
                yield return new WaitForSeconds(0.5f);
                if (System.DateTime.Now.Ticks - startTime >= m_TimeOutWait) {
                    if (System.DateTime.Now.Ticks - startTime < m_TimeOutReload) {
                        if (NetLostAlert) {
                            HandleErrInfo((int)EM_ErrType.NetConnectLost,string.Empty);
                        }
                        Debug.LogError("网络超时");
                        if (callBackFun != null)
                            callBackFun("<root></root>");

                        // Answered as a timeout: the request's own end is not handed on again.
                        yield break;
                    }
                }
                // Reached only if a check first happens at 60 s or more, skipping the window
                // above, as when a single wait lasts longer than 30 s; the loop then goes on and
                // loads the login scene at every later check until the request finishes.
                if (System.DateTime.Now.Ticks - startTime >= m_TimeOutReload) {
                    RetryNetQuest();
                }
            }
            // The loop exits only once the request is done, so this yield hands the finished
            // request back to PostInfo or GetInfo.
            yield return NetRequest;
        }
        #endregion
        #region 反馈方法
        void CallBack_GoldNotEnough() {
            // Runs when the shop alert opened with this callback returns; only a Cancel answer
            // leads on to the coin info alert, using the id saved by checkErrXml.
            if (m_ControlMgr.m_AlertMgr.V_getLastAlertRetVal == EM_AlertRetVal.Cancel) {
                m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.NotEnoughCoinsInfo,m_notEnoughId.ToString(),null,string.Empty,true);
            }
        }
        #endregion
    }
}
