/*
 * Runs a mission briefing as a camera sequence driven by a small state machine. ShowSlides plays
 * the entry animation (ENTERING), Show loads the next mission's slides and messages (SHOWING),
 * ShowSlidesRot types each message letter by letter, and Flyby plays the exit and flyby animations
 * (FLYING) before Arrived closes it and hands control to the hangar. Coroutines are started by
 * name so SkipAll can stop the one that fits the current state and jump to the next stage.
 */
using UnityEngine;
using System.Collections;

public class BriefingScreen : MonoBehaviour
{
	public GameObject cameraObj;
	public Animation cameraAnim;
	
	public GameObject projectorGroup;
	
	public FadeInOut fade;
	
	public FollowTargetLerp followTgt;
	public MouseOrbitImproved camLook;
	
	public float timeToTurnOn;
	
	public MeshRenderer projectorRend;
	public MeshRenderer noteBookRend;
	
	public float msgInterval;
	public float typingInterval;
	public GUIStyle textStl;
	
	public TouchButton skipAllBtn;

	public UIToolkit toolkitText;
	public UIToolkit toolkitInGame;

	public GameObject canvas;
	private UISprite msgBGSpt;
	private UITextInstance msgTxt;
	
	public Rect msgPosProp;
	public Rect msgBgProp;
	public Rect skipAllProp;
	
	private Rect msgPosRct;
	private Rect skipAllRct;
		
	private Mission mission;
	private BriefingMessage[] briefingMessages;
	
	private bool showMsg;
	
	private string msg = string.Empty;
	private string typingMsg = string.Empty;
	
	private States state;

	private static BriefingScreen instance;

	public static BriefingScreen Instance {
		get {
			return instance;
		}
	}

	void Awake ()
	{
		if (instance != null) {
			Destroy (this.gameObject);	
		}
		instance = this;
	}

	void Start ()
	{
		projectorGroup.SetActive(false);
		msgPosRct = RectUtility.PropToRect(msgPosProp);
		// msgBgProp is overwritten with pixel values, so after Start it no longer holds
		// proportions.
		msgBgProp = RectUtility.PropToRect(msgBgProp);
		skipAllRct = RectUtility.PropToRect_RightHSqr(skipAllProp);
		skipAllBtn.SetRectAndArea(skipAllRct);
		skipAllBtn.onExit = SkipAll;

		camLook.enabled = false;

		msgBGSpt = toolkitInGame.addSprite("pilots_camera.png", (int)msgBgProp.x, (int)msgBgProp.y);
		msgBGSpt.setSize(msgBgProp.width, msgBgProp.height);
		msgBGSpt.hidden = true;

		UIText text = new UIText(toolkitText, "Arimo", "Arimo_0.png");
		text.wrapMode = UITextLineWrapMode.MinimumLength;
		text.lineWrapWidth = msgPosRct.width;
		// Text scale follows the message rect height at 0.0035 per pixel, so a 200 px tall rect
		// gives 0.7.
		msgTxt = text.addTextInstance(" teste ", (int)msgPosRct.x, (int)msgPosRct.y, msgPosRct.height * 0.0035f);
		msgTxt.hidden = true;
		msgTxt.zIndex = -10;
	}
	
	void Update ()
	{
	
	}

	public void ShowSlides ()
	{
        canvas.SetActive(true);
		state = States.ENTERING;
		cameraObj.SetActive(true);
		projectorGroup.SetActive(false);
		enabled = true;

		camLook.enabled = false;

		StartCoroutine("EnterRoom");
	}

	private IEnumerator EnterRoom ()
	{
		cameraAnim.Play("briefing_in");
		// Waiting the clip length makes Show begin only when the entry animation has finished.
		yield return new WaitForSeconds(cameraAnim["briefing_in"].length);

		Show();
	}

	public void Show ()
	{
		state = States.SHOWING;
		// Show is reached after EnterRoom or from SkipAll during ENTERING, and it fetches the next
		// mission on every call.
		mission = MissionManager.Instance.GetNextMission();
		mission.LocalizeStrings();
		briefingMessages = mission.briefingMessages;
		enabled = true;

		cameraObj.SetActive(true);
		camLook.enabled = true;
		camLook.ResetTransform();

		// The whole slide sheet is assigned here; SetSlide then selects one region of it through
		// offset and tiling.
		projectorRend.material.mainTexture = mission.briefingSlides;
		StartCoroutine("ShowSlidesRot");
	}

