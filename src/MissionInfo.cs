/*
 * Controls one mission spot on the globe map. Setup localizes the mission, fills the dialog texts
 * and wires the Button3D callbacks. It then gives the spot a locked, completed or available look,
 * based on the prerequisites and the player's progress. Tapping the spot toggles the dialog and
 * asks the RotateDragSphere to bring the spot to targetScrnPos, and the select button passes the
 * mission ID to SelectMission. Touches arrive from outside through CheckTouch.
 */
using UnityEngine;
using System.Collections;

public class MissionInfo : MonoBehaviour {
	public RotateDragSphere earth;
	
	public Button3D mapSpot;
	
	public Button3D selectMissison;

	public GameObject dialog;

	public TextMesh missionName;

	public TextMesh missionReward;

	public TextMesh missionType;

    public TextMesh selectTxt;
	
	public Mission mission; 
	
	/// <summary>
	/// Set as percentages of screen width and height, measured from the top; SetupButtons converts
	/// it in place to pixels with a bottom-up y.
	/// </summary>
	public Vector3 targetScrnPos;
	
	public float centerSpeed;
	
	public HideWhenInvisible renderHide;
	
	public Material lockedMaterial;

	public Material checkedMaterial;

	public Material freeMaterial;

	public Texture[] badgesTextures;

	public Renderer spotRend;

	public Renderer thumb;

	public TextMesh progressTxt;

	public bool freeLocked;

	public bool optionalMission;

	bool showingDialog = false;

	bool locked = false;

    public bool ShowingDialog {
        get {
            return showingDialog;
        }
    }


	#region Initializaion
	public void Setup() {		
		mission.LocalizeStrings();
		
		if (dialog) {
			dialog.SetActive(false);
		}
		
		SetupButtons();
		
		if (optionalMission) {
			spotRend.material = freeMaterial;
		}
		
		if (checkPassesRequisites()) {
			if (Player.Instance.IsMissionCompleted(mission.missionID)) {
				SetupCheckedButtons();
			}
			
			else progressTxt.text = mission.GetDifficult();
			
			// Ranks are checked only after all prerequisites are met; until their average is 4,
			// tapping the spot shows a message instead of the dialog, and the spot keeps blinking.
			if (mission.extraMission && !CheckExtraMission()) {
				mapSpot.onEnter = ShowExtraMissionMessage;
				StartCoroutine("BlinkExtraMission");
			}
		}
		else {
			// Replaces the ChooseLevel callback set by SetupButtons, so the dialog still opens but
			// selecting only blinks the spot red.
			SetupLockedButtons();
		}	
	}

	/// <summary>
	/// Returns true when the cheat flag is on or the prerequisite list is empty; otherwise every
	/// listed mission must be completed, and &amp;&amp; skips the lookup once one fails.
	/// </summary>
	bool checkPassesRequisites() {
		if (StateKeeper.Instance.CheatMissions) return true;

		if (mission.PreRequisite.Count == 0) return true; 

		bool res = true; 

		foreach (int missID in mission.PreRequisite) {
			res = res && Player.Instance.IsMissionCompleted(missID);
		}
		
		return res;
	}

	bool CheckExtraMission() {
		float res = 0;
		Player p = Player.Instance;

		foreach (int missID in mission.PreRequisite) {
			res += p.MissionRank(missID);
		}

		res = res / mission.PreRequisite.Count;

		Debug.Log("Score ratio: " + res);

		// Averages the prerequisites' ranks and needs exactly 4: ranks 4 and 4 give 4 and pass,
		// while 4 and 3 give 3.5 and fail.
		return res == 4; 
	}
		
	void SetupButtons() {
		mapSpot.onEnter = ShowDialog;
		mapSpot.onBecameInvisible = HideDialog;
		
		selectMissison.onEnter = ChooseLevel;
		
		renderHide.onHide = HideDialog;

		// Each call scales the stored value again. Example on 1920x1080: (50, 25) becomes x 960
		// and y 270, then y becomes 1080 - 270 = 810.
		targetScrnPos.x *= 0.01f * Screen.width;
		targetScrnPos.y *= 0.01f * Screen.height;
		targetScrnPos.y = Screen.height - targetScrnPos.y; 

		missionName.text = mission.missionName;
		
		// "00,0" groups thousands with at least three digits, so 1500 reads "$1,500" where the
		// culture's group separator is a comma.
		missionReward.text = Localization.GlobalStr("MAP_REWARD") + ": $" + mission.reward.ToString("00,0");
		
		missionType.text = Localization.GlobalStr("MAP_TYPE") + ": " + mission.TypeText;
		
		if (mission.missionID == Player.Instance.nextMissionID) {
			Vector3 posCenter = new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0);
			earth.CenterPosition(posCenter, transform);
		}

