using System.Collections;
using UnityEngine;

/// <summary>
/// Maps game actions to keys; the default map loads once when the class is first used.
/// </summary>
public static class RTInputManager
{
	public static Hashtable hashKeyMap;
	
	static RTInputManager ()
	{
		hashKeyMap = new Hashtable();
		LoadDefaultKeys();
	}
	
	/// <summary>
	/// Loads Default Key Map
	/// </summary>
	public static void LoadDefaultKeys ()
	{
		// Add throws on a duplicate key, so calling this a second time throws.
		hashKeyMap.Add(RTKeys.SpeedUp,KeyCode.W);
        hashKeyMap.Add(RTKeys.SpeedDown, KeyCode.S);
        hashKeyMap.Add(RTKeys.LandingGear, KeyCode.G);
        hashKeyMap.Add(RTKeys.FireMissile, KeyCode.Mouse1);
        hashKeyMap.Add(RTKeys.SelectTarget, KeyCode.T);
        hashKeyMap.Add(RTKeys.ChangeCamera, KeyCode.C);
        hashKeyMap.Add(RTKeys.FireBullet, KeyCode.Mouse0);
        hashKeyMap.Add(RTKeys.ShowMap, KeyCode.M);
        hashKeyMap.Add(RTKeys.ChangeAmmo, KeyCode.A);
        hashKeyMap.Add(RTKeys.Boost, KeyCode.E);
	}
	
	/// <summary>
	/// Gets the key code.
	/// </summary>
	/// <param name='key'>
	/// Action key.
	/// </param>
	public static KeyCode GetKeyCode (RTKeys key)
	{		
		// Throws on a key that is not mapped, since the null cannot unbox.
		return (KeyCode)hashKeyMap[key];
	}
	
	/// <summary>
	/// Sets the key code.
	/// </summary>
	/// <param name='key'>
	/// Action key.
	/// </param>
	/// <param name='code'>
	/// Key code.
	/// </param>
	public static void SetKeyCode (RTKeys key, KeyCode code)
	{
		hashKeyMap[key] = code;
	}
	
	/// <summary>
	/// Gets the axis.
	/// </summary>
	/// <returns>
	/// The axis.
	/// </returns>
	/// <param name='axis'>
	/// Axis.
	/// </param>
	public static float GetAxis (RTAxis axis)
	{	
		// Axes other than Speed give 0.
		float result = 0.0f;
		switch(axis)
		{
		case RTAxis.Speed:
			result = Input.GetAxis("Speed");
			break;
		}
		return result;
	}
	
	/// <summary>
	/// Determines whether the touch is in area.
	/// </summary>
	/// <returns>
	/// <c>true</c> if is touch in touch area; otherwise, <c>false</c>.
	/// </returns>
	/// <param name='area'>
	/// Screen space area.
	/// </param>
	public static bool IsTouchIn(Rect area, out Touch touch)
	{
		if(Input.touchCount < 0) {
			touch = new Touch();
			return false;
		}
		// Returns the first touch inside the area, edges included, in screen pixels with the
		// origin at bottom left.
		foreach (Touch t in Input.touches)
		{
			if (t.position.x >= area.x)
			if (t.position.y >= area.y)
			if (t.position.x <= area.x+area.width)
			if (t.position.y <= area.y+area.height)
			{
				touch = t;
				return true;
			}
		}	
		// With no touch inside, a default touch is returned with false.
		touch = new Touch();
		return false;
	}
	
	public static void SaveKeyMap()
	{
		
	}
	
}
