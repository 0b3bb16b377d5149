/*
 * Turns objectGroup on when the Player-tagged object comes within distance and off when it moves
 * away, checking once a second. CheckClose and CheckFar start each other in turn. Each activation
 * also reactivates every listed enemy. Disable can hide the group half a second after Start, and
 * the waiting flag keeps CheckClose from activating during that delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ProximityActivation : MonoBehaviour
{
	public float distance;

	public GameObject objectGroup;

	public EnemyAI[] enemies;

	private Transform target;

	private bool waiting;

	public bool deactvateOnStart = true;

	private void Start()
	{
		// Needs an object tagged Player to exist when Start runs.
		this.target = GameObject.FindGameObjectWithTag("Player").transform;
		if (this.deactvateOnStart)
		{
			base.StartCoroutine("Disable");
		}
		base.StartCoroutine("CheckClose");
	}

	private IEnumerator CheckClose()
	{
		while (this.waiting || Vector3.Distance(base.transform.position, this.target.position) > this.distance)
		{
			yield return new WaitForSeconds(1f);
		}
		this.objectGroup.SetActive(true);
		for (int i = 0; i < this.enemies.Length; i++)
		{
			this.enemies[i].Reactivate();
		}
		base.StartCoroutine("CheckFar");
		yield break;
	}

	private IEnumerator CheckFar()
	{
		while (Vector3.Distance(base.transform.position, this.target.position) < this.distance)
		{
			yield return new WaitForSeconds(1f);
		}
		this.objectGroup.SetActive(false);
		base.StartCoroutine("CheckClose");
		yield break;
	}

	private IEnumerator Disable()
	{
		this.waiting = true;
		yield return new WaitForSeconds(0.5f);
		this.objectGroup.SetActive(false);
		this.waiting = false;
		yield break;
	}
}
