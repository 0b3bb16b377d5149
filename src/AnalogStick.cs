using UnityEngine;

/// <summary>
/// The touch stick drawing and input are all empty here.
/// </summary>
public class AnalogStick : MonoBehaviour
{
	public Texture baseBG;
	public Texture thumb;
	
	public Rect area;
	public Rect thumPos;
	
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
				
	}
	
	void OnGUI()
	{
	}
}
