/*
 * Runs the player's chase camera as a single instance. Each physics step it smooths position and
 * rotation toward the target and tilts a child object with yaw. It keeps a list of camera models
 * the player cycles through: outside and rear views from Awake, plus two cockpit entries added in
 * Start when the plane has a cockpit. Switching runs the old model's exit action and the new one's
 * enter action, copies the field of view to the sky and arrow cameras, and saves the index in
 * StateKeeper. Shakes, field-of-view changes and mission end act on the current model.
 */
using UnityEngine;
using System.Collections.Generic;


public class FollowAirplane : MonoBehaviour {

	private static FollowAirplane instance;
	public static FollowAirplane Instance {
		get {
			return instance;
		}
	}

	
	public Transform target;
	public Transform tiltObj;
	public Camera cam1;
	public Camera cam2;
	public Camera arrowCam;
	public Camera cockpitCam;

	protected Camera skycam;
	protected Camera uiCam;

	protected int camIndx = 0;
	protected List<AirplaneCamera> airpCams;
	public Transform skyCamTransf;
	Cockpit cockpit;
	AirplaneCamera panelCam;
	ShakeEffect shakeCam;
	bool stop;
	
	public float distance= 10f;
	public float height = 2f;	
	
	public float distDamping = 150.0f;
	public float rotationDamping = 10.0f;
	
	private float cameraShakeCounter;
	private float nextShakeTime;
	
	void Awake() {
		// A second copy destroys itself, so Instance keeps the first.
		if (instance) {
			Destroy(gameObject);
			return;
		}
		instance = this;
		
		cam2.gameObject.SetActive(true);
		cam2.enabled = false;
		skycam = skyCamTransf.camera;
		
		//Register Camera Models
		
		airpCams = new List<AirplaneCamera>();
		airpCams.Add(new AirplaneCamera(cam1, true, 60, 100, null, null, Vector3.zero));
		airpCams.Add(new AirplaneCamera(cam2, false, 60, 45, new AirplaneCamera.CameraAction(ActivateBackCam), new AirplaneCamera.CameraAction(DeactivateBackCam), Vector3.zero));
	}
	
	// Use this for initialization
	void Start () {
	
		cockpit = PlaneManager.Instance.Airplane.cockpit;
		
		if (cockpit != null) {
			cockpit.SetCam(cockpitCam);
			cockpit.ActivatePanel(false);
			// Index 2 shows the cockpit panel on entry; index 3 uses the same camera without that
			// entry action but still hides the panel on exit.
			airpCams.Add(new AirplaneCamera(cockpitCam, true, 70, 100, new AirplaneCamera.CameraAction(ActivateCockpit), new AirplaneCamera.CameraAction(DeactivateCockpit), cockpit.fovAdjust));		
			panelCam = new AirplaneCamera(cockpit.panelCam, false, 40, 48, null, null, Vector3.zero);
			airpCams.Add(new AirplaneCamera(cockpitCam, true, 70, 100, null, new AirplaneCamera.CameraAction(DeactivateCockpit), cockpit.fovAdjust));
		}
		int index = StateKeeper.Instance.currentCam;
		// A saved rear view (1), or a cockpit view the plane lacks, is restored as the outside view (0).
		index = (index == 1 || index >= airpCams.Count) ? 0 : index;
		
		// The default model exits first so that its exit action runs before the restored one
		// enters.
		airpCams[camIndx].OnExit();
		camIndx = index;
		airpCams[camIndx].OnEnter();
		skycam.fov = airpCams[camIndx].cam.fov;
		arrowCam.fov = airpCams[camIndx].cam.fov;
		
		shakeCam = gameObject.AddComponent(typeof(ShakeEffect)) as ShakeEffect;
		uiCam = UIManager.Instance.uiCamera;
	}
	
	public AirplaneCamera CurrentCam() {
		return airpCams[camIndx];
	}
	
	
	void FixedUpdate () {
		if (stop) return;
		if (target == null) {
			stop = true;
			return;
		}

		// Position lerps to a point height above the target and distance behind it along the
		// smoothed rotation. With distDamping 150 and a 0.02 s step, t is 3, which Lerp clamps to
		// 1, so the camera lands on that point every step.
		Quaternion currentRotation = Quaternion.Slerp(transform.rotation, target.transform.rotation, Time.fixedDeltaTime * rotationDamping);
		transform.position = Vector3.Lerp(transform.position, target.position + target.up * height - currentRotation * Vector3.forward * distance, distDamping * Time.fixedDeltaTime);
		
		transform.rotation = currentRotation;
			
		if (!MoverController.Instance.IsStart) return;
		
		// A yaw of 0.2 gives 170; a yaw of 0.5 gives 155, which is clamped to 160.
		float targetTilt = 180;
		
		if (Mathf.Abs(MoverController.Instance.Yaw) > 0.01f) {
			targetTilt = 180-MoverController.Instance.Yaw*50;
		}
		
		if (targetTilt <= 160)
			targetTilt = 160;
		else if (targetTilt >= 200)
			targetTilt = 200;
		
		tiltObj.localEulerAngles = Vector3.Lerp(tiltObj.localEulerAngles, new Vector3(0,0,targetTilt), 2f*Time.deltaTime);
		
		// In cockpit views the tilt copies cockpit camera 2's rotation turned 180 degrees,
		// replacing the yaw tilt set above.
		if (camIndx >= 2) {
			tiltObj.rotation = airpCams[2].camTransf.rotation;
			tiltObj.Rotate(Vector3.forward*180);
		}
	}
	
	
	public void CameraShake(float seconds) {		
		// At most one shake starts per second; later calls within that second are dropped.
		if (Time.time < nextShakeTime)return;
	
		nextShakeTime = Time.time + 1;	
		// In the cockpit view the panel camera also shakes gently, at 0.05, while the current view
		// and UI camera shake at 1 and 10.
		if (camIndx == 2) {
			shakeCam.CameraShake(panelCam, seconds, 0.05f);	
		}
		
		shakeCam.CameraShake(CurrentCam(), seconds, 1f);	
		shakeCam.CameraShake(uiCam, seconds, 10f);	
	}
	
