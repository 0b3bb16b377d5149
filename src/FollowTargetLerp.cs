/*
 * Moves and turns the object from the pose it had in Awake toward a target. Progress grows each
 * frame at moveSpeed and rotationSpeed per second, so moveSpeed 0.5 reaches the target in two
 * seconds. Within 0.05 units it calls onArrival once and stops. The reset methods restore the
 * Awake pose in world or local space.
 */
using UnityEngine;

public class FollowTargetLerp : MonoBehaviour {

	
	public delegate void Arrived();

	public Transform target;
	public float moveSpeed;
	public float rotationSpeed;
	public float dump;
	
	public Arrived onArrival;
	Quaternion startRotation;
	Quaternion startlocalRotation;
	Vector3 startPosition;
	Vector3 startLocalPosition;

	Vector3 distance;
	float  heigth;
	bool follow;
	
	float tMove;
	float tRot;
	
	void Awake() {
		startRotation = transform.rotation;
		startPosition = transform.position;
		
		startlocalRotation = transform.localRotation;
		startLocalPosition = transform.localPosition;
	}
	
	void Update() {
		if (!follow) return;
		
		// Lerp and Slerp clamp progress at 1, so later frames hold the object on the target until
		// the distance check passes.
		tMove += Time.deltaTime*moveSpeed;
		tRot += Time.deltaTime*rotationSpeed;
		
		transform.position = Vector3.Lerp(startPosition, target.position, tMove);
		transform.rotation = Quaternion.Slerp(startRotation, target.rotation, tRot);
		
		distance = transform.position - target.position;
		if (Mathf.Abs(distance.magnitude) <= 0.05)	{
			if (onArrival != null)	{
				onArrival();
			}
			follow = false;
		}
	}
	
	/// <summary>
	/// Starts following without zeroing progress, unlike Follow, so the move continues from the
	/// progress already reached.
	/// </summary>
	public void SetTarget(Transform tgtPos, Arrived callback) {
		target = tgtPos;
		onArrival = callback;
		follow = true;
	}
	
	public void ResetTransform() {
		transform.position = startPosition;
		transform.rotation = startRotation;
	}
	
	public void ResetLocalTransform() {
		transform.localPosition = startLocalPosition;
		transform.localRotation = startlocalRotation;
	}
	
	public void Follow() {
		if (target != null) {
			tMove = 0;
			tRot = 0;
			follow = true;
		} else {
			Debug.LogWarning("There is no target to follow");
		}
	}
	
	public void Follow(Arrived callback) {
		onArrival = callback;
		Follow();
	}
}
