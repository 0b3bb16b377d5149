using UnityEngine;

/// <summary>
/// Enemy missile from MissilePool's enemy buffer: homes on the player's plane and damages it on a
/// hit; the HUD shows the missile warning while any is in flight.
/// </summary>
public class MissileControllerAI : MissileController
{
	// Enemy missiles now in flight, so the warning goes off only with the last one.
	private static int inFlight;
	
	private bool flying;
	
	public override void Starter(Transform target, MissileTrail trail, float speed)
	{
		// Without a given target it chases the player.
		if (target == null && AirplaneMotion.Instance != null)
			target = AirplaneMotion.Instance.transform;
		
		if (!flying)
		{
			flying = true;
			inFlight++;
			if (inFlight == 1 && HUD.Instance != null)
				HUD.Instance.ShowMissileWarning();
		}
		
		base.Starter(target, trail, speed);
	}
	
	protected override void TargetHit(Vector3 pos, Quaternion rot, GameObject hitObj)
	{
		// The player's plane takes the damage through AirplaneMotion; anything else as usual.
		if (hitObj.CompareTag("DestructiveCollider") || hitObj.CompareTag("Player"))
		{
			AirplaneMotion.Instance.ApplyDamage(damage);
			return;
		}
		base.TargetHit(pos, rot, hitObj);
	}
	
	protected override void Disable()
	{
		if (flying)
		{
			flying = false;
			inFlight--;
			if (inFlight <= 0)
			{
				inFlight = 0;
				if (HUD.Instance != null)
					HUD.Instance.HideMissileWarning();
			}
		}
		
		missile.SetActive(false);
		MissilePool.Instance.BackToEnemyBuffer(this);
	}
	
	void OnDestroy()
	{
		// Removed with its scene while flying: no longer counted.
		if (flying)
			inFlight--;
	}
}
