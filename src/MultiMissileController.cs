/*
 * A missile that flies straight for dispatchTime, then stops, launches amount simple missiles from
 * near its own position with its current speed, and disables itself. Locked enemies are handed out
 * to the launches in turn.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MultiMissileController : MissileController
{
	public int amount;
	public float dispatchTime;
	
	public override void Starter(Transform target, MissileTrail trail, float speed)
	{
		base.Starter(target, trail, speed);
		StartCoroutine("CarryFurther");
	}
	
	public override void OnUpdate(float deltaTime)
	{
		// Once CarryFurther sets stop, this missile no longer moves.
		if(stop)
			return;
		
		// Speeds up by velocityAdd per second while below maxSpeed; the last step can take it past
		// maxSpeed.
		if(currentSpeed < maxSpeed)
			currentSpeed += velocityAdd * deltaTime;
		
        transf.Translate(Vector3.forward * currentSpeed * deltaTime);
	}
	
	private IEnumerator CarryFurther()
	{
		yield return new WaitForSeconds(dispatchTime);
		List<GameObject> targets = LockTarget.Instance.LockedEnemies();
		
		stop = true;
		MissilePool mp = MissilePool.Instance;
		Vector3 originalPos = transf.position;
		int i = 0;
		int j = 0;
		while (i < amount) {
			// Each launch starts up to 5 units off along each axis, and the position is restored
			// afterwards so the offsets do not add up.
			transf.Translate(Random.Range(-5f, 5f), Random.Range(-5f, 5f), Random.Range(-5f, 5f));
			if(targets.Count > 0){
				mp.PlayerLaunch(MissilePool.Type.SIMPLE, transf, targets[j].transform, currentSpeed);
				// Cycles through the targets: amount 5 with 2 targets aims at 0, 1, 0, 1, 0.
				j++;
				if(j >= targets.Count)
					j = 0;
			} else {
				// With no locked enemies every missile is launched with a null target.
				mp.PlayerLaunch(MissilePool.Type.SIMPLE, transf, null, currentSpeed);
			}
			transf.position = originalPos;
			
			i++;
		}
		Disable();
	}
}
