using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds a list of buttons.
/// </summary>
public class Chooser : MonoBehaviour {
	
	public Button[] buttons;
	
	// Use this for initialization
	void Start () 
	{
		for( int i = 0; i < buttons.Length; ++i)
		{

		}
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
