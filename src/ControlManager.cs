using UnityEngine;
using NetManager;

/// <summary>
/// Sits on the persistent object DataMgr: builds the managers and the helpers once and keeps them
/// for every scene.
/// </summary>
public class ControlManager : MonoBehaviour {

	public static ControlManager instance;

	public DBMgr m_DBMgr;
	public EventMgr m_EventMgr;
	public AlertMgr m_AlertMgr;
	public SoundMgr m_SoundMgr;
	public AtlasMgr m_AtlasMgr;

	public ResHelper m_ResHelper;
	public PhoneHelper m_PhoneHelper;
	public WebHelper m_WebHelper;
	public FBHelper m_FbHelper;
	public GoogleServerHelper m_GoogleServerHelper;

	/// <summary>
	/// Java class of the video-ad plug-in.
	/// </summary>
	public string m_VideoAdClass = "com.sponsorpay.unity.SPBrandEngageWrapper";

	#region 初始化
	/// <summary>
	/// The managers and the string table exist before any helper's Start reads them. A second
	/// DataMgr (the login scene loaded again) removes itself.
	/// </summary>
	void Awake(){
		if( instance != null && instance != this ){
			Destroy(gameObject);
			return;
		}
		instance = this;
		DontDestroyOnLoad(gameObject);

		m_EventMgr = new EventMgr();
		m_AtlasMgr = new AtlasMgr();
		m_DBMgr = new DBMgr();
		m_DBMgr.F_InitData();

		m_AlertMgr = GetOrAdd<AlertMgr>();
		m_SoundMgr = GetOrAdd<SoundMgr>();
		m_ResHelper = GetOrAdd<ResHelper>();
		m_PhoneHelper = GetOrAdd<PhoneHelper>();
		m_WebHelper = GetOrAdd<WebHelper>();
		m_FbHelper = GetOrAdd<FBHelper>();
		m_GoogleServerHelper = GetOrAdd<GoogleServerHelper>();
	}

	T GetOrAdd<T>() where T : Component {
		T comp = GetComponent<T>();
		if( comp == null ){
			comp = gameObject.AddComponent<T>();
		}
		return comp;
	}

	void Update(){
		// Events sent from worker threads are handed on here, on the main thread.
		m_EventMgr.F_SendQueuedEvent();
	}
	#endregion

	#region 视频广告
	/// <summary>
	/// First video request of the not-enough-coins window.
	/// </summary>
	public void StartAdFirst(){
		StartAd();
	}

	/// <summary>
	/// Asks the video-ad plug-in for an offer; the answer comes back as a MoneyNotEnoughAd event.
	/// </summary>
	public void StartAd(){
		bool hasOffer = false;
		if( Application.platform == RuntimePlatform.Android ){
			hasOffer = new AndroidJavaClass(m_VideoAdClass).CallStatic<bool>("requestOffer");
		}
		EM_AdVideoTypeRet ret = hasOffer ? EM_AdVideoTypeRet.Success : EM_AdVideoTypeRet.isonefinish;
		m_EventMgr.SendEvent(EM_GAMEEVENT.MoneyNotEnoughAd, (int)ret, null);
	}

	/// <summary>
	/// Plays the offered video; a finished video is answered with EndRequestAdmin.
	/// </summary>
	public void StartBrandEngage(){
		bool played = false;
		if( Application.platform == RuntimePlatform.Android ){
			played = new AndroidJavaClass(m_VideoAdClass).CallStatic<bool>("startBrandEngage");
		}
		EM_AdVideoTypeRet ret = played ? EM_AdVideoTypeRet.EndRequestAdmin : EM_AdVideoTypeRet.isonefinish;
		m_EventMgr.SendEvent(EM_GAMEEVENT.MoneyNotEnoughAd, (int)ret, null);
	}
	#endregion
}
