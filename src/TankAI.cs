/*
 * Drives an enemy tank: on start it picks a target by tag and, unless holdFire is set, checks the
 * distance every half second, starting a shooting loop inside shootDistance and ending it outside.
 * The shooting loop aims the machinegun ahead of the target and fires pooled bullets only within
 * 60 degrees of the tank's own yaw. Destruction stops both loops, the path follower and gun audio,
 * then removes the object after 60 seconds.
 */
using UnityEngine;
using System.Collections;

public class TankAI : EnemyAI 
{
	[HideInInspector] public Transform body;
	
	public GameObject explosion;

	public bool attackTarget;

	private PathFollower pathF;
	private bool shoot;
	public bool holdFire;

	private Vector3 targetDir;
	private float step;
	private Vector3 newDir;

	private Vector3 mgunRt;
	
	// Use this for initialization
	protected override void OnStart () 
	{	
		if (attackTarget){
			target = GameObject.FindWithTag ("DefendTarget");
		} else {
			target = GameObject.FindWithTag ("enemyAimTgt");
		}	
		
		damageReceiver = GetComponent<DamageReceiver> ();
		
		pathF = GetComponent<PathFollower> ();

		if (!holdFire) {
			StartCoroutine ("CheckDistance");
		}
	}

	public override void Reactivate ()
	{
		if (!holdFire) {
			StartCoroutine ("CheckDistance");
		}
	}
	
	void FixedUpdate () 
	{
		if (damageReceiver.HitPointsLeft <= 0)
		{
			pathF.enabled = false;
		}
	}
	
	#region Behaviour

	IEnumerator CheckDistance()
	{		
		while (true)
		{
			yield return new WaitForSeconds(0.5f);
			
			if (Vector3.Distance (transform.position, target.transform.position) < shootDistance)
			{				

				if (!shoot)
				{
					StartCoroutine ("Shoot");
				
					if (machinegun.audio){
						machinegun.audio.Play ();
					}
				}
			}
			else
			{				
				// Clearing shoot ends the Shoot loop at its next wake-up rather than stopping the
				// coroutine at once.
				if (shoot){
					shoot = false;
					
					if (machinegun.audio){
						machinegun.audio.Stop ();
					}
				}
			}
		
			if (damageReceiver.HitPointsLeft <= 0)
			{
				StopCoroutine ("Shoot");
			}
		}
	}
	
	IEnumerator Shoot()
	{
		shoot = true;
		
		while (shoot)
		{
			//Turret targeting
			float prediction = MoverController.Instance.rigidbody.velocity.magnitude * Vector3.Distance (transform.position, target.transform.position)/1200f;
			 
			Vector3 pos = target.transform.position + target.transform.forward * prediction;			
			machinegun.LookAt (pos);
			
			mgunRt = machinegun.rotation.eulerAngles - transform.rotation.eulerAngles;
			
			// DeltaAngle folds the yaw difference into -180 to 180, so 350 degrees counts as -10
			// and still fires.
			if (Mathf.Abs (Mathf.DeltaAngle (0, mgunRt.y)) < 60)
			{
				//BULLET
				Vector3 accuracyRnd = new Vector3 (Random.Range (-accuracy, accuracy), Random.Range (-accuracy, accuracy), 0);
				Quaternion rot = new Quaternion();
				rot.eulerAngles = machinegun.eulerAngles + accuracyRnd;					
				
				AmmoPool.Instance.PopEnemyBullet (machinegun.position, rot);
			}
			
			yield return new WaitForSeconds(shootInterval);
		}
	}

	public override void Destroyed ()
	{
		pathF.enabled = false;

		StopCoroutine ("CheckDistance");
		StopCoroutine ("Shoot");

		StartCoroutine ("Explode");

		if (machinegun.audio){
			machinegun.audio.Stop ();
		}
	}
	IEnumerator Explode()
	{
		yield return new WaitForSeconds (60);
		Destroy(gameObject);
	}
	#endregion
}
