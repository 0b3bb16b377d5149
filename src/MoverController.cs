 /*
  * Flies the player's rigidbody from stick input. Update reads the touch joystick or GameInput,
  * inverts pitch if set, and eases a released stick back toward zero. After IsStart is set,
  * FixedUpdate sets velocity to throttle along forward and rotates the plane, either with direct
  * pitch, roll and bank-driven yaw, or with simple pitch and yaw that auto-levels. Boost is a
  * READY/BOOSTING/FADING/COOLDOWN cycle run by coroutines that share throttle and update camera
  * FOV and the movement effect. MeasureAltitude raycasts downward four times a second.
  */
 using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MoverController : MonoBehaviour
{
	private Vector3 moveDirection = Vector3.zero;
	/// <summary>
	/// Decay rate of a released axis per second: 1 normally, 5 under advanced controls.
	/// </summary>
	int easing = 1;
	private float deltaAim = 0.2f;
	public float throttle = 0f;
	private float maxBoost; 
	private float boostTime;
	private float boostCooldown;
	
	public LayerMask aimAssistMask;//Layer mask para desabilitar o aim assist quando tem um objeto em cima dele
	public LayerMask detectCollision;
	public LayerMask altitudeMask;
	
	private static MoverController instance;
	
	private bool isStart;
	private bool invertY;
	private bool advancedControl;
	private float yaw;
	private float pitch;
	private float row;
	private float lastYaw;
	private float lastPitch;
	private float lastRow;
	
	private float easingFactor;
	private float agilityFactor;
	
	private Vector3 jsInitPos;
	private Rect jsMoveArea;
	private Vector2 pos;
	private Vector2 size;
	private float aimSensitivity;
	private float currentSensitivity;
	private float agility;
	//BOOST
	private float normalSpeed;
	private float altitude;
	private float zRotation;
	enum BoostStates
	{
		READY, BOOSTING, FADING, COOLDOWN	
	}
	
	FollowAirplane followAirp;
	
	private Transform transf;
	private BoostStates boostState;
	
	private Sprite joystickSprite;
	
	public AudioClip boostAudio;
	
	public ScreenInput screenInput;
	private VirtualJoystickRegion joystick;
	private AudioSource _audio;
	private RaycastHit hit;
	private float lastThrottle;

	void Awake()
	{
		if(instance != null)
			return;
		instance = this;
	}

	// Use this for initialization
	void Start ()
	{
		moveDirection = transform.TransformDirection(Vector3.forward);
		Airplane airplane = PlaneManager.Instance.Airplane;
		// SpeedKM multiplies throttle by 3.6, so throttle is treated as metres per second.
		throttle = airplane.speed;
		normalSpeed = airplane.speed;
		maxBoost = airplane.boostSpeed;
		agility = airplane.agility;
		// Agility 45 gives a factor of 1.
		agilityFactor = agility / 45f;
		boostTime = airplane.boostTime;
		boostCooldown = airplane.boostCooldown;
		boostState = BoostStates.READY;
		followAirp = FollowAirplane.Instance;
		_audio = GetComponent<AudioSource>();
		transf = transform;
		CheckControls();
		StartCoroutine("MeasureAltitude");
	}
	
	public void CheckControls()
	{
		currentSensitivity = StateKeeper.Instance.Sensitivity;
		invertY = StateKeeper.Instance.invertY;
		advancedControl = StateKeeper.Instance.advancedControls;
		if(advancedControl)
			easing = 5;
	}
	
	// Update is called once per frame
	void Update ()
	{
		lastYaw = yaw;
		lastPitch = pitch;
		lastRow = row;
		if(StateKeeper.Instance.MMControl == MovementControl.TouchPad)
		{
			yaw = VirtualJoystickRegion.VJRnormals.x;
			pitch = VirtualJoystickRegion.VJRnormals.y;
			// Roll uses the same horizontal axis as yaw.
			row = VirtualJoystickRegion.VJRnormals.x;

		}
		else
		{
			yaw = GameInput.Instance.horizontal;
			pitch = GameInput.Instance.vertical;
			row = GameInput.Instance.horizontal;
		}
		if(invertY)
			pitch = - pitch;
		easingFactor = easing * Time.deltaTime;
		// A stick that drops to zero from above 0.08 decays instead: 0.5 with easing 1 and a 0.016
		// s frame becomes 0.484. Below 0.08 it snaps to zero. Roll is not eased.
		if(yaw == 0 && Mathf.Abs(lastYaw) > 0.08f)
		{
			yaw = lastYaw > 0 ? lastYaw - easingFactor : lastYaw + easingFactor;
		}
		if(pitch == 0 && Mathf.Abs(lastPitch) > 0.08f)
		{
			pitch = lastPitch > 0 ? lastPitch - easingFactor : lastPitch + easingFactor;
		}
	}
	
	void FixedUpdate()
	{
		if(!isStart)
			return;
		Vector3 torque = Vector3.zero;
		moveDirection = transf.TransformDirection(Vector3.forward);
		zRotation = transf.rotation.eulerAngles.z;
		// Velocity is overwritten each step, so speed always equals throttle.
		rigidbody.velocity = throttle * transf.forward;

		if(advancedControl)
		{
			// Pitch turns about local X at 2×agilityFactor and roll about local Z at
			// 5×agilityFactor per step.
			torque = Vector3.right * pitch * agilityFactor * 2f
					+ Vector3.forward * -row * agilityFactor * 5;
			transf.Rotate(torque,Space.Self);
			// Yaw follows the bank: sin(90°)=1 turns the full 1.5×agilityFactor, and 30° turns
			// half of that.
			transf.Rotate(-NormalizedYawAngle(zRotation) * Vector3.up * agilityFactor * 1.5f,Space.World);
			
		}
		else
		{
			zRotation = Mathf.Abs(zRotation);
			// With small input and a bank between 5 and 355 degrees, the plane rolls back toward
			// level at 0.8×agility degrees per second. At 180 or more it rolls positive toward
			// 360, below 180 negative toward 0.
			if(Mathf.Abs(pitch) < 0.3f && Mathf.Abs(yaw) < 0.3f && zRotation > 5 && zRotation < 355f)
			{
				if(zRotation >= 180)
					transf.Rotate(Vector3.forward * Time.deltaTime * agility * 0.8f,Space.Self);
				if(zRotation < 180)
					transf.Rotate(-Vector3.forward * Time.deltaTime * agility * 0.8f,Space.Self);
			}
			else
			{
				// For example, pitch 1, agility 45 and a 0.02 s step tilt the plane 0.9 degrees.
				torque = pitch * transf.right + yaw * transf.up;
				torque *= Time.deltaTime * agility;
				moveDirection += torque;
				transf.Rotate(torque,Space.World);
			}
		}
	}
	
	public void Boost()
	{
	}
	
	public void StartBoost()
	{
		// Boost starts from READY, or from FADING, which cancels the fade; in BOOSTING or COOLDOWN
		// it is ignored.
		if(boostState == BoostStates.READY ||
			boostState == BoostStates.FADING)
		{
			if(boostState == BoostStates.FADING)
				StopCoroutine("BoostFade");
			boostState = BoostStates.BOOSTING;
			StartCoroutine("BoostStart");
		}
	}
	
	public void StopBoost()
	{
		// An early release leaves the state at BOOSTING, so BoostFade switches to FADING and skips
		// the cooldown wait.
		if(boostState == BoostStates.BOOSTING)
		{
			
			StopCoroutine("BoostStart");
			StartCoroutine("BoostFade");
		}
	}
	
	public void Bounce(Vector3 pos)
	{
		// The pos argument is not used; the plane is lifted 80 units and its pitch is removed.
		Vector3 force = new Vector3(0, 80, 0);
		transf.position += force;
		transf.Rotate(Vector3.right * -transf.rotation.eulerAngles.x);
	}

	private IEnumerator BoostStart()
	{
		if(StateKeeper.Instance.SoundOn)
		{
			_audio.clip = boostAudio;
			_audio.Play();
		}
		PlaneManager.Instance.Airplane.StartBoost();
		lastThrottle = throttle;
		MovementEffect moveEf = MovementEffect.Instance;
		while(throttle < maxBoost)
		{
			// 0 at normal speed and 1 at max: normal 200, max 300 and throttle 250 give 0.5.
			// Throttle rises by 100 per second.
			float spdNorm = (throttle - normalSpeed) / (maxBoost - normalSpeed); 
			
			followAirp.SetAirplaneCamsFOV(spdNorm);
			throttle += 100 * Time.deltaTime;
			moveEf.SetSpeed(spdNorm);
			yield return new WaitForEndOfFrame();
		}
		if(throttle > maxBoost)
			throttle = maxBoost;
		PlaneManager.Instance.Airplane.TrailOn();
		ScreenInput.Instance.GrowBoost(boostTime);
		yield return new WaitForSeconds(boostTime);
		// A full boost that ran out moves to COOLDOWN, so the fade that follows also waits
		// boostCooldown.
		boostState = BoostStates.COOLDOWN;
		StartCoroutine("BoostFade");
	}
	private IEnumerator BoostFade()
	{
		if(boostState != BoostStates.COOLDOWN)
        {	   
            boostState = BoostStates.FADING;
			ScreenInput.Instance.ShrinkBoost(2f);
        }
		PlaneManager.Instance.Airplane.EndBoost();
		MovementEffect moveEf = MovementEffect.Instance;
		while(throttle > normalSpeed)
		{
			float spdNorm = (throttle - normalSpeed) / (maxBoost - normalSpeed);

			followAirp.SetAirplaneCamsFOV(spdNorm);
			throttle -= 100 * Time.deltaTime;
			moveEf.SetSpeed(spdNorm);
			yield return new WaitForEndOfFrame();
		}
		followAirp.CurrentCam().ResetFov();
		throttle = normalSpeed;
		PlaneManager.Instance.Airplane.TrailOff();
		if(boostState == BoostStates.COOLDOWN)
		{
			ScreenInput.Instance.ShrinkBoost(boostCooldown);
			yield return new WaitForSeconds(boostCooldown);
		}
		boostState = BoostStates.READY;
	}
	
	public void CameraChanged()
	{
		// Applies the boost FOV to the new camera, measured from the throttle saved when the boost
		// began.
		if(boostState != BoostStates.READY)
			followAirp.CurrentCam().SetFov((throttle - lastThrottle)/(maxBoost - lastThrottle));
	}
	IEnumerator MeasureAltitude()
	{
		RaycastHit hit;
		while(true)
		{
			// A miss leaves hit at its default, so altitude reads 0 when no ground is within 15000
			// units.
			Physics.Raycast(transf.position, -Vector3.up, out hit, 15000, altitudeMask);
			altitude = hit.distance;
			yield return new WaitForSeconds(0.25f);
		}
	}
	private float NormalizedYawAngle(float angle)
	{
		// Returns the sine of the bank angle, from -1 to 1.
		return Mathf.Sin(angle * Mathf.Deg2Rad);
	}
	
	public static MoverController Instance{ get{ return instance; } }
	public bool IsStart{ get { return isStart;} 
						 // The rigidbody is kinematic until the mission starts.
						 set { isStart = value; rigidbody.isKinematic = !value; } }
	public float Yaw{ get { return yaw; } }
	public float Pitch{ get { return pitch; } }
	public float AltitudeKM{ get{ return altitude * 0.001f; } }
	public int AltitudeM{ get{ return (int)(altitude); } }
	/// <summary>
	/// 3.2808 feet per metre; the other properties below use 3.6 km/h and 1.94384 knots per m/s.
	/// </summary>
	public int AltitudeFt{ get{ return (int)(altitude*3.2808); } }
	public int SpeedKM{ get{ return (int)(throttle * 3.6f); } }
	public int SpeedKnots{ get{ return (int)(throttle * 1.94384); } } 
}
