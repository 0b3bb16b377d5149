/*
 * Places a marker on the ground where a bomb would be aimed, while bombs are the selected weapon.
 * The first instance becomes the singleton. Each physics step casts a ray straight down from a
 * point 500 units above and distance units ahead of the player, and moves the marker to the ground
 * hit on the mask layers. If the ray misses, the marker keeps its last position.
 */
using UnityEngine;

public class BombAimController : MonoBehaviour 
{
	public Transform aimPointprefab;
	public float distance;
	public LayerMask mask;
	
	public Vector3 AimPosition{
		get{
			return aimPoint.position;
		}
	}
		
	static BombAimController instance;
	public static BombAimController Instance{
        get{
            return instance;
        }
    }
	
	Transform aimPoint;
	
	GameObject centerObject;		
	
	float 		g;	
		
	Vector3 	levelPos;
	
	void Awake()
	{
		// A later instance returns here without becoming the singleton, but its object is not
		// destroyed.
		if(instance!=null)
			return;
		
		instance = this;
	}
	
	void Start () 
	{
		g = -Physics.gravity.y;
		// The marker is a child of this object, so it is hidden and destroyed along with it.
		aimPoint=Instantiate(aimPointprefab	,transform.position,transform.rotation) as Transform;
		aimPoint.parent=transform;
		aimPoint.gameObject.SetActive(false);
		centerObject=GameObject.FindGameObjectWithTag("Player");
	}
	
	void FixedUpdate()
	{
		if(AirplaneCombat.Instance.CurrentMissile.type!=AmmoType.BOMB)			
		{
			aimPoint.gameObject.SetActive(false);
			return;
		}
		
		// TransformPoint uses the player's local axes, so pitch and roll tilt where the ray
		// starts.
		levelPos=centerObject.transform.TransformPoint(new Vector3(0,500,distance));
		
        RaycastHit hit;        
		if (Physics.Raycast(levelPos, -Vector3.up, out hit, Mathf.Infinity, mask))
            aimPoint.position = hit.point;		
        
        // Only the yaw is kept, so the marker lies flat on the ground.
        aimPoint.rotation = Quaternion.Euler(0f, aimPoint.rotation.eulerAngles.y, 0f);
		
		aimPoint.gameObject.SetActive(true);
	}
}
