/*
 * An enemy missile that homes on the player's MoverController every frame and explodes on its
 * first trigger contact. Damage is applied only when the contact is a DestructiveCollider.
 * Detonating spawns the explosion prefab, adds a pooled simple explosion if that prefab has an
 * ExplosionController, and destroys the missile.
 */
using UnityEngine;
using System.Collections;

public class MissileGuided : MonoBehaviour 
{
	Transform 			target;
	
	public float 		lifeTime;
	public float 		speed;
	
	public float 		damage;
	
	public GameObject 	explosion;
	
	bool 				follow;
	bool 				hitted;
	
	void Start () 
	{
		target = MoverController.Instance.transform;
		follow = true;
	}

	void Update () 
	{
		if(!follow)
			return;
		
		// The target's position is tracked every frame, so the missile follows every move the
		// player makes.
		transform.LookAt(target);	
		transform.Translate(Vector3.forward * Time.deltaTime * speed); 
	}
	
	IEnumerator WaitAndDie()
	{
		yield return new WaitForSeconds(lifeTime);		
		Detonate();
	}
	
	void Detonate()
	{		
		GameObject obj=Instantiate(explosion,transform.position,transform.rotation)as GameObject;
		ExplosionController controller=obj.GetComponent<ExplosionController>();
		
		// The pooled explosion is added only when the spawned prefab has an ExplosionController.
		if(controller)
			 ExplosionPool.Instance.Explode(ExplosionPool.ExplosionType.simple,transform.position);		
				
		Destroy(gameObject);	
	}
	
	void OnTriggerEnter(Collider other)
	{
		if(hitted)return;
		
		if(other.CompareTag("DestructiveCollider"))
		{
			AirplaneMotion.Instance.ApplyDamage(damage); 
		}
		
		// Any contact detonates it only once.
		hitted=true;
		Detonate();		
	}
}
