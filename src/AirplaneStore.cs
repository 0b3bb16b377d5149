/*
 * Runs the airplane store screen as a singleton MonoBehaviour with a CLOSED / SELLING / ALERTING
 * state. Start turns proportional rects into screen rects and builds the sprite and text panels.
 * ShowStore opens the screen. SelectedPlane either raises the locked or ad window, or runs
 * ShowPlane, which swaps the 3D model between the hangar's "down" and "up" animations and then
 * fades in the description, stats and price panels. Buy deducts score and falls into Selected,
 * which closes the store and, half a second later, hands the slot to Hangar. CreateButtons must
 * run before CreateText, because CreateText reads the rects that CreateButtons computes.
 */
using UnityEngine;
using System.Collections;

public class AirplaneStore : MonoBehaviour 
{
	/// <summary>
	/// True while BlinkMoney runs, so NotEnoughMoney ignores repeated failed purchases instead of
	/// starting overlapping blinks.
	/// </summary>
	private bool alertingNoMoney;
	/// <summary>
	/// Slide distance for the panels: description and price enter from and leave toward the left
	/// (minus), the stats panel toward the right (plus).
	/// </summary>
	public float animXMovement = 140;
	#region Singleton

	private static AirplaneStore instance;
	public static AirplaneStore Instance
	{
		get { return instance; }
	}

	#endregion
	/// <summary>
	/// SELLING is set by ShowStore and BackFromPlaneLockedWindow, ALERTING by PlaneUnavailable,
	/// CLOSED by Back and Selected; ShowPlane only reveals the status panels while SELLING.
	/// </summary>
	private StoreState state;

	public Texture lockedTex;
	public Texture selectedTex;
	public Rect planeIcnProp;
	private Rect planeIcnRct;
	public int numButtns;
	public float btnSpacing;
	public Rect prevBtnProp;
	private Rect prevBtnRct;
	public Rect nextBtnProp;
	private Rect nextBtnRct;
	public Rect buyBtnProp;
	private Rect buyBtnRect;
	public Texture backTex;
	public Texture backPressTex;
	public Texture selectTex;
	private Rect alreadyHaveRct;
	public Rect backProp;
	private Rect backRct;
	public Rect moneyProp;
	private Rect moneyRct;
	public Rect moneyTxtRct;
	public GUIStyle descriptStl;
	public GUIStyle infoStl;
	public GUIStyle priceStl;

	public Rect centerMsgProp;
	public Rect centerArrowProp;

	public Rect descriptProp;
	private Rect descriptRct;
	public Rect descriptTextProp;
	public Rect infoProp;
	private Rect infoRct;
	public Rect infoTextProp;
	public Rect priceProp;
	public Rect priceTxtRct;
	private Rect priceRct;

	private float spacing;
	private Rect btnSize;
	
	private Airplane[] airplanes;
	private int index;
	/// <summary>
	/// Holds -1 when no plane is selected, set in Start after a lost airplane; ShowStore then skips
	/// highlighting a menu entry.
	/// </summary>
	private int selectedIndx;
	private Airplane selected;
	private GameObject instantiated;
	
	private TouchButton[] displayingBtns;
	private TouchButton backBtn;
	
	private bool showStatus;
	private bool lockStatus;

	public GameObject hangarObj;
	public Transform planeSpot;

	public UIToolkit toolkitText;
	public UIToolkit airplaneIcons;
	public UIToolkit hangarIcons;

	public GameObject canvas;

	#region New GUI Stuff
	//script properties
	public UnityEngine.UI.Button	select;
	public UnityEngine.UI.Button	buy;

	//script variables
	private UnityEngine.UI.Button	currentCenterBtn;

	private	UIText					uiText;

	private	UITextInstance			descriptionTxt;
	private UITextInstance			infoTxt;
	private UITextInstance			infoValueTxt;
	private	UITextInstance			priceText;
	private	UITextInstance			moneyTxt;