	IEnumerator ShowSlidesRot ()
	{
		yield return new WaitForSeconds(timeToTurnOn);
        projectorGroup.SetActive(true);

		msgTxt.hidden = false;
		msgTxt.alphaFromTo(0.3f, 0, 1, Easing.Linear.easeIn);

		msgBGSpt.hidden = false;
		msgBGSpt.alphaFromTo(0.3f, 0, 1, Easing.Linear.easeIn);

		// Each slide waits for its message to finish typing plus msgInterval before the next one;
		// with no messages it goes straight to Flyby.
		for (int i = 0; i < briefingMessages.Length; i++) {
			SetSlide(i);
			yield return StartCoroutine("TypeText");
		}

		Flyby();
	}

	private void LeaveToHangar ()
	{
		cameraObj.SetActive(false);
		followTgt.ResetTransform();
        canvas.SetActive(false);
        Hangar.Instance.FinishedBriefing();
	}

	private void Arrived ()
	{
		enabled = false;
		showMsg = false;
		state = States.CLOSED;

		LeaveToHangar();
	}

	private void SetSlide (int indx)
	{
		Vector2 offset = briefingMessages[indx].textureOffset;
		Vector2 tiling = briefingMessages[indx].textureTiling;
		projectorRend.material.SetTextureOffset("_MainTex", offset);
		projectorRend.material.SetTextureScale("_MainTex", tiling);

		// The notebook takes the projector's material so both show the same slide region.
		noteBookRend.material = projectorRend.material;

		msg = briefingMessages[indx].msg;
	}

	private IEnumerator TypeText ()
	{
		showMsg = true;
		msgTxt.text = string.Empty;
		// One character is added per typingInterval, so a 40 character message at 0.05 s takes 2
		// s, followed by msgInterval.
		for (int i = 0; i < msg.Length; i++) {
			msgTxt.text += msg[i];
			yield return new WaitForSeconds(typingInterval);
		}
		yield return new WaitForSeconds(msgInterval);
	}

	public void SkipAll ()
	{
		switch (state) {
			case States.SHOWING:
				// Both coroutines are stopped so no later slide is set and Flyby is not started a
				// second time after the skip.
				StopCoroutine("TypeText");
				StopCoroutine("ShowSlidesRot");
				
				Flyby();
				
				break;
				
			case States.FLYING:
				
				StopCoroutine("FlyToHangar");
				
				// Stopping the animation keeps the camera from moving on after the skip jumps
				// ahead.
				cameraAnim.Stop();
				
				Arrived();
				break;
				
			case States.ENTERING:
				
				StopCoroutine("EnterRoom");
				
				cameraAnim.Stop();
				
				followTgt.ResetTransform();
				
				Show();
				
				break;
		}

		// The click sound plays in every state, including CLOSED, where nothing else happens.
		AudioHolder.Instance.Click();
	}
	
	private void Flyby ()
	{
        state = States.FLYING;
		showMsg = false;
		camLook.enabled = false;
		
		StartCoroutine("FlyToHangar");
	}
	
	private IEnumerator FlyToHangar ()
	{
		// The message fades out over 0.3 s while the exit clip plays and is hidden only once that
		// clip ends.
		msgTxt.alphaFromTo(0.3f, 1, 0, Easing.Linear.easeIn);
		msgBGSpt.alphaFromTo(0.3f, 1, 0, Easing.Linear.easeIn);

		cameraAnim.Play("briefing_out");
		yield return new WaitForSeconds(cameraAnim["briefing_out"].length);
		msgBGSpt.hidden = true;
		msgTxt.hidden = true;
		
		cameraAnim.Play("briefing_flyby");
		yield return new WaitForSeconds(cameraAnim["briefing_flyby"].length);
		Arrived();
	}

	void OnGUI()
	{
		if (!showMsg) {
			return;
		}
	}

	/// <summary>
	/// SkipAll has no case for CLOSED, which Arrived sets, so a skip after arrival does nothing.
	/// </summary>
	private enum States
	{
		SHOWING,
		FLYING,
		ENTERING,
		CLOSED
	}
}
