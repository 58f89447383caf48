using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The pay lines, read from Resources/Config/Rule: one line a pay line, "id&lt;tab&gt;c1,c2,c3,c4,c5",
/// the cells (reel*3 + row) from the first reel to the last.
/// </summary>
public class RuleConfig
{
	#region Var

	Dictionary<int, string> m_Rules = new Dictionary<int, string>();

	#endregion

	public RuleConfig()
	{
		TextAsset asset = Resources.Load("Config/Rule", typeof(TextAsset)) as TextAsset;
		if (asset == null)
		{
			Debug.LogError("没有找到中奖线配置 Config/Rule");
			return;
		}
		foreach (string line in asset.text.Split('\n'))
		{
			int tab = line.IndexOf('\t');
			int id;
			if (tab > 0 && int.TryParse(line.Substring(0, tab), out id))
			{
				m_Rules[id] = line.Substring(tab + 1).Trim();
			}
		}
	}

	#region Interface

	/// <summary>
	/// Pay line lineId (from 1) as "c1,c2,c3,c4,c5"; an unknown id is logged and gives "".
	/// </summary>
	public string F_GetRuleInfoById(int lineId)
	{
		string rule;
		if (m_Rules.TryGetValue(lineId, out rule))
		{
			return rule;
		}
		Debug.LogError("没有中奖线：" + lineId);
		return string.Empty;
	}

	#endregion
}
