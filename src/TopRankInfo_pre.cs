using System.Text;
using UnityEngine;

/// <summary>
/// The ranking of the player's Facebook friends (getFriendsList through LevelDB): one line a
/// friend, "place. name  Lv n", best first.
/// </summary>
public class TopRankInfo_pre : ViewBase, AlertHandler, EventHandler
{
	#region Var
	public UILabel RankLab;
	public GameObject WaitAnimObj;
	public AudioClip CloseSound;
	#endregion

	#region Event
	void Start()
	{
		safeUseDB();
		RegisterEventHandle(EM_GAMEEVENT.EscCloseAlert, this);
		RegisterEventHandle(EM_GAMEEVENT.FriendListSortOk, this);
		RegisterEventHandle(EM_GAMEEVENT.FriendListSortNotOk, this);
		WaitAnimObj.SetActive(true);
		RankLab.text = string.Empty;
		m_ControlMgr.m_DBMgr.m_LvDB.F_GetFBFriendSort();
	}

	public void HandleEventMsg(EM_GAMEEVENT EventId, object Parameter1, object Parameter2)
	{
		if (EventId == EM_GAMEEVENT.EscCloseAlert)
		{
			OnClickClose();
		}
		else if (EventId == EM_GAMEEVENT.FriendListSortOk || EventId == EM_GAMEEVENT.FriendListSortNotOk)
		{
			WaitAnimObj.SetActive(false);
			ShowRank();
		}
	}
	#endregion

	#region Interface
	public void F_ShowAlert(string Parameter)
	{
	}

	public void F_ClosedAlert()
	{
		safeUseDB();
		OnClickClose();
	}
	#endregion

	#region Private
	private void ShowRank()
	{
		LevelDB lvDB = m_ControlMgr.m_DBMgr.m_LvDB;
		StringBuilder text = new StringBuilder();
		for (int i = 0; i < lvDB.V_FBFriendSortNum; i++)
		{
			LevelDB.FBFriendSort friend = lvDB.F_GetFriendSortByIndex(i);
			if (friend != null)
			{
				text.AppendLine(string.Format(m_ControlMgr.m_DBMgr.F_GetStrById(70010), friend.Index, friend.nick, friend.LV));
			}
		}
		RankLab.text = text.Length > 0 ? text.ToString().TrimEnd() : m_ControlMgr.m_DBMgr.F_GetStrById(70011);
	}

	void OnClickClose()
	{
		if (m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect != 0)
		{
			m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(CloseSound, false);
		}
		UnregisterObjEvent(this);
		m_ControlMgr.m_AlertMgr.F_SetAlertRetVal(EM_AlertRetVal.Cancel, string.Empty, string.Empty);
	}
	#endregion
}
