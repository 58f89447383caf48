/*
 * Links the game to an Android Java class used for casting. Start resets the layout to its
 * non-cast state, then starts casting if Java reports one. Update turns a sharp shake into closing
 * an open alert and spinning. JavaCallBack maps string commands to layout swaps and game buttons,
 * and the static helpers forward button and play-table state to Java only on Android while
 * casting.
 */
using UnityEngine;

public delegate void CastDelegate();

public class CastMgr : MonoBehaviour
{
	private static string m_javaName = "com.belravex.free.casino.game.slotscast.BelravexMainActivity";//这个是投射主程序的包名，也可以直接填上投射端的子活动名称，类似com.SecondActivity 

	/// <summary>
	/// Created on the first use of m_ajc and then reused for every Java call.
	/// </summary>
	private static AndroidJavaClass ajc = null;
	
	private static AndroidJavaClass m_ajc
	{
		get
		{
			if(ajc == null)
			{
				 ajc = new AndroidJavaClass(m_javaName);
			}
			return ajc;
		}
	}

	public GameConsole_pre m_gc;
	public GameObject m_touchBox;
	public GameObject m_castBg;
	public static bool m_isCast = false;
	public GameObject[] m_hide;
	public LableMove[] m_label;
	public GameObject m_playTableRoot;
	/// <summary>
	/// Cooldown for left and right commands: each accepted one sets 1 second and Update counts it
	/// down, so a second "right" 0.4 s later is dropped.
	/// </summary>
	private float m_leftRightTime = 0f;

	public BoxCollider m_tableBtn;
	public BoxCollider m_spinBtn;
	/// <summary>
	/// Set by ShowNoCast when not casting and run by EnterGame; it is never cleared, so a later
	/// EnterGame runs it again.
	/// </summary>
	public static CastDelegate m_enterGame;

	void OnDestroy()
	{
		if(Application.platform == RuntimePlatform.Android)
		{
			m_ajc.CallStatic("RemoveCast");
			m_isCast = false;
		}
	}
	
	void Start () 
	{
		JavaCallBack("remove");
		StartCast();
		// The first frame compares with the reading at start, not with zero (gravity reads about one).
		old_v = Input.acceleration;
	}

	private void StartCast()
	{
		if(IsCasting() && Application.platform == RuntimePlatform.Android)
		{
			m_ajc.CallStatic("StartCast");
		}
	}
	private Vector3 old_v;
	private Vector3 new_v;
	private Vector3 d_v;
	private void Update()
	{

		if (m_leftRightTime > 0f)
		{
			m_leftRightTime -= Time.deltaTime;
		}

		new_v = Input.acceleration;
		
		d_v = new_v - old_v;
		
		old_v = new_v;
		// Shake test on the change since the last frame: y going from -1.0 to 0.1 gives 1.1 > 0.8
		// and fires; the alert is closed before the spin is tried.
		if(System.Math.Abs(d_v.y) > 0.8f || System.Math.Abs(d_v.x) > 0.8f || System.Math.Abs(d_v.z) > 0.8f)
		{
			CloseWindow();
			Spin();
		}

		//for test!
		if(Input.GetKeyDown(KeyCode.Space))
		{
			JavaCallBack("spin");
		}
	}

	private void Spin()
	{
		// Press then release, as a tap would; skipped while the spin button's collider is
		// disabled.
		if(m_spinBtn.enabled)
		{
			m_gc.OnClickSpin();
			m_gc.OnClickedSpinRelease();
		}
	}
	
	private void CloseWindow()
	{
		if(ControlManager.instance.m_AlertMgr.F_IsHasAlert())
		{
			ControlManager.instance.m_EventMgr.SendEvent(EM_GAMEEVENT.EscCloseAlert,null,null);
			m_ajc.CallStatic("ShowCollectBtn",false,0);
		}
	}
	
	//java发送的消息
	private void JavaCallBack(string msg)
	{
		// Each test is a separate exact, case-sensitive match; an unknown message does nothing.
		if(msg == "spin")
		{
			Spin();
		}
		if(msg == "remove")
		{
			m_isCast = false;
			m_touchBox.SetActive(false);
			m_castBg.SetActive(false);
			foreach(GameObject go in m_hide)
				go.SetActive(true);
			foreach(LableMove move in m_label)
				move.Move(false);
		}
		// Mirror of "remove": shows the touch box and cast background, hides the m_hide objects
		// and moves the labels to their cast positions.
		if(msg == "casting")
		{
			m_isCast = true;
			m_touchBox.SetActive(true);
			m_castBg.SetActive(true);
			foreach(GameObject go in m_hide)
				go.SetActive(false);
			foreach(LableMove move in m_label)
				move.Move(true);
		}
		if(msg == "add")
		{
			m_gc.OnClickAdd();
		}
		if(msg == "sub")
		{
            m_gc.OnClickMinus();
		}
		if(msg == "back")
		{
			RaceingPanel_pre.instance.OnClickBackHome();
		}
		if(msg == "backgame")
		{
			m_playTableRoot.transform.parent.SendMessage("OnClickBackToGame");
		}
		if(msg == "close")
		{
			if(ControlManager.instance != null)
			{
				ControlManager.instance.m_EventMgr.SendEvent(EM_GAMEEVENT.EscCloseAlert,null,null);
			}
			// Re-shows the cast-side play table if it is still active.
			if(m_playTableRoot.activeSelf)
			{
				m_ajc.CallStatic("ShowPlayTable",true);
			}
		}
		if(msg == "table")
		{
			if(m_tableBtn.enabled)
				m_playTableRoot.transform.parent.parent.SendMessage("OnClickPlayTable");
		}
		if(msg == "right")
		{
			if (m_leftRightTime <= 0f)
			{
				m_leftRightTime = 1f;
				m_playTableRoot.transform.SendMessage("ChangeNextGroup");
			}
		}
		if(msg == "left")
		{
			if (m_leftRightTime <= 0f)
			{
                m_leftRightTime = 1f;
                m_playTableRoot.transform.SendMessage("ChangeUpGroup");
            }
		}
	}

	public static bool IsCasting()
	{
		try
		{
			if(Application.platform == RuntimePlatform.Android)
			{
				// Every call crosses into Java; any exception, or a non-Android platform, counts
				// as not casting.
				return m_ajc.CallStatic<bool>("CheckCast");
			}
			return false;
		}
		catch
		{
			return false;
		}
	}

	public static void ShowCollectBtn(string btnname, bool show = true)
	{
		int num = 0;
		// "COLLECT" gives 1, "START" 2 and anything else 0, so "collect" in lower case sends 0.
		if(btnname == "COLLECT")
			num = 1;
		if(btnname == "START")
			num = 2;
		if(IsCasting() && Application.platform == RuntimePlatform.Android)
		{
			m_ajc.CallStatic("ShowCollectBtn",show, num);
		}
	}

	public static void ShowPlayTable(bool show = true)
	{
		if(IsCasting() && Application.platform == RuntimePlatform.Android)
		{
			m_ajc.CallStatic("ShowPlayTable",show);
		}
	}

	public static void ShowNoCast(CastDelegate dl)
	{
		// When not casting, shows the CastWindow2 alert and keeps dl for its enter button; when
		// casting, runs dl now and skips a null one.
		if(!IsCasting())
		{
			ControlManager.instance.m_AlertMgr.F_ShowAlert(EM_AlertStyle.CastWindow2);
			m_enterGame = dl;
		}
		else
		{
			if(dl != null)
				dl();
		}
	}

	public static void EnterGame()
	{
		if(m_enterGame != null)
			m_enterGame();
	}

}
