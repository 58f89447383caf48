using UnityEngine;

/// <summary>
/// Positions of the reel cells on the 5×3 grid, numbered reel*3 + row (row 0 at the top), local to
/// the reel panel with the centre cell 7 at (0,0,0).
/// </summary>
public class RewardConfig
{
	#region Var

	private const int ReelNum = 5;
	private const int RowNum = 3;
	private const float ColumnSpace = 190f;//两列之间的距离
	private const float RowSpace = 184f;//两行之间的距离

	#endregion

	#region Interface

	/// <summary>
	/// Cell 0 is the top of the first reel, 14 the bottom of the last; out-of-range cells are
	/// logged and placed at the centre.
	/// </summary>
	public Vector3 F_GetPosByIconIndex(int cell)
	{
		if (cell < 0 || cell >= ReelNum * RowNum)
		{
			Debug.LogError("格子序号超出范围：" + cell);
			return new Vector3(0f, 0f, 0f);
		}
		int reel = cell / RowNum;
		int row = cell % RowNum;
		return new Vector3((reel - ReelNum / 2) * ColumnSpace, (RowNum / 2 - row) * RowSpace, 0f);
	}

	#endregion
}
