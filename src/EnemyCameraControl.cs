/*
 * A singleton that lets only one EnemyController at a time show its camera.
 */
using UnityEngine;

public class EnemyCameraControl : MonoBehaviour
{
	private static EnemyCameraControl instance;
	public static EnemyCameraControl Instance
	{
		get 
		{
			return instance;
		}
	}
	
	private bool showing;
	public EnemyController current;
	
	void Awake ()
	{
		if (instance != null)
			Destroy(gameObject);
		instance = this;
	}

	public void Show (EnemyController cont)
	{		
		// While one controller is showing, requests from other controllers are ignored until Hide
		// frees the slot.
		if (showing)
			return;
		
		showing = true;

		current = cont;
		
		current.Activating ();
	}
	
	/// <summary>
	/// Only the current controller's request animates the camera off and frees the slot.
	/// </summary>
	public void Hide (EnemyController cont)
	{
		if (object.ReferenceEquals(current, cont))
		{
			current.AnimateCameraOff ();
			showing = false;
		}
		else
		{
			current.DeactivateCamera();
		}
	}
	
	public void Hide ()
	{
		if (!showing)
			return;
		
		current.AnimateCameraOff ();
		showing = false;
	}
	
	public void Disable ()
	{
		if (current)
			current.DeactivateCamera();
	}
}