	public void Switch() {
		
		airpCams[camIndx].OnExit();
		
		camIndx++;
		if (camIndx >= airpCams.Count)
			camIndx = 0;
		
		airpCams[camIndx].OnEnter();
		
		skycam.fov = airpCams[camIndx].cam.fov;
		arrowCam.fov = airpCams[camIndx].cam.fov;
		LockTarget.Instance.CameraChanged(airpCams[camIndx]);
		StateKeeper.Instance.currentCam = camIndx;
	}
	
	public void SetCam(int indx) {
		airpCams[camIndx].OnExit();
		
		camIndx = indx;
		if (camIndx >= airpCams.Count)
			camIndx = 0;
		
		airpCams[camIndx].OnEnter();
		
		skycam.fov = airpCams[camIndx].cam.fov;
		arrowCam.fov = airpCams[camIndx].cam.fov;
		LockTarget.Instance.CameraChanged(airpCams[camIndx]);
		StateKeeper.Instance.currentCam = camIndx;
	}
	
	/// <summary>
	/// Leaves only the outside camera: disables the arrow camera and every model's camera, resets
	/// the rig to the origin, then enables cam1.
	/// </summary>
	public void Reset() {
		arrowCam.enabled = false;
		arrowCam.gameObject.SetActive(false);
		
		transform.rotation = Quaternion.identity;
		transform.position = new Vector3(0,0,0);
		tiltObj.rotation = Quaternion.Euler(0,0,180);
		
		cam2.gameObject.SetActive(false);
		cam2.enabled = false;
		
		for(int i =0; i < airpCams.Count; i++) {
			
			airpCams[i].cam.enabled = false;
		}
		
		cam1.gameObject.SetActive(true);
		cam1.enabled = true;
		if (cockpit != null) {
			cockpit.ActivatePanel(false);
		}
	}
	
	void AlertCockpitFree() {
	}
	
	void RotateSkyCam() {

		skyCamTransf.Rotate(Vector3.up*180);
	}
	
	void ActivateCockpit() {
		cockpit.ActivatePanel(true);
	}
	
	void DeactivateCockpit() {	
		cockpit.ActivatePanel(false);
		tiltObj.localRotation = Quaternion.Euler(0,0,180);
	}
	
	void ActivateBackCam() {
		arrowCam.enabled = false;
		
		RotateSkyCam();
	}
	
	void DeactivateBackCam() {
		arrowCam.enabled = true;
		
		RotateSkyCam();
	}
	
	public void SetAirplaneCamsFOV(float time) {
		
		for(int i =0; i < airpCams.Count; i++) {
			
			airpCams[i].SetFov(time);
		}
		
		skycam.fov = airpCams[camIndx].cam.fov;
		arrowCam.fov = airpCams[camIndx].cam.fov;
		if (panelCam != null) {
			panelCam.SetFov(time);
		}
		
	}
	
	/// <summary>
	/// Stops the rig after Reset and hangs the sky camera under cam1, whose far plane is set to
	/// 200.
	/// </summary>
	public void EndMission() {
		Reset();
		this.enabled = false;
		cam1.farClipPlane = 200;
		skyCamTransf.parent = cam1.transform;
	}
	
	public void EnableArrowCam(bool enab) {
		arrowCam.enabled = enab;
		arrowCam.gameObject.SetActive(enab);
	}
	
	/// <summary>
	/// Switches to the outside view but keeps the previous index saved, so the next Start restores
	/// it. Then it stops following and moves 500 up and 500 back to look at the target.
	/// </summary>
	public void PlayerDead() {
		
		int prevCam = camIndx;
		SetCam(0);
		StateKeeper.Instance.currentCam = prevCam;
		
		this.enabled = false;
		transform.Translate(0,500,-500,Space.Self);
		transform.LookAt(target);
	}
}
