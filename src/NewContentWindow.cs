/*
 * Shows a pop-up that announces new content. CreateUI builds a blackout, a tap-to-close
 * background, a title and a message once, all hidden. Show fades and scales them in, and a tap
 * hides them and runs the caller's callback. A tap counts only after waiting turns true, just over
 * one second after Show, so a tap during the opening animation is ignored. Subclasses set msgTitle
 * and msgText before Show or override CreateUI and ShowElements.
 */
using UnityEngine;
using System.Collections;

public class NewContentWindow : MonoBehaviour {

	public UIScreenPosition bgPos;
	public UIScreenPosition blackoutPos;
	public delegate void WindowAction();

	public string bgTexName;
	public string blackoutTexName;
	
	public string msgTitle = string.Empty;
	public string msgText = string.Empty;

	/// <summary>
	/// Text height as a fraction of the background's height.
	/// </summary>
	public float textProp;

	public GameObject contentObj;
	public Camera objCam;
	public Rect camProp;

	public float showTime = 0.5f;

	public Color titleColor;
	public Color messageColor;

	protected UIButton background;
	protected UISprite blackout;
	protected UITextInstance title;
	protected UITextInstance message;
	/// <summary>
	/// Set by WaitAndActivate and cleared by ButtonAction; it controls whether a tap closes the
	/// window.
	/// </summary>
	protected bool waiting = false;
	public bool autoStart = false;
	
	private WindowAction callback;

	void Start () {
		// Without autoStart, OnStart must be called before Show, because Show uses the elements
		// that CreateUI creates.
		if(autoStart){
			OnStart();
		}
	}
	
	public virtual void OnStart(){
		if(contentObj)contentObj.SetActive(false);
		CreateUI();
	}
	
	public virtual void Show(WindowAction call){
		callback = call;
		 
		ShowElements();
		// Started by name, with one second plus 0.05 before taps are accepted.
		StartCoroutine("WaitAndActivate",1);
	}
	
	protected virtual void ShowElements(){
		background.hidden = false;
		background.alphaFromTo( showTime, 0, 1, Easing.Circular.easeIn );
		blackout.hidden = false;
		// The blackout fades only to 0.2 alpha, so the scene stays visible behind it.
		blackout.alphaFromTo(showTime,0,0.2f,Easing.Circular.easeIn);
		
		title.text = msgTitle;
		title.hidden = false;
		title.scaleFromTo( showTime, Vector3.one*.3f, Vector3.one, Easing.Circular.easeOut );
		
		message.text = msgText;
		message.hidden = false;
		// The message scales over twice showTime and ends at 1.25 times its size.
		message.scaleFromTo( showTime*2, Vector3.one*.3f, Vector3.one*1.25f, Easing.Circular.easeOut );
		
		if(contentObj)contentObj.SetActive(true);
	}
	
	protected IEnumerator WaitAndActivate(int waitingTime)
	{
		yield return new WaitForSeconds(waitingTime+0.05f);
		waiting = true;
	}
	
	protected void HideElements(){
		background.hidden = true;
		blackout.hidden = true;
		title.hidden = true;
		message.hidden = true;
		if(contentObj)contentObj.SetActive(false);
	}
	
	protected void Back(){
		HideElements();
		if(callback!=null){
			callback();
		}
	}
	
	protected void ButtonAction(UIButton btn){	
		
		
		// Clearing waiting first means repeated taps run Back only once per Show.
		if(waiting){
			waiting=false;
			Back();
		}
		
	}
	
	protected virtual void CreateUI(){
		
		
		// The blackout goes on the uiGameplay toolkit and the background on uiHangarEnd.
		blackout = UIManager.Instance.uiGameplay.addSprite("simplelifebar.png",0,0);

		blackoutPos.SetSizeAndPosition(blackout);
		
		blackout.color = new Color(0,0,0,0.2f);
		blackout.zIndex = 10;
		blackout.hidden = true;

		background = UIButton.create(UIManager.Instance.uiHangarEnd,bgTexName,bgTexName,0,0);


		bgPos.SetSizeAndPosition(background);

		
		background.onTouchUp += ButtonAction;
		background.hidden = true;
		
		UIText text = new UIText(UIManager.Instance.uiText,"Arimo","Arimo_0.png");
		text.wrapMode = UITextLineWrapMode.MinimumLength;
		text.alignMode = UITextAlignMode.Center;
		text.verticalAlignMode = UITextVerticalAlignMode.Middle;
		
		// Wrap width is bgPos height times 1% of the screen height; for example, 50 on a
		// 1080-pixel screen gives 540.
		text.lineWrapWidth = bgPos.position.height*Screen.height*0.01f;
		message = text.addTextInstance(msgText,0,0,textProp*background.height,-10,messageColor, UITextAlignMode.Center,UITextVerticalAlignMode.Middle);
		message.positionFromTop(0.2f);
		
		title = text.addTextInstance(msgTitle, 0, 0, textProp*background.height,-10,titleColor, UITextAlignMode.Center, UITextVerticalAlignMode.Middle);
		// The title sits at 0.12 from the top, above the message at 0.2.
		title.positionFromTop(0.12f);
		title.hidden = true;
		message.hidden = true;
	}
	
}
