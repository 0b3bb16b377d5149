/*
 * Pairs a particle object with the life fraction below which DeffendTarget enables it.
 */
using UnityEngine;

[System.Serializable]
public class DamageParticles{

	public GameObject particle;
	public float percentage;

	public bool IsActive
	{
		get { return particle.activeInHierarchy; }
	}
	
	public void Enable()
	{
		particle.SetActive(true);
	}
}