	private	UISprite				descriptionSpt;
	private	UISprite				infoSpt;
	private	UISprite				moneySpt;
	private	UISprite				priceSpt;

	private	Vector3					descriptionPos;
	private	Vector3					infoPos;
	private	Vector3					pricePos;
	#endregion

	//SFX clips
	public AudioClip				snd_error;

	public NewContentWindow			planeLockedWindow;
	public Material					planeMaterial;

	void Awake()
	{
		// A second store destroys its own GameObject and leaves instance alone.
		if(instance != null)
		{
			Destroy(gameObject);
			return;
		}
		instance = this;
		state = StoreState.CLOSED;
	}

	// Use this for initialization
	void Start () 
	{
		airplanes = PlaneManager.Instance.GetAirplanesComp();

		CreateButtons();
		CreateText();

		Player p = Player.Instance;

		// A player who lost an airplane other than index 0 starts with no selection; otherwise the
		// store starts on the player's current slot.
		if(p.LostAirplane && p.PlaneIndex != 0)
		{
			selectedIndx = -1;
		}
		else
		{
			selectedIndx = p.SlotIndex;
		}

		// The canvas stays hidden until ShowStore turns it on.
		canvas.SetActive(false);
	}

	public void ShowStore()
	{
		instance.state = StoreState.SELLING;
		AirplaneMenuSelection.Instance.Show();

		canvas.SetActive(true);

		moneySpt.hidden = false;
		moneyTxt.hidden = false;

		Debug.Log(selectedIndx);
		// With selectedIndx -1 the menu opens with nothing highlighted or centered.
		if(selectedIndx != -1)
		{
			AirplaneMenuSelection.Instance.Selected(selectedIndx);
			AirplaneMenuSelection.Instance.CenterLayoutOnSelectd();
		}
	}

	public void Back()
	{
		canvas.SetActive(false);

		state = StoreState.CLOSED;
		showStatus = false;
		HideStatus();
		HidePlayerMoney();
		AirplaneMenuSelection.Instance.Hide();
		Hangar.Instance.BackFromPlaneStore();
	}

	public void Selected()
	{
		// The CLOSED guard makes repeated calls a no-op, so Selecting only starts once per
		// opening.
		if(state == StoreState.CLOSED) return;

		state = StoreState.CLOSED;
		HideStatus();
		StartCoroutine("Selecting");
		AirplaneMenuSelection.Instance.Hide();
		canvas.SetActive(false);
	}

	private IEnumerator Selecting()
	{
		// The 0.5 s wait matches the HideStatus tween length, so the panels have faded out before
		// Hangar changes the slot.
		yield return new WaitForSeconds(0.5f);
		state = StoreState.CLOSED;
		// A plane that is not owned, and differs from the hangar slot or is index 0, is not kept:
		// the store switches back to the hangar's slot. Example: selectedIndx 3, hangar slot 1,
		// plane 3 not owned → SelectedPlane(1). Otherwise the hangar takes selectedIndx.
		if(
			(selectedIndx != Hangar.Instance.SlotIndex || 
			selectedIndx == 0) &&
			!Hangar.Instance.AlreadyHave(selectedIndx))
		{
			SelectedPlane(Hangar.Instance.SlotIndex);
		}
		else
		{
			Hangar.Instance.SetSlot(selectedIndx);
		}

		showStatus = false;
		Hangar.Instance.SelectAirplane();
	}

	// Update is called once per frame
	void Update () 
	{
		if(state != StoreState.SELLING) return;
	}

	/// <summary>
	/// Fits numButtns square buttons and their gaps into the icon rect's width. Example: width 800,
	/// btnSpacing 0.02, numButtns 4 gives spacing 16, s = 800 − 64 = 736, and buttons 184 square.
	/// </summary>
	void SetButtonsSize()
	{
		planeIcnRct = RectUtility.PropToRect(planeIcnProp);
		spacing = btnSpacing * planeIcnRct.width;
		float s = planeIcnRct.width - (numButtns*spacing);
		btnSize.width = s / numButtns;
		btnSize.height = btnSize.width;
		planeIcnRct.height = btnSize.height;
		
	}
	
