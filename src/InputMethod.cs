/*
 * Defines the axis sources that GameInput polls each frame. The accelerometer source low-pass
 * filters calibrated tilt, scales it by the saved sensitivity and clamps both axes to -1..1, and
 * it stores its calibration matrix as sixteen player-pref floats. The gamepad source reads the
 * standard axes and fires each action's press or release callback on button down or up.
 */
using UnityEngine;
using System.Collections.Generic;


public abstract class InputMethod
{
	public abstract void Setup();
	public abstract void Update();
}

public abstract class AxisMethod
{
	public Vector3 values;
	public float x;
	public float y;
	public abstract void Setup();
	public abstract void Update();
}

public class Acelerometer : AxisMethod
{
	/// <summary>
	/// The filter factor is (1/60) / 0.2 ≈ 0.083, so each Update moves about 8% of the way toward
	/// the new reading.
	/// </summary>
	private float acelerometerUpdateInterval = 1.0f / 60.0f;
	private float lowPassKernelWidthInSeconds = 0.2f;
	private float lowpassFilterFactor;
	private float sensibility;
	
	private Matrix4x4 calibrationMatrix;
	public override void Setup()
	{
		lowpassFilterFactor = acelerometerUpdateInterval / lowPassKernelWidthInSeconds;
		sensibility = StateKeeper.Instance.Sensitivity;		
		LoadCalibrationMatrix();
		values = GetCalibrated();
	}
	
	public override void Update()
	{
		
				
		values = Vector3.Lerp(values,GetCalibrated(),lowpassFilterFactor);		
			
		x = values.x;
		// Forward tilt comes from the z component and is negated for y. Example: a filtered z of
		// -0.3 with sensitivity 2 gives y = 0.6.
		y = -( values.z );
		
		x *= sensibility;
		y *= sensibility;
		
		ClampValues();
	}
	
	private void ClampValues()
	{
		if ( x < -1.0f)
			x = -1.0f;
		else if (x > 1.0f )
			x = 1.0f;
		
		if ( y < -1.0f)
			y = -1.0f;
		else if (y > 1.0f )
			y = 1.0f;
	}
	
	public void CalibrateAccelerometer() {
        Vector3 accel = Input.acceleration;
        accel.x = 0; // Sideways = toward or away from the camera
        // Builds the rotation that takes straight down to the current gravity, with the sideways
        // part ignored, and stores its inverse so later readings are measured from this pose.
        Quaternion rotateQuatern = Quaternion.FromToRotation(new Vector3(0.0f, -1.0f, 0.0f), accel);
        Matrix4x4 matrix = Matrix4x4.TRS(Vector3.zero, rotateQuatern, new Vector3(1.0f, 1.0f, 1.0f));
        calibrationMatrix = matrix.inverse;
    }
	
	Vector3 GetCalibrated() {
		return calibrationMatrix.MultiplyVector(Input.acceleration);
    }
	
	public void SaveCalibrationMatrix() {
        for (int i = 0; i < 4; i++)
		{
            for (int k = 0; k < 4; k++) {
                // Each entry name joins the row and column, for example AccelCalMatrix23; saving
                // and loading must use the same format.
                string entryName = string.Format("AccelCalMatrix{0}{1}", i, k);
                PlayerPrefs.SetFloat(entryName, calibrationMatrix[i, k]);
            }
        }
    }
	
	public void LoadCalibrationMatrix() {
        for (int i = 0; i < 4; i++) {
            for (int k = 0; k < 4; k++) {
                string entryName = string.Format("AccelCalMatrix{0}{1}", i, k);
				float value = PlayerPrefs.GetFloat(entryName, 0.0f);
				calibrationMatrix[i, k] = value;
            }
        }
    }
	
	
	
}

public class GamePad : AxisMethod
{
	public List<GameAction> actions;

	public override void Setup()
	{
		// Setup replaces the list, so actions must be added after it runs.
		actions = new List<GameAction>();		
	}
	
	public override void Update()
	{
		x = Input.GetAxis("Horizontal");
		y = Input.GetAxis("Vertical");
		// Press is checked before release, so a button pressed and released in the same frame
		// fires only its press callback.
		for(int i=0; i<actions.Count; i++ )
        {
			if (Input.GetButtonDown(actions[i].btnName))
            {
				actions[i].OnEnter();
				
			}
			else if(Input.GetButtonUp(actions[i].btnName))
			{
				actions[i].OnExit();
			}
		}
	}
}

public class GamePadButtoms : MonoBehaviour
{	
	
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
}
