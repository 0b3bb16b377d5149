/*
 * Flies a rigidbody aircraft forward at throttle speed and steers it from yaw and pitch inputs.
 * Update reads those inputs each frame from one of three sources: the accelerometer, an on-screen
 * touch joystick that Start builds, or the keyboard axes on non-mobile platforms. While a ray
 * along the nose hits the aim-assist layers, Update also halves the steering sensitivity.
 * FixedUpdate does nothing until IsStart is set true. After that it turns the inputs into a small
 * offset added to the heading, and it rejects offsets that would tip the nose into steep pitch
 * bands. Boost starts a coroutine that raises throttle for a while and then lowers it again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MoverControllerBKP : MonoBehaviour
{
	public LayerMask aimAssistMask;
	
	/// <summary>
	/// Written straight into the rigidbody velocity every physics step, so it sets the flying
	/// speed. BoostAndFade changes it for a while and then puts it back.
	/// </summary>
	public float throttle = 200f;
	
	private bool boosting;
	/// <summary>
	/// Set by the first instance to wake. Later instances leave it unchanged but stay alive.
	/// </summary>
	private static MoverControllerBKP instance;
	private bool isStart;
	private float yaw;
	private float pitch;

	/// <summary>
	/// Recomputed from the transform's forward at the start of each physics step, then nudged by
	/// steering before the rotation is rebuilt from it.
	/// </summary>
	private Vector3 moveDirection = Vector3.zero;

	public static MoverControllerBKP Instance
	{
		get
		{
			return MoverControllerBKP.instance;
		}
	}

	public bool IsStart
	{
		get
		{
			return this.isStart;
		}
		set
		{
			this.isStart = value;
			// A mover that has not started is kinematic, so forces do not move it until IsStart
			// becomes true.
			base.rigidbody.isKinematic = !value;
		}
	}

	public float Yaw
	{
		get
		{
			return this.yaw;
		}
	}

	public bool Boosting
	{
		get
		{
			return this.boosting;
		}
	}

	private void Awake()
	{
		if (MoverControllerBKP.instance != null)
		{
			return;
		}
		MoverControllerBKP.instance = this;
	}

	private void Start()
	{
		Screen.lockCursor = true;
		this.moveDirection = base.transform.TransformDirection(Vector3.forward);
		// Seeds the sensitivity before the first Update. Update then resets it every frame.
		this.currentSensitivity = StateKeeper.Instance.Sensitivity;
		float radarWidth = (float)Screen.width * Radar.Instance.radarSize;
		// Converts screen pixels into a sprite space 1600 units tall. On an 800-pixel-tall screen
		// the coefficient is 2.
		this.spriteCoefficient = 1600f / (float)Screen.height;
		this.pos = new Vector2(-((float)Screen.width * this.spriteCoefficient) * 0.5f, -(this.spriteCoefficient * (float)Screen.height) * 0.5f);
		// The joystick pad is a square whose side comes from the radar width. For example, a
		// 1280-wide screen with radarSize 0.2 and coefficient 2 gives 256 × 2 = 512 units per
		// side.
		this.size = new Vector2(radarWidth * this.spriteCoefficient, radarWidth * this.spriteCoefficient);
		if (StateKeeper.Instance.MMControl == MovementControl.TouchPad)
		{
			GameObject joystickObj = new GameObject("_joystick");
			joystickObj.layer = LayerMask.NameToLayer("UI Layer");
			// Centres the stick in the pad, raised by 10 screen pixels converted into sprite
			// units.
			joystickObj.transform.position = new Vector3(this.pos.x + this.size.x * 0.5f, this.pos.y + this.size.y * 0.5f + 10f * this.spriteCoefficient, 0f);
			this.joystickSprite = CSpriteManager.Instance.AddSprite(joystickObj, this.size.x / 3f, this.size.y / 3f, 3, 79, 40, 40, false);
			// Rest position the stick snaps back to whenever it is released or no touch is in the
			// pad.
			this.jsInitPos = this.joystickSprite.client.transform.position;
			CSpriteManager.Instance.MoveToFront(this.joystickSprite);
			this.jsMoveArea = SpriteCamera.Instance.GetTouchArea(this.joystickSprite.client.transform.position, this.size.x, this.size.y);
		}
	}

	private void Update()
	{
		switch (StateKeeper.Instance.MMControl)
		{
		case MovementControl.Accelerometer:
			this.yaw = Input.acceleration.x * this.currentSensitivity;
			this.pitch = -Input.acceleration.y * this.currentSensitivity;
			break;
		case MovementControl.TouchPad:
		{
			Touch touch;
			if (RTInputManager.IsTouchIn(this.jsMoveArea, out touch))
			{
				// The start and current points are set equal on touch-down, so yaw and pitch begin
				// at zero.
				if (touch.phase == TouchPhase.Began)
				{
					this.initTouchPos = touch.position;
					this.currTouchPos = touch.position;
				}
				else if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
				{
					this.initTouchPos = Vector2.zero;
					this.currTouchPos = Vector2.zero;
					this.yaw = 0f;
					this.pitch = 0f;
					this.joystickSprite.client.transform.position = this.jsInitPos;
					this.joystickSprite.Transform();
				}
				else if (touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary)
				{
					this.currTouchPos = touch.position;
					// Yaw and pitch are the pixel offset from where the touch began. For example,
					// a touch that began at x 100 and is now at 130 gives yaw 30. FixedUpdate
					// normalizes the offset, so beyond the dead zone only its direction matters.
					this.yaw = -this.initTouchPos.x + this.currTouchPos.x;
					this.pitch = -this.initTouchPos.y + this.currTouchPos.y;
					this.joystickSprite.client.transform.position = SpriteCamera.Instance.SetTouchPos(this.currTouchPos);
					this.joystickSprite.Transform();
				}
			}
			else
			{
				// With no touch in the pad, the stick recentres and steering stops.
				this.initTouchPos = Vector2.zero;
				this.currTouchPos = Vector2.zero;
				this.yaw = 0f;
				this.pitch = 0f;
				this.joystickSprite.client.transform.position = this.jsInitPos;
				this.joystickSprite.Transform();
			}
			break;
		}
		}
		// Runs after the switch, so on desktop the keyboard axes override whatever the chosen mode
		// produced.
		if (Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer)
		{
			this.yaw = Input.GetAxis("Horizontal");
			this.pitch = Input.GetAxis("Vertical");
		}
		RaycastHit raycastHit;
		Vector3 direction = base.transform.TransformDirection(Vector3.forward);
		// Reset every frame so the halving below lasts only while the ray keeps hitting.
		this.currentSensitivity = StateKeeper.Instance.Sensitivity;
		if (Physics.Raycast(base.transform.position, direction, out raycastHit, float.PositiveInfinity, (int)this.aimAssistMask))
		{
			this.currentSensitivity = StateKeeper.Instance.Sensitivity * 0.5f;
		}
	}

	private void FixedUpdate()
	{
		if (!this.isStart)
		{
			return;
		}
		if (!GameController.Instance.IsPaused)
		{
			// Re-locks the cursor each step while the game is not paused.
			Screen.lockCursor = true;
		}
		Vector3 torque = Vector3.zero;
		this.moveDirection = base.transform.TransformDirection(Vector3.forward);
		// Overwriting the velocity every step keeps the speed at throttle along the nose, whatever
		// impulses the rigidbody received.
		base.rigidbody.velocity = this.throttle * base.transform.forward;
		// Dead zone: inputs of 0.01 or less on both axes leave the heading unchanged.
		if (Mathf.Abs(this.yaw) > this.deltaAim || Mathf.Abs(this.pitch) > this.deltaAim)
		{
			torque = this.yaw * base.transform.right + this.pitch * base.transform.up;
			torque.Normalize();
			// After normalizing, the step length is deltaTime × sensitivity. For example, 0.02 × 2
			// = 0.04 is added to the unit forward vector.
			torque *= Time.deltaTime * this.currentSensitivity;
			float x = Quaternion.LookRotation(this.moveDirection + torque).eulerAngles.x;
			// Rejects a step whose resulting pitch angle would fall between 70° and 90° or between
			// 270° and 290°. These are the bands next to pointing straight down and straight up.
			if ((x >= 90f || x <= 70f) && (x <= 270f || x >= 290f))
			{
				this.moveDirection += torque;
				base.transform.rotation = Quaternion.LookRotation(this.moveDirection);
			}
		}
	}

	public void Boost()
	{
		if (!this.boosting)
			base.StartCoroutine(this.BoostAndFade());
	}

	public void Bounce(ContactPoint contact)
	{
		// Contacts with objects on the "plane" layer are ignored.
		if (LayerMask.LayerToName(contact.otherCollider.gameObject.layer).Equals("plane"))
		{
			return;
		}
		if (contact.otherCollider.gameObject.tag != "LandableTerrain")
		{
			// Other non-landable surfaces push the aircraft 100 units out along the contact
			// normal.
			base.transform.position += contact.normal * 100f;
		}
		else
		{
			// The zeroed velocity lasts only until the next FixedUpdate, which sets it from
			// throttle again.
			base.rigidbody.velocity = Vector3.zero;
		}
	}

	/// <summary>
	/// Ramps throttle up at 100 per second to 446, holds 5 seconds, then ramps back to its value at
	/// the start. A Boost while one runs is ignored.
	/// </summary>
	private IEnumerator BoostAndFade()
	{
		// If throttle is already 446 or more, the ramp-up loop is skipped and it is clamped to 446
		// before the ramp down.
		float lastThrottle = this.throttle;
		this.boosting = true;
		while (this.throttle < 446f)
		{
			this.throttle += 100f * Time.deltaTime;
			yield return new WaitForEndOfFrame();
		}
		// Clamps the overshoot from the last per-frame step.
		if (this.throttle > 446f)
		{
			this.throttle = 446f;
		}
		yield return new WaitForSeconds(5f);
		// Ramping down at 100 per second from 446 to 200 takes about 2.5 seconds.
		while (this.throttle > lastThrottle)
		{
			this.throttle -= 100f * Time.deltaTime;
			yield return new WaitForEndOfFrame();
		}
		// Snaps back to exactly the starting value after the last step undershoots.
		this.throttle = lastThrottle;
		this.boosting = false;
		yield break;
	}

	private static float axisMultiplier = 0.1001f;

	private Vector3 jsInitPos;

	private Rect jsMoveArea;

	private Vector2 pos;

	private Vector2 size;

	private float aimSensitivity;

	private float currentSensitivity;

	private float spriteCoefficient;

	private Sprite joystickSprite;

	private Vector2 initTouchPos = Vector2.zero;

	private Vector2 currTouchPos = Vector2.zero;

	/// <summary>
	/// Dead-zone threshold that FixedUpdate compares yaw and pitch against.
	/// </summary>
	private float deltaAim = 0.01f;
}
