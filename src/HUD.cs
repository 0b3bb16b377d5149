/*
 * Singleton heads-up display that builds all its sprites and text in Start from proportional rects
 * and the screen size, then keeps them current from the player's plane and the mover.
 * PlayerDamaged refreshes the life icon, and FixedUpdate makes its damage background blink once
 * life is at or below 0.35. Timed, blinking and constant messages share currentSprite and the
 * showMessage flag, so only one runs at a time, and the constant warning takes over whatever is
 * showing. LockedInfo holds the marker sprites and enemy for one lock-on target and animates
 * locking and unlocking.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HUD : MonoBehaviour {

	private static HUD instance = null;	// The singleton instance.
	public static HUD Instance
	{
		get{ return instance; }
	}

	/// <summary>
	/// Converted with RectUtility.PropToRect; Start then makes the icon square and centres it
	/// horizontally, so only the height and y of this rect are kept.
	/// </summary>
	public Rect lifeProp;
	/// <summary>
	/// Overwritten in Start with its converted rect, whose size is shared by the target-destroyed,
	/// warning and missile-warning sprites.
	/// </summary>
	public Rect targetDestBottomProp;
	private Rect lifePos;
	private Rect bgPos;
	/// <summary>
	/// Damage background height, also used to size the target life bar at half this height.
	/// </summary>
	private float bgHgt;
	private float bgY;
	bool lifeShow = true;
	/// <summary>
	/// Last life fraction read from the plane; FixedUpdate blinks only while it is at or below
	/// 0.35.
	/// </summary>
	private float planeNormLife;
	/// <summary>
	/// Seconds left until the next blink toggle; reset to 0.25 on each toggle.
	/// </summary>
	private float lifeBlinker;
	/// <summary>
	/// Seconds ShowMessage waits after starting its fade-in, so a message stays up for msgDuration
	/// plus the 0.5 s fade-out.
	/// </summary>
	public float msgDuration;
	public float targetDestY;
	private Color bgColor;

	public Color tgtStarttLifeCol;
	public Color tgtEndLifeCol;
	public Color hudStatsCol;

	private UIToolkit gameplayIcons;

	private UITextInstance lifeText;
	private UITextInstance tgtName;
	private UITextInstance altitude;
	private UITextInstance speed;
	private UITextInstance missTxt;
	private UITextInstance tgtDestTxt;
	private UITextInstance warningTxt;
	private UIText uiText;

	private UISprite bgSprite;
	private UISprite planeSprite;
	private UISprite targetDestroyed;
	private UISprite warning;
	private UISprite missileWarning;
	private UISprite leftSquare;
	private UISprite rightSquare;
	private UISprite tgtBg;
	private UISprite tgtBar;

	private UIPair warningPair;
	private UIPair tgtDestPair;
	/// <summary>
	/// The pair the running message coroutine shows, fades and hides.
	/// </summary>
	private UIPair currentSprite;

	private UIAbsoluteLayout tgtLifePos;

	/// <summary>
	/// True while any message coroutine owns currentSprite; new TargetDestroyed or Warning calls
	/// are dropped, not queued.
	/// </summary>
	private bool showMessage = false;
	private bool constant    = false;
	/// <summary>
	/// True from CreateTgtLifeBar until the bar is hidden; guards access to the bar sprites, which
	/// are null before creation.
	/// </summary>
	private bool tgtLifeShow = false;

	//Plane Stuff
	GameObject player;
	AirplaneMotion plane;
	MoverController mover;
	
	void Awake()
	{
		// A second HUD destroys its own GameObject and the first one stays the instance.
		if(instance != null)
		{
			GameObject.Destroy(gameObject);
			return;
		}
		instance = this;
	}
	
	void Start () 
	{
		player = GameObject.FindWithTag("Player");
		// The tagged object may be a child; only one level up is checked before AirplaneMotion is
		// looked up.
		if (player.transform.parent != null)
		{
			player = player.transform.parent.gameObject;
		}
		plane = player.GetComponent<AirplaneMotion>();

		planeNormLife = plane.LifeNormalized;

		lifePos = RectUtility.PropToRect(lifeProp);
		// For example, with a 1280 px wide screen and a 100 px height, the icon becomes 100 x 100
		// with x = 640 - 50 = 590.
		lifePos.width = lifePos.height;
		lifePos.x = Screen.width * 0.5f - lifePos.width * 0.5f;

		//Damage Applied BG
		bgPos = new Rect(lifePos);
		// The background is shrunk into the icon: with x = 590 and width 100 it becomes x = 595.9
		// and width 92, and it drops by 1% of the screen height and loses 5% of its height.
		bgPos.x += bgPos.x *  0.01f;
		bgPos.width -= bgPos.width * 0.08f;
		bgPos.y += 0.01f * Screen.height;
		bgPos.height -= bgPos.height * 0.05f;

		bgHgt = bgPos.height;
		bgY = bgPos.y;

		gameplayIcons = UIManager.Instance.uiGameplay;

		bgSprite = gameplayIcons.addSprite("DamageIconBG.png",(int)bgPos.x,(int)bgPos.y);
		// Zero height hides the damage fill until PlayerDamaged sets it.
		bgSprite.setSize(bgPos.width, 0.0f);
		bgSprite.zIndex = 20.0f;

		//Plane Stuff
		planeSprite = gameplayIcons.addSprite("life_icon.png",(int)lifePos.x,(int)lifePos.y);
		planeSprite.setSize(lifePos.width,lifePos.height);
		planeSprite.zIndex = 20.0f;

		uiText = new UIText(UIManager.Instance.uiText, "Arimo", "Arimo_0.png");
		lifeText = uiText.addTextInstance("100%", 0.0f, 0.0f, lifePos.height * 0.010f);
		lifeText.alignMode = UITextAlignMode.Center;
		lifeText.parentUIObject = planeSprite;
		lifeText.positionCenter();
		lifeText.zIndex = -10.0f;

		//Target Destroyed
		targetDestroyed = gameplayIcons.addSprite("warningtemp.png", 0,0);

		targetDestBottomProp = RectUtility.PropToRect(targetDestBottomProp);
		targetDestroyed.setSize(targetDestBottomProp.width,targetDestBottomProp.height);
		targetDestroyed.centerize();
		targetDestroyed.positionFromBottom(targetDestY);
		targetDestroyed.hidden = true;

		tgtDestTxt = uiText.addTextInstance(Localization.GlobalStr("ING_TGT_DESTMSG"), 0.0f,0.0f, targetDestBottomProp.height* 0.018f);
		tgtDestTxt.parentUIObject = targetDestroyed;
		tgtDestTxt.positionCenter();
		tgtDestTxt.hidden = true;

		tgtDestPair = new UIPair(tgtDestTxt,targetDestroyed);

		//warning
		warning = gameplayIcons.addSprite("warningtemp.png", 0,0);
		warning.setSize(targetDestBottomProp.width,targetDestBottomProp.height);
		warning.centerize();
		warning.positionFromBottom(targetDestY);
		warning.hidden = true;

		warningTxt = uiText.addTextInstance(Localization.GlobalStr("ING_WARNING"), 0.0f,0.0f, targetDestBottomProp.height* 0.020f);
		warningTxt.parentUIObject = warning;
		warningTxt.positionCenter();
		warningTxt.hidden = true;

		warningPair = new UIPair(warningTxt,warning);

		//Incoming Missile
		missileWarning = gameplayIcons.addSprite("warningtemp.png", 0,0);
		missileWarning.setSize(targetDestBottomProp.width, targetDestBottomProp.height);
		missileWarning.positionFromBottom(0.1f);
		missileWarning.hidden = true;

		missTxt = uiText.addTextInstance(Localization.GlobalStr("ING_INC_MISS"), 0.0f,0.0f, missileWarning.height* 0.018f);
		missTxt.parentUIObject = missileWarning;
		missTxt.positionCenter();
		missTxt.hidden = true;

		//Right Square
		rightSquare = gameplayIcons.addSprite("HUD-RECTANGLES.png", 0,0);
		rightSquare.scale = Screen.height * 0.0013f * Vector3.one;
		rightSquare.positionFromCenter(0.0f,0.2f);

		//Left Square
		leftSquare = gameplayIcons.addSprite("HUD-RECTANGLES.png", 0,0);
		leftSquare.scale = Screen.height * 0.0013f * Vector3.one;
		leftSquare.positionFromCenter(0.0f,-0.2f);

		altitude = uiText.addTextInstance("0.0f", 0.0f, 0.0f, lifePos.height* 0.0085f);
		altitude.alignMode = UITextAlignMode.Right; // Original:Right
		altitude.positionFromCenter(0.0f, 0.2f);

		//Speed Text
		speed = uiText.addTextInstance("0.0f", 0.0f, 0.0f, lifePos.height * 0.0085f);
		speed.alignMode = UITextAlignMode.Left; //Left
		speed.positionFromCenter(0.0f,-0.2f);

		mover = MoverController.Instance;

		// Started by name so it can be stopped by name; it refreshes altitude and speed every 0.15
		// s for as long as it runs.
		StartCoroutine("UpdateText");
	}

	/// <summary>
	/// Adds new sprites on every call, so call it once per target and before DefendTargetHit. The
	/// background is tinted with the end colour and the bar with the start colour, so shrinking the
	/// bar reveals the end colour.
	/// </summary>
	public void CreateTgtLifeBar(string targetName)
	{
		tgtBg = gameplayIcons.addSprite("simplelifebar.png",0,0);
		tgtBg.centerize();
		tgtBg.setSize(0.16666f * Screen.width,bgHgt * 0.5f);
		tgtBg.positionFromTopRight(0.05f,0.25f);
		tgtBg.color = tgtEndLifeCol;

		tgtBar = gameplayIcons.addSprite("simplelifebar.png",0,0);
		tgtBar.parentUIObject = tgtBg;
		tgtBar.setSize(0.16666f * Screen.width,bgHgt * 0.5f);
		tgtBar.positionFromLeft(0.0f);
		tgtBar.color = tgtStarttLifeCol;
		tgtBg.zIndex = -10.0f;
		tgtBar.zIndex = -10.0f;

		tgtName = uiText.addTextInstance(targetName, 0.0f, 0.0f, lifePos.height * 0.010f);
		tgtName.alignMode = UITextAlignMode.Center;
		tgtName.parentUIObject = tgtBg;
		tgtName.positionFromCenter(-1.0f,0.0f);

		tgtLifeShow = true;
	}

	public void DefendTargetHit(float normLife)
	{
		// No clamping: normLife 0.4 on a 300 px background gives a 120 px bar, and values outside
		// 0..1 give widths outside the background.
		tgtBar.setSize(normLife * tgtBg.width, tgtBar.height);
	}

	public void HideTgtLifebar()
	{
		if (tgtLifeShow)
		{
			tgtBg.hidden = true;
			tgtBar.hidden = true;
			tgtName.hidden = true;
			tgtLifeShow = false;
		}
	}

	void FixedUpdate()
	{
		if (player == null || GameController.Instance.IsPaused) { return ; }

		// Above 0.35 nothing toggles, so the background keeps whatever hidden state the last
		// toggle left.
		if (planeNormLife > 0.350f) { return ; }
		if (lifeBlinker <= 0.0f)
		{
			lifeBlinker = 0.25f;
			// Toggling every 0.25 s makes the background flash twice a second.
			lifeShow = !lifeShow;
			bgSprite.hidden = lifeShow;
		}
		lifeBlinker -= Time.deltaTime;
	}

	IEnumerator UpdateText()
	{
		while(true)
		{
			// Values are concatenated without formatting, so they show in their default string
			// form.
			altitude.text = "Alt: " + mover.AltitudeFt + " Ft";
			speed.text =  (mover.SpeedKnots + " kts");
			yield return new WaitForSeconds(0.15f);
		}
	}

	public void PlayerDamaged()
	{
		planeNormLife =plane.LifeNormalized;

		// Clamped to 0..1 so the colour, fill height and percentage stay in range.
		planeNormLife = planeNormLife > 1.0f ? 1.0f : planeNormLife;
		planeNormLife = planeNormLife < 0.0f ? 0.0f : planeNormLife;

		bgColor = Color.Lerp(Color.red, Color.yellow, planeNormLife);

		bgSprite.color = bgColor;
		// Fill height is the lost share of life: at 0.3 life the colour is 30% of the way from red
		// to yellow, the fill is 70% of bgPos.height and the text reads 30%; the int cast
		// truncates, so 0.999 shows 99%.
		bgSprite.setSize(bgPos.width, bgPos.height - bgPos.height*planeNormLife);
		lifeText.text = (int)(planeNormLife*100.0f) +"%";
	}

	public void Disable()
	{
		// Disabling the component stops FixedUpdate and makes ConstantWarning return early.
		enabled = false;

		StopCoroutine("ShowMessage");
		StopCoroutine("ShowBlinkingMessage");
		HideMissileWarning();

		bgSprite.hidden = true;
		planeSprite.hidden = true;
		targetDestroyed.hidden = true;
		tgtDestTxt.hidden = true;
		warningPair.Hide();
		lifeText.hidden = true;
		altitude.hidden = true;
		speed.hidden = true;
		leftSquare.hidden = true;
		rightSquare.hidden = true;

		if (tgtLifeShow)
		{
			tgtBg.hidden = true;
			tgtBar.hidden = true;
			tgtName.hidden = true;
		}
	}

	/// <summary>
	/// Fades in the target-destroyed pair for msgDuration, unless another message holds
	/// showMessage.
	/// </summary>
	public void TargetDestroyed()
	{
		if (showMessage) { return ; }

		showMessage = true;
		currentSprite = tgtDestPair;
		StartCoroutine("ShowMessage");
	}

	/// <summary>
	/// Plays the warning pair as a four-second blink, unless another message holds showMessage.
	/// </summary>
	public void Warning()
	{
		if (showMessage) { return ; }

		showMessage = true;
		currentSprite = warningPair;
		StartCoroutine("ShowBlinkingMessage");
	}

	public void ConstantWarning()
	{
		// The constant warning overrides any message on screen: the coroutine of that message is
		// stopped and its pair hidden, so it cannot later hide the warning or clear showMessage.
		if (constant || !enabled) { return ; }

		if (showMessage) { StopCoroutine("ShowMessage"); StopCoroutine("ShowBlinkingMessage"); currentSprite.Hide(); }
		showMessage = true;
		constant = true;

		currentSprite = warningPair;
		StartCoroutine("ShowConstantWarning");
	}

	public void StopConstantWarning()
	{
		// Only the constant warning is stopped here; other messages end on their own.
		if ( ! constant) { return ; }

		StopCoroutine("ShowConstantWarning");
		// Clearing both flags lets TargetDestroyed and Warning start messages again.
		currentSprite.Hide();
		constant = false;
		showMessage = false;
	}

	public void TargetHit()
	{
	}

	public void MissileMissed()
	{
	}

	public void NoAmmo()
	{
	}

	/// <summary>
	/// Four cycles of a 0.5 s fade-in and 0.5 s fade-out, so the message runs 4 s before it is
	/// hidden and showMessage is released.
	/// </summary>
	IEnumerator ShowBlinkingMessage()
	{
		float animDur = 0.5f;
		currentSprite.Show();

		for (int i = 0 ; i < 4 ; i++)
		{
			currentSprite.alphaFromTo(animDur,0.0f,1.0f, Easing.Linear.easeIn);
			yield return new WaitForSeconds(animDur);

			currentSprite.alphaFromTo(animDur,1.0f,0.0f, Easing.Linear.easeIn);
			yield return new WaitForSeconds(animDur);
		}
		currentSprite.Hide();
		showMessage = false;
	}

	public void ShowMissileWarning()
	{
		StartCoroutine("ShowingMissileWarning");
	}

	public void HideMissileWarning()
	{
		StopCoroutine("ShowingMissileWarning");
		missileWarning.hidden = true;
		missTxt.hidden = true;
	}

	/// <summary>
	/// The sprite starts hidden, so the first toggle shows it; it then flips every 0.25 s until
	/// HideMissileWarning stops it and hides both parts.
	/// </summary>
	IEnumerator ShowingMissileWarning()
	{
		while(true)
		{
			missileWarning.hidden = ! missileWarning.hidden;
			missTxt.hidden = missileWarning.hidden;
			yield return new WaitForSeconds(0.25f);
		}
	}

	/// <summary>
	/// Same fade cycle as ShowBlinkingMessage but endless; only StopConstantWarning stops it and
	/// clears the flags.
	/// </summary>
	IEnumerator ShowConstantWarning()
	{
		float animDur = 0.5f;
		currentSprite.Show();
		while (true)
		{
			currentSprite.alphaFromTo(animDur,0.0f,1.0f, Easing.Linear.easeIn);
			yield return new WaitForSeconds(animDur);

			currentSprite.alphaFromTo(animDur,1.0f,0.0f, Easing.Linear.easeIn);
			yield return new WaitForSeconds(animDur);
		}
	}

	IEnumerator ShowMessage()
	{
		float animDur = 0.5f;
		currentSprite.Show();
		// The 0.5 s fade-in runs inside the msgDuration wait rather than before it.
		currentSprite.alphaFromTo(animDur,0.0f,1.0f, Easing.Linear.easeIn);
		yield return new WaitForSeconds(msgDuration);
		currentSprite.alphaFromTo(animDur,1.0f,0.0f, Easing.Linear.easeIn);
		yield return new WaitForSeconds(animDur);
		currentSprite.Hide();
		showMessage = false;
	}
}

/// <summary>
/// State for one enemy marker: sprite shows the enemy's position and lockspt is the lock indicator
/// drawn over it.
/// </summary>
public class LockedInfo
{	
	public UISprite sprite;
	public UISprite lockspt;

	public GameObject go;
	public EnemyAI ai;

	public bool locked;
	public bool lockable;
	/// <summary>
	/// Time.time of the last Unlock; Lock refuses to lock again within 0.5 s of it.
	/// </summary>
	public float timeUnlocked;

	public void AlignLock()
	{
		lockspt.position = sprite.position;
	}

	public void ShowEnemyPos()
	{
		sprite.hidden = false;
	}

	public void Reset()
	{
		sprite.hidden = true;
		// A near-zero duration makes the tween snap the colour back to white.
		sprite.colorTo(0.0001f,Color.white, Easing.Linear.easeIn);

		lockspt.hidden = true;
		lockspt.colorTo(0.0001f,Color.white, Easing.Linear.easeIn);

		locked = false;
		lockable = false;
		
		if (ai != null)
		{
			// The enemy's life bar is hidden before the references are dropped, while ai is still
			// set.
			ai.controller.HideLifeBar(true);
		}
		go = null;
		ai = null;
	}

	/// <summary>
	/// Returns false during the 0.5 s cooldown after Unlock; otherwise ai must be set. The marker
	/// is placed at visiPos offset by lockProp, then turns from 180 degrees to 0 over 1 s, shrinks
	/// from 3x to 1x over 0.2 s and tints from white to lockColor over 1 s.
	/// </summary>
	public bool Lock(Color lockColor, Vector3 visiPos, float lockProp)
	{
		if (Time.time - timeUnlocked < 0.5f)
			return false;

		ai.controller.ActivateCamera();

		locked = true;
		lockspt.pixelsFromBottomLeft((int)(visiPos.y-lockProp), (int)(visiPos.x-lockProp));
		lockspt.centerize();
		lockspt.eulerAnglesFromTo(1.0f, Vector3.forward*180.0f, Vector3.zero,Easing.Linear.easeIn);
		lockspt.scaleFromTo(0.2f, new Vector3(3.0f,3.0f,1.0f),new Vector3(1.0f,1.0f,1.0f), Easing.Linear.easeIn);
		lockspt.colorFromTo(1.0f, Color.white, lockColor, Easing.Linear.easeIn);
		lockspt.hidden = false;

		sprite.colorFromTo(1.0f, Color.white, lockColor, Easing.Linear.easeIn);

		return true;
	}
	
	public void Unlock(Color lockColor)
	{
		locked = false;
		lockspt.hidden = true;
	
		ai.controller.CameraOff();
		// Fades the position sprite back from the lock colour to white over 0.5 s, the same span
		// as the relock cooldown.
		sprite.colorFromTo(0.5f, lockColor, Color.white, Easing.Linear.easeIn);
		timeUnlocked = Time.time;
	}
}
