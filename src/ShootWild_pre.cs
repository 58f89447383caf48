using UnityEngine;

/// <summary>
/// A wild flying from its source cell to a cell that turns wild. On arrival it tells the parent
/// SlotsRewardMgr (CleanShootWildObjAndCreatWild) which places the wild; SlotsRewardMgr destroys
/// the flyers when all have landed.
/// </summary>
public class ShootWild_pre : ViewBase
{
	#region Var
	public UISprite ShootImg;//飞行的wild

	const float FLY_TIME = 0.5f;//飞行时间

	bool m_IsFly = false;
	float m_TimeGo;
	Vector3 m_From;
	Vector3 m_To;
	int m_TargetIndex;
	#endregion

	#region Event
	void Update()
	{
		if (!m_IsFly)
		{
			return;
		}
		m_TimeGo += Time.deltaTime;
		transform.localPosition = Vector3.Lerp(m_From, m_To, m_TimeGo / FLY_TIME);
		if (m_TimeGo >= FLY_TIME)
		{
			m_IsFly = false;
			ShootImg.enabled = false;
			if (transform.parent != null)
			{
				transform.parent.SendMessage("CleanShootWildObjAndCreatWild", m_TargetIndex, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
	#endregion

	#region Interface
	/// <summary>
	/// Flies from where the creator put it to (toX, toY), then the wild appears on targetIndex.
	/// </summary>
	public void F_Init(int targetIndex, float toX, float toY)
	{
		safeUseDB();
		m_TargetIndex = targetIndex;
		m_From = transform.localPosition;
		m_To = new Vector3(toX, toY, m_From.z);
		m_TimeGo = 0f;
		ShootImg.enabled = true;
		m_IsFly = true;
	}
	#endregion
}
