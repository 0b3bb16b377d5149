/*
 * Stretches a filter texture over this camera's screen area on every GUI pass. The y is flipped
 * because pixelRect measures from the bottom and GUI from the top. SelfDestruct removes the object
 * after two seconds.
 */
using UnityEngine;
using System.Collections;

public class BombCameraController : MonoBehaviour 
{
	public Texture2D filterTex;
	
	void OnGUI()
	{
		Rect r=camera.pixelRect;
		GUI.DrawTexture(new Rect(r.x,Screen.height-r.y-r.height,r.width,r.height),filterTex,ScaleMode.StretchToFill);
	}
	
	public void SelfDestruct()
	{
		StartCoroutine(DelayedDestruct());
	}
	
	IEnumerator DelayedDestruct()
	{
		yield return new WaitForSeconds(2);
		Destroy(gameObject);
	}
}
