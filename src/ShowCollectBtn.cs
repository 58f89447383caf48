/*
 * On start, asks CastMgr to show the button named by m_name.
 */
using UnityEngine;

public class ShowCollectBtn : MonoBehaviour {

	public string m_name = "COLLECT";

	void Start ()
	{
		CastMgr.ShowCollectBtn(m_name);
	}
}
