/*
 * Each late frame, while the object has a parent and the main camera is farther away than
 * layerhieght, or always when layerhieght is negative, repositions the object relative to the
 * camera.
 */
using UnityEngine;

public class ParticleLayer : MonoBehaviour {
	
	public float layerhieght;
	public bool scalehack;
	private Vector3 position;
	private Transform theParent;
	// Use this for initialization
	void Start () {
		position = transform.localPosition;
	}
	
	// Update is called once per frame
	void LateUpdate () {
		GameObject camareOBJ = Camera.main.gameObject;
		Vector3 distance = camareOBJ.transform.position - transform.position;
		float dis = distance.magnitude;
		if(transform. parent)
		{
			if(dis > layerhieght || layerhieght<0)
			{
				if(scalehack)
				{
                    transform.localScale = Vector3.one;
                    transform.localPosition = Vector3.zero;
					theParent = transform.parent;
					transform.parent = Camera.main.transform;
					// Resets the object's local scale and position, places it under the camera,
					// scales the camera by (dis - layerhieght) / dis, for example 0.5 at dis 20
					// and layerhieght 10, then restores the parent and the camera's scale.
					Camera.main.transform.localScale = Vector3.one * (1/dis*(dis-layerhieght));
					
					transform.parent = theParent;
					Camera.main.transform.localScale = Vector3.one;
				}
				else
				{
					// Otherwise puts the object at its original local offset, moved layerhieght
					// units toward the camera.
					transform.position = transform.parent.TransformPoint(position) + distance.normalized*layerhieght;				
				}
			}
		}
	}
}
