/*
 * A single-instance switcher that parents the root CameraPrincipal object to one of several rig
 * objects and activates only that rig. The c key or SwitchCam advances with wraparound, and v
 * jumps to rig 1. Choosing rig 3 runs CameraLegal once.
 */
using UnityEngine;

[AddComponentMenu("Camera-Control/Switch Camera")]
public class SwitchCamera : MonoBehaviour {
	
	public int cam = 0;
	public GameObject[] cameraList;
	public Camera spriteCamera;
	
	private static SwitchCamera instance;
	public static SwitchCamera Instance {
		get {
			return instance;
		}
	}
	GameObject mainCamera;
	
	void Awake(){
		// A newer copy destroys the older one's object and takes over Instance.
		if (instance) {
			Destroy(instance.gameObject);
		}
		instance = this;
	}
	
	// Use this for initialization
	void Start () {
		
		mainCamera = GameObject.Find("/CameraPrincipal");
		
		for(int i =0; i< cameraList.Length; i++)
			cameraList[i].SetActive(false);
		
		mainCamera.transform.parent = cameraList[cam].transform;
		mainCamera.transform.localPosition = Vector3.zero;
		cameraList[cam].SetActive(true);
	}
	
	// Update is called once per frame
	void Update () {
		int oldCam = cam;
		if(Input.GetKeyDown("c")) {
			cam++;
			if(cam >= cameraList.Length)
				cam = 0;
		}
		
		if(Input.GetKeyDown("v")){
			cam = 1;
		}
		
		if(oldCam != cam) {
			
			cameraList[oldCam].SetActive(false);
			mainCamera.transform.parent = cameraList[cam].transform;
			mainCamera.transform.localPosition = Vector3.zero;
			cameraList[cam].SetActive(true);
			
			// CameraLegal runs only on the frame of the switch to rig 3, not every frame.
			if(cam == 3) {
				CameraLegal(cameraList[3]);
			}
		}
	}
	
	public void SwitchCam() {
		int oldCam = cam;
			cam++;
			if(cam >= cameraList.Length)
				cam = 0;
		
			cameraList[oldCam].SetActive(false);
			mainCamera.transform.parent = cameraList[cam].transform;
			mainCamera.transform.localPosition = Vector3.zero;
			cameraList[cam].SetActive(true);
			
			if(cam == 3) {
				CameraLegal(cameraList[3]);
			}
	}
	
	/// <summary>
	/// Sets the far clip plane of every rig's camera.
	/// </summary>
	public void VisibilityChange( float dist) {
		
		foreach(GameObject cc in cameraList) {
			cc.camera.farClipPlane = dist;
		}
	}
	
	private void CameraLegal(GameObject obj) {
		// Rig 3 goes to a remembered point 300 along x and 2 along z from this object; once this
		// object is over 400 away, a new point is taken on the next call.
		if(!hasPosition) {
			pos = new Vector3(transform.position.x + 300, transform.position.y, transform.position.z + 2);
			hasPosition = true;
		}
		
		obj.transform.position = pos;
		obj.transform.LookAt(transform.position);
		
		float dist = Vector3.Distance(obj.transform.position, transform.position);
		
		if(dist > 400) {
			hasPosition = false;
		}
		
		// The field of view narrows by 0.2 beyond 100 units and widens within them, but only while
		// it is between 20 and 51, so a step past either edge ends further changes.
		if(obj.camera.fieldOfView <= 51 && obj.camera.fieldOfView >= 20) {
			if(dist > 100) {
				obj.camera.fieldOfView -= 0.2f;
			} else {
				obj.camera.fieldOfView += 0.2f;
			}
		}
	} 
	
	
	bool hasPosition;
	Vector3 pos;	
}
