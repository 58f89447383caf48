using UnityEngine;

/// <summary>
/// The result screen of the pick bonus (SpinBonusNew_pre.EndGameObj): shows the total won; a tap,
/// or a few seconds, sends ResultInfoShowEnd to the popup, which closes it.
/// </summary>
public class SpinBonueEnd_pre : ViewBase
{
	#region Var
	public UILabel WinNum;//赢得的金币

	float m_ShowTime = 4f;//自动关闭时间
	float m_TimeGo;
	bool m_IsShow = false;
	#endregion

	#region Event
	void Update()
	{
		if (!m_IsShow)
		{
			return;
		}
		m_TimeGo += Time.deltaTime;
		if (m_TimeGo >= m_ShowTime)
		{
			ShowEnd();
		}
	}

	void OnClick()
	{
		if (m_IsShow)
		{
			ShowEnd();
		}
	}
	#endregion

	#region Interface
	public void F_Init(int totalWin)
	{
		WinNum.text = totalWin.ToString("n0");
		m_TimeGo = 0f;
		m_IsShow = true;
	}
	#endregion

	void ShowEnd()
	{
		m_IsShow = false;
		if (transform.parent != null)
		{
			transform.parent.SendMessage("ResultInfoShowEnd", SendMessageOptions.DontRequireReceiver);
		}
	}
}
