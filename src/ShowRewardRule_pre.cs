using UnityEngine;

/// <summary>
/// The older winning-line marker: the line drawn over the reels, and its detail (line id and win)
/// for the one-line-at-a-time display.
/// </summary>
public class ShowRewardRule_pre : ViewBase
{
	#region Var
	public UISprite LineImg;//中奖线
	public GameObject DetailedInfo;//线号与奖励
	#endregion

	#region Interface
	/// <summary>
	/// Only the line, for the all-lines blink.
	/// </summary>
	public void F_OnlyShowLine(bool isShow)
	{
		LineImg.enabled = isShow;
		DetailedInfo.SetActive(false);
	}

	/// <summary>
	/// The line with its detail, for the one-line display.
	/// </summary>
	public void F_ShowDetailedInfo(bool isShow)
	{
		LineImg.enabled = isShow;
		DetailedInfo.SetActive(isShow);
	}

	public void F_Close()
	{
		LineImg.enabled = false;
		DetailedInfo.SetActive(false);
	}
	#endregion
}
