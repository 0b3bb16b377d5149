/*
 * Shows and hides a set of exhaust flame objects. Start hides them all, StartEngine grows them in
 * and then idles, and StopEngine plays the shrink clip, then deactivates them once the clip's
 * length has passed.
 */
using UnityEngine;
using System.Collections;

public class FlameExaustor : MonoBehaviour
{
	public GameObject[] flames;

	// Use this for initialization
	void Start ()
	{
		for (int i = 0; i < flames.Length; i++)
		{
			flames[i].SetActive(false);
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
	
	public void StartEngine()
	{
		// Cancels a pending stop, so its delayed deactivation cannot hide flames that were just
		// started.
		StopCoroutine("StopingEngine");
		for (int i = 0; i < flames.Length; i++)
		{
			flames[i].SetActive(true);
			flames[i].animation.CrossFade("growOut");
			flames[i].animation.PlayQueued("idle");
		}
	}
	
	public void StopEngine()
	{
		// Coroutines cannot be started on an inactive object, so stopping is skipped in that case.
		if(!gameObject.activeInHierarchy)
			return;
		StopCoroutine("StartEngine");
		StartCoroutine("StopingEngine");
	}
	
	private IEnumerator StopingEngine()
	{
		for (int i = 0; i < flames.Length; i++)
		{
			flames[i].animation.CrossFade("growIn");
		}
		// The wait uses the first flame's growIn clip, so flames must not be empty and must have
		// that clip.
		yield return new WaitForSeconds(flames[0].animation["growIn"].length);
		for (int i = 0; i < flames.Length; i++)
		{
			flames[i].SetActive(false);
		}
	}
}
