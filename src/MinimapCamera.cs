/*
 * A single-instance top-down minimap camera that starts disabled. While shown, it tracks the
 * Player-tagged object's x and z each physics step and keeps its own height. ToggleCamera flips
 * visibility. OnPause and OnUnpause act only while shown, so pausing never reveals a hidden map.
 */
using UnityEngine;

[AddComponentMenu("Camera-Control/Minimap Camera")]
public class MinimapCamera : MonoBehaviour {

	private static MinimapCamera instance;
	public static MinimapCamera Instance {
		get {
			return instance;
		}
	}
	
	private Camera minimapCamera;
	public Camera Cam {
		get {
			return minimapCamera;
		}
	}

	GameObject player;
	
	bool showCamera;
	
	void Awake() {
		// A second copy destroys itself, so Instance keeps the first.
		if (instance) {
			Destroy(gameObject);
			return;
		}
		instance = this;
	}
	
	void Start ()
	{
		minimapCamera = GetComponent<Camera>();
		minimapCamera.enabled = false;
		
		// The player is looked up once; if none exists at Start, the camera never follows.
		player = GameObject.FindWithTag("Player");
		if(player != null)
		{
			this.gameObject.transform.position = new Vector3(player.transform.position.x, this.gameObject.transform.position.y, player.transform.position.z);
		}
	}
	
	void FixedUpdate ()
	{
		if(!showCamera) return;
		
		if(player != null) {
			this.gameObject.transform.position = new Vector3(player.transform.position.x, this.gameObject.transform.position.y, player.transform.position.z);
		}
	}
	
	public void ToggleCamera() {
		showCamera = !showCamera;
		
		
		// Set from showCamera, so a toggle while paused keeps the two in step.
		minimapCamera.enabled = showCamera;
	}
	
	public void OnPause() {
		
		if (showCamera) {
			minimapCamera.enabled = false;
		}
	}
	
	public void OnUnpause() {
		
		if (showCamera) {
			minimapCamera.enabled = true;
		}
	}
}
