using UnityEngine;

/// <summary>
/// Base of the game's scripts: reaches the control manager and registers for its events.
/// </summary>
public class ViewBase : MonoBehaviour {

	ControlManager m_Control;

	/// <summary>
	/// Fetched on first use, so scripts that never call safeUseDB can use it too.
	/// </summary>
	protected ControlManager m_ControlMgr {
		get {
			if( m_Control == null ){
				m_Control = ControlManager.instance;
			}
			return m_Control;
		}
	}

	protected void safeUseDB(){
		m_Control = ControlManager.instance;
	}

	#region 事件
	protected void RegisterEventHandle(EM_GAMEEVENT EventId, EventHandler Handler){
		if( m_ControlMgr != null ){
			m_ControlMgr.m_EventMgr.F_Register(EventId, Handler);
		}
	}

	protected void UnregisterObjEvent(EventHandler Handler){
		if( m_ControlMgr != null ){
			m_ControlMgr.m_EventMgr.F_Unregister(Handler);
		}
	}

	// A destroyed script hears no more events.
	void OnDestroy(){
		if( this is EventHandler && ControlManager.instance != null ){
			ControlManager.instance.m_EventMgr.F_Unregister((EventHandler)this);
		}
	}
	#endregion
}
