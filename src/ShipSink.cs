/*
 * Makes an object sink. Die plays the named animation on the base mesh. WaitAndDie explodes once,
 * waits for the clip length and then destroys the parent object, so this component needs a parent.
 */
using UnityEngine;
using System.Collections;

public class ShipSink : CustomDeath
{
	public GameObject rootGameObject;
	public string animName;
	
	void Start ()
	{
		
	}
	
	void Update ()
	{
		
	}
	
	public override void Die (float speed)
	{
		this.speed = speed;
		
		baseMesh.animation.Play(animName);
		StartCoroutine("WaitAndDie");
	}
	
	protected override IEnumerator WaitAndDie ()
	{
		ExplosionPool.Instance.Explode(explosionType, transform.position);
		
		yield return new WaitForSeconds(baseMesh.animation[animName].length);
		
		Destroy(transform.parent.gameObject);
	}
}
