/*
 * Plays a bridge collapse. Die hides the intact mesh, turns each piece's collider into a trigger,
 * shows the smokes and starts WaitAndDie. WaitAndDie plays the named animation at 0.6 speed and
 * fires the explosions one at a time. Each explosion comes with an optional light flash and a
 * camera shake.
 */
using UnityEngine;
using System.Collections;

public class BridgeDestroy : CustomDeath
{
	public Transform[]   mpieces;
	public GameObject[] explosions;
	public GameObject[] smokes;
	public FollowAirplane cam;
	public string animName;
	
	private void Start ()
	{
		if (useFlash)
			flash = FlashFogAmbLight.Instance;
	}
	
	private void Update ()
	{
		if (Application.isEditor && Input.GetKeyUp(KeyCode.T))
			Die(1);
	}
	
	public override void Die (float speed)
	{
		this.speed = speed;
		
		baseMesh.SetActive(false);
		
		for (int i=0; i<mpieces.Length; i++)
		{			
			mpieces[i].collider.isTrigger = true;
		}
		
		for (int i=0; i<smokes.Length; i++)
		{
			smokes[i].SetActive(true);
		}
		
		StartCoroutine("WaitAndDie");
	}
	
	protected override IEnumerator WaitAndDie ()
	{
		animation[animName].speed = 0.6f;
		
		float animlgt = animation[animName].length;
		
		// The explosions are spread evenly over the clip length. For example, a 3 s clip with 4
		// explosions fires one every 0.75 s, and each shake lasts that long.
		float interval = animlgt/explosions.Length;
		animation.Play(animName);
		for (int i=0; i<explosions.Length; i++)
		{
			explosions[i].SetActive(true);
			if (flash)
				flash.Flash();
			cam.CameraShake(interval);
			
			yield return new WaitForSeconds(interval);
			
		}
		
	}
}
