/*
 * Fires player bullets from the airplane's cannon transforms while shooting is on. StartShooting
 * shows the cannons, starts the audio and starts the Fire coroutine, and StopShooting reverses all
 * three. The G key drives these for testing.
 */
using UnityEngine;
using System.Collections;

public class MachineGun : MonoBehaviour 
{
	private AudioSource gunAudio;
	public float fireRate = 20;
	public float accuracy = 0.2f;
	public int bulletsPerClip = 40;
	public int clips = 20;
	public float reloadTime = 0.5f;
	public int originalClips;
	private int bulletsLeft;
	private Transform[] canonPositions;
	
	private Touch mgunTouch;
	private float spriteCoefficient;
	private Rect mgunArea;
	
	public int BulletsLeft{
		get { return bulletsLeft;}
	}
	
	// Use this for initialization
	void Start () 
	{
		// Requires a child named MachinegunAudio that has an AudioSource.
		gunAudio = transform.Find("MachinegunAudio").GetComponent<AudioSource>();
		if(!StateKeeper.Instance.SoundOn)
			gunAudio.mute = true;
		bulletsLeft = bulletsPerClip;
		originalClips = clips;	
		// This is the Airplane's own cannon array, so toggling these objects affects the plane's
		// cannons directly.
		canonPositions = PlaneManager.Instance.Airplane.cannonPos;
		for (int i = 0; i < canonPositions.Length; i++)
		{
			canonPositions[i].gameObject.SetActive(false);
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(Input.GetKeyDown(KeyCode.G))
		{
			StartShooting();
		}
		else if(Input.GetKeyUp(KeyCode.G))
		{
			StopShooting();
		}
	}

	public void StartShooting()
	{
		for (int i = 0; i < canonPositions.Length; i++)
		{
			canonPositions[i].gameObject.SetActive(true);
		}
		gunAudio.Play();
		StartCoroutine("Fire");
	}
	
	public void StopShooting()
	{
		for (int i = 0; i < canonPositions.Length; i++)
		{
			canonPositions[i].gameObject.SetActive(false);
		}
		gunAudio.Stop();
		StopCoroutine("Fire");
	}
	
	private IEnumerator Fire()
	{
		// fireRate 20 gives 0.05 s between shots.
		float timeBetweenFires = 1/fireRate;
		while(true)
		{
            for (int i = 0; i < canonPositions.Length; i++)
            {
                AmmoPool.Instance.PopPlayerBullet(canonPositions[i].position, canonPositions[i].rotation);
                // The wait sits inside the cannon loop, so cannons fire in turn: with two cannons
                // at rate 20, each fires 10 times a second.
                yield return new WaitForSeconds(timeBetweenFires);
            } 
		}
	}
}
