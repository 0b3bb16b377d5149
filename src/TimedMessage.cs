/*
 * Sets up one avatar message at scene start and plays it after a delay. Start fills the message
 * text from the current mission by the message's tag and builds its text through AvatarPlayback.
 * After time seconds it hands the message to Play, which may drop it if another message is
 * waiting.
 */
using UnityEngine;
using System.Collections;

public class TimedMessage : MonoBehaviour 
{	
	public AvtMessage message;
	public float time;
	
	void Start () 
	{
		message.msg=MissionManager.Instance.currentMission.GetLocalizedMsg(message.tag);
		
		AvatarPlayback.Instance.CreateMessage(message);
		StartCoroutine("WaitToPlay");
	}
	
	IEnumerator WaitToPlay()
	{
		
		yield return new WaitForSeconds(time);
		AvatarPlayback.Instance.Play(message);
	}
}