	/// <summary>
	/// Lays the buttons out left to right from the icon rect's origin, advancing width + spacing
	/// each time. With the numbers above, x = 0, 200, 400, 600.
	/// </summary>
	void CreateButtons()
	{
		SetButtonsSize();
		displayingBtns = new TouchButton[numButtns];
		btnSize.x = planeIcnRct.x;	btnSize.y = planeIcnRct.y;
		for(int i=0; i<numButtns; i++)
		{
			displayingBtns[i] = new TouchButton(btnSize, null, null);
			btnSize.x += btnSize.width + spacing;
		}

		
		alreadyHaveRct.y = 0;	alreadyHaveRct.x = 0;
		alreadyHaveRct.width = btnSize.width * 0.5f; alreadyHaveRct.height = btnSize.height * 0.5f;
	

		nextBtnRct = RectUtility.PropToRect(nextBtnProp);
		prevBtnRct = RectUtility.PropToRect(prevBtnProp);

		backRct = RectUtility.PropToRect(backProp);
		// Makes the back button square by using the rect's height.
		backRct.width = backRct.height;
		backBtn = new TouchButton(backRct, backTex, backPressTex);
		backBtn.onExit = Back;

		buyBtnRect = RectUtility.PropToRect(buyBtnProp);
		// Centers the buy rect horizontally. Example: screen 1280, width 200 → x = 540.
		buyBtnRect.x = Screen.width * 0.5f - buyBtnRect.width * 0.5f;

		select.gameObject.SetActive		(false);
		// currentCenterBtn needs a non-null start value because ShowStatus and Hiding deactivate
		// it before reassigning it.
		currentCenterBtn				= buy;
		currentCenterBtn.gameObject.SetActive	(false);

		//Set description and stats rects
		infoRct						= RectUtility.PropToRect(infoProp);
		descriptRct					= RectUtility.PropToRect(descriptProp);

		moneyRct					= RectUtility.PropToRect(moneyProp);

		priceRct					= RectUtility.PropToRect(priceProp);

		// Converts the public field in place, so after Start it holds screen values instead of
		// proportions, as do centerMsgProp and centerArrowProp below.
		priceTxtRct					= RectUtility.PropToRect(priceTxtRct);

		centerMsgProp				= RectUtility.PropToRect(centerMsgProp);
		centerArrowProp				= RectUtility.PropToRect(centerArrowProp);
	}

