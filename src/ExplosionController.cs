/*
 * Plays an explosion's particles and sound at a point. The clip is chosen by the player's distance
 * and skipped when muted.
 */
using UnityEngine;

public class ExplosionController : MonoBehaviour
{
	public AudioClip farSound;
	public AudioClip nearSound;
	public float distance;
	public bool explodeOnStart;
	public ParticleSystem particle;
	
	private Transform playerTransf;
	private Transform transf;

	/// <summary>
	/// Play relies on the transforms cached here, so Start must have run first.
	/// </summary>
	private void Start()
	{
		if(!StateKeeper.Instance.SoundOn)
			audio.mute = true;
		
		transf = transform;
		playerTransf = AirplaneMotion.Instance.transform;
	}
	
	public void Play( Vector3 pos)
	{
		transf.position = pos;
		
		if( !audio.mute)
		{
			// Beyond distance the far clip plays; otherwise the near one does.
			if( Vector3.Distance( playerTransf.position, transform.position) > distance )
				audio.clip = farSound;
			else
				audio.clip = nearSound;
			audio.Play();
		}
		

		particle.Play();
	}
	
	public void Stop()
	{	
		if(particle.isPlaying)
			particle.Stop();
	}
}
