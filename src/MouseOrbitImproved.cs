/*
 * Orbits a camera around a target by touch drag, applied in LateUpdate. Horizontal drag changes
 * yaw x, scaled by distance. Vertical drag changes pitch y, which is clamped to the limits. The
 * camera sits distance units behind the target along that rotation. An optional screen rectangle
 * restricts where input counts.
 */
using UnityEngine;

[AddComponentMenu("Camera-Control/Mouse Orbit with zoom")]
public class MouseOrbitImproved : MonoBehaviour {

	public Transform target;
	
	public float distance = 5.0f;
	public float xSpeed = 120.0f;
	public float ySpeed = 120.0f;
	
	public float yMinLimit = -20f;
	public float yMaxLimit = 80f;
	
	public float distanceMin = .5f;
	public float distanceMax = 15f;
	
	public bool useLimitArea;
	public Rect limitAreaProp;
	
	Quaternion startRotation;
	Vector3 startPosition;
	
	float x = 0.0f;
	float y = 0.0f;
	
	// Use this for initialization
	void Awake () {
			
		startRotation = transform.rotation;
		startPosition = transform.position;
	}
	
	void Start () {
	
	    Vector3 angles = transform.eulerAngles;
	    x = angles.y;
	    y = angles.x;
				
		// Make the rigid body not change rotation
	   	if (rigidbody)
			rigidbody.freezeRotation = true;
		
		// The rectangle is converted by RectUtility.PropToRect, then y is mirrored to count from
		// the bottom like Input.mousePosition; for example, height 768 with y 100 and height 200
		// gives y 468.
		limitAreaProp = RectUtility.PropToRect(limitAreaProp);
		limitAreaProp.y = Screen.height-limitAreaProp.height-limitAreaProp.y;
	}
	
	void LateUpdate () {
	
		if (target) 
		{
			//if using the limit area and the pointer is outside it, return;
			if(useLimitArea && !limitAreaProp.Contains(Input.mousePosition))
				return;
			
		   	if (Input.touchCount > 0) {
		    	if (Input.GetTouch(0).phase == TouchPhase.Moved) {
		    		// A 102.4 pixel drag on a 1024-wide screen at distance 5, xSpeed 120 and a
		    		// 0.02 s frame adds 0.1*120*5*0.02 = 1.2 degrees.
		    		x += Input.GetTouch(0).deltaPosition.x / Screen.width * xSpeed * distance * Time.deltaTime;
		            y -= Input.GetTouch(0).deltaPosition.y / Screen.height * ySpeed * Time.deltaTime;
		    	}
		    }
				
	        y = ClampAngle(y, yMinLimit, yMaxLimit);
			
	        Quaternion rotation = Quaternion.Euler(y, x, 0);
		        
			Vector3 negDistance = new Vector3(0.0f, 0.0f, -distance);
	        Vector3 position = rotation * negDistance + target.position;
	        
			transform.rotation = rotation;
			transform.position = position;
		}
	
	}
	
	/// <summary>
	/// Wraps angles one turn past ±360 before clamping, so 370 becomes 10 and is then clamped into
	/// min..max.
	/// </summary>
	public static float ClampAngle (float angle, float min, float max) {
		if (angle < -360)
			angle += 360;
		if (angle > 360)
			angle -= 360;
		return Mathf.Clamp (angle, min, max);
	}
	
	/// <summary>
	/// Also reloads x and y from the restored rotation so that the next LateUpdate doesn't snap
	/// back to the old orbit.
	/// </summary>
	public void ResetTransform() {
		
		transform.rotation = startRotation;
		transform.position = startPosition;
		
		Vector3 angles = transform.eulerAngles;
	    x = angles.y;
	    y = angles.x;
	}
}
