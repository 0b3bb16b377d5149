/*
 * Scales this object every frame in proportion to its distance from the MoverController's
 * transform. When it starts, it also turns on the arrow camera.
 */
using UnityEngine;

public class ArrowTarget : MonoBehaviour
{
	private Transform target;
	private Transform transf;
	
	private float distance;
	private float size;
	
	public float distConst;
	
	void Start ()
	{
		target = MoverController.Instance.transform;
		transf = transform;
		
		FollowAirplane.Instance.EnableArrowCam(true);
	}
	
	void Update ()
	{
		distance = Vector3.Distance(transf.position, target.position);
		// The scale grows linearly with distance. For example, a distance of 200 with distConst
		// 0.01 gives a uniform scale of 2.
		size = distance*distConst;
		transf.localScale = Vector3.one * size;
	}
}
