/*
 * A one-shot bomb that flies in a straight line towards the point BombAimController marks. It
 * moves at the speed the player had at launch. A detached top-down camera watches the aim point,
 * and the previous bomb's camera is destroyed when a new bomb starts. Each physics step checks the
 * path just travelled with a linecast. On the first hit it spawns explosions, damages Enemy-tagged
 * colliders within the radius around the aim point, and destroys itself.
 */
using UnityEngine;

public class BombController : MonoBehaviour 
{
	public float 			damage = 500;
	public float 			explosionRadius = 250;
	public float			aimCameraHeight=10;
	public Transform 		explosionPrefab;
	public LayerMask 		mask;
	
	Vector3 				oldPosition;
	
	[HideInInspector]
	public Transform 		camObj;
	
	Vector3					impactPoint;
	
	Vector3					iv;
		
	bool					isHit;
	
	public static BombController lastActive;
		
	void Start()
	{		
		if(lastActive)
			Destroy(lastActive.camObj.gameObject);
		
		lastActive=this;		
		
		// The child camera is detached so it stays over the impact point while the bomb flies away
		// from it.
		camObj=GetComponentInChildren<Camera>().gameObject.transform;		
		camObj.parent=null;
		
		iv=MoverController.Instance.rigidbody.velocity;
		
		// A stationary launch would give a speed of zero. Using a unit downward vector makes the
		// speed 1.
		if(iv==Vector3.zero)
			iv-=Vector3.up;
		
		impactPoint=new Vector3(BombAimController.Instance.AimPosition.x,BombAimController.Instance.AimPosition.y,BombAimController.Instance.AimPosition.z);
		
		camObj.position=impactPoint+Vector3.up*aimCameraHeight;
		camObj.eulerAngles=new Vector3(90,0,0);
		
		// The heading is fixed once here. FixedUpdate never steers again.
		transform.LookAt(impactPoint);		
	}
	
	void FixedUpdate () 	
	{		
		Vector3 oldPosition=transform.position;
		
		// The distance moved per step is the magnitude of the launch velocity, whatever its
		// direction was. This goes along the bomb's facing.
		transform.Translate(Vector3.forward * Time.deltaTime * iv.magnitude); 		
		
		RaycastHit hit;
		// A linecast over the segment just travelled catches surfaces that a single large step
		// would jump over.
		if(Physics.Linecast(oldPosition,transform.position,out hit, mask))
		{									
			// Explodes on the first linecast hit, at any height.
			{		
				Transform hitEffect=Instantiate(explosionPrefab.transform,impactPoint,Quaternion.FromToRotation(Vector3.up, hit.normal)) as Transform;
				
				ExplosionPool.Instance.Explode(ExplosionPool.ExplosionType.simple,transform.position);
				
				// Damage is centred on the aim point, not on where the linecast hit.
				Collider[] hits = Physics.OverlapSphere(impactPoint, explosionRadius);
				
				foreach(Collider hit1 in hits){
					if(hit1.CompareTag("Enemy")){				
						if(!isHit){
							isHit=true;
						}
						
						hit1.SendMessage("ApplyDamage",damage);				
					}
				}
				
				if(camObj)				
					camObj.GetComponent<BombCameraController>().SelfDestruct();					
				
				Destroy(gameObject);
				
			}
		}
	}
}
