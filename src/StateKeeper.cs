using UnityEngine;

/// <summary>
/// Settings and session state. The options are written to PlayerPrefs by Save and read back when
/// the instance is created, so they last between runs; the cheats and the calibration flag last
/// for the session only.
/// </summary>
public class StateKeeper
{
	static StateKeeper instance;

	static readonly string[] langs = { "en-US", "pt-BR", "es" };

	public string TitleScreenName = "TitleScreen";
	public string Version = "1.5";
	/// <summary>
	/// Index of the airplane every new profile owns.
	/// </summary>
	public int freeAirplane = 0;

	public bool SoundOn = true;
	public bool MusicOn = true;
	public bool UseClouds = true;
	public bool useLight = true;
	public bool invertY;
	public bool advancedControls;
	public float Sensitivity = 0.5f;
	public MovementControl MMControl = MovementControl.TouchPad;
	public string lang = "en-US";
	public int langIdx;

	public int currentCam;
	public int currentMusic;
	public bool calibAccelThisSession;
	public bool CheatPlanes;
	public bool CheatMoney;
	public bool CheatMissions;

	public static StateKeeper Instance {
		get {
			if (instance == null) {
				instance = new StateKeeper();
				instance.Load();
			}
			return instance;
		}
	}

	void Load() {
		SoundOn = PlayerPrefs.GetInt("optSound", SoundOn ? 1 : 0) == 1;
		MusicOn = PlayerPrefs.GetInt("optMusic", MusicOn ? 1 : 0) == 1;
		UseClouds = PlayerPrefs.GetInt("optClouds", UseClouds ? 1 : 0) == 1;
		invertY = PlayerPrefs.GetInt("optInvertY", invertY ? 1 : 0) == 1;
		advancedControls = PlayerPrefs.GetInt("optAdvanced", advancedControls ? 1 : 0) == 1;
		Sensitivity = PlayerPrefs.GetFloat("optSensitivity", Sensitivity);
		MMControl = (MovementControl)PlayerPrefs.GetInt("optControl", (int)MMControl);
		currentCam = PlayerPrefs.GetInt("optCamera", currentCam);
		ChangeLanguage(PlayerPrefs.GetString("optLang", lang));
	}

	public void Save() {
		PlayerPrefs.SetInt("optSound", SoundOn ? 1 : 0);
		PlayerPrefs.SetInt("optMusic", MusicOn ? 1 : 0);
		PlayerPrefs.SetInt("optClouds", UseClouds ? 1 : 0);
		PlayerPrefs.SetInt("optInvertY", invertY ? 1 : 0);
		PlayerPrefs.SetInt("optAdvanced", advancedControls ? 1 : 0);
		PlayerPrefs.SetFloat("optSensitivity", Sensitivity);
		PlayerPrefs.SetInt("optControl", (int)MMControl);
		PlayerPrefs.SetInt("optCamera", currentCam);
		PlayerPrefs.SetString("optLang", lang);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Sets lang and langIdx; an unknown code keeps the current language.
	/// </summary>
	public void ChangeLanguage(string code) {
		int idx = System.Array.IndexOf(langs, code);
		if (idx < 0) return;
		lang = code;
		langIdx = idx;
	}
}
