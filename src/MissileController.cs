/*
 * The base for pooled missiles. A launch through Starter attaches the trail, shows the mesh and
 * starts a lifetime timer. OnUpdate then moves the missile forward, speeding up towards maxSpeed,
 * and sweeps a capsule along each step's path to detect hits. A homing missile turns towards its
 * target until it comes within minAimDistance, then flies straight. On a hit, or when the lifetime
 * runs out, the missile is returned to the pool. Subclasses change the hit, the launch or the
 * disable step through the virtual methods.
 */
using UnityEngine;

public class MissileController : MonoBehaviour
{
	public float 										maxSpeed;
	public float 										velocityAdd;	
	public float 										lifetime;
	
	public Transform 									explosionPrefab;
		
	public float 										minAimDistance;
	public float 										damage;
	public bool 										blastExplosion;
	
	public LayerMask 									mask;
		
	public bool 										isFreeFlight;
		
	public ExplosionPool.ExplosionType 					explosionType;
	public MissileTrail 								trail;	
	public MissilePool.Type 							type;
	
	public MeshRenderer 								flameRenderer;		
	
	protected Transform 								target;
	
	protected float 									currentSpeed;		
	
	protected float 									sqrMinAimDistance;
	public float 										blastArea = 0.2f;
	
	protected AirplaneMotion							airplaneMotion;
	
	/// <summary>
	/// Setting Owner also caches that object's AirplaneMotion, so the owner must not be null.
	/// </summary>
	GameObject 											owner;
	
	protected bool 										stop = true;
	
	/// <summary>
	/// A per-flight copy of isFreeFlight. OnUpdate sets it once the missile is close to the target,
	/// and each Starter call resets it.
	/// </summary>
	bool 												freeFlight;
	
	public GameObject 									missile;
	
	GameObject 											mainCamera;
		
	protected Transform 								explosion;
	
	public 	Transform 									transf;		
	
	
	
	public GameObject Owner
	{
		get { return owner; }
		set 
		{ 
			owner = value;
			airplaneMotion = owner.GetComponent<AirplaneMotion>();
		}
	}
	
	public Transform Target
	{
		set { target = value; }
	}
	
	public virtual void Starter(Transform target,MissileTrail trail,float speed)
	{				
		this.trail=trail;
		// The trail is attached 1 unit along the missile's forward axis.
		this.trail.SetParent(transf,Vector3.forward*1);
		this.trail.Play();
		
		
		missile.SetActive(true);
		
		freeFlight=isFreeFlight;
		Starter(target,speed);
	}
	
	public virtual void Starter(Transform target,float speed)
	{
		// A free-flight missile does not store the target it is given, so it never steers towards
		// it.
		if(!isFreeFlight)		
			this.target = target;
		
		currentSpeed = speed;
		stop = false;
		// The timer is started by name so OnUpdate can stop it by name when the missile hits
		// something.
		StartCoroutine("LifeControl");
	}
	
	protected virtual void Awake()
	{
		transf = transform;
		// The squared value lets OnUpdate compare distances without a square root. A
		// minAimDistance of 50 gives 2500.
		sqrMinAimDistance = minAimDistance * minAimDistance;
	}
	
	public virtual void OnUpdate(float deltaTime)
	{
		if(stop) return;
		
		var p1 = transf.position;		
		transf.Translate(Vector3.forward * currentSpeed * deltaTime); 
		
		RaycastHit hit;
		
		// The capsule, of radius 0.2, sweeps from the previous position along the path just
		// travelled, so a fast step cannot pass through a collider.
		if(Physics.CapsuleCast(p1, transf.position, 0.2f, transf.forward, out hit, (transf.position-p1).magnitude, mask))
        {
			// Stopping the timer keeps LifeControl from calling Disable a second time after
			// Explode.
			StopCoroutine("LifeControl");
			stop = true;
			
			if(blastExplosion)
				CheckBlastHit();
			else			
            	TargetHit(hit.point, Quaternion.FromToRotation(Vector3.up, hit.normal), hit.collider.gameObject);
			
			Explode();
			return;
        }
		
		// Speed grows by velocityAdd per second until it reaches maxSpeed. The last step can go
		// past maxSpeed.
		if(currentSpeed<maxSpeed)
			currentSpeed += velocityAdd * deltaTime; 
		
		if(target == null)
			return;

		if(freeFlight)
			return;
		
        // Once this close, the missile flies straight for the rest of the flight instead of
        // turning around a target it has just passed.
        if ((target.position - transf.position).sqrMagnitude <= sqrMinAimDistance)
        {
			freeFlight=true;			
            return;
        }
		
		transf.LookAt(target);		
	}
	
	private void CheckBlastHit()
	{
		// With blastExplosion set, every collider within blastArea is hit, not only the collider
		// found by the sweep.
		var hits = Physics.OverlapSphere(transf.position, blastArea);
		if(hits == null)
			return;
		
		for(int i=0;i<hits.Length;i++)		
			TargetHit(transf.position, Quaternion.identity, hits[i].gameObject);
		
	}
	
	/// <summary>
	/// This plays the pooled explosion and then calls the virtual Disable, so a subclass's delayed
	/// disable also applies here.
	/// </summary>
	protected void Explode()
	{
		missile.SetActive(false);
		ExplosionPool.Instance.Explode(explosionType,transf.position);
		Disable();
	}
	
	protected virtual void Disable()
	{
		missile.SetActive(false);
		MissilePool.Instance.BackToBuffer(this);		
	}
	
	protected virtual void TargetHit(Vector3 pos,Quaternion rot, GameObject hitObj)
	{
		DamageReceiver receiver=hitObj.GetComponent<DamageReceiver>();
		if(receiver!=null)
			receiver.ApplyDamage(damage);
	}
	
	protected virtual void OnStop()
	{			
		stop = true;		
	}
		
	protected System.Collections.IEnumerator LifeControl()
	{
		// Without a target the lifetime is halved. A lifetime of 10 gives 5 seconds.
		yield return new WaitForSeconds(target == null ? lifetime * 0.5f : lifetime);
		Disable();
	}
}
