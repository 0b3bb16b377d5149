/*
 * Rotates the object each physics step by direction times speed, in degrees per second.
 */
using UnityEngine;

public class SimpleRotate : MonoBehaviour
{
	public float speed;
	public Vector3 direction;
	
	private Transform transf;
	
	void Start ()
	{
		transf = transform;
	}
	
	void FixedUpdate ()
	{
		transf.Rotate(direction * speed * Time.deltaTime);
	}
}
