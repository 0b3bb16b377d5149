/*
 * An empty MonoBehaviour: its Start and Update do nothing.
 */
using UnityEngine;

public class BridgeFragment : MonoBehaviour
{
	void Start ()
	{
		
	}
	
	void Update ()
	{
		
	}
}
