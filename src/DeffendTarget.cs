/*
 * Manages an object the player must defend. Start fills in and registers its avatar messages, then
 * after 0.2 s creates a HUD life bar under a localized name. ApplyDamage lowers life, plays the
 * message for the current life band, and enables damage particles as life falls. At zero or less
 * life it plays the death message and reports failure through MissionManager. Otherwise it sends
 * the remaining fraction to the HUD.
 */
using UnityEngine;
using System.Collections;

public class DeffendTarget : MonoBehaviour {
	
	public string defendName;
	public int life;
	public bool showMessage;
	public AvtMessage[] messages;
	public AvtMessage deathMessage;
	public bool showParticle;
	public bool destroyOnPlayerCol;
	public bool useArrow;
	public GameObject arrow;
	public DamageParticles[] particles;
	
	private int startLife;
	private float lifeMsgAmnt;
	private int test;
	
	IEnumerator Start()
	{
		startLife = life;
		if(messages != null && messages.Length > 0){
			// This is integer division, so 100 life and 3 messages give bands of 33.
			lifeMsgAmnt = life / messages.Length;
		}
		
		AvatarPlayback avtpl = AvatarPlayback.Instance;
		
		for(int i = 0; i < messages.Length; i++)
		{
			messages[i].msg = MissionManager.Instance.currentMission.GetLocalizedMsg(messages[i].tag);
			avtpl.CreateMessage(messages[i]);
		}
		deathMessage.msg = MissionManager.Instance.currentMission.GetLocalizedMsg(deathMessage.tag);
		avtpl.CreateMessage(deathMessage);
		
		yield return new WaitForSeconds(0.2f);
		defendName = MissionManager.Instance.currentMission.GetLocalizedMsg("M_DEF_NAME");
		HUD.Instance.CreateTgtLifeBar(defendName);
	}
	
	public void ApplyDamage(int damage)
	{
		life -= damage;
		if(showMessage){
			CallMessage();
		}
		
		
		if(showParticle && life > 0)
		{
			float percentage = (float)life / (float) startLife;
			for(int i = 0; i < particles.Length; i++)
			{
				// A particle turns on once remaining life drops below its percentage: with a
				// percentage of 0.5 and a start life of 100, it appears at life 49.
				if(!particles[i].IsActive && particles[i].percentage > percentage) {
					particles[i].Enable();
				}
			}
			
		}
		
		if(life <= 0)
		{
			if(!deathMessage.Played) {
				AvatarPlayback.Instance.Play(deathMessage);
			}
			Debug.Log("Mission failed on Deff tgt");
			MissionManager.Instance.DeffTargetDestr();
			if(useArrow){
				arrow.SetActive(false);
			}
		}
		else
		{
			float hp = (float)life / (float)startLife;
			
			HUD.Instance.DefendTargetHit(hp);
		}
		
	}
	void CallMessage(){
		int last = messages.Length - 1;
		for(int i = 0; i < messages.Length; i++){
			// Bands are walked from low life upward while messages are read from the end, so
			// messages[0] belongs to the highest band. With bands of 33, life 50 plays
			// messages[1]. Exact band edges match no band.
			if(life > i * lifeMsgAmnt &&  life < (i + 1) * lifeMsgAmnt && !messages[last - i].Played) {

				AvatarPlayback.Instance.Play(messages[last - i]);
			}
		}
	}
	void OnTriggerEnter(Collider other){
		if(!destroyOnPlayerCol)
			return;
		
		if (other.CompareTag("Player"))
		{
			ApplyDamage(startLife);
			AirplaneMotion.Instance.ApplyDamage(200);
			gameObject.SetActive(false);
		}
	}
}
