/*
 * Drives an enemy vehicle that follows a path and is rendered only while within distance of the
 * Player-tagged object, rechecked every second. On destruction it hands the body to physics with a
 * random push and spin, then removes the object after 10 seconds.
 */
using UnityEngine;
using System.Collections;

public class VehicleAI : EnemyAI
{
	public Renderer render;
	public int distance;

	public Vector3 randomForce;
	public Vector3 randomRotation;

	private PathFollower pathF;

	protected override void OnStart ()
	{
		target = GameObject.FindWithTag ("Player");
		
		damageReceiver = GetComponent<DamageReceiver> ();
		
		pathF = GetComponent<PathFollower> ();
		
		StartCoroutine ("CheckDistance");
	}

	protected override  void OnFixedUpdate ()
	{

	}

	private void Update()
	{
		// Editor-only test shortcut: pressing Y deals 50 damage.
		if(Application.isEditor && Input.GetKeyDown(KeyCode.Y))
		{
			damageReceiver.ApplyDamage(50);
		}
	}

	IEnumerator CheckDistance()
	{		
		while (true)
		{
			yield return new WaitForSeconds (1);
			
			if (Vector3.Distance (transform.position, target.transform.position) < distance)
			{
				render.enabled = true;
			}
			else
			{				
				render.enabled = false;
			}
		}
	}

	public override void Destroyed ()
	{
		pathF.enabled = false;

		rigidbody.useGravity = true;
		rigidbody.isKinematic = false;

		// Each component is drawn from plus or minus its setting, so a zero component gives no
		// push on that axis; VelocityChange applies it instantly regardless of mass.
		Vector3 force = new Vector3 ( Random.Range(-randomForce.x, randomForce.x), 
	                             Random.Range(-randomForce.y, randomForce.y),
		                         Random.Range(-randomForce.z, randomForce.z));
		
		Vector3 torq = new Vector3 ( Random.Range(-randomRotation.x, randomRotation.x), 
		                         	Random.Range(-randomRotation.y, randomRotation.y),
		                         	Random.Range(-randomRotation.z, randomRotation.z));

		rigidbody.AddForce (force, ForceMode.VelocityChange);
		rigidbody.AddTorque (torq, ForceMode.VelocityChange);		
		
		StopCoroutine ("CheckDistance");
		StartCoroutine ("Explode");
	}
	IEnumerator Explode()
	{
		yield return new WaitForSeconds (10);
		Destroy(gameObject);
	}
}
