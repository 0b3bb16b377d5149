/*
 * Keeps a single input instance that turns the chosen movement control into horizontal and
 * vertical values each frame. Setup picks the source: the accelerometer gives smoothed tilt, the
 * touch pad disables this component, and the gamepad builds button actions bound to the player,
 * the controllers and the screen input. Setup can run again after options change, replacing the
 * current axis source.
 */
using UnityEngine;

using System;

public class GameInput : MonoBehaviour
{
	private static GameInput instance;
	
	private InputMethod currentMethod;
	private AxisMethod currentAxis;
	
	private GameAction fire;
	private GameAction boost;
	private GameAction nextWeapon;
	private GameAction prevWeapon;
	private GameAction machineGun;
	private GameAction pause;
	private GameAction cam;
	private GameAction minimap;
	
	[HideInInspector]
	public float horizontal = 0;
	[HideInInspector]
	public float vertical = 0;
	
	public static GameInput Instance { get { return instance; } }
	void Awake ()
	{
		// A second GameInput destroys its own object and the first one stays the instance.
		if( instance != null )
		{
			Destroy(gameObject);
			return;
		}
		instance = this;
	}
	
	void Start () 
	{
		Setup();
	}
	
	public void Setup()
	{
		switch(StateKeeper.Instance.MMControl)
		{
		case MovementControl.Accelerometer:
			SetAcelerometer();
			break;
		case MovementControl.TouchPad:
			// Touch input is read elsewhere, so this component's Update and its axis polling are
			// switched off.
			this.enabled = false;
			break;
		case MovementControl.GamePad:
			// The actions must be built before they are added, because the list stores the action
			// objects created here.
			SetGamePadActions();			
			GamePad g = new GamePad();
			g.Setup();
			g.actions.Add(machineGun);	
			g.actions.Add(pause);
			g.actions.Add(boost);
			g.actions.Add(fire);
			g.actions.Add(prevWeapon);
			g.actions.Add(nextWeapon);
			g.actions.Add(cam);
			g.actions.Add(minimap);
			currentAxis = g;	
			break;
		}
	}
	
	void Update ()
	{
		// Requires Setup to have assigned currentAxis; the touch pad case disables the component,
		// so this Update is not called then.
		currentAxis.Update();
		horizontal = currentAxis.x;
		vertical = currentAxis.y;
	}
	
	public void SetAcelerometer()
	{
		this.enabled = true;
		currentAxis = new Acelerometer();
		currentAxis.Setup();
	}
	
	public void CalibrateAccelerometer()
	{
		try
		{
			// Recomputes the calibration from the current tilt, saves it and refreshes the axes at
			// once. A gamepad source fails the cast and is only logged, and the session flag then
			// stays unset.
			Acelerometer accel = (Acelerometer)currentAxis;
			if(accel != null)
			{
				accel.CalibrateAccelerometer();
				accel.SaveCalibrationMatrix();
				currentAxis.Update();
				horizontal = currentAxis.x;
				vertical = currentAxis.y;
			}			
			StateKeeper.Instance.calibAccelThisSession = true;
		}
		catch(Exception e)
		{
			Debug.LogError(e);
		}
	}
	
	private void SetGamePadActions()
	{
		GameObject player = GameObject.Find("Player");
		// Without a Player object, no actions are created and input is disabled.
		if( !player )
		{
			this.enabled = false;
			return;
		}
		MachineGun mg = player.GetComponent<MachineGun>();
		machineGun = new GameAction();
		machineGun.onEnter = mg.StartShooting;
		machineGun.onExit = mg.StopShooting;
		machineGun.btnName = "Canon";
		
		pause = new GameAction();
		// Pause toggles on button release, not on press.
		pause.onExit = GameController.Instance.TogglePause;
		pause.btnName = "Pause";
		
		boost = new GameAction();
		boost.onEnter = MoverController.Instance.StartBoost;
		boost.onExit = MoverController.Instance.StopBoost;
		boost.btnName = "Boost";
		
		fire = new GameAction();
		fire.onEnter = AirplaneCombat.Instance.Shoot;
		// Release updates the ammo count on the screen, as the touch button does.
		fire.onExit = ScreenInput.Instance.SetAmmoText;
		fire.btnName = "Missile";
		
		prevWeapon = new GameAction();
		prevWeapon.onEnter = AirplaneCombat.Instance.PrevAmmo;
		prevWeapon.onExit = ScreenInput.Instance.PrevWeapon;
		prevWeapon.btnName = "PrevWeapon";
		
		nextWeapon = new GameAction();
		nextWeapon.onEnter = AirplaneCombat.Instance.NextAmmo;
		nextWeapon.onExit = ScreenInput.Instance.NextWeapon;
		nextWeapon.btnName = "NextWeapon";
		
		cam = new GameAction();
		// The camera action has only a press callback; release does nothing because OnExit skips a
		// null callback.
		cam.onEnter = FollowAirplane.Instance.Switch;
		cam.btnName = "Camera";
		
		minimap = new GameAction();
		minimap.onEnter = ScreenInput.Instance.ShowMinimap;
		minimap.onExit = ScreenInput.Instance.HideMinimap;
		minimap.btnName = "Map";
	}
	

}
