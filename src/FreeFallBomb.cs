/*
 * A standalone bomb that steers towards a fixed ground point, turning smoothly while moving at a
 * constant speed. StartUp sets the point, detaches the camera above it looking down, and hides the
 * previous bomb's camera. The bomb explodes on a trigger contact, when it drops below a height of
 * 0.5, or within 1 unit of the target. It then damages enemies in a radius and removes itself and
 * its camera two seconds after the explosion effect.
 */
using UnityEngine;
using System.Collections;

public class FreeFallBomb : MonoBehaviour 
{
	public Transform 		explosionPref;
	public Transform 		camObj;		
	public int 				camHeigth;
	public float			explosionRadius;
	public int				damage;
	public float			rotationSpeed;
	
	float					g;
	float 					speed;
	Vector3					target;
	bool 					exploded;
	
	public static FreeFallBomb lastActive;
	
	void Start()
	{
		g=-Physics.gravity.y;
	}
	
	public void StartUp(Vector3 tgt,float speed)
	{
		target=tgt;
		this.speed=speed;
	
		// The camera is detached so it stays fixed over the target while the bomb moves.
		camObj.parent=null;
		camObj.transform.position=target;
		camObj.transform.position+=Vector3.up*camHeigth;
		camObj.eulerAngles=new Vector3(90,0,0);
		
		if(lastActive)
			lastActive.camObj.gameObject.SetActive(false);
		
		lastActive=this;
	}
	
	void FixedUpdate()
	{		
		if(exploded)return;
		
        //We get the translation vector
        Vector3 direction = target - transform.position;

        //We get the rotation as a Quaternion
        Quaternion tgtRotation = Quaternion.LookRotation(direction);

        //We rotate the object overtime
        transform.rotation = Quaternion.Slerp(transform.rotation, tgtRotation, Time.deltaTime * rotationSpeed);

        //We move the object forward using translate
		transform.Translate(Vector3.forward*speed*Time.deltaTime);
		
		// This catches hits on the ground or near the target even if no trigger fired.
		if(transform.position.y<0.5f||Vector3.Distance(transform.position,target)<1)
			Impact();
	}
	
	void OnTriggerEnter()
	{
		 Impact();
	}
		
	void Impact()
	{
		// FixedUpdate and OnTriggerEnter can both call Impact; the flag lets only the first call
		// through.
		if(exploded)return;
		exploded=true;
		
		Vector3 impactPoint=transform.position;
		// The blast centre is 5 units below the bomb. Every Enemy-tagged collider in the radius is
		// expected to have a DamageReceiver.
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
		Instantiate(explosionPref,transform.position,transform.rotation);
		yield return new WaitForSeconds(2);									
		// The camera was detached in StartUp, so it has to be destroyed on its own.
		Destroy(camObj.gameObject);
		Destroy(gameObject);
	}	
}