        selectTxt.text = Localization.GlobalStr("MENU_SELECT");

		thumb.material = mission.thumbnail;
	}
	#endregion
	
	#region Locked Button Methods
	void SetupLockedButtons() {
		spotRend.material = lockedMaterial;
		
		selectMissison.onEnter = AlertLocked;
		
		progressTxt.text = Localization.GlobalStr("MAP_MISS_LOCK");
	}
	#endregion

	void SetupCheckedButtons() {
		int rank = Player.Instance.MissionRank(mission.missionID);

		if (rank != -1) {
			// Renderer.material returns this renderer's own instance, so the rank-picked badge and
			// white tint do not touch the shared material; rank -1 falls back to checkedMaterial.
			spotRend.transform.localScale = new Vector3(0.4650243f, 0.4650243f, 0.4650243f);
			spotRend.material.mainTexture = badgesTextures[rank];
			spotRend.material.color = Color.white;
		} else {
			spotRend.material = checkedMaterial;
		}

		progressTxt.text = Localization.GlobalStr("MAP_MISS_COMP");
	}
	
	#region Interaction
	void ShowDialog() {
		AudioHolder.Instance.Click();
		earth.StopRotation();
		
		// A second tap on a spot whose dialog is open closes it instead.
		if (showingDialog) {
			HideDialog();
			return;
		}
		
		SelectMission.Instance.HideAll();		
		
		showingDialog = true;
		dialog.SetActive(true);
		
		dialog.animation.Play("showOut");
		
		earth.CenterPosition(targetScrnPos, transform);
	}
	
	void ShowExtraMissionMessage() {
		string message = Localization.GlobalStr("FREE_EXTRAMSG"); 
		string title = Localization.GlobalStr("FREE_ULK_MIS");
		WindowMessage.Instance.Show(title, message, null);
	}

	public void CenterSpot() {
	}

	/// <summary>
	/// Returns early on an inactive GameObject, where Unity cannot start coroutines, and when no
	/// dialog is open; the flag clears at once while the closing clip still runs.
	/// </summary>
	public void HideDialog() {
		if (!gameObject.activeInHierarchy) return;
		if (!showingDialog) return;
		
		StartCoroutine("CHideDialog");		
		StopCoroutine("CenterOnScreen");
		showingDialog = false;
	}

	IEnumerator CHideDialog() {
		dialog.animation.CrossFade("showIn");
		
		yield return new WaitForSeconds(dialog.animation["showIn"].length);
		
		dialog.SetActive(false);		
	}
	
	#region Locked Button Interaction
	void AlertLocked() {
		AudioHolder.Instance.Denied();
		StartCoroutine("BlinkLock");
	}
	
	/// <summary>
	/// Five steps of 0.1 s alternate red, white, red, white, red, and the colour then ends white.
	/// </summary>
	IEnumerator BlinkLock() {
		Material mat = spotRend.material;
		
		for (int i = 0; i < 5; i++) {
			if (i % 2 == 0) {
				mat.color = Color.red;
			}
			else {
				mat.color = Color.white;
			}
			
			spotRend.material = mat;
			
			yield return new WaitForSeconds(0.1f);
		}
		
		mat.color = Color.white;
		spotRend.material = mat;
	}
    #endregion

    void ChooseLevel() {
		HideDialog();

		AudioHolder.Instance.Confirm();
		
		SelectMission.Instance.ChooseLevel(mission.missionID);
	}
	#endregion
	
	#region Touch InputManager script
	public void CheckTouch(Touch tch) {
		mapSpot.CheckTouch(tch);
		selectMissison.CheckTouch(tch);
	}
	
	public void ActivateButtons() {
		mapSpot.enabled = true;
		selectMissison.enabled = true;
	}
	
	public void DeactivateButtons() {
		mapSpot.enabled = false;
		selectMissison.enabled = false;
	}
	#endregion

	/// <summary>
	/// Never ends on its own: every 0.25 s it swaps between the material held at start and
	/// freeMaterial.
	/// </summary>
	IEnumerator BlinkExtraMission() {
		int count = 0;
		Material mat = spotRend.material;

		while (true) {
			yield return new WaitForSeconds(0.25f);

			if (count % 2 == 0) {
				spotRend.material = mat;
			}
			else {
				spotRend.material = freeMaterial;
			}

			count++;
		}
	}
}
