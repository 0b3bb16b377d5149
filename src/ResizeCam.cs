/*
 * Logs the target camera's pixel rectangle at start. ResizeRect scales a rectangle from a 1024 by
 * 768 layout to the screen: x by the width ratio, and y, width and height by the height ratio.
 */
using UnityEngine;

public class ResizeCam : MonoBehaviour {

	public Camera targetCam;
	// Use this for initialization
	void Start () {
		Debug.Log(targetCam.pixelRect);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	Rect ResizeRect(Rect orig) {
		Rect ret;
		float widthRatio,heightRatio;
		
		float height = Screen.height;
		float width = Screen.width;
		
		heightRatio = height/768f;
		widthRatio = width/1024f;
		
		ret = new Rect(orig.x*widthRatio, orig.y*heightRatio, orig.width*heightRatio, orig.height*heightRatio);
		
		return ret;
	}
	
}
