/*
 * Puts the game camera in the cockpit view and tilts the instrument panel with stick input. SetCam
 * places the camera at camPos, then detaches the cockpit to the world origin. ActivatePanel
 * switches both cameras and the panel update together, and needs SetCam first so that cam is set.
 * Update slerps the panel toward angles taken from pitch and yaw.
 */
using UnityEngine;

public class Cockpit : MonoBehaviour {

	public Transform camPos;
	public Transform panelTransf;
	private Transform panelCamTransf;
	private Camera cam;
	public Camera panelCam;
	public Vector3 panelMovement;
	public Vector3 fovAdjust;
	
	private Vector3 panRot;
	
	private MoverController mover;
	private Quaternion targetRot;
	
	void Start () {
		mover = MoverController.Instance;
		panelCamTransf = panelCam.transform;
	}
	
	public void SetCam(Camera c){
		
		cam = c;
		gameObject.SetActive( true );
		
		Transform t = c.transform;
		
		
     	// Parenting to the cockpit first lets camPos's local pose apply to the camera; it is then
     	// moved under the plane and keeps that world pose.
     	t.parent = transform;

		t.localPosition = camPos.localPosition;
		t.localRotation = camPos.localRotation;
		
		t.parent = transform.parent;
		
		// The cockpit leaves the plane and sits at the world origin, rendered by panelCam.
		transform.parent = null;
		
		transform.position = Vector3.zero;
		transform.rotation = Quaternion.identity; 
	}
	
	public void ActivatePanel(bool activate){
		panelCam.enabled = activate;
		cam.enabled = activate;
		this.enabled = activate;
	}
	
	void Update () {
		
		
		// Pitch tilts the panel about X, scaled by panelMovement.x, and yaw rolls it about Z,
		// scaled by panelMovement.z.
		targetRot = Quaternion.Euler(mover.Pitch* panelMovement.x,0,mover.Yaw*panelMovement.z);
		
		// Covers a fraction 8 * deltaTime of the remaining angle each frame, about 0.13 at 60 fps,
		// which eases the panel into place.
		panelTransf.rotation = Quaternion.Slerp(panelTransf.rotation,targetRot,Time.deltaTime*8);
	}

}