	void CreateText()
	{
		descriptTextProp	= RectUtility.PropToRect(descriptTextProp);
		infoTextProp		= RectUtility.PropToRect(infoTextProp);
		#region New stuff
		//Create description sprite
		descriptionSpt = hangarIcons.addSprite(
			"descriptionbg.png",
			(int) descriptRct.x,
			(int) descriptRct.y);
		descriptionSpt.setSize	(
			descriptRct.width,
			descriptRct.height);
		descriptionSpt.zIndex = 10;
		descriptionSpt.hidden = true;
		// Rest position of the panel; ShowStatus and HideStatus slide relative to it, offset by
		// animXMovement.
		descriptionPos = descriptionSpt.position;

		//Create description text
		uiText				= new UIText(toolkitText, "Arimo", "Arimo_0.png");
		uiText.wrapMode		= UITextLineWrapMode.MinimumLength;
		uiText.lineWrapWidth= descriptTextProp.width;

		descriptionTxt				= uiText.addTextInstance(
			string.Empty,
			(int)descriptTextProp.x,
			(int) descriptTextProp.y,
			descriptTextProp.height * 0.0038f);
		
		descriptionTxt.verticalAlignMode	= UITextVerticalAlignMode.Middle;
		descriptionTxt.zIndex				= -10;
		descriptionTxt.parentUIObject		= descriptionSpt;
		descriptionTxt.positionCenter		();
		descriptionTxt.hidden				= true;




		//Create money sprite
		moneySpt = airplaneIcons.addSprite(
			"money.png",
			(int) moneyRct.x,
			(int) moneyRct.y);
		
		moneySpt.setSize(
			moneyRct.width,
			moneyRct.height);
		moneySpt.zIndex = 10;
		moneySpt.hidden = true;

		moneyTxtRct = RectUtility.PropToRect(moneyTxtRct);
		//Create money text
		moneyTxt				= uiText.addTextInstance(
			string.Empty,
			(int)moneyTxtRct.x,
			(int) moneyTxtRct.y,
			moneyTxtRct.height * 0.0035f);
		moneyTxt.zIndex				= -10;
		moneyTxt.parentUIObject		= moneySpt;
		// Fills in the current score now, so the text is correct when ShowStore unhides it.
		UpdatePlayerMoney			();
		moneyTxt.hidden				= true;





		//Create price sprite
		priceSpt = airplaneIcons.addSprite(
			"statsbg.png",
			(int) priceRct.x,
			(int) priceRct.y);
		
		priceSpt.setSize(
			priceRct.width,
			priceRct.height);
		
		pricePos				= priceSpt.position;
		priceSpt.hidden = true;

		//Create price text
		priceText				= uiText.addTextInstance(
			string.Empty,
			(int) priceTxtRct.x,
			(int) priceTxtRct.y,
			priceTxtRct.width * 0.004f);
		priceText.zIndex				= -10;
		priceText.alignMode				= UITextAlignMode.Center;
		priceText.verticalAlignMode		= UITextVerticalAlignMode.Middle;
		priceText.parentUIObject		= priceSpt;
		priceText.positionCenter		();
		priceText.hidden = true;

		//Create stats sprite
		UIText bodyText		= new UIText(toolkitText, "Arimo", "Arimo_0.png");
		bodyText.wrapMode	= UITextLineWrapMode.None;
		infoSpt = airplaneIcons.addSprite(
			"statsbg.png",
			(int) infoRct.x,
			(int) infoRct.y);
		
		infoSpt.setSize(
			infoRct.width,
			infoRct.height);
		infoSpt.zIndex = 10;
		infoSpt.hidden = true;

		infoPos				= infoSpt.position;
		//Create stats text
		infoTxt				= bodyText.addTextInstance(
			string.Empty,
			0,
			0,
			infoTextProp.height * 0.0035f);
		infoTxt.alignMode			= UITextAlignMode.Left;
		infoTxt.verticalAlignMode	= UITextVerticalAlignMode.Middle;
		infoTxt.hidden				= true;
		infoTxt.zIndex				= -10;
		infoTxt.parentUIObject		= infoSpt;
		// The label column sits 7% in from the left of infoSpt and the right-aligned value column
		// 7% in from the right, so each line reads "label … value".
		infoTxt.positionFromLeft	(0.07f);

		infoValueTxt				= bodyText.addTextInstance(
			string.Empty,
			0,
			0,
			infoTextProp.height * 0.0035f);
		infoValueTxt.alignMode			= UITextAlignMode.Right;
		infoValueTxt.verticalAlignMode	= UITextVerticalAlignMode.Middle;
		infoValueTxt.hidden				= true;
		infoValueTxt.zIndex				= -10;
		infoValueTxt.parentUIObject		= infoSpt;
		infoValueTxt.positionFromRight	(0.07f);
		#endregion
	}

	/// <summary>
	/// Does nothing if this plane's status is already showing. An unavailable plane only raises the
	/// alert and leaves the selection alone. Reselecting the same plane cancels the pending Hiding
	/// and reshows the panels without reloading the model. A different plane hides the panels and
	/// restarts ShowPlane; stopping it first keeps only one swap running.
	/// </summary>
	public void SelectedPlane(int idx)
	{
		if(idx == selectedIndx && showStatus) return;

		Airplane air = PlaneManager.Instance.GetAirplaneObjByID(idx).GetComponent<Airplane>();

		if(!air.isAvailable)
		{
			PlaneUnavailable(air);
			return;
		}

		int lastIdx = selectedIndx;
		selectedIndx = idx;
		selected = air;
		if(lastIdx == selectedIndx)
		{
			StopCoroutine("Hiding");
			ShowStatus();
		}
		else
		{
			HideStatus();
			StopCoroutine("ShowPlane");
			StartCoroutine("ShowPlane");
		}
	}

