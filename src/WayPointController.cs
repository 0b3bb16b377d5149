/*
 * Redirects each Enemy-tagged collider entering this trigger toward nextWayPoint; other colliders
 * are ignored.
 */
using UnityEngine;

public class WayPointController : MonoBehaviour {

	public Transform nextWayPoint;

	void OnTriggerEnter(Collider other)
	{
		if (other.tag != "Enemy") return;
		
		other.SendMessage ("SetWayPoint", nextWayPoint, SendMessageOptions.DontRequireReceiver);
	}
}
