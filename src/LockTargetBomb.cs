/*
 * A Unity component whose Start and Update callbacks are empty.
 */
using UnityEngine;

public class LockTargetBomb : MonoBehaviour 
{	
	void Start()
	{	
	}
	
	void Update()
	{
	}
}