	public void PlaneUnavailable(int idx)
	{
		Airplane air = PlaneManager.Instance.GetAirplaneComp(idx);
		PlaneUnavailable(air);
	}

	public void PlaneUnavailable(Airplane airp)
	{
		state = StoreState.ALERTING;
		canvas.SetActive(false);
		AirplaneMenuSelection.Instance.Hide();
		HideStatus();
		string msg = string.Empty;

			#region New functionality
		// SelectedPlane only calls this with unavailable planes, which get the ad message; the int
		// overload can also reach the locked window, which lists the prerequisite missions.
		if(airp.isAvailable){
			planeLockedWindow.msgTitle = Localization.GlobalStr("HANG_AIRP_LKD");
			msg ="\n\n" + airp.pName + " " + Localization.GlobalStr("HANG_AIRP_LKD_MSG") + "\n\n";
			int[] mrp = airp.MissionPreRequisite;
			for(int i = 0; i < mrp.Length; i++)
			{
				Debug.Log(mrp[i]);
				// Each prerequisite is an index into MissionManager.missions, and each mission
				// name adds a blank-line-separated entry.
				msg = msg + "\n\n" + MissionManager.Instance.missions[mrp[i]].missionName;
			}
			planeLockedWindow.msgText = msg;
			#endregion

			planeLockedWindow.Show(BackFromPlaneLockedWindow);
		}
		else
		{
			AdMessage.Instance.Show(BackFromPlaneLockedWindow, airp.pName);
		}
		
		// Money is hidden while the window is up; BackFromPlaneLockedWindow restores it.
		moneySpt.hidden = true;
		moneyTxt.hidden = true;
	}

	/// <summary>
	/// Callback for both alert windows. The status shown is for `selected`, which is still the
	/// previous plane because SelectedPlane returned before changing it.
	/// </summary>
	public void BackFromPlaneLockedWindow()
	{
		AirplaneMenuSelection.Instance.Show();
		ShowStatus();
		state = StoreState.SELLING;

		moneySpt.hidden = false;
		moneyTxt.hidden = false;
		canvas.SetActive(true);
	}

	/// <summary>
	/// Replaces the displayed model. The new one is parented to planeSpot with a zeroed local
	/// transform, then raised in world space by the source plane object's y position, so each model
	/// keeps its own height.
	/// </summary>
	public void InstantiatePlane(int idx)
	{
		selectedIndx = idx;
		Destroy(instantiated);

		Debug.Log("instantiating:" + selectedIndx);

		instantiated = PlaneManager.Instance.Instantiate(selectedIndx);
		Transform planeT = instantiated.transform;
		planeT.parent = planeSpot.transform;
		planeT.localPosition = Vector3.zero;
		planeT.localRotation = Quaternion.identity;
		planeT.Translate(
			0, 
			PlaneManager.Instance.GetAirplaneObjByID(selectedIndx).transform.position.y, 
			0, 
			Space.World);

		// From here, `selected` refers to the spawned instance, not the PlaneManager object.
		selected = instantiated.GetComponent<Airplane>();
		selected.ShowLangindGears();
	}

