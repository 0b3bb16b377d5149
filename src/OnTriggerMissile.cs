/*
 * While the player is inside its trigger, fires missiles near MoverController's transform every
 * shootInterval seconds, with an incoming message before each shot. Entering plays a warning, the
 * HUD alert and a sound, and starts the loop; leaving stops all three.
 */
using UnityEngine;
using System.Collections;

public class OnTriggerMissile : MonoBehaviour {

	public GameObject missile;
	public Vector3 launchPos;
	public float shootInterval;
	public MessageGroup warningMsg;
	public MessageGroup incomingMsg;
	
	private Transform target;
	
	private void Start()
	{
		target = MoverController.Instance.transform;
		warningMsg.CreateMessages();
		incomingMsg.CreateMessages();
	}

	private void Update () 
	{
	}
	
	private void OnTriggerEnter(Collider other)
	{
		if(other.CompareTag("Player"))
		{
			AvatarPlayback.Instance.Play(warningMsg.NextMessage());
			HUD.Instance.ConstantWarning();
			audio.Play();
			StartCoroutine("KeepShooting");
		}
	}
	
	private void OnTriggerExit(Collider other)
	{
		if(other.CompareTag("Player"))
		{
			StopCoroutine("KeepShooting");
			HUD.Instance.StopConstantWarning();
			audio.Stop();
		}
	}
	
	private IEnumerator KeepShooting()
	{
		Player player = Player.Instance;
		Debug.Log("player.Id " + player.Id);

		// Firing goes on until the player's current mission is marked successful.
		while(!player.currentMission.success)
		{
			yield return new WaitForSeconds(shootInterval);
			AvatarPlayback.Instance.Play(incomingMsg.NextMessage());
			Shoot();	
			if(AirplaneMotion.Instance.life <= 0)
			{
				audio.Stop();
				StopCoroutine("KeepShooting");
			}
		}
		audio.Stop();
	}
	
	private void Shoot()
	{
		// The height and world-z offsets are fixed while x is randomized: a launchPos of (10, 5,
		// 200) places missiles 5 up, 200 along z, and within 10 of the target in x.
		Vector3 sp = new Vector3(target.position.x, target.position.y + launchPos.y, target.position.z + launchPos.z);
		sp.x += Random.Range(-launchPos.x, launchPos.x);
		Instantiate(missile, sp, target.rotation);	
	}
	
}
