/*
 * Offers the same touch or accelerometer choice as ChooseController, but through the public
 * ChoosedTouch and ChoosedAccel handlers. Visibility is switched by activating the GameObject, and
 * Start hides it.
 */
using UnityEngine;

public class ChooseControllerUI : MonoBehaviour
{
    System.Action callback;

	// Use this for initialization
	void Start ()
	{
		Hide();
	}

	public void Show (System.Action call)
	{
		callback = call;
        gameObject.SetActive(true);
	}
	
	public void Hide ()
	{
		gameObject.SetActive(false);
	}
	
	public void ChoosedTouch ()
	{
		Hide();
		SetTouchScreen();
		// Callback comes from Show and is called without a null check.
		callback();
	}
	
	public void ChoosedAccel ()
	{
		Hide();
		SetAccelerometer();
		callback();
    }
	
	private void SetTouchScreen ()
	{
		StateKeeper.Instance.MMControl = MovementControl.TouchPad;
		AudioHolder.Instance.Confirm();
		GameInput.Instance.Setup();
	}
	
	private void SetAccelerometer ()
	{
		StateKeeper.Instance.MMControl = MovementControl.Accelerometer;
		AudioHolder.Instance.Confirm();
		GameInput.Instance.Setup();
	}
}
