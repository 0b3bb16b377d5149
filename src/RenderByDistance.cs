/*
 * Hides this renderer when AirplaneMotion's object comes within distance and shows it again once
 * that object moves farther away, polling once a second. CheckClose and CheckFar start each other
 * in turn, so one of them is always waiting.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RenderByDistance : MonoBehaviour
{
	public float distance;

	private Transform target;

	private void Start()
	{
		this.target = AirplaneMotion.Instance.transform;
		base.StartCoroutine("CheckClose");
	}

	private IEnumerator CheckClose()
	{
		UnityEngine.Debug.Log("distance " + Vector3.Distance(base.transform.position, this.target.position));
		while (Vector3.Distance(base.transform.position, this.target.position) > this.distance)
		{
			yield return new WaitForSeconds(1f);
		}
		base.renderer.enabled = false;
		UnityEngine.Debug.Log("should disable");
		base.StartCoroutine("CheckFar");
		yield break;
	}

	private IEnumerator CheckFar()
	{
		while (Vector3.Distance(base.transform.position, this.target.position) < this.distance)
		{
			yield return new WaitForSeconds(1f);
		}
		base.renderer.enabled = true;
		UnityEngine.Debug.Log("should enabled");
		base.StartCoroutine("CheckClose");
		yield break;
	}
}
