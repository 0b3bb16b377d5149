/*
 * Runs one mission scene through a single live controller. On start it merges the player's stored
 * ammo into the airplane's missiles, applies the light and cloud options, may pause for
 * accelerometer calibration, and then starts the mission. Pausing freezes time, hides the gameplay
 * UI and pauses only the audio sources that were playing, so unpausing resumes exactly those. The
 * menu, options and quit dialogs are chained through callbacks that lead back to the in-game menu.
 * The three mission-ending methods share the missionEnded flag, so only the first one takes
 * effect.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class GameController : MonoBehaviour
{
	
	public float missionTime;	//The planned mission time (the one that will be shown)
	
	//References
	public ConfirmDialog confirmDial;
	public MusicController music;
	public InGameMenu inGameMenu;
	public InGameOptions inOptions;
	public AdjustAccelerometer adjustAccel;

	private static GameController instance;
	private bool paused = false;
	private bool missionEnded = false;
	private bool showingAd = false;
	/// <summary>
	/// Filled by PauseElements with the sources playing at that moment, so Unpause resumes only
	/// these.
	/// </summary>
	private List<AudioSource> nowPlayingAudios;
	
	private float timer = 0f;		// Timer object
	private float timerBlinker;
	
	//Mission data
	private int waves;				// How many remaining enemy waves?
	private Rect pauseArea;		
	private Vector2 size;
	
	//Load stuff
	private string loadLevel;				// Level to be loaded
	private GameObject radarCameraObj;
	private GameObject screenInputObj;
	
	public GameObject eventSystem;
	
	// Static getters
	public static GameController Instance { get { return instance; } }
	public bool IsPaused { get { return paused; } }
	public int Waves { get { return waves; } }	
	public bool MissionEnded { get{ return missionEnded;} }
	

	
	// Use this for initialization
	void Awake ()
	{					
		// The newest controller wins: the older controller's whole GameObject is destroyed and
		// this one becomes the instance.
		if( instance != null )
		{
			Destroy(instance.gameObject);
		}
		instance = this;
		
		// get numbers of waves
		waves = Player.Instance.MissionsCompleted+1;
	}
	// Use this for initialization
	void Start ()
	{	
		radarCameraObj = GameObject.Find("RadarCamera");
		screenInputObj = GameObject.Find("ScreenInput");
		
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		
		// The countdown starts from the configured mission time.
		timer = missionTime;
		
		Player.Instance.NewMission();
		if(Player.Instance.ammo != null)
		{
			// Adds each stored ammo entry to the airplane missile with the same name. The break
			// counts only the first matching entry per missile. Example: a missile "X" holding 2
			// and a stored entry "X" of 5 ends at 7.
			if( Player.Instance.ammo.Count > 0 )
			{
				for(int i=0; i<AirplaneCombat.Instance.missiles.Length; i++)
				{
					foreach(CAmmoContainer c in Player.Instance.ammo)
					{
						if(AirplaneCombat.Instance.missiles[i].aName.Equals(c.aName))
						{
							AirplaneCombat.Instance.missiles[i].amount += c.amount;
							break;
						}
					}
				}			
			}
		}
		
		// If accelerometer, pause now and calibrate it
		if(StateKeeper.Instance.MMControl == MovementControl.Accelerometer && 
		   !StateKeeper.Instance.calibAccelThisSession && 
		   !Application.isEditor)
		{
			// Started by name as a coroutine. It runs once per session, and never in the editor.
			// It waits briefly, pauses the scene and shows the calibration screen, which resumes
			// play when calibration is done.
			StartCoroutine("ConfigAccel");
		}
		
		
		/////Apply options in Scene
		
		// Light
		GameObject lightObj = GameObject.Find("Directional light");
		Light light = null;
		// The object and its Light component may each be missing, so the options below check light
		// again before using it.
		if(lightObj)
		{
			light = lightObj.GetComponent<Light>();
		}
		if(light)
		{						
			if(StateKeeper.Instance.useLight)
			{				
				light.shadows = LightShadows.Hard;
				light.shadowBias = 0.25f;
			}
			else
			{
				light.shadows = LightShadows.None;
			}
		}
				

		// Clouds / Fog / Lens Flare
		if(!StateKeeper.Instance.UseClouds)
		{			
			// Turning clouds off also disables the movement effect object, the scene fog and the
			// light's flare.
			MovementEffect.Instance.gameObject.SetActive(false);
			
			RenderSettings.fog = false;	
			if(light)
			{
				light.flare = null;
			}
		}	

		
		// The mission starts last, after the ammo and scene options are applied.
		MissionManager.Instance.StartMission();
		
	}
	
	// Update is called once per frame
	void Update ()
	{				
		if (Input.GetKeyDown(KeyCode.Escape))
		{			
			// Escape is ignored once the mission has ended or while an ad is showing; otherwise it
			// toggles pause.
			if(missionEnded)
				return;  //exits this function
			
			if(showingAd)
				return; //exits this function
						
			TogglePause();
		}
	}
	
	public void ScoreEnemy(EnemyAI enemy)
	{		
		ScoreManager.Instance.Scored(enemy.reward);
	}
	

	public void TogglePause()
	{		
		if(paused) Unpause(); else Pause();
	}
	
	private void Pause()
	{
		PauseElements();		
		ShowInGameMenu();
		
		paused = true;
		// Disabling this component stops Update, so Escape is not read while paused; resuming goes
		// through the menu's Unpause callback.
		this.enabled = false;
	}
	
	private void ShowInGameMenu()
	{
		// The menu receives resume, options and quit-prompt callbacks, in that order.
		inGameMenu.Show(Unpause, ShowInGameOptions, AskQuit);
	}
	
	private void ShowInGameOptions()
	{
		inOptions.Show(BackFromOptions);
	}
	
	private void BackFromOptions()
	{
		// Saves the settings first, then has each input component re-read the control scheme, so a
		// control change takes effect before the menu returns.
		StateKeeper.Instance.Save();
		GameInput.Instance.Setup();
		MoverController.Instance.CheckControls();
		AirplaneMotion.Instance.CheckControls();
		ScreenInput.Instance.RecheckControls();
		ShowInGameMenu();
	}
	
	private void PauseElements()
	{
		if(radarCameraObj)
		{
			radarCameraObj.SetActive(false);
		}
		
		MinimapCamera.Instance.OnPause();
		
		UIManager.Instance.screenInput.gameObject.SetActive(false);
		UIManager.Instance.uiGameplay.gameObject.SetActive(false);
		UIManager.Instance.uiText.gameObject.SetActive(false);
		UIManager.Instance.uiHangarEnd.gameObject.SetActive(false);
		
		RadarCamera.Instance.Stop();
		
		ScreenInput.Instance.OnPause();
		
		Screen.showCursor = true;
		
		// A time scale of zero freezes time-scaled movement, physics and timers.
		Time.timeScale = 0.0f;		
		
		// The playing sources are collected first and paused afterwards, so the list holds exactly
		// the sources that were audible.
		AudioSource[] allaudio = UnityEngine.Object.FindObjectsOfType(typeof(AudioSource)) as AudioSource[];
		nowPlayingAudios = new List<AudioSource>();
		foreach (AudioSource x in allaudio)
		{
			if (x.isPlaying)
			{
				nowPlayingAudios.Add(x);
			}
		}
		foreach (AudioSource x in nowPlayingAudios)
		{
			x.Pause();
		}	
	}
	
	private void Unpause()
	{
		if(radarCameraObj)
		{
			radarCameraObj.SetActive(true);
		}
		
		MinimapCamera.Instance.OnUnpause();
		
		UIManager.Instance.screenInput.gameObject.SetActive(true);
		UIManager.Instance.uiGameplay.gameObject.SetActive(true);
		UIManager.Instance.uiText.gameObject.SetActive(true);
		UIManager.Instance.uiHangarEnd.gameObject.SetActive(true);
		
		
		RadarCamera.Instance.Starter();
				
		ScreenInput.Instance.OnUnpause();
		
		Time.timeScale = 1.0f;
		
		
		foreach (AudioSource x in nowPlayingAudios)
		{
			// A source destroyed while paused compares false and is skipped.
			if(x)
			{
				x.Play();
			}
		}
		
		paused = false;
		this.enabled = true;
	}
	
	private void AskQuit()
	{
		// Confirming quits to the title screen; cancelling reopens the in-game menu.
		confirmDial.Confirm( Localization.GlobalStr("MENU_ARE_YOU_SURE"),
			QuitGame, 
			ShowInGameMenu );
	}
	
	private void QuitGame()
	{
		loadLevel = StateKeeper.Instance.TitleScreenName;
		Load(true);
	}
	
	public void EndStage()
	{	
		// Tagged bullets, water and terrain are destroyed now; particles, enemies and pooled
		// bullets follow in a timed coroutine.
		ClearMemory();
		EndMission.Instance.MissionEnded();
	}
	
	public void ClearMemory()
	{
		//stops bullets
		GameObject[] tiroFlechas = GameObject.FindGameObjectsWithTag("tiro");
		for (int i = 0; i < tiroFlechas.Length; i++)
		{
			Destroy (tiroFlechas [i]);
		}
		GameObject[] waters = GameObject.FindGameObjectsWithTag("water");
		for (int i = 0; i < waters.Length; i++)
		{
			Destroy (waters [i]);
		}
		
		GameObject[] terrain = GameObject.FindGameObjectsWithTag("Terrain");
		for (int i = 0; i < terrain.Length; i++)
		{
			Destroy (terrain [i]);	
		}
		
		StartCoroutine("ClearingMemory");
	}
	
	/// <summary>
	/// Spreads cleanup over time: particles at once, then enemies one second later, the enemy
	/// camera's current object after another second, and pooled bullets after a third.
	/// WaitForSeconds uses scaled time, so a time scale of zero would stall these steps.
	/// </summary>
	private IEnumerator ClearingMemory()
	{
		//destroys particles and enemies from memory
		GameObject[] particles = GameObject.FindGameObjectsWithTag("Particle");
		for (int i = 0; i < particles.Length; i++)
		{
			Destroy (particles [i]);		
		}
		
		yield return new WaitForSeconds(1.0f);	
		
		MissionManager.Instance.CurrentMission.DestroyEnemies();
				
		GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
		for (int i = 0; i < enemies.Length; i++)
		{
			Destroy (enemies [i]);
		}
		
		yield return new WaitForSeconds(1.0f);			
		
		Destroy(EnemyCameraControl.Instance.current);
		
		yield return new WaitForSeconds(1.0f);			
		
		AmmoPool.Instance.DestroyBullets();
	}	
	
	/// <summary>
	/// Shows a localized loading label at the bottom left, sized to the screen height (for example
	/// 0.002 × 1080 = 2.16), starts the loading coroutine and advances the music index.
	/// </summary>
	public void Load(bool lockTime)
	{
		//adds a UIText object showing the loading text
		UIText uiText = new UIText(UIManager.Instance.uiText,"Arimo", "Arimo_0.png");
		string loading = Localization.GlobalStr("ING_LOADING");
		Debug.Log(loading);
		UITextInstance loadingText = uiText.addTextInstance(loading + "...",0,0);
		loadingText.textScale = 0.002f * Screen.height;
		//position at bottom left
		loadingText.positionFromBottomLeft(0.05f,0.05f);
		
		//calls coroutine loading
		StartCoroutine ("Loading", lockTime);
		
		/////Changes the music playing
		StateKeeper.Instance.currentMusic ++ ;
	}
	
	IEnumerator Loading (bool lockTime)
	{
		//stops time if lockControl (win of mission continue)
		if(lockTime)
		{
			// With lockTime set, time runs at one hundredth of normal speed until the load call,
			// after which it is reset to 1.
			Time.timeScale = 0.01f;
		}		
		
		//prepares to load and destroy backgroundMusic (make it stop playing)
		Destroy (music.gameObject);
		// Keeps this controller alive across the scene change so the coroutine can finish; its
		// object is destroyed right after the load call.
		DontDestroyOnLoad (this);
		//load level and continue time flow after being loaded
		yield return 0;
		
		
		Application.LoadLevel (loadLevel);
		Time.timeScale = 1;
		Destroy(gameObject);
		
	}
	
	/// <summary>
	/// Reverses the merge done in Start: copies each missile's current amount back into the first
	/// stored entry with the same name.
	/// </summary>
	public void SetPlayerAmmo()
	{
		for(int i=0; i<AirplaneCombat.Instance.missiles.Length; i++)
		{
			foreach(CAmmoContainer c in Player.Instance.ammo)
			{
				if(AirplaneCombat.Instance.missiles[i].aName.Equals(c.aName))
				{
					c.amount = AirplaneCombat.Instance.missiles[i].amount;
					break;
				}
			}
		}		
	}
	
	public void EnemyKilled()
	{
		//updates mission progress
		MissionManager.Instance.EnemyKilled();
	}
	
	/// <summary>
	/// The missionEnded check lets only the first of the three ending methods act, so whichever
	/// runs first decides success.
	/// </summary>
	public void MissionCompleted()
	{
		//if mission was already completed, do nothing
		if(missionEnded) {
			return;
		}
		
		missionEnded = true;
		
		//stops countdown time
		if(TimeCountDown.Instance)
		{
			TimeCountDown.Instance.Disable();
		}
		
		//loads level and emphasizes that enemies were destroyed				
		loadLevel = "MissionScreen";
		
		Player.Instance.currentMission.success = true;
		// Completion passes 8, failure 3 and instant failure 0 to StaticMethods.Die, together with
		// the success flag.
		StartCoroutine (StaticMethods.Die (8, true));		
	}

	public void MissionFailed ()
	{
		//if mission was already completed, do nothing
		if(missionEnded) {
			return;
		}
		
		missionEnded = true;
		
		//stops countdown time
		if(TimeCountDown.Instance)
		{
			TimeCountDown.Instance.Disable();
		}
		
		//loads level and emphasizes that enemies were destroyed
		loadLevel = "MissionScreen";
		
		Player.Instance.currentMission.success = false;
		StartCoroutine (StaticMethods.Die (3, false));		
	}

	public void MissionInstantFailed ()
	{
		//if mission was already completed, do nothing
		if(missionEnded) {
			return;
		}
		
		missionEnded = true;
		
		//stops countdown time
		if(TimeCountDown.Instance)
		{
			TimeCountDown.Instance.Disable();
		}
		
		//loads level and emphasizes that enemies were destroyed
		loadLevel = "MissionScreen";
		
		Player.Instance.currentMission.success = false;
		StartCoroutine (StaticMethods.Die (0, false));		
	}
	
	public void Dead()
	{
		// Loss of the airplane is always recorded, but a mission already marked successful stays a
		// success.
		Player.Instance.currentMission.lostAirplane = true;
		
		if(Player.Instance.currentMission.success)
		{
			return;
		}
		MissionFailed();
	}
	
	IEnumerator ConfigAccel()
	{
		// The short wait lets the scene run briefly before PauseElements freezes it and the
		// calibration screen opens.
		yield return new WaitForSeconds(0.05f);
		
		PauseElements();
		
		adjustAccel.Show(AccelAdjusted);
	}
	
	private void AccelAdjusted()
	{
		// Finishing calibration resumes play directly, without showing the in-game menu.
		Unpause();
	}
}
