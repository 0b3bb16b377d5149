/*
 * Keeps the player inside its trigger volume. Leaving starts a warning sound, a HUD warning and a
 * timed run of alerts that ends with a priority abort message and a failed mission. Re-entering
 * before then stops all of it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MissionArea : MonoBehaviour {
	
	public AvtMessage[] alerts;
	public AvtMessage missionAborted;
	public int timeToAlert;
	/// <summary>
	/// Keeps repeated exits or entries from restarting or re-stopping the alert run.
	/// </summary>
	private bool isOut;
	
	
	void Start ()
	{
		AvatarPlayback avtpl = AvatarPlayback.Instance;
		
		// With an empty tag, the message keeps the text it already has.
		if(!string.IsNullOrEmpty(missionAborted.tag)){
			missionAborted.msg = Localization.GlobalStr(missionAborted.tag);
		}
		avtpl.CreateMessage(missionAborted);
		
		for(int i = 0; i < alerts.Length; i++)
		{
			if(!string.IsNullOrEmpty(alerts[i].tag)){
				alerts[i].msg = Localization.GlobalStr( alerts[i].tag);
			}
			
			avtpl.CreateMessage(alerts[i]);
		}		
	}
	
	void OnTriggerEnter(Collider other)
	{
		if(!other.CompareTag("Player"))
			return;
		
		if(isOut)
		{
			isOut = false;
			audio.Stop();
			HUD.Instance.StopConstantWarning();
			StopCoroutine("StartAlert");
		}
	}
	
	void OnTriggerExit(Collider other)
	{
		if(!other.CompareTag("Player"))
			return;
		
		if(!isOut)
		{
			isOut = true;
			HUD.Instance.ConstantWarning();
			audio.Play();
			StartCoroutine("StartAlert");
		}
	}
	
	IEnumerator StartAlert()
	{
		Debug.Log("Started alert");
		for(int i = 0; i < alerts.Length; i++) 
		{
			AvatarPlayback.Instance.Play(alerts[i]);
			// Failure comes alerts.Length × timeToAlert seconds after leaving: 3 alerts at 5 s
			// give 15 s.
			yield return new WaitForSeconds(timeToAlert);
		}
		
		AvatarPlayback.Instance.PriorityPlay(missionAborted);
		audio.Stop();
		GameController.Instance.MissionFailed();
	}
	
}
