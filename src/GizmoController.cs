/*
 * Draws a translucent blue editor box over the collider bounds, or a unit cube at the object's
 * position when it has no collider.
 */
using UnityEngine;

public class GizmoController : MonoBehaviour
{
	void OnDrawGizmos()
	{
			
		
		Gizmos.color = new Color( 0, 0, 1, 0.5f);
		
		Vector3 size = Vector3.one;
		Vector3 cpos = this.transform.position;
		
		if(this.collider) {
			size = this.collider.bounds.size;
			cpos = this.collider.bounds.center;
		};
		
		Gizmos.DrawCube(cpos, size);
			
	}
}
