using UnityEngine;

/// <summary>
/// Turns its object toward the target and flies forward; ChangeTarget gives it a new one.
/// </summary>
public class State_SeekTarget : MonoBehaviour
{
	public Transform target;
	public float speed = 10f;
	// How fast the heading turns toward the target; 0 faces it at once.
	public float turnDamping = 2f;
	
	public void ChangeTarget(Transform newTarget)
	{
		target = newTarget;
	}
	
	void Update()
	{
		if (target == null) return;
		
		Vector3 toTarget = target.position - transform.position;
		if (toTarget == Vector3.zero) return;
		
		Quaternion look = Quaternion.LookRotation(toTarget);
		if (turnDamping > 0)
			transform.rotation = Quaternion.Slerp(transform.rotation, look, Time.deltaTime * turnDamping);
		else
			transform.rotation = look;
		
		transform.Translate(Vector3.forward * speed * Time.deltaTime);
	}
}
