/*
 * Drives the hangar scene as a small state machine over briefing, store, weapon store,
 * confirmation and take-off. Start creates one HangarSlot per plane, puts the free plane into its
 * slot if that slot is empty, and spawns the player's current plane through the store unless it
 * was lost. The store screens call back into Hangar, and slotIndex is the shared cursor that the
 * ammo, purchase and take-off methods act on. Take-off either goes straight on or, with zero ammo,
 * first waits on a confirmation canvas. It then plays the animation and loads the loading scene
 * after saving the chosen plane and slot on the player.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Hangar : MonoBehaviour {
	/// <summary>
	/// Back reacts only to BRIEFING, FRONTVIEW and STORE; in the other states it just plays the
	/// cancel sound.
	/// </summary>
	enum states {
		BRIEFING,
		FRONTVIEW,
		STORE,
		AMMO,
		TAKEOFF,
		CONFIRM
	}

	static Hangar instance;
	public static Hangar Instance { get { return instance; } }
	states state;
	/// <summary>
	/// Rebuilt in Start; slot i holds plane i, so slot indices and plane indices are
	/// interchangeable throughout this class.
	/// </summary>
	public HangarSlot[] slots;

	public MouseOrbitImproved orbitControll;
	public CamLookAt camLook;
	public FollowTargetLerp followTgt;
	public Transform upperCamPos;
	public Transform lookCamPos;
	public GameObject elevator;
	public GameObject planeSpot;
	public FadeInOut fade;
	public TouchButton upBtn;

	TouchButton takeOffBtn;
	TouchButton backBtn;
	TouchButton storeBtn;
	TouchButton armsBtn;

    public Rect takeOffBtnPos;
	Rect takeOffBtnRct;
	public Texture takeOffTex;
	public Texture takeOffOn;

    public Rect backBtnPos;
    Rect backBtnRct;
    public Texture backTex;
    public Texture backTexOn;

    public Rect storeBtnPos;
    Rect storeBtnRct;
    public Texture storeTex;
    public Texture storeTexOn;

    public Rect armsBtnPos;
    Rect armsBtnRct;
    public Texture armsTex;
    public Texture armsTexOn;

    ///CONFIRM
    public Rect confirmProp;
    Rect confirmRct;
    Rect confTakeRct;
    Rect confStrRct;
    Rect confMsgRct;
    public GUIStyle confMsgStl;
    public Texture bgConfirm;

    #region Mat Shader
    public Material hangarMat;
    #endregion
    public AudioClip snd_error;
    public float fontProp;
    public GameObject confirmCanvas;

	void Awake () {
		if( instance != null) {
			Destroy( gameObject);
			return;
		}

		instance = this;		
	}

	void Start(){
		state = states.BRIEFING;
		AirplaneInfo[] airplanesInfos = PlaneManager.Instance.airplanesInfos;
		slots = new HangarSlot[airplanesInfos.Length];
		for( int i=0; i < slots.Length; i++){
			slots[i] = new HangarSlot();
			slots[i].AirplaneId = i;
			slots[i].id = i;
			// Each slot loads its saved plane from PlayerPrefs here, so occupancy is known before
			// the free-plane check below.
			slots[i].Start();
		}
        SetupButtons();
		ShowBriefing();
        Player p = Player.Instance;
        int planeIndex = p.PlaneIndex;
        int index = p.SlotIndex;
        // The free plane's id doubles as a slot index, relying on slot i matching plane i.
        int freePlaneId = StateKeeper.Instance.freeAirplane;
        if (!slots[freePlaneId].IsOccupied) {
            slots[freePlaneId].PlaneBrought(freePlaneId);
        }
        // The current plane is spawned if the player still has it, or if the lost plane is the
        // free one.
        if (!p.LostAirplane || planeIndex == freePlaneId) {
            Debug.Log(slotIndex);
            AirplaneStore.Instance.InstantiatePlane(index);
        }
        confirmCanvas.SetActive(false);
        confMsgStl.fontSize = (int)(fontProp * Screen.width);

    }

	int slotIndex;
	public int SlotIndex{ get{ return slotIndex;} }

	void Update(){
        // Editor-only shortcut: holding M adds 10000 score every frame and refreshes the money
        // display.
        if (Application.isEditor && Input.GetKey(KeyCode.M)) {
            Player.Instance.Score += 10000;
            AirplaneStore.Instance.UpdatePlayerMoney();
        }
        // During take-off any click skips the rest of the animation and leaves for the mission at
        // once.
        if (state == states.TAKEOFF) {
			if( Input.GetMouseButtonDown(0)){
				StopCoroutine("TakeOffAnim");
				LeaveToMission();
			}
		}
    }

    #region show logic

    void FirstShow(int sltId) {
        slotIndex = sltId;
        AirplaneStore.Instance.SelectedPlane( slotIndex);
    }

    void ShowSlot(int sltId) {
        slots[slotIndex].OnLeft();
        slotIndex = sltId;
    }

	public void SetSlot(int sltId){
		slotIndex = sltId;
	}

    /// <summary>
    /// Wraps around: with 5 slots, slot 4 moves to slot 0.
    /// </summary>
    void NextSlot() {
		if (slotIndex + 1 < slots.Length) {
			ShowSlot(slotIndex + 1);
		} else {
			ShowSlot(0);
		}
	}

    /// <summary>
    /// Wraps the other way: slot 0 moves to the last slot.
    /// </summary>
    void PreviewSlot() {
		if (slotIndex - 1 >= 0) {
			ShowSlot( slotIndex-1);
		} else {
			ShowSlot( slots.Length - 1);
		}
	}


	public void Back(){
		switch( state){
		case states.BRIEFING:
			LeaveToMap();
			break;
		case states.FRONTVIEW:
			ShowBriefing();
			break;
		case states.STORE:
            ShowBriefing();
            break;
		}
        AudioHolder.Instance.Cancel();
    }

	public void SelectedSlot(int id){
		state = states.FRONTVIEW;
		FirstShow( id);
    }

    #endregion
    public void ShowStore() {
        slots[slotIndex].OnLeft();
        state = states.STORE;
        AirplaneStore.Instance.ShowStore();
        AudioHolder.Instance.Click();
    }

    public void ShowWeaponStore() {
        confirmCanvas.SetActive(false);
        state = states.AMMO;
		// Passes the slot's own weapons array, so changes made in the weapon store land on this
		// slot.
		WeaponsStore.Instance.ShowStore( slots[slotIndex].Weapons);
	}

	public void SelectAirplane ()
	{
        slots[slotIndex].SetID(slotIndex);
        ShowWeaponStore();
    }

	public void BackFromWeaponStore ()
	{
        ShowStore();
        AirplaneStore.Instance.ShowStatus();
    }


    public void BackFromPlaneStore ()
	{
        Back();
    }

	public void FinishedBriefing ()
	{
		orbitControll.ResetTransform();
		orbitControll.gameObject.SetActive( true);
		ShowStore();
    }

    public void ShowBriefing() {
        state = states.BRIEFING;
        orbitControll.gameObject.SetActive(false);
        BriefingScreen.Instance.ShowSlides();
    }

    public void ShowHangar() {
        state = states.FRONTVIEW;
    }
    /// <summary>
    /// Saves the slot's ammo keys and then the player, so the new amounts persist.
    /// </summary>
    public void AddAmmo(CAmmoContainer[] ammo) {
        slots[slotIndex].AddAmmo(ammo);
		slots[slotIndex].SaveAmmo();
        Player.Instance.Save();
    }

	public void PlaneBrought (int planeIndx)
	{
        slotIndex = planeIndx;
        slots[slotIndex].PlaneBrought(planeIndx);
	}

    /// <summary>
    /// Linear search over all slots; a slot counts only if it is occupied and its AirplaneIndex
    /// matches.
    /// </summary>
    public bool AlreadyHave(int planeIndx) {
        for (int i = 0; i < slots.Length; i++) {
            if (slots[i].AirplaneIndex == planeIndx && slots[i].IsOccupied ) {
                return true;
            }
        }
        return false;
    }

	/// <summary>
	/// Does nothing but play the click sound when the current slot is empty.
	/// </summary>
	public void TakeOff(){
		if(slots[slotIndex].IsOccupied){
			if( state== states.AMMO || state== states.CONFIRM){
                WeaponsStore.Instance.Hide(false);
			}
            // A plane with no ammo at all needs confirmation before it can leave.
            if (slots[slotIndex].TotalAmmo() == 0) {
                state = states.CONFIRM;
                confirmCanvas.SetActive(true);
            } else {
                ConfirmTakeOff();
            }
        }
        AudioHolder.Instance.Click();
    }

    ///Take Off  after confirmation
    public void ConfirmTakeOff() {
        confirmCanvas.SetActive(false);
        AirplaneStore.Instance.HidePlayerMoney();
        WeaponsStore.Instance.Hide(false);

        state = states.TAKEOFF;
        // The slot saves its ammo and loads it into the WeaponManager before the coroutine ends in
        // a scene change.
        slots[slotIndex].TakeOff();
        StartCoroutine("TakeOffAnim");
    }

    /// <summary>
    /// Waits for the elevator animation to finish, then fades out halfway through the takeoff clip
    /// and leaves at its end; a 4 second clip fades at 2 s and leaves at 4 s.
    /// </summary>
    IEnumerator TakeOffAnim(){
		while (elevator.animation.isPlaying) {
			yield return 0;
		}

		planeSpot.animation.Play("takeoff");
		orbitControll.enabled = false;
        camLook.enabled = true;

        yield return new WaitForSeconds( planeSpot.animation["takeoff"].length *.5f);
		fade.fadeOut();
        yield return new WaitForSeconds(planeSpot.animation["takeoff"].length * .5f);
        LeaveToMission();
    }

	void LeaveToMission () {
		// HangarSlot.LoadAmmo later compares Player.SlotIndex with its own id to decide whether to
		// take ammo from the finished mission.
		Player.Instance.PlaneIndex = slots[slotIndex].AirplaneId; 
		Player.Instance.SlotIndex = slotIndex;
        Player.Instance.Save();
        Application.LoadLevel("LoadingScreen");
	}

	void LeaveToMap(){
        Player.Instance.Save();
        Application.LoadLevel("MissionScreen");
    }

    #region buttons

	void SetupButtons (){
        takeOffBtnRct = RectUtility.PropToRect(takeOffBtnPos);
        // Each button is made square from its height, and take-off is pushed flush against the
        // right screen edge.
        takeOffBtnRct.width = takeOffBtnRct.height;
        takeOffBtnRct.x = Screen.width - takeOffBtnRct.width;

        backBtnRct = RectUtility.PropToRect(backBtnPos);
        backBtnRct.width = backBtnRct.height;

        storeBtnRct = RectUtility.PropToRect(storeBtnPos);
        storeBtnRct.width = storeBtnRct.height;

        armsBtnRct = RectUtility.PropToRect(armsBtnPos);
        armsBtnRct.width = armsBtnRct.height;


        backBtn = new TouchButton(backBtnRct, backTex, backTexOn);
        takeOffBtn = new TouchButton(takeOffBtnRct, takeOffTex, takeOffOn);
        storeBtn = new TouchButton(storeBtnRct, storeTex, null);
        armsBtn = new TouchButton(armsBtnRct, armsTex, null);

        backBtn.onExit = Back;
        takeOffBtn.onExit = TakeOff;
        storeBtn.onExit = ShowStore;
        armsBtn.onExit = ShowWeaponStore;

        ///Confirm
        confirmRct = RectUtility.PropToRect(confirmProp);
        confTakeRct = new Rect(takeOffBtnRct);
        // The two confirm buttons sit at mid height, 20 percent in from each side; with x 100 and
        // width 500, take-off lands at 200 and store ends at 500.
        confTakeRct.x = confirmRct.x + confirmRct.width * 0.2f;
        confTakeRct.y = confirmRct.y + confirmRct.height * 0.5f;
        confStrRct = new Rect(storeBtnRct);
        confStrRct.x = confirmRct.x + confirmRct.width - confirmRct.width * 0.2f - confStrRct.width;
        confStrRct.y = confirmRct.y + confirmRct.height * 0.5f;

        confMsgRct = RectUtility.PropToRect(new Rect(20, 10, 60, 40), confirmRct);
    }

    #endregion

}
