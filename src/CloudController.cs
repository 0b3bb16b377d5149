/*
 * Scales cloud particle emission with altitude, checked once a second. Below maxAltitude the rate
 * is linear in height: for example, maxEmission 100 and maxAltitude 500 give a rate of 20 at
 * height 100. Above it, the last rate stays. The object is removed when StateKeeper turns clouds
 * off.
 */
using UnityEngine;
using System.Collections;

public class CloudController : MonoBehaviour 
{	
	//Inspector
	public float maxAltitude;
	public float maxEmission;
	
	private ParticleSystem emitter;
	private float increaseRate;
	
	void Start() 
	{
		if(!StateKeeper.Instance.UseClouds) {
			Destroy(gameObject);
		}
		emitter = GetComponent<ParticleSystem>(); 
		increaseRate = maxEmission / maxAltitude;
		
		if(emitter == null) {
			Debug.LogError("Need a particleSystem to work.");
			return;
		}
		if(maxAltitude < 1) Debug.LogError("maxAltitude cant be <= 0.");
		StartCoroutine("CheckAltitude");
	}
	
	IEnumerator CheckAltitude() 
	{
		while(true)
		{
			if(transform.position.y < maxAltitude) 
			{
				emitter.emissionRate = increaseRate * transform.position.y;
			}
			yield return new WaitForSeconds(1.0f);
		}
	}
}
