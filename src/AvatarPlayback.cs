/*
 * Shows radio-style messages from avatar characters one after another, as a fading background
 * panel, a character icon, text and optional audio. The first instance becomes the singleton; any
 * later one destroys itself. Awake works out a square icon rectangle and a text rectangle to its
 * right, then creates hidden sprites for them. Play and PriorityPlay add messages to a queue. The
 * DisplayMessage coroutine drains that queue, and StopAll cuts it short and hides everything.
 * CreateMessage must build a message's text before that message is played, because the coroutine
 * shows displayingMsg.text.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AvatarPlayback : MonoBehaviour 
{
	static AvatarPlayback instance;
	public static AvatarPlayback Instance{
        get{
            return instance;
        }
    }
	
	UIToolkit 	uiGameplay;
	UIToolkit 	uiToolkitText;
	
	Queue<AvtMessage> 	messages;
	AvtMessage 			displayingMsg;
	bool				displaying;

	void Awake()
	{
		// A second instance destroys its own object and leaves the first one as the instance.
		if(instance!=null)
		{
            Destroy(gameObject);
			return;
		}

        instance = this;
		
		messages=new Queue<AvtMessage>();
		audios=GetComponent<AudioSource>();
		// This has to run before any sprite is created, because the sprites are placed and sized
		// from imgRect and textRct.
		CalcRect();
		
		uiGameplay=UIManager.Instance.uiGameplay;
		uiToolkitText=UIManager.Instance.uiText;
				
		// The background lives on the hangar-end toolkit, while the icons are on the gameplay
		// toolkit.
		background=UIManager.Instance.uiHangarEnd.addSprite("pilots_camera.png",(int)textRct.x,(int)textRct.y);
		background.setSize(textRct.width,textRct.height);
		background.hidden=true;
		
		avtIcons=new List<UISprite>();
		// The order in which icons are added here sets the indices that CurrentAvatarIcon returns
		// for each Icon value.
		avtIcons.Add(uiGameplay.addSprite("AWACS_ico.png",(int)imgRect.x,(int)imgRect.y));
		avtIcons.Add(uiGameplay.addSprite("static_pilot.png",(int)imgRect.x,(int)imgRect.y));
		avtIcons.Add(uiGameplay.addSprite("Boeing_Pilot.png",(int)imgRect.x,(int)imgRect.y));
		avtIcons.Add(uiGameplay.addSprite("Army_Guy.png",(int)imgRect.x,(int)imgRect.y));
		avtIcons.Add(uiGameplay.addSprite("Navy_Captain.png",(int)imgRect.x,(int)imgRect.y));
		avtIcons.Add(uiGameplay.addSprite("DefesaCivil.png",(int)imgRect.x,(int)imgRect.y));

		for(int i=0;i<avtIcons.Count;i++)
		{
			avtIcons[i].setSize(imgRect.width,imgRect.height);
			avtIcons[i].hidden=true;
		}
		
		uiText=new UIText(uiToolkitText,"Arimo","Arimo_0.png");
		uiText.wrapMode=UITextLineWrapMode.MinimumLength;
		// Lines wrap at 85% of the text rectangle's width. With a width of 400 they wrap at 340.
		uiText.lineWrapWidth=textRct.width-textRct.width*0.15f;
    }
	
	public void CreateMessage(AvtMessage msg)
	{
		msg.CreateText(uiText,textRct);		
	}
	
	public Rect imgPropRct;

	public float txtSpace;
	public float txtXSize;
	
	Rect imgRect;
	Rect textRct;
	
	/// <summary>
	/// The icon is forced square by taking the proportional rectangle's height. The text starts
	/// past the icon with a gap of txtSpace times the icon's x. Example: x=20, height=100,
	/// txtSpace=0.5, txtXSize=3 gives text x=20+100+10=130 and width 300.
	/// </summary>
	void CalcRect()
	{
		imgRect=RectUtility.PropToRect(imgPropRct);
		imgRect.width=imgRect.height;
		
		textRct=new Rect();
		textRct.x=imgRect.x+imgRect.width+txtSpace*imgRect.x;
		textRct.y=imgRect.y;
		textRct.width=txtXSize*imgRect.width;
		textRct.height=imgRect.height;
	}
	
	public void Play(AvtMessage message)
	{
		if(!enabled)return;
        // The message being shown has already been dequeued. So a normal message is dropped only
        // when another message is already waiting; otherwise it queues behind the current one.
        if(messages.Count>0&&!message.priorityMsg)
            return;
		
		if(message.priorityMsg)
		{
			// A priority message wipes the queue unless a priority message is showing, in which
			// case it queues behind that one.
			if(displayingMsg==null||!displayingMsg.priorityMsg)			
				StopAll();
		}
		
		message.Played=true;		
		messages.Enqueue(message);
		
		if(!displaying)
			StartCoroutine("DisplayMessage");
	}
	
	public void PriorityPlay(AvtMessage message)
	{
		if(!enabled)return;
		
		// This clears even a priority message that is showing, which Play alone would not do.
		StopAll();
		Play(message);
	}
	
	AudioSource audios;
	int fontSize;
	
	/// <summary>
	/// The timeline for each message is: fade in over 0.8 s, with the text appearing 0.4 s in; hold
	/// for the message's duration; fade out, hiding the text after 0.4 s and the sprites after
	/// another 0.4 s.
	/// </summary>
	IEnumerator DisplayMessage()
	{
		displaying=true;
		float animTime=0.8f;
		
		while(messages.Count>0)
		{				
			displayingMsg=messages.Dequeue();
			displayingMsg.Played=true;
			
			background.alphaFromTo(animTime,0,1,Easing.Quartic.easeInOut);
			background.hidden=false;			
			
			UISprite avt=CurrentAvatarIcon();
			avt.alphaFromTo(animTime,0,1,Easing.Quartic.easeInOut);
			avt.hidden=false;
			
			text=displayingMsg.text;
			
			yield return new WaitForSeconds(animTime*0.5f);

			text.hidden=false;
			
			if(displayingMsg.audio!=null)
			{
				audios.clip=displayingMsg.audio;
				audios.Play();
			}
			
			if(displayingMsg.warningMsg)
				HUD.Instance.Warning();
						
			yield return new WaitForSeconds(displayingMsg.duration);
			
			background.alphaFromTo(animTime,1,0,Easing.Quartic.easeInOut);
			avt.alphaFromTo(animTime,1,0,Easing.Quartic.easeInOut);
			
			yield return new WaitForSeconds(animTime*0.5f);
			
			text.hidden=true;
			
			yield return new WaitForSeconds(animTime*0.5f);
			
			avt.hidden=true;
			background.hidden=true;
		}
		
		displaying=false;
		
		yield return 0;
	}
	
	UISprite CurrentAvatarIcon()
	{
		// This returns null when nothing is showing, or for an icon value with no case; StopAll
		// checks for that.
		if(displayingMsg==null)return null;
		
		switch(displayingMsg.icon)
		{
			case AvtMessage.Icon.AWACS:
				return avtIcons[0];
			case AvtMessage.Icon.PILOT:
				return avtIcons[1];
			case AvtMessage.Icon.BOEING:
				return avtIcons[2];
			case AvtMessage.Icon.SOLDIER:
				return avtIcons[3];
			case AvtMessage.Icon.CAPTAIN:
				return avtIcons[4];
			case AvtMessage.Icon.CIVIL:
				return avtIcons[5];
			default:
				return null;
		}
	}

	UISprite 			background;
	UIText 				uiText;
	UITextInstance 		text;
	
	public void Disable()
	{
		StopAll();
		enabled = false;
	}
	
	/// <summary>
	/// Hides the current icon, the background and the text straight away, and resets displaying so
	/// the next Play starts the coroutine again.
	/// </summary>
	public void StopAll()
	{
		StopCoroutine("DisplayMessage");
		
		if(audio != null)
			audio.Stop();
			
		messages.Clear();
		
		UISprite avt=CurrentAvatarIcon();
		
		if (avt != null)
			avt.hidden=true;
			
		background.hidden=true;
		displaying=false;
		
		if (text != null)
			text.hidden=true;
	}
	
	List<UISprite> avtIcons;
}