	/// <summary>
	/// Waits for the platform to reach the bottom before swapping models. If "down" is playing, it
	/// waits out the remainder (length 2 s, time 0.5 s → 1.5 s). If "up" is playing, it finishes
	/// that and then lowers. Otherwise it lowers straight away. The model is replaced at the
	/// bottom, and "up" then raises it.
	/// </summary>
	private IEnumerator ShowPlane()
	{
		if(hangarObj.animation.IsPlaying("down"))
		{
			yield return new WaitForSeconds(
				hangarObj.animation["down"].length - hangarObj.animation["down"].time);
		}
		else 
		if(hangarObj.animation.IsPlaying("up"))
		{
			yield return new WaitForSeconds(
				hangarObj.animation["up"].length - hangarObj.animation["up"].time);
			hangarObj.animation.Play("down");
			yield return new WaitForSeconds(hangarObj.animation["down"].length);
		}
		else
		{
			hangarObj.animation.Play("down");
			yield return new WaitForSeconds(hangarObj.animation["down"].length);
		}

		Destroy(instantiated);

		InstantiatePlane(selectedIndx);

		hangarObj.animation.Play("up");

		// Skips the panels if the store closed or an alert opened during the wait.
		if(!showStatus && state == StoreState.SELLING)
		{
			ShowStatus();
		}

		yield return new WaitForSeconds(hangarObj.animation["up"].length * 0.6f);
	}

	/// <summary>
	/// Fills the panels for `selected`, fades each from alpha 0 to 1 over 0.3 s, and slides them
	/// over 0.5 s from their offset to their rest positions.
	/// </summary>
	public void ShowStatus()
	{
		showStatus = true;

		descriptionTxt.text			= selected.Description;
		descriptionTxt.hidden		= false;
		descriptionSpt.hidden		= false;

		descriptionSpt
			.alphaFromTo(0.3f,	0f, 1, Easing.Linear.easeIn)
			;
		descriptionTxt
			.alphaFromTo(0.3f,	0f, 1, Easing.Linear.easeIn)
			;

		Vector3 movement = new Vector3(descriptionPos.x, descriptionPos.y, descriptionPos.z);
		movement.x -= animXMovement;

		descriptionSpt
			.positionFromTo(
				0.5f, 
				movement, descriptionPos,
				Easing.Sinusoidal.easeOut)
				;

		// Index 0 holds the labels and index 1 the values, feeding the two stats columns.
		string[] info				= selected.ToPairString();

		infoTxt.text				= info[0];
		infoValueTxt.text			= info[1];
		infoTxt.hidden				= false;
		infoValueTxt.hidden			= false;
		infoSpt.hidden				= false;

		infoSpt
			.alphaFromTo(0.3f,	0f, 1, Easing.Linear.easeIn)
			;
		infoTxt
			.alphaFromTo(0.3f,	0f, 1, Easing.Linear.easeIn)
			;
		infoValueTxt
			.alphaFromTo(0.3f,	0f, 1, Easing.Linear.easeIn)
			;

		movement = new Vector3(infoPos.x, infoPos.y, infoPos.z);
		movement.x += animXMovement;

		infoSpt
			.positionFromTo(
				0.5f, 
				movement, infoPos,
				Easing.Sinusoidal.easeOut)
				;

		currentCenterBtn.gameObject.SetActive(false);
		// Owned planes show the select button, others the buy button.
		currentCenterBtn = 
			Hangar.Instance.AlreadyHave(selectedIndx)?
				select:
				buy;
		currentCenterBtn.gameObject.SetActive(true);

		priceSpt.hidden = false;
		priceText.hidden = false;

		int freeAir = StateKeeper.Instance.freeAirplane;

		// The free airplane shows dashes instead of a price.
		if(selected.id == freeAir)
		{
			priceText.text				= " - - - - - - ";
		}
		else
		{
			priceText.text = Localization.GlobalStr("HANG_PRICE") + ": " + 
				selected.price.ToString("C");
		}

		movement = new Vector3(pricePos.x, pricePos.y, pricePos.z);
		movement.x -= animXMovement;

		priceSpt
			.positionFromTo(
				0.5f, 
				movement, pricePos,
				Easing.Sinusoidal.easeOut)
				;

		priceSpt
			.alphaFromTo(0.3f,	0f, 1, Easing.Linear.easeIn)
			;
		priceText
			.alphaFromTo(0.3f,	0f, 1, Easing.Linear.easeIn)
			;
	}

