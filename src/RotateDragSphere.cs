/*
 * Turns a globe built from two transforms: the parent of childObj tilts about the world X axis,
 * and childObj spins about its own Y axis. Each frame a dragging first touch rotates it directly;
 * otherwise leftover inertia or a centring pass moves it. CenterPosition starts a centring pass
 * and ignores touches for 0.5 s, so during that time a drag cannot clear the centring flag.
 */
using UnityEngine;
using System.Collections;

public class RotateDragSphere : MonoBehaviour {

	public GameObject childObj;
	
	public float rotSpeed;
	
	public float inertia;

	public float centerSpeed;

	float inertiaX;

	float inertiaY;

	bool rotate = false;
	
	bool center = false;

	bool lockCenter = false;

	Vector3 targetScrnPos;

	Transform target;
	
	Transform parentObj;

	float lastX;
	
	float lastY;

	#region Unity calls
    // Use this for initialization
    void Start() {
		parentObj = childObj.transform.parent;
	}
	
	// Update is called once per frame
	void Update () {
		
		#region Touch control
		// While a touch is present and no lock holds, neither inertia nor centring runs; Began
		// stops inertia and Moved cancels centring.
		if (!lockCenter && Input.touchCount > 0) {
			switch (Input.GetTouch(0).phase) {
				case TouchPhase.Began:
					rotate = false;
					break;
					
				case TouchPhase.Moved:
					center = false;
					
					RotateMouse(); 
					break;
					
				case TouchPhase.Stationary: 
					break;
					
				case TouchPhase.Ended:
					break;
			}
		}
		else if (rotate) {
			RotateInertia();
		} else if (center) {
			Center();
		}
		#endregion
		
		#region KeyboardControl
		// Pressing T starts an inertia spin with both axes at the full inertia value.
		if (Input.GetKeyDown(KeyCode.T)) {
			rotate = true;
			inertiaX = inertia;
			inertiaY = inertia;
		}
		#endregion
	}
	#endregion

    #region Rotation functions
	void StartRotation() {
		rotate = true;
	}
	
	public void StopRotation() {
		rotate = false;
	}
	
	void RotateEarthMouse() {
		childObj.transform.parent.Rotate(Input.GetAxis("Mouse Y") * rotSpeed * Time.deltaTime * Vector3.right,Space.World);
		
		childObj.transform.Rotate(-Input.GetAxis("Mouse X") * rotSpeed * Time.deltaTime * Vector3.up,Space.Self);
		
		// A tilt outside 30 to 330 degrees snaps to 29 or 331, depending on the drag direction.
		if (parentObj.rotation.eulerAngles.x > 30) {
			if (parentObj.rotation.eulerAngles.x < 330) {
				if (Input.GetAxis("Mouse Y") < 0) {
					parentObj.rotation = Quaternion.Euler(Vector3.right * 331);
				} else {
					parentObj.rotation = Quaternion.Euler(Vector3.right * 29);
				}
			}
		}
	}
	
	void RotateTouch (Touch tch) {
		// Drags shorter than 3 pixels in a frame are ignored.
		if (tch.deltaPosition.magnitude < 3) return;
		
		parentObj.Rotate(tch.deltaPosition.y * rotSpeed * Time.deltaTime * Vector3.right, Space.World);
		
		childObj.transform.Rotate(-tch.deltaPosition.x * rotSpeed * Time.deltaTime * Vector3.up, Space.Self);
		
		if (parentObj.rotation.eulerAngles.x > 25) {
			if (parentObj.rotation.eulerAngles.x < 305) {
				if (tch.deltaPosition.y < 0) {
					parentObj.rotation = Quaternion.Euler(Vector3.right * 305);
				} else {
					parentObj.rotation = Quaternion.Euler(Vector3.right * 45);
				}
			}
		}
	}
	
