/*
 * A stationary enemy that only caches its DamageReceiver and does nothing in the fixed-update
 * step.
 */
using UnityEngine;

public class Bunker : EnemyAI
{	
	protected override void OnStart ()
	{
		damageReceiver = GetComponent<DamageReceiver>();
	}
	
	protected override void OnFixedUpdate ()
	{
	}
}
