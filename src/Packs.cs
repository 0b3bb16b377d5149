/*
 * Holds inspector-assigned content packs: airplanes with their requisites, a campaign whose
 * missions and tips are read through it, and music clips handed to a music controller.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class AirplaneContainer
{
    public Airplane airplane;
    public int[] requisites;
}

public class AirplanePack : MonoBehaviour
{
    public PlaneContainer[] vanillaAirplanes;

    public PlaneContainer[] getAirplanes()
    {
        return vanillaAirplanes;
    }
}

public class MissionPack : MonoBehaviour
{
    public Campaign vanillaCampaign;

    public Campaign getCampaign()
    {
        return vanillaCampaign;
    }

    public List<Mission> GetMissions()
    {
        return getCampaign().missions;
    }

    public string[] GetTips()
    {
        return getCampaign().GetTips();
    }
}

public class MusicContainer : MonoBehaviour
{
	public AudioClip[] inGameMusics;
	public AudioClip completedMusic;
	public AudioClip failedMusic;
}

public class MusicPackSelector : MonoBehaviour
{
	public MusicContainer pack;	
	public MusicController music;
	
	void Awake()
	{
		// Runs in Awake so the controller has its clips before any Start method runs.
		music.LoadMusics(pack);
	}
}

public class PlaneContainer : MonoBehaviour
{
    public Airplane airplane;
    public int[] requisites;
}