	/// <summary>
	/// Reverses ShowStatus: panels fade to 0 and slide to their offsets over 0.5 s, and Hiding
	/// turns the center button off 0.1 s later unless SelectedPlane stops it first.
	/// </summary>
	private void HideStatus()
	{
		showStatus = false;
		
		descriptionSpt
			.alphaTo(0.5f,	0f, Easing.Linear.easeIn)
				;
		descriptionTxt
			.alphaTo(0.5f,	0f, Easing.Linear.easeIn)
				;

		Vector3 movement = new Vector3(descriptionPos.x, descriptionPos.y, descriptionPos.z);
		movement.x -= animXMovement;

		descriptionSpt
			.positionTo(
				0.5f, movement,
				Easing.Sinusoidal.easeIn);

		infoSpt
			.alphaTo(0.5f,	0f, Easing.Linear.easeIn)
				;
		infoTxt
			.alphaTo(0.5f,	0f, Easing.Linear.easeIn)
				;
		infoValueTxt
			.alphaTo(0.5f,	0f, Easing.Linear.easeIn)
				;

		movement = new Vector3(infoPos.x, infoPos.y, infoPos.z);
		movement.x += animXMovement;

		infoSpt
			.positionTo(
				0.5f, movement,
				Easing.Sinusoidal.easeOut);

		movement = new Vector3(pricePos.x, pricePos.y, pricePos.z);
		movement.x -= animXMovement;

		priceSpt
			.positionTo(
				0.5f, movement,
				Easing.Sinusoidal.easeIn);

		priceSpt
			.alphaTo(0.5f, 0, Easing.Linear.easeIn)
			;
		priceText
			.alphaTo(0.5f, 0, Easing.Linear.easeIn)
			;
		StartCoroutine("Hiding");
	}

	/// <summary>
	/// Wait briefly before hiding the center button.
	/// </summary>
	private IEnumerator Hiding()
	{
		yield return new WaitForSeconds(0.1f);
		currentCenterBtn.gameObject.SetActive(false);
	}

	/// <summary>
	/// Button OnClick event
	/// </summary>
	public void Buy()
	{
		// On success, the purchase is recorded, the score deducted and saved, the menu marked, the
		// money text refreshed, and Selected then closes the store.
		if(Player.Instance.Score >= selected.price)
		{
			Hangar.Instance.PlaneBrought(selectedIndx);
			Player.Instance.Score -= (int)selected.price;
			Player.Instance.Save();
			AirplaneMenuSelection.Instance.AddCheckmark(selectedIndx);
			UpdatePlayerMoney();
			Selected();
			AudioHolder.Instance.Cash();
		}
		else
		{
			NotEnoughMoney();
		}
	}

	public void SelectBtnAct()
	{
		AudioHolder.Instance.Confirm();
		Selected();
	}

	public void UpdatePlayerMoney()
	{
		moneyTxt.text = Player.Instance.Score.ToString("C");
	}

	public void HidePlayerMoney()
	{
		moneySpt.hidden = true;
		moneyTxt.hidden = true;
	}

	public void NotEnoughMoney()
	{
		if(alertingNoMoney) return;

		// Plays the error clip on this GameObject's AudioSource.
		audio.clip = snd_error;
		audio.Play();
		StartCoroutine("BlinkMoney");
	}

	private IEnumerator BlinkMoney()
	{
		alertingNoMoney = true;
		// Five 0.15 s steps: red, white, red, white, red, then back to white, about 0.75 s in all.
		for(int j=0; j<5; j++)
		{
			moneyTxt.color = j % 2 == 0 ? Color.red : Color.white;
			yield return new WaitForSeconds(0.15f);
		}
		moneyTxt.color = Color.white;
		alertingNoMoney = false;
	}

	private enum StoreState
	{
		CLOSED,
		SELLING,
		ALERTING
	}
}
