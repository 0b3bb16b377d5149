/*
 * Makes a muzzle flash flicker. Every physics step it gets a random X and Y scale between 0.5 and
 * scaleFactor, with Z fixed at 1, and a random roll of up to rotationFactor degrees.
 */
using UnityEngine;

public class MuzzleController : MonoBehaviour
{
	public float scaleFactor;
	public float rotationFactor;
	
	private Vector3 startScale;
	private Quaternion startRot;
	
	void Start ()
	{
		startScale = transform.localScale;
		startRot = transform.localRotation;
	}
	
	void FixedUpdate ()
	{
		transform.localScale =  startScale;
		transform.rotation = startRot;
		
		float scl = Random.Range(0.5f, scaleFactor);
		float rot = Random.Range(0, rotationFactor);
		
		transform.localRotation = Quaternion.Euler(Vector3.forward * rot);
		transform.localScale = new Vector3(scl, scl, 1);
	}
}
