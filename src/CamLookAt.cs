/*
 * Smoothly turns this object toward its target, shifted by offset, after each frame's updates.
 */
using UnityEngine;

public class CamLookAt : MonoBehaviour {

	public Transform target;
	public float damping;
	public Vector3 offset;

	void Start () {
	
	}
	
	void LateUpdate () {

		Quaternion rot = Quaternion.LookRotation(target.position - transform.position + offset);
		// The factor is a fraction of the remaining turn. With damping 5 at 60 frames per second,
		// it closes about 8% of the gap each frame.
		transform.rotation = Quaternion.Slerp (transform.rotation, rot, Time.deltaTime * damping);
	}

	public void SetTarget(Transform tgt)
	{
		this.target = tgt;
	}
}
