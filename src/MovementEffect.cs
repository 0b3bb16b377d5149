/*
 * A singleton speed effect built from two animated objects, which Update spins in opposite
 * directions at 10 degrees per second. SetSpeed maps a value from 0 to 1 onto the range between
 * startSpeed and maxSpeed. AddSpeed shifts both current animation speeds.
 */
using UnityEngine;

public class MovementEffect : MonoBehaviour 
{
	public static MovementEffect instance;
	
	public GameObject inner;
	public GameObject outer;
	
	public string animName;
	public float startSpeed = 1;
	public float maxSpeed = 3;
	
	Transform innerT;
	Transform outterT;
	
	public static MovementEffect Instance
	{
		get 
		{
			return instance;
		}
	}
	
	void Awake ()
	{
		if (instance != null)
		{
			Destroy(gameObject);
			return;
		}
		
		instance = this;
	}
	
	void Start ()
	{
		innerT = inner.transform;
		outterT = outer.transform;
		
		inner.animation[animName].speed = startSpeed;
		outer.animation[animName].speed = startSpeed;
	}
	
	public void SetSpeed (float spd)
	{
		// Lerp clamps spd. With the default values, 0.5 gives 2 and anything above 1 gives 3.
		float sped = Mathf.Lerp(startSpeed, maxSpeed, spd);
		
		inner.animation[animName].speed = sped;
		outer.animation[animName].speed = sped;
	}
	
	public void AddSpeed (float spd)
	{
		inner.animation[animName].speed += spd;
		outer.animation[animName].speed += spd;
	}
	
	void Update ()
	{
		Vector3 dir = Vector3.forward * Time.deltaTime * 10;
		
		innerT.Rotate(dir);
		outterT.Rotate(-dir);
	}
}
