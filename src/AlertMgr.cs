using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows one popup at a time; later ones wait their turn. m_AlertPrefabs holds a popup template
/// for each EM_AlertStyle, in the enum's order.
/// </summary>
public class AlertMgr : MonoBehaviour {

	public List<GameObject> m_AlertPrefabs = new List<GameObject>();

	/// <summary>
	/// Parent of the popups and of the dim backdrop.
	/// </summary>
	public GameObject m_AlertRoot;
	public UISprite m_AlertBack;

	class AlertInfo {
		public EM_AlertStyle Style;
		public string Param;
		public GameObject CallBackObj;
		public string CallBackFun;
		public bool ShowBack;
	}

	Queue<AlertInfo> m_Waiting = new Queue<AlertInfo>();
	AlertInfo m_NowAlert;
	GameObject m_NowAlertObj;

	// A close whose callback waits for F_AfterSetAlertRetVal.
	AlertInfo m_HoldAlert;

	// Set by a close; the next popup shows from the next frame on.
	bool m_JustClosed = false;

	EM_AlertRetVal m_LastRetVal = EM_AlertRetVal.OK;

	#region 显示
	public void F_ShowAlert(EM_AlertStyle style, string param = "", GameObject callBackObj = null, string callBackFun = "", bool showBack = true){
		AlertInfo info = new AlertInfo();
		info.Style = style;
		info.Param = param;
		info.CallBackObj = callBackObj;
		info.CallBackFun = callBackFun;
		info.ShowBack = showBack;

		if( F_IsHasAlert() || m_JustClosed || m_Waiting.Count > 0 ){
			m_Waiting.Enqueue(info);
		}else{
			ShowAlert(info);
		}
	}

	void Update(){
		m_JustClosed = false;
		if( m_NowAlert != null && m_NowAlertObj == null ){
			// The popup removed itself without closing.
			m_NowAlert = null;
			HideBack();
		}
		if( !F_IsHasAlert() && m_Waiting.Count > 0 ){
			ShowAlert(m_Waiting.Dequeue());
		}
	}

	/// <summary>
	/// The popup gets its parameter at once, before its Start.
	/// </summary>
	void ShowAlert(AlertInfo info){
		int index = (int)info.Style;
		GameObject prefab = index < m_AlertPrefabs.Count ? m_AlertPrefabs[index] : null;
		if( prefab == null ){
			Debug.LogError("没有弹窗 " + info.Style);
			return;
		}
		m_NowAlert = info;
		if( m_AlertBack != null ){
			m_AlertBack.gameObject.SetActive(info.ShowBack);
			m_AlertBack.alpha = 0.5f;
		}
		m_NowAlertObj = (GameObject)Instantiate(prefab);
		m_NowAlertObj.name = info.Style.ToString();
		m_NowAlertObj.transform.parent = m_AlertRoot != null ? m_AlertRoot.transform : transform;
		m_NowAlertObj.SetActive(true);
		m_NowAlertObj.SendMessage("F_ShowAlert", info.Param, SendMessageOptions.DontRequireReceiver);
	}

	public bool F_IsHasAlert(){
		return m_NowAlert != null || m_HoldAlert != null;
	}

	/// <summary>
	/// Style of the open popup; for the screen and the tests.
	/// </summary>
	public string F_GetNowAlertName(){
		return m_NowAlert != null ? m_NowAlert.Style.ToString() : string.Empty;
	}

	public void F_SetAlertBackAlpha(float alpha){
		if( m_AlertBack != null ){
			m_AlertBack.alpha = alpha;
		}
	}
	#endregion

	#region 关闭
	/// <summary>
	/// Closes the open popup, then calls back: midFun first, and callBackFun after
	/// F_AfterSetAlertRetVal when midFun is given.
	/// </summary>
	public void F_SetAlertRetVal(EM_AlertRetVal ret, string midFun = "", string extra = ""){
		if( m_NowAlert == null ){
			return;
		}
		AlertInfo info = m_NowAlert;
		m_LastRetVal = ret;
		CloseNowAlert();

		if( string.IsNullOrEmpty(midFun) ){
			CallBack(info.CallBackObj, info.CallBackFun);
		}else{
			m_HoldAlert = info;
			CallBack(info.CallBackObj, midFun);
		}
	}

	public void F_AfterSetAlertRetVal(EM_AlertRetVal ret){
		if( m_HoldAlert == null ){
			return;
		}
		AlertInfo info = m_HoldAlert;
		m_HoldAlert = null;
		m_LastRetVal = ret;
		m_JustClosed = true;
		CallBack(info.CallBackObj, info.CallBackFun);
	}

	public EM_AlertRetVal V_getLastAlertRetVal {
		get { return m_LastRetVal; }
	}

	/// <summary>
	/// On a scene change the open and waiting popups go without callbacks.
	/// </summary>
	public void F_ClearAlert(){
		m_Waiting.Clear();
		m_HoldAlert = null;
		if( m_NowAlert != null ){
			CloseNowAlert();
		}
	}

	void CloseNowAlert(){
		m_NowAlert = null;
		m_JustClosed = true;
		if( m_NowAlertObj != null ){
			m_NowAlertObj.SetActive(false);
			Destroy(m_NowAlertObj);
		}
		m_NowAlertObj = null;
		HideBack();
	}

	void HideBack(){
		if( m_AlertBack != null ){
			m_AlertBack.gameObject.SetActive(false);
		}
	}

	void CallBack(GameObject obj, string fun){
		if( obj != null && !string.IsNullOrEmpty(fun) ){
			obj.SendMessage(fun, SendMessageOptions.DontRequireReceiver);
		}
	}
	#endregion
}
