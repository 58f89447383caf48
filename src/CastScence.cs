/*
 * Empty MonoBehaviour: its Start and Update do nothing.
 */
using UnityEngine;

public class CastScence : MonoBehaviour 
{
	void Start()
	{
		
	}

	void Update()
	{
		
	}
}
