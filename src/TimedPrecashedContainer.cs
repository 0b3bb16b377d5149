/*
 * Keeps pre-placed enemies hidden until timeToSpwan seconds pass. It then activates them, restarts
 * their AI, notifies MissionManager, plays a localized message and can fade to new music.
 */
using UnityEngine;
using System.Collections;

public class TimedPrecashedContainer : MonoBehaviour {

	bool disableOnStart;
    public float timeToSpwan;
    public GameObject[] objects;
    public AvtMessage msg;
    
    public bool chanceMusic;
    public  AudioClip music;
    public int musicIndex;
    
    void Awake ()
    {
        for (int i = 0; i < this.objects.Length; i++)
        {
            objects[i].SetActive(false);
            // Counting in Awake puts these enemies in the mission total before any of them can be
            // killed.
            MissionManager.Instance.EnemyInstatiated();
        }

        StartCoroutine("WaitAndActivate");
    }

    void Start () 
	{
		// Requires the current mission's texts to be localized already.
		msg.msg = MissionManager.Instance.currentMission.GetLocalizedMsg(msg.tag);
		AvatarPlayback.Instance.CreateMessage(msg);
	}
	
	IEnumerator WaitAndActivate()
	{
		yield return new WaitForSeconds(timeToSpwan);
		for (int i = 0; i < objects.Length; i++)
        {
        	
            objects[i].SetActive(true);
            objects[i].GetComponent<EnemyAI>().Reactivate();
            MissionManager.Instance.ActivatedEnemy(objects[i]);
        }
        
        AvatarPlayback.Instance.Play(msg);
        
        if(chanceMusic && music != null)
        	MusicController.Instance.FadeTo(music);
	}
}
