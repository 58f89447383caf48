using UnityEngine;

/// <summary>
/// The clone feature's moving column: shows a reel's three cells as one icon and slides one reel
/// over onto the target reel, then sends IconStopChangeClone with the icon so Slots_5_3Pre lands
/// the next reel changed. Slots_5_3Pre destroys it after the spin.
/// </summary>
public class Slots_Clone : ViewBase
{
	#region Var
	public UISprite[] IconImg;//3 cells, top to bottom

	const float MOVE_TIME = 0.4f;//移动时间

	bool m_IsMove = false;
	float m_TimeGo;
	float m_StartX;
	float m_Move;
	int m_IconId;
	int m_TargetReel;
	#endregion

	#region Event
	void Update()
	{
		if (!m_IsMove)
		{
			return;
		}
		m_TimeGo += Time.deltaTime;
		Vector3 pos = transform.localPosition;
		transform.localPosition = new Vector3(Mathf.Lerp(m_StartX, m_StartX + m_Move, m_TimeGo / MOVE_TIME), pos.y, pos.z);
		if (m_TimeGo >= MOVE_TIME)
		{
			m_IsMove = false;
			m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.IconStopChangeClone, m_IconId, m_TargetReel);
		}
	}
	#endregion

	#region Interface
	/// <summary>
	/// move: x distance (one reel, 184 right or -184 left); iconId: the sprite name the column
	/// shows; targetReel: the 1-based reel it lands on.
	/// </summary>
	public void F_Init(float move, string iconId, int targetReel)
	{
		safeUseDB();
		m_Move = move;
		m_IconId = int.Parse(iconId);
		m_TargetReel = targetReel;
		foreach (UISprite icon in IconImg)
		{
			icon.spriteName = iconId;
			icon.enabled = true;
		}
		m_StartX = transform.localPosition.x;
		m_TimeGo = 0f;
		m_IsMove = true;
		// The bonus/scatter counts of the reels are taken again with the clone in play.
		m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.StartClone, null, null);
	}
	#endregion
}
