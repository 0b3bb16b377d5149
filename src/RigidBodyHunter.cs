/*
 * Logs the name of every active rigidbody in the scene once, at start.
 */
using System;
using UnityEngine;

public class RigidBodyHunter : MonoBehaviour
{
	private void Start()
	{
		Rigidbody[] bodies = UnityEngine.Object.FindObjectsOfType(typeof(Rigidbody)) as Rigidbody[];
		for (int i = 0; i < bodies.Length; i++)
		{
			UnityEngine.Debug.Log("RB:  " + bodies[i].name);
		}
	}

	private void Update()
	{
	}
}
