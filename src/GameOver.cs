/*
 * After a game ends, waits waitTime seconds, plays the attached audio if sound is on, waits 1.5 s
 * more and then lets Start, Fire2 or any touch load the mission screen. Start also moves
 * StateKeeper's music index on by one.
 */
using UnityEngine;
using System.Collections;

public class GameOver : MonoBehaviour {

	public Texture2D carimbo;
	public Texture2D pressButton;
	public Texture2D tapScreen;

	bool showGameOver;
	public float waitTime = 5;
	bool waitForExit;	
	
	void Start () {
		waitForExit = false;
		StateKeeper.Instance.currentMusic++;
		StartCoroutine(WaitForEnd());
	}
	
	void Update () {
		if(waitForExit){
			// Input is ignored until waitForExit is set, so presses made during the waits do
			// nothing.
			if (Input.GetButtonDown("Start") || Input.GetButtonDown("Fire2") || Input.touchCount > 0){
				
				Application.LoadLevel("MissionScreen");
			}
		}
	}

	void OnGUI(){
		GUI.depth = 0;
		
		if(Application.loadedLevel != 0){
			if(waitForExit) {
				// The prompt is 250 by 20 px, centred horizontally, with its top 100 px above the
				// bottom edge.
				Rect sz = new Rect(Screen.width/2 - 125, Screen.height - 100, 250, 20);
				GUI.DrawTexture(sz, tapScreen);
			}
		}
	}


	IEnumerator WaitForEnd ()
	{
		yield return new WaitForSeconds(waitTime);
		if (StateKeeper.Instance.SoundOn) {
			audio.Play();
		}

		showGameOver = !Player.Instance.currentMission.success;
		
		yield return new WaitForSeconds(1.5f);
		waitForExit = true;
	}
}
