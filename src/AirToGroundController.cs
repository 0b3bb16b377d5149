/*
 * Adds a follow camera to the pooled missile flight in MissileController, and keeps only one such
 * camera active across this class and Bomb at any time. Each launch switches off the camera of the
 * last air-to-ground missile and of the last bomb, then turns this one on at its starting local
 * position. On a hit the camera is pulled back. Pooling waits one second so the camera can keep
 * showing the explosion before it is switched off.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class AirToGroundController : MissileController 
{
	public static AirToGroundController lastActive;
		
	public GameObject 	camObj;
	public float 		explosionRadius = 150f;
	
	/// <summary>
	/// Captured once in Awake, so each launch puts the camera back where it started, even after
	/// TargetHit moved it.
	/// </summary>
	Vector3 			startCamPos;
		
	protected override void Awake()
	{
		base.Awake();
		startCamPos = camObj.transform.localPosition;
	}
	
	/// <summary>
	/// The base call attaches the trail, shows the mesh and starts the flight; this override only
	/// deals with the camera.
	/// </summary>
	public override void Starter(Transform target,MissileTrail trail,float speed)
	{
		base.Starter(target, trail, speed);
		
		if (lastActive != null)
			lastActive.DisableCamera();
		
		if(Bomb.lastActive!=null)
			Bomb.lastActive.DisableCamera();
		
		// This must be set after the other cameras are switched off, so the next launch switches
		// off this one in turn.
		lastActive=this;
		camObj.transform.localPosition=startCamPos;
		camObj.SetActive(true);
	}
	
	protected override void TargetHit(Vector3 pos,Quaternion rot, GameObject hitObj)
    {
		base.TargetHit(pos,rot,hitObj);
		
		if(camObj)
			camObj.transform.localPosition-=Vector3.forward*80f;
    }
	
	/// <summary>
	/// Unlike the base Disable, this does not return the missile to the pool at once.
	/// </summary>
	protected override void Disable()
	{
		missile.SetActive(false);
		StartCoroutine(WaitAndDisable());
	}
	
	IEnumerator WaitAndDisable()
	{
		// The missile mesh is already hidden, so for this second only the camera is still visible.
		yield return new WaitForSeconds(1f);
		DisableCamera();
		MissilePool.Instance.BackToBuffer(this);		
	}
	
	public void DisableCamera()
	{
		camObj.SetActive(false);
	}
}
