/*
 * Spins its object about its up axis at 60 degrees per second, independent of frame rate.
 */
using UnityEngine;

public class AdvertController : MonoBehaviour {
	
	void Update () {
		transform.Rotate(60*Vector3.up * Time.deltaTime);
	}
}
