/*
 * Moves its object through a sequence of waypoints, turning toward each one and stepping forward
 * at speed. It moves only when OnUpdate is called with a frame time; Start registers it with
 * EnemyManager and OnDestroy removes it. Without waypoints the component disables itself. At the
 * last waypoint it either loops to the first or stops, and if tagged DefendTarget it notifies
 * callbackAtArrival.
 */
using UnityEngine;

public class PathFollower : MonoBehaviour {
	
	public Transform[] wpts;
	public Transform rotateObj;
	
	private int wpindx;
	public int waypointOffset;
	
	public float speed;
	
	public bool smoothRotation;
	public float rotationDamping;
	
	public float wptPrecision;
	
	public bool loop;
	public bool dontChangeY;
	public GameObject callbackAtArrival;
	
	private Transform transf;
	private Vector3 inicialPosition;
	private Vector3 desiredPosition;
	private Vector3 desiredRotation;
	private Quaternion lookRotation;
	private EnemyManager manager;
	
	private bool follow;
	
	void Start () 
	{
		if(wpts != null && wpts.Length > 0)
		{
			// waypointOffset picks the starting waypoint and must be below wpts.Length.
			wpindx = waypointOffset;
			desiredPosition = wpts[wpindx].position;
			follow = true;
			transf = transform;
			transf.LookAt(desiredPosition);
			// The starting height is kept so dontChangeY can pin movement to it.
			inicialPosition = new Vector3(transf.position.x, transf.position.y, transf.position.z);
			
			manager = EnemyManager.Instance;
			manager.Add(this);
		}
		else
		{
			enabled = false;
		}
	}
	
	public void OnUpdate(float deltaTime) 
	{
		if(follow) 
		{
			
			// Within wptPrecision the waypoint counts as reached, and the else branch picks the
			// next one.
			if(Vector3.Distance(transf.position, desiredPosition) > wptPrecision)
			{
				
				if(smoothRotation)
				{
					Vector3 relativePos = desiredPosition - transf.position;
					lookRotation = Quaternion.LookRotation(relativePos);
					// The slerp factor is deltaTime × rotationDamping, so a 0.02 s step at a
					// damping of 5 turns a tenth of the remaining angle.
					transf.rotation = Quaternion.Slerp(transf.rotation, lookRotation, deltaTime * rotationDamping);
				}
				else
				{
					transf.LookAt(desiredPosition);
				}
				
				// Translate moves in local space, along the direction just faced.
				transf.Translate(Vector3.forward * speed * deltaTime); 
				
				if(dontChangeY)
				{
					transf.position = new Vector3(transf.position.x, inicialPosition.y, transf.position.z);
				}
			}
			else
			{
				wpindx++;
				if(wpindx >= wpts.Length)
				{
					if(loop)
					{
						wpindx = 0;
						desiredPosition = wpts[wpindx].position;
					}
					else
					{
						Debug.Log("Arrived at destination");
						if(gameObject.tag.Equals("DefendTarget") && callbackAtArrival != null)
							callbackAtArrival.SendMessage("FollowerArrived", SendMessageOptions.DontRequireReceiver);
						          
						follow = false;		
					}
				}
				else
				{
					desiredPosition = wpts[wpindx].position;
				}	
			}
		}
	}
	
	void OnDestroy()
	{
		// Uses the same condition as Start, so only registered followers are removed.
		if(wpts != null && wpts.Length > 0)
			manager.Remove(this);	
	}
}
