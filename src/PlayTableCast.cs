/*
 * Shows the cast-side play table while this object is enabled.
 */
using UnityEngine;

public class PlayTableCast : MonoBehaviour 
{
	void OnEnable()
	{
		CastMgr.ShowPlayTable();
	}
	void OnDisable()
	{
		CastMgr.ShowPlayTable(false);
	}
}
