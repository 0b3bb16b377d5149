/*
 * Component whose lifecycle methods and Completed and Failed methods are all empty.
 */
using UnityEngine;

public class Objective : MonoBehaviour {

	void Start () {
	
	}
	
	void Update () {
	
	}
	
	public void Completed()
	{
	}
	
	public void Failed()
	{
	}
	
}
