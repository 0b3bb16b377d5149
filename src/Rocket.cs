/*
 * Attaching it adds no behaviour, since Start and Update have empty bodies.
 */
using UnityEngine;

public class Rocket : MonoBehaviour {
	void Start ()
	{
	}
	
	void Update ()
	{
	}
}
