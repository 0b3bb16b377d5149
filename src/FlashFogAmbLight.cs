/*
 * A singleton that briefly whitens the scene's ambient light and fog colour. Flash sets flashTime
 * to 1, and Update lowers it by speed per second while blending the colours captured in Start
 * toward white. When flashTime runs out, Update restores the original colours exactly.
 */
using UnityEngine;

public class FlashFogAmbLight : MonoBehaviour
{
	private static FlashFogAmbLight instance;
	public static FlashFogAmbLight Instance
	{
		get 
		{
			return instance;
		}
	}
	
	Color origAmbLight;
	Color origFog;
	public float speed;
	
	float flashTime;
	bool flash;
	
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
		origFog = RenderSettings.fogColor;
		origAmbLight = RenderSettings.ambientLight;
	}
	
	void Update ()
	{
		if (!flash)
			return;
		
		if (flashTime > 0)
		{
			// With a speed of 2, the flash fades out in about half a second.
			flashTime-= speed * Time.deltaTime;
			
			RenderSettings.ambientLight = Color.Lerp(origAmbLight, Color.white, flashTime);
			RenderSettings.fogColor = Color.Lerp(origFog, Color.white, flashTime);
		}
		else
		{
			RenderSettings.ambientLight = origAmbLight;
			RenderSettings.fogColor = origFog;
			flash = false;
		}
	}
	
	public void Flash ()
	{
		flashTime = 1;
		flash = true;
	}
}
