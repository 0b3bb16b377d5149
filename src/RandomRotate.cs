/*
 * Start is an endless coroutine. Every interval seconds it rotates the object by random angles,
 * drawn per axis between directionMin and directionMax.
 */
using UnityEngine;
using System.Collections;

public class RandomRotate : MonoBehaviour
{
	public float interval;
	public Vector3 directionMin;
	public Vector3 directionMax;
	
	IEnumerator Start ()
	{
		while (true)
		{
			transform.Rotate(Random.Range(directionMin.x, directionMax.x), Random.Range(directionMin.y, directionMax.y), Random.Range(directionMin.z, directionMax.z));
			yield return new WaitForSeconds(interval);
		}
	}
	
	void Update ()
	{
		
	}
}
