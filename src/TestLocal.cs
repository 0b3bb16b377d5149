using UnityEngine;

/**
 * Use this script in a object on a scene, and watch the Debug Info on the bottom of the screen.
 * */
public class TestLocal : MonoBehaviour {
	// Use this for initialization
	void Start () {
        // Prints the PROF_NEW_P text in the current language to the console.
        Debug.Log(Localization.GlobalStr("PROF_NEW_P"));
	}


	// Update is called once per frame
	void Update () {
	}
}
