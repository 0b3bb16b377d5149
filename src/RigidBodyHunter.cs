using System;
using UnityEngine;

public class RigidBodyHunter : MonoBehaviour
{
	private void Start()
	{
		// Logs the name of every Rigidbody in the scene once at start.
		Rigidbody[] array = UnityEngine.Object.FindObjectsOfType(typeof(Rigidbody)) as Rigidbody[];
		for (int i = 0; i < array.Length; i++)
		{
			UnityEngine.Debug.Log("RB:  " + array[i].name);
		}
	}

	private void Update()
	{
	}
}
