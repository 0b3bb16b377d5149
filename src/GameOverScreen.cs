/*
 * Saves player status on load and shows a full-screen image with its sound for the outcome. The
 * lost pair is the default, and the win pair replaces it when the current mission succeeded. The
 * sound plays only while music is on.
 */
using UnityEngine;

public class GameOverScreen : MonoBehaviour
{
    public CGameOverObj win;
    public CGameOverObj lost;

    Texture2D texToShow;
	
	void Start () {
        Player.Instance.PrintStatus();
		Player.Instance.SaveStatus();
		Player.Instance.PrintStatus();

        texToShow = lost.gameOverTex;
        audio.clip = lost.gameOverSound;

        if (Player.Instance.currentMission.success) {
            texToShow = win.gameOverTex;
            audio.clip = win.gameOverSound;
        }

        if (StateKeeper.Instance.MusicOn) {
            audio.Play();
        }
	}
	
	void OnGUI () {
        GUI.depth = 1;
		// ScaleAndCrop fills the screen while keeping the aspect ratio, cutting off whatever
		// overflows.
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), 
		                texToShow, ScaleMode.ScaleAndCrop); 
	}
}
