/*
 * Scene singleton countdown. After 0.1 s it creates centered UI text and subtracts one second each
 * second from minutes:seconds, blinking red and white in the last minute. When time runs out it
 * calls the mission's TimeOut; Disable stops the countdown and hides the text.
 */
using UnityEngine;
using System.Collections;

public class TimeCountDown : MonoBehaviour {
	
	private static TimeCountDown instance;
	
	public int minutes;
	public int seconds;
	
	public TextMesh timeText;
	public Mission mission;
	
	private Color color;
	private UITextInstance text;
	
	
	public static TimeCountDown Instance
	{
		get{
			return instance;	
		}	
	}
	void Awake()
	{
		if(instance != null)
		{
			Destroy(gameObject);
			return;
		}
		
		instance = this;
	}
	
	void Start () 
	{
		StartCoroutine("CountDown");
	}
	
	IEnumerator CountDown()
	{
		yield return new WaitForSeconds(0.1f);
		
		UIText uiText = new UIText(UIManager.Instance.uiText, "Arimo", "Arimo_0.png");
		
		text = uiText.addTextInstance("0:00", 0.0f, 0.0f, (Screen.height * 0.0012f), -1, Color.white, UITextAlignMode.Center, UITextVerticalAlignMode.Middle);
		text.positionFromCenter(-0.1f, 0.0f);
		
		text.text = minutes.ToString("00") + ":" + seconds.ToString("00");
		// The loop runs one tick past zero: from 1:00 it ends at -1:59, which 00:00 then
		// overwrites, so TimeOut fires after 61 s.
		while(minutes >= 0)
		{
			yield return new WaitForSeconds(1);
			seconds--;
			if(seconds < 0)
			{
				minutes--;
				seconds = 59;
			}
			
			if(minutes == 0)
			{
				// Even seconds show red and odd seconds show white.
				if(seconds % 2 == 0)
				{
					text.color = Color.red;
				}
				else
				{
					text.color = Color.white;
				}
			}
			
			text.text = minutes.ToString("00") + ":" + seconds.ToString("00");
			
		}
		text.text =  "00:00";
		TimeOut();
		
	}
	
	private void TimeOut()
	{
		mission.TimeOut();
	}
	
	public void Disable()
	{
		StopCoroutine("CountDown");
		text.hidden = true;
	}
}
