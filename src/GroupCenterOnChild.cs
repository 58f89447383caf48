using UnityEngine;

/// <summary>
/// Sits beside UICenterOnChild on a carousel root (the lobby's ChildRoot, the pay table's) and
/// receives ChangeNextGroup / ChangeUpGroup from the page arrows: it stops the touch effects,
/// announces the move (MissionGroupMove with the direction and the page left) so the owner wraps
/// its pages, then centres the next page. The pages are the root's children in order.
/// </summary>
public class GroupCenterOnChild : ViewBase
{
	#region Interface
	/// <summary>
	/// The page centred now; 0 before any centring.
	/// </summary>
	public int V_NowIndex
	{
		get
		{
			UICenterOnChild center = GetComponent<UICenterOnChild>();
			if (center != null && center.centeredObject != null)
			{
				for (int i = 0; i < transform.childCount; i++)
				{
					if (transform.GetChild(i).gameObject == center.centeredObject)
					{
						return i;
					}
				}
			}
			return 0;
		}
	}
	#endregion

	#region Message
	void ChangeNextGroup()
	{
		MoveGroup(1);
	}

	void ChangeUpGroup()
	{
		MoveGroup(-1);
	}
	#endregion

	#region Private
	private void MoveGroup(int direction)
	{
		int count = transform.childCount;
		if (count == 0)
		{
			return;
		}
		int index = V_NowIndex;
		int next = (index + direction) % count;
		if (next < 0) next += count;
		m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.ScenceTouchStop, null, null);
		m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.MissionGroupMove, direction, index);
		UICenterOnChild center = GetComponent<UICenterOnChild>();
		if (center != null)
		{
			center.CenterOn(transform.GetChild(next));
		}
	}
	#endregion
}
