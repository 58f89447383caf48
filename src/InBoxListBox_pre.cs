using UnityEngine;

/// <summary>
/// One news entry of the inbox: its title, text and date. Showing the newest entry marks the news
/// as read (SettingDB.V_NewsTime), so the lobby badge stays off until newer news comes.
/// </summary>
public class InBoxListBox_pre : ViewBase
{
	#region public
	public UILabel TitleLab;
	public UILabel InfoLab;
	public UILabel TimeLab;
	public BoxCollider BoxSize;
	#endregion

	#region private
	private float m_BoxH = 150f;
	#endregion

	#region interface
	/// <summary>
	/// The entry's height, for stacking the list.
	/// </summary>
	public float V_BoxH
	{
		get { return m_BoxH; }
	}

	public void F_InitInfo(int index)
	{
		safeUseDB();
		SettingDB.NewsInfo info = m_ControlMgr.m_DBMgr.m_SettingDB.F_GetNewByIndex(index);
		if (info == null)
		{
			return;
		}
		TitleLab.text = info.Title;
		InfoLab.text = info.Info;
		// "Y_M_D_h_m_s" is shown as Y-M-D.
		string[] time = info.NewsTime.Split('_');
		TimeLab.text = time.Length >= 3 ? time[0] + "-" + time[1] + "-" + time[2] : info.NewsTime;
		BoxSize.size = new Vector3(BoxSize.size.x, m_BoxH, BoxSize.size.z);
		if (index == 0)
		{
			m_ControlMgr.m_DBMgr.m_SettingDB.V_NewsTime = info.NewsTime;
		}
	}
	#endregion
}