	void RotateMouse() {
		parentObj.Rotate(Input.GetAxis("Mouse Y") * rotSpeed * Vector3.right,Space.World);
		
		childObj.transform.Rotate(-Input.GetAxis("Mouse X") * rotSpeed * Vector3.up,Space.Self);

		// eulerAngles.x lies in 0 to 90 or 270 to 360, so the two checks keep the tilt within ±55
		// degrees: 60 snaps to 55, and 300 snaps to 305.
		Vector3 rot = parentObj.rotation.eulerAngles;
		
		if (rot.x > 55 && rot.x < 180) {
			parentObj.rotation = Quaternion.Euler(Vector3.right * 55);
		}
		
		if (rot.x < 305  && rot.x > 270) {
			parentObj.rotation = Quaternion.Euler(Vector3.right * 305);
		}
	}
	
	void RotateInertia() {
		// Inertia is applied per frame without Time.deltaTime; only its decay below is
		// time-scaled.
		parentObj.Rotate(inertiaY * Vector3.right,Space.World);
		
		childObj.transform.Rotate(-inertiaX * Vector3.up,Space.Self);
		
		if (parentObj.rotation.eulerAngles.x > 45) {
			if (parentObj.rotation.eulerAngles.x < 305) {
				if (inertiaY < 0) {
					parentObj.rotation = Quaternion.Euler(Vector3.right * 305);
				} else {
					parentObj.rotation = Quaternion.Euler(Vector3.right * 45);
				}
			}
		}
		
		// Each value moves toward zero by inertia × deltaTime. With inertia 10 at 60 fps it drops
		// about 0.167 per frame, so a spin starting at 10 stops after about 57 frames.
		inertiaX = inertiaX > 0 ? inertiaX - inertia * Time.deltaTime : inertiaX + inertia * Time.deltaTime;
		
		inertiaY = inertiaY > 0 ? inertiaY - inertia * Time.deltaTime : inertiaY + inertia * Time.deltaTime;

		if (inertiaX > -0.5 && inertiaX < 0.5 && inertiaY > -0.5 && inertiaY < 0.5) {
			rotate = false;
		}	
	}
	#endregion
	
	#region Manual Methods

    public void Rotate(float x, float y) {
        parentObj.Rotate(y * Vector3.right, Space.World);

        childObj.transform.Rotate(-x * Vector3.up, Space.Self);
    }
		
	/// <summary>
	/// Cancels inertia, stores the target, and locks touch control until LockingCenter clears the
	/// lock 0.5 s later.
	/// </summary>
	public void CenterPosition(Vector3 cenPos, Transform target) {
		rotate = false;
		center = true;
		
		targetScrnPos = cenPos;
		this.target = target;

		lockCenter = true;

		StartCoroutine("LockingCenter");
	}

	IEnumerator LockingCenter() {
		yield return new WaitForSeconds(0.5f); 

		lockCenter = false;
	}
	
	void Center() {
		float mag = 0;

		Vector3 scrPos = Camera.main.WorldToScreenPoint(target.position);
		
		scrPos.z = 0;
        // The x offset spins the child and the y offset tilts the parent, each scaled by
        // centerSpeed and deltaTime: a 100 px offset with centerSpeed 2 at 0.02 s gives 4 degrees.
        Rotate((targetScrnPos.x - scrPos.x) * centerSpeed * Time.deltaTime,(targetScrnPos.y - scrPos.y) * centerSpeed * Time.deltaTime);

		mag = (targetScrnPos - scrPos).magnitude;

		// Centring ends once the spot is within 1 pixel of the target.
		if (mag > -1 && mag < 1) {
			center = false;
		}	
	}
	
	/// <summary>
	/// Coroutine form that measures this object's own position each fixed step; it stops under 0.5
	/// px, using the distance measured before that step's rotation.
	/// </summary>
	IEnumerator CenterOnScreen(Vector3 targetScrnPos) {
		targetScrnPos.z = 0;
		
		float magnitude = 0;
		
		bool keepGoing = true;
		
		while (keepGoing) {
            Vector3 pos = Camera.main.WorldToScreenPoint(transform.position);
			
			pos.z = 0;
            Debug.Log(pos);
            Rotate((targetScrnPos.x - pos.x) * centerSpeed * Time.fixedDeltaTime, (targetScrnPos.y - pos.y) * centerSpeed * Time.fixedDeltaTime);

            yield return new WaitForFixedUpdate();
            magnitude = (targetScrnPos - pos).magnitude;
				
			if (magnitude > -0.5f && magnitude < 0.5f) {
				keepGoing = false;
			}
		}
	}
	#endregion
}
