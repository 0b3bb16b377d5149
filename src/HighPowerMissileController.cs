/*
 * A missile whose hit is a large blast. It hides its mesh, spawns an explosion, sends ApplyDamage
 * to every Enemy- and Player-tagged collider within explosionRadius, and destroys the object
 * instead of returning it to the pool.
 */
using UnityEngine;

public class HighPowerMissileController : MissileController 
{	
	public float explosionRadius = 1000;	
	
	bool 			isHit;
		
	protected override void TargetHit(Vector3 pos,Quaternion rot, GameObject hitObj)
    {
		base.GetComponentInChildren<MeshRenderer>().enabled = false;		
		
		Instantiate(explosionPrefab,pos,rot);		
		
		// The player can be caught in the blast as well as enemies.
		Collider[] hits = Physics.OverlapSphere(pos, explosionRadius);
		
		foreach(Collider hit in hits){
			if(hit.tag=="Enemy"){				
				if(!isHit){
					isHit=true;
				}
				
				hit.SendMessage("ApplyDamage",damage);				
			}
			else if(hit.tag=="Player"){				
				hit.SendMessage("ApplyDamage",damage);				
			}
		}

		Destroy(gameObject);
    }
}
