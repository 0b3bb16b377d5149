/*
 * DamageReceiver whose Start restores full hit points and caches its death, renderer and AI
 * components, using a Bunker when there is no EnemyAI. Bosses get a HUD life bar after 0.5 s.
 */
using UnityEngine;
using System.Collections;

public class MissionTarget : DamageReceiver {
	
	IEnumerator Start()
	{
		hitPointsLeft = hitPoints;
		customDeath = GetComponent<CustomDeath>();
		objRenderer = gameObject.GetComponentInChildren<Renderer>();
		ai = GetComponent<EnemyAI>();
		if(ai == null)
			ai = GetComponent<Bunker>();
		
		if(isBoss)
		{
			yield return new WaitForSeconds(0.5f);
			HUD.Instance.CreateTgtLifeBar(ai.enemyName);
		}
	}
	
	void Update () 
	{
		
	}
	
	public void Destroyed()
	{
	}
}
