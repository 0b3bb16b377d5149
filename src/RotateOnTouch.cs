/*
 * Spins this object about its up axis in response to mouse or touch drags, with momentum that
 * decays after release. A press starts a drag. The horizontal drag delta, clamped to ±10,
 * accelerates the spin opposite to the drag sign. Deaceleration then brings the speed back to
 * zero. The speed is capped at maxSpeed in either direction, and Reset restores the starting
 * angle.
 */
using System;
using UnityEngine;

public class RotateOnTouch : MonoBehaviour
{
	public Vector3 direction;

	public float startRotation;

	public float speed;

	public float deaceleration;

	public float maxSpeed;

	public Rect touchAreaProp;

	private Rect touchAreaRct;

	private bool rotate;

	private float touchSpd;

	private float Xpos;

	private float delta;

	private void Start()
	{
		this.touchAreaRct = RectUtility.PropToRect(this.touchAreaProp);
		// Mirrors y because touch positions count from the bottom of the screen. For example, on a
		// 600-tall screen, y 100 with height 200 becomes y 300.
		this.touchAreaRct.y = Screen.height - this.touchAreaRct.y - this.touchAreaRct.height;
		this.rotate = false;
		base.transform.Rotate(Vector3.up * this.startRotation);
	}

	private void Update()
	{
		if (this.rotate)
		{
			if (Application.isEditor)
			{
				this.delta = Input.GetAxis("Mouse X");
			}
			if (Input.touchCount > 0)
			{
				if (this.touchAreaRct.Contains(Input.GetTouch(0).position))
				{
					// Only touches inside the area drive the spin. Lifting a touch outside the
					// area stops the drag.
					this.delta = Input.GetTouch(0).deltaPosition.x;
				}
				else if (Input.GetTouch(0).phase == TouchPhase.Ended)
				{
					this.rotate = false;
				}
			}
			if (Mathf.Abs(this.delta) > 10f)
			{
				if (this.delta > 0f)
				{
					this.delta = 10f;
				}
				if (this.delta < 0f)
				{
					this.delta = -10f;
				}
			}
			// For example, delta 10 with speed 2 and deltaTime 0.02 lowers the spin speed by 0.4
			// per frame.
			this.touchSpd += -this.delta * this.speed * Time.deltaTime;
		}
		// Speed decays toward zero without passing it, and snaps to zero inside ±0.001, so it never
		// oscillates around it.
		if (this.touchSpd > 0.001f)
		{
			this.touchSpd = Mathf.Max(0f, this.touchSpd - this.deaceleration * Time.deltaTime);
		}
		else if (this.touchSpd < -0.001f)
		{
			this.touchSpd = Mathf.Min(0f, this.touchSpd + this.deaceleration * Time.deltaTime);
		}
		else
		{
			this.touchSpd = 0f;
		}
		if (Input.GetMouseButtonDown(0))
		{
			this.StartRotation();
		}
		if (Input.GetMouseButtonUp(0))
		{
			this.StopRotation();
		}
		if (Input.touchCount > 0)
		{
			if (Input.GetTouch(0).phase == TouchPhase.Began)
			{
				this.rotate = true;
				this.delta = 0f;
			}
		}
		if (this.touchSpd > 0.001f)
		{
			this.touchSpd = ((this.touchSpd <= this.maxSpeed) ? this.touchSpd : this.maxSpeed);
		}
		else if (this.touchSpd < -0.001f)
		{
			this.touchSpd = ((this.touchSpd >= -this.maxSpeed) ? this.touchSpd : (-this.maxSpeed));
		}
		// The speed is applied as degrees per frame.
		base.transform.Rotate(Vector3.up * this.touchSpd);
	}

	private void StartRotation()
	{
		this.rotate = true;
	}

	private void StopRotation()
	{
		this.rotate = false;
	}

	public void Reset()
	{
		this.rotate = false;
		this.touchSpd = 0f;
		this.delta = 0f;
		base.transform.rotation = Quaternion.Euler(Vector3.up * this.startRotation);
	}
}
