/*
 * Plays the assigned particle system when a collider whose tag is in tags enters this trigger.
 */
using UnityEngine;
using System.Collections.Generic;

public class ParticleOnTrigger : MonoBehaviour
{
	public ParticleSystem particle;
	public List<string> tags;
	
	private void Start ()
	{
		
	}
	
	private void Update ()
	{
		
	}
	
	private void OnTriggerEnter (Collider other)
	{
		if (tags.Contains(other.tag)){
			particle.Play ();
		}
	}
}
