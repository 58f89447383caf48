/*
 * Puts its object at m_castPos for Move(true) or at the local origin for Move(false).
 */
using UnityEngine;

public class LableMove : MonoBehaviour {

	public Vector3 m_castPos;

	public void Move(bool move = true)
	{
		if(move)
			transform.localPosition = m_castPos;
		else
			transform.localPosition = Vector3.zero;
	}
}
