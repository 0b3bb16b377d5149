/*
 * Shows the distance between two assigned transforms as a GUI label. It also runs in edit mode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class DebugDistance : MonoBehaviour
{
	public Transform transf1;
	public Transform transf2;
	private float dist;
	
	private void OnGUI ()
	{
		dist = Vector3.Distance(transf1.position, transf2.position);
		
		GUILayout.Label(string.Empty + dist);
	}
}
