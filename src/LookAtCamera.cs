/*
 * Each late frame turns the object toward the main camera, if one exists.
 */
using UnityEngine;

public class LookAtCamera : MonoBehaviour {

	void LateUpdate () {
		
		Camera cam = Camera.main;
		
		if(cam)
		transform.LookAt( cam.transform );
		
	}
}
