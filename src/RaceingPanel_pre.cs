using UnityEngine;

/// <summary>
/// The race panel of the Game scene. Its back button (and the cast remote's "back", through
/// instance) leaves the machine for the lobby.
/// </summary>
public class RaceingPanel_pre : ViewBase
{
	#region Var

	/// <summary>
	/// The panel of the open Game scene; set in Awake.
	/// </summary>
	public static RaceingPanel_pre instance;

	#endregion

	#region Event

	void Awake()
	{
		instance = this;
		safeUseDB();
	}

	/// <summary>
	/// Back to the lobby, as SlotsPanelMgr.OnClickBackChapter: not while the tutorial runs.
	/// </summary>
	public void OnClickBackHome()
	{
		if (m_ControlMgr.m_DBMgr.m_SettingDB.V_NoviceTips == 0) return;

		m_ControlMgr.m_DBMgr.F_ChangeScence("Scence");
	}

	#endregion
}
