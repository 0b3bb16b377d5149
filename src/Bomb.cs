/*
 * A pooled bomb that reuses MissileController's fields and pooling but replaces its launch.
 * Starter does not call the base version, so no trail or lifetime timer is started. The bomb falls
 * under gravity with the carrier's velocity. After four seconds, if it has a target, it switches
 * to kinematic homing. A top-down camera hovers over the target, and only one bomb or
 * air-to-ground camera is active at once. Any trigger contact damages enemies in a radius, and the
 * bomb returns to the pool two seconds after the pooled explosion.
 */
using UnityEngine;
using System.Collections;


public class Bomb : MissileController 
{
	public Transform camObj;
	public int camHeigth;
	public float explosionRadius;
	public string animName;
	public GameObject animObj;
	public AudioClip launchSound;
	
	float speed;
	
	bool follow;
	bool freeFall;
	bool exploded;
	
	public static Bomb lastActive;
	
	public override void Starter(Transform target,MissileTrail trail,float speed)
	{
		missile.SetActive(true); 
		// A pooled bomb starts each flight afresh.
		exploded = follow = freeFall = false;
		// Example: a launch speed of 100 gives 80 here. The 20% increase in DropOut raises it to
		// 96 for the homing phase.
		this.speed = speed*0.8f;
		this.target = target;
		StartCoroutine("DropOut");
		
		if(lastActive)
			lastActive.DisableCamera();
		
		if(AirToGroundController.lastActive)
			AirToGroundController.lastActive.DisableCamera();
		
		lastActive=this;
		
		// With no target the camera stays off and freeFall stops DropOut from ever enabling
		// homing.
		if(target==null)
		{
			camObj.gameObject.SetActive(false);
			freeFall=true;
		}
		else
		{
			// The camera is detached so it stays above the target while the bomb moves.
			// DisableCamera reattaches it for pooling.
			camObj.parent=null;
			camObj.transform.position=target.position;
			// camHeigth above the target.
			camObj.transform.position+=Vector3.up*camHeigth;
			// A pitch of 90 degrees points the camera straight down.
			camObj.eulerAngles=new Vector3(90,0,0);
			
			camObj.gameObject.SetActive(true);
		}
	}
	
	IEnumerator DropOut()
	{
		audio.clip = launchSound;
		audio.Play();
		rigidbody.useGravity=true;
		rigidbody.isKinematic=false;
		// The bomb starts with the player aircraft's velocity, so it leaves the aircraft moving
		// with it.
		rigidbody.velocity=MoverController.Instance.rigidbody.velocity;
		
		yield return new WaitForSeconds(0.5f);
		
		animObj.animation.Play(animName);
		
		yield return new WaitForSeconds(3.5f);
		
		if(!freeFall)
		{
			follow = true;
			rigidbody.useGravity=false;
			rigidbody.isKinematic=true;
			// Homing moves the bomb with Translate in OnUpdate, so gravity and physics are
			// switched off first.
			speed+=speed*0.2f;
		}
	}
	
	public override void OnUpdate(float deltaTime)
	{
		if (!follow)
			return;
		
		// This aims at the target's live position each frame, so the bomb follows a moving target.
		transform.LookAt(target);
		transform.Translate(Vector3.forward * speed * deltaTime); 		
	}
	
	void OnTriggerEnter(Collider other)
	{
		Impact();		
	}
	
	void Impact()
	{
		// Stops repeated triggers from dealing damage or detonating more than once.
		if(exploded)return;
		
		exploded=true;
		
		Vector3 impactPoint=transform.position;
		// The blast centre sits 5 units below the bomb. Every Enemy-tagged collider in the radius
		// is expected to carry a DamageReceiver.
		impactPoint.y-=5;
		Collider[] hit = Physics.OverlapSphere(impactPoint, explosionRadius)	;
		for (int i=0;i<hit.Length;i++){
			if(hit[i].CompareTag("Enemy")){			
				hit[i].gameObject.GetComponent<DamageReceiver>().ApplyDamage(damage);				
			}			
		}	
		
		StartCoroutine("Detonate");
	}	
		
	IEnumerator Detonate()
	{		
		missile.SetActive(false);
		ExplosionPool.Instance.Explode(ExplosionPool.ExplosionType.huge,transf.position);		
		yield return new WaitForSeconds(2);	
		DisableCamera();
		Disable();
	}
	
	/// <summary>
	/// Puts the camera back under the bomb at its origin, so the pooled object keeps its camera for
	/// the next launch.
	/// </summary>
	public void DisableCamera()
	{
		camObj.parent=transf;
		camObj.localPosition=Vector3.zero;
		camObj.gameObject.SetActive(false);
	}
}
