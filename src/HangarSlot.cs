/*
 * Persists one hangar slot's plane and ammo in PlayerPrefs, keyed by slot id and player id. Start
 * reads the saved plane id; -1 marks an empty slot. Otherwise it takes a weapon set, applies the
 * plane's per-weapon ammo limits and loads the amounts. PlaneBrought fills and saves a slot, and
 * SaveAmmo and LoadAmmo round-trip the amounts per weapon id.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class HangarSlot {
	public int id;

	int playerId;
    public int PlayerId { get { return playerId; } }

    bool isOccupied;
    public bool IsOccupied { get { return isOccupied; } }

    /// <summary>
    /// The saved value; airplaneIndex is what PlaneManager.CheckIDExists returns for it, while
    /// PlaneBrought and SetID set both to the same number.
    /// </summary>
    int airplaneId;
    public int AirplaneId {
		get{return airplaneId;}
		set{ airplaneId = value;}
	}

    int airplaneIndex;
    public int AirplaneIndex { get { return airplaneIndex; } }

    public Hangar hangar;

    public Transform camPos;
	public Transform lookAt;
	public Transform planeSpot;
	public GameObject gate;
    public GameObject lights;
	public Renderer roofImage;
	public Renderer gateImage;
	[HideInInspector]
	public Rect gateBtnProp;
	Rect gateBtnRct;

	GameObject instantiated;
    GameObject reflection;
    
    public CAmmoContainer[] weapons;
    public CAmmoContainer[] Weapons { get { return weapons; } }
	Airplane plane;

    public int ID { get { return id; } }
    public void Start() {
        // playerId must be set before Load because it is part of the PlayerPrefs key.
        playerId = Player.Instance.Id;
        Load();
        if (airplaneId < 0) {
            isOccupied = false;
            return;
        }
        // The slot keeps WeaponManager.WeaponsClone as its own array, and LoadPlane then writes
        // limits and amounts into it.
        weapons = WeaponManager.WeaponsClone;
        LoadPlane();
        isOccupied = true;
    }

    void Update() { 
        if (Input.GetKeyDown(KeyCode.Z)) {
            LastMissionAmmo();
        }
    }

	void Load () {
        // Slot 2 of player 7 reads "pID_hangar2player7"; an absent key yields -1, the empty-slot
        // marker.
        airplaneId = PlayerPrefs.GetInt("pID_hangar"+id+"player"+playerId, -1);
        if (airplaneId == -1)
            return;
        airplaneIndex = PlaneManager.Instance.CheckIDExists(airplaneId);
    }

	void Save(){
        PlayerPrefs.SetInt("pID_hangar"+id + "player"+playerId, airplaneId);
        PlayerPrefs.Save();
    }

	/// <summary>
	/// Builds the key from the id argument, then deletes it so the next Load returns -1 and the
	/// slot counts as empty.
	/// </summary>
	public void LostPlane(int id){
		PlayerPrefs.DeleteKey("pID_hangar"+id+"player"+playerId);
		isOccupied = false;
		PlayerPrefs.Save();
	}

	public void OnArrived(){
        Debug.Log("TODO Fix this");
	}

    public void TakeOff() {
        SaveAmmo();
        WeaponManager.Instance.LoadAmmo(weapons);
    }    

	public delegate void Callback();
	/// <summary>
	/// Slerps the plane spot toward yaw 180 until it is within 0.2 degrees, then crossfades to
	/// takeoff. It fades out at 25 percent of the clip and invokes the callback 60 percent later.
	/// </summary>
	IEnumerator TakingOff (Callback call) {
        ///rotate plane to face camera
        float angle = planeSpot.rotation.eulerAngles.y;
        while (angle < 179.8f || angle > 180.2f) {
                planeSpot.rotation = Quaternion.Slerp(planeSpot.rotation, Quaternion.Euler(180f * Vector3.up), 2f * Time.deltaTime);
                yield return 0;
            angle = planeSpot.rotation.eulerAngles.y;
        }

        planeSpot.animation.CrossFade("takeoff", 1.5f);
        yield return new WaitForSeconds(planeSpot.animation["takeoff"].length * .25f);
        Camera.main.GetComponent<FadeInOut>().fadeOut();
        reflection.SetActive(false);
        yield return new WaitForSeconds(planeSpot.animation["takeoff"].length *.6f);
            call();
	}

	IEnumerator Arrived () {
		gate.animation.Play("open");
		yield return new WaitForSeconds( gate.animation["open"].length*.5f);
		LightsOn();
	}

	public void OnLeft () {
		if(IsOccupied){
			
		}
	}

    public void PlaneBrought(int planeIndx) {
        playerId = Player.Instance.Id;
        airplaneIndex = planeIndx;
        airplaneId = planeIndx;
        // An existing weapon array is kept, so ammo already on the slot survives the purchase.
        if (weapons == null || weapons.Length == 0) {
            weapons = WeaponManager.WeaponsClone;
        }
        LoadPlane();
        isOccupied = true;
        Save();
    }

	public void SetID(int planeIndx){
		airplaneIndex = planeIndx;
		airplaneId = planeIndx;
	}

    void LoadPlane() {
        plane = PlaneManager.Instance.GetAirplaneComp(airplaneIndex);
        // Without an Airplane component, neither limits nor ammo are applied.
        if (plane == null) {
            return;
        }
        SetAmmoLimit();
        LoadAmmo();
    }

    void SetAmmoLimit() {
        if (plane.ammoLimit == null || plane.ammoLimit.Length == 0) {
            Debug.Log("NO plane ammo limit");
            return;
        }
        // Limits are matched to weapons by position, so a length mismatch is logged and leaves
        // every maxAmount unchanged.
        if (plane.ammoLimit.Length != weapons.Length) {
            Debug.Log("Incompatible length of ammolimit: " + plane.ammoLimit.Length + " and weapons: " + weapons.Length);
            return;
        }
        for (int i = 0; i < weapons.Length; i++) {
            weapons[i].maxAmount = plane.ammoLimit[i];
        }
    }

    #region AMMO
    /// <summary>
    /// Copies amounts by position, so ammo must hold at least as many entries as weapons, in the
    /// same order.
    /// </summary>
    public void AddAmmo(CAmmoContainer[] ammo) {

        string s = string.Empty;
        for (int i = 0; i < weapons.Length; i++) {
            weapons[i].amount = ammo[i].amount;
            s += "sltammo nme: " + weapons[i].aName + " rcvdammo nme: " + ammo[i].aName + " amnt: " + weapons[i].amount + "\n";
        }
    }

    public void LastMissionAmmo() {
        AddAmmo(WeaponManager.Weapons);
        SaveAmmo();
    }

    public void LoadAmmo() {
        // The slot flown in the last mission either loses all ammo after a failure or takes
        // WeaponManager's remaining ammo after a success and saves it.
        if (Player.Instance.SlotIndex == id && Player.Instance.currentMission != null) {
            if (!Player.Instance.currentMission.success) {
                ClearAmmo();
                return;
            }
            LastMissionAmmo();
            return;
        }

        ///else normal case ( no mission)
        for (int i = 0; i < weapons.Length; i++) {
            // Player 7, slot 2, weapon id 3 reads "pid7hid2aid3amnt"; a missing key yields 0.
            weapons[i].amount = PlayerPrefs.GetInt("pid" + playerId + "hid" + id + "aid" + weapons[i].id + "amnt");
        }
    }

    public void SaveAmmo() {
        for (int i = 0; i < weapons.Length; i++) {
            PlayerPrefs.SetInt("pid" + playerId + "hid" + id + "aid" + weapons[i].id + "amnt", weapons[i].amount);
        }
    }
	public void ClearAmmo(){
        for (int i = 0; i < weapons.Length; i++) {
			weapons[i].amount = 0;
		}
    }

    /// <summary>
    /// Hangar treats a total of 0 as needing take-off confirmation.
    /// </summary>
    public int TotalAmmo() {
        int total = 0;
        for (int i = 0; i < weapons.Length; i++) {
            total += weapons[i].amount;
        }
        return total;
    }
    #endregion

    #region scene Lights
    public void LightsOn() {
        lights.SetActive(true);
    }

    public void LightsOff() {
        lights.SetActive(false);
    }
    #endregion
    #region callbacks

    public void Selected() {
        // Forwards to the Hangar reference, which must be assigned from outside.
        hangar.SelectedSlot( id);
    }
    #endregion
}
