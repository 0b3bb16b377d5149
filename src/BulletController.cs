/*
 * A pooled bullet that moves straight ahead each update and goes back to the enemy or player pool
 * by its type. It is pooled either after flying farther than maxDist from where it started, or on
 * its first trigger contact. A hit on a DestructiveCollider damages the player aircraft and plays
 * metal and hit sounds; otherwise any DamageReceiver on the collider takes the damage.
 */
using UnityEngine;

public class BulletController : MonoBehaviour 
{	
	public float bulletSpeed;
    public float maxDist;
    public float damage;
	
	Vector3		 targetPos;
	string 		targetName;
	
	Vector3 	startPosition;
	
	public	bool stop;
	
	public BulletType bulletType = BulletType.Enemy;
	
	public Transform transf;
	
	void Awake()
	{
		transf = transform;
	}
	
    public void StartedAt(Vector3 pos, Quaternion rot)
    {
        stop = false;
        startPosition = new Vector3(pos.x, pos.y, pos.z);

		transf.position=pos;
		transf.rotation=rot;
		// Int arguments pick the int overload of Random.Range, so the roll is a whole number of
		// degrees from 0 to 179.
		transf.Rotate(Vector3.forward*Random.Range(0,180));
    }
	
	public void OnUpdate(float deltaTime)
	{
		if(stop) return;
		
		transf.Translate(Vector3.forward*bulletSpeed*deltaTime);
		
		if(Vector3.Distance(transf.position,startPosition)>maxDist)
		{
			// Only the Enemy and Player types are returned to a pool.
			if(bulletType==BulletType.Enemy)
            	AmmoPool.Instance.PushEnemyBullet(this);
			else if(bulletType==BulletType.Player)            	
				AmmoPool.Instance.PushPlayerBullet(this);		
		}		
	}
	
	void OnTriggerEnter(Collider other)
	{				
        if (stop) return;
				
		if(other.CompareTag("DestructiveCollider"))
		{
			AirplaneMotion.Instance.ApplyDamage(damage);				
			AirplaneMotion.Instance.MetalHit();		
			AmmoPool.Instance.PlayHitSound();
		}
		else
		{
			DamageReceiver dr=other.GetComponent<DamageReceiver>();
			if(dr!=null)					
				dr.ApplyDamage(damage);		
		}
		
		// Set before pooling, so a second trigger in the same step neither deals damage nor pushes
		// the bullet twice.
		stop = true;
		
		if(bulletType==BulletType.Enemy)
			AmmoPool.Instance.PushEnemyBullet(this);
		else if(bulletType==BulletType.Player)			
			AmmoPool.Instance.PushPlayerBullet(this);
	}
}
