/*
 * Waits 0.1 seconds after start, then boosts the manager's airplane and disables that Airplane
 * component.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpawnAirplane : MonoBehaviour
{
	public PlaneManager pMan;

	private IEnumerator Start()
	{
		Airplane airp = this.pMan.Airplane;
		yield return new WaitForSeconds(0.1f);
		airp.StartBoost();
		airp.enabled = false;
		yield break;
	}

	private void Update()
	{
	}
}
